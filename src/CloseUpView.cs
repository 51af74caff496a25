/*
 * Drives a close-up on the camera it sits on. While a target is set, LateUpdate turns the camera
 * toward it and eases the field of view toward closeUpFieldOfView. ResetFieldOfView drops the
 * target and tweens the view back to the value read in Awake. A running reset takes priority over
 * following a target.
 */
using UnityEngine;

/// <summary>
/// 战斗相机特写：挂在战斗相机上。Play 后相机每帧看向目标并把视野收窄到 closeUpFieldOfView，
/// ResetFieldOfView 结束特写并在给定时间内把视野恢复为初始值
/// </summary>
[RequireComponent(typeof(Camera))]
public class CloseUpView : MonoBehaviour
{
    //特写时的视野
    public float closeUpFieldOfView = 30f;
    //视野变化速度（每秒接近目标的比例）
    public float zoomSpeed = 2f;

    private Camera m_Camera;
    private float startFieldOfView;
    private Transform target;

    //恢复视野的补间
    private float resetFrom;
    private float resetTime;
    private float resetTimer;
    private bool isResetting;

    private void Awake()
    {
        m_Camera = GetComponent<Camera>();
        // The field of view read here is the value that every reset returns to.
        startFieldOfView = m_Camera.fieldOfView;
    }

    /// <summary>
    /// 开始特写目标
    /// </summary>
    public void Play(GameObject target)
    {
        this.target = target == null ? null : target.transform;
        // Starting a close-up cancels any reset that is still running, so the two never fight over
        // the field of view.
        isResetting = false;
    }

    /// <summary>
    /// 停止特写，相机保持当前状态
    /// </summary>
    public void Stop()
    {
        target = null;
    }

    /// <summary>
    /// 停止特写，time 秒内把视野恢复为初始值（time 为 0 时立即恢复）
    /// </summary>
    public void ResetFieldOfView(float time)
    {
        Stop();
        if (time <= 0)
        {
            isResetting = false;
            m_Camera.fieldOfView = startFieldOfView;
            return;
        }
        // The tween starts from the current view, so a reset called halfway through a zoom begins
        // from that point.
        resetFrom = m_Camera.fieldOfView;
        resetTime = time;
        resetTimer = 0;
        isResetting = true;
    }

    private void LateUpdate()
    {
        if (isResetting)
        {
            resetTimer += Time.deltaTime;
            // With time 0.5 and 0.25 s gone, the ratio is 0.5 and the view sits halfway back. Lerp
            // clamps the ratio above 1, so the last frame lands exactly on the start value.
            m_Camera.fieldOfView = Mathf.Lerp(resetFrom, startFieldOfView, resetTimer / resetTime);
            isResetting = resetTimer < resetTime;
            // Returning here skips LookAt, so the camera keeps its rotation for the whole reset.
            return;
        }

        // 目标被销毁时结束特写
        if (target == null)
        {
            return;
        }
        transform.LookAt(target.position);
        // This is an eased approach, not a fixed-time zoom. At 60 fps with zoomSpeed 2, each frame
        // closes about 3% of the remaining gap.
        m_Camera.fieldOfView = Mathf.Lerp(m_Camera.fieldOfView, closeUpFieldOfView, Time.deltaTime * zoomSpeed);
    }
}
