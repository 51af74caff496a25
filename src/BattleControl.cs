/*
 * Singleton that runs the battle state machine and moves the battle camera between fixed views
 * with DOTween. Start creates the BattleFSM and registers an empty dictionary under "BATTLE_INFO"
 * in TempMessage. FixedUpdate, Update and LateUpdate forward to the FSM's matching callbacks, and
 * SwitchState hands it a new state. Because fsm is created in Start, SwitchState must not be
 * called before then. Awake records the camera's starting pose so MoveCameraToOrgin can return to
 * it.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using Utility;
using UnityEngine.Events;
public class BattleControl : MMOSingleton<BattleControl>
{
    private AllEnum.BattleState battleState;

    private BattleFSM fsm;
    public AllEnum.BattleState State { get => battleState; set => battleState = value; }

    public GameObject mPlace;

    /// <summary>
    /// Must be assigned before Awake, which reads its transform.
    /// </summary>
    public Camera mCamera;
    public Camera MCamera { get => mCamera; }

    private Vector3 cameraOrignPos;
    private Quaternion cameraOrignQuat;

    private void Awake()
    {
        cameraOrignPos = mCamera.transform.position;
        cameraOrignQuat = mCamera.transform.rotation;
    }

    // Use this for initialization
    void Start()
    {
        fsm = new BattleFSM();

        Dictionary<string,object> BattleInfo = new Dictionary<string,object>();
        TempMessage.Set("BATTLE_INFO", BattleInfo);
    }

    void FixedUpdate()
    {
        fsm.StateFixedUpdate();
    }

    // Update is called once per frame
    void Update()
    {
        fsm.StateUpdate();
    }

    void LateUpdate()
    {
        fsm.StateLateUpdate();
    }

    void OnGUI()
    {
    }

    void OnDestroy()
    {
    }

    public void SwitchState(IBattleState state)
    {
        fsm.SwitchState(state);
    }

    public void StartFollowTarget(GameObject go1, GameObject go2)
    {
    }

    public void StopFollowTarget()
    {
    }

    public void MoveCameraToPlace(float time = 1, UnityAction action = null)
    {
        // Top-down view: the camera moves to (0, 26, 44.5) and tilts 90° down. Both tweens use the
        // same duration, and the callback is attached only to the rotation tween.
        mCamera.transform.DOMove(new Vector3(0, 26, 44.5f), time);
        mCamera.transform.DORotate(new Vector3(90, 0, 0), time).OnComplete(() =>
        {
            if (action != null)
            {
                action.Invoke();
            }
        });
    }

    public void MoveCameraToBattle(float time = 1, UnityAction action = null)
    {
        // Battle view: lower position and a 50° tilt.
        mCamera.transform.DOMove(new Vector3(0, 17, 35), time);
        mCamera.transform.DORotate(new Vector3(50, 0, 0), time).OnComplete(() =>
        {
            if (action != null)
            {
                action.Invoke();
            }
        });
    }

    public void MoveCameraToOrgin(float time = 1, UnityAction action = null)
    {
        mCamera.transform.DOMove(cameraOrignPos, time);
        // Needs a CloseUpView component on the camera; it resets the field of view over the same
        // duration.
        mCamera.GetComponent<CloseUpView>().ResetFieldOfView(time);
        mCamera.transform.DORotateQuaternion(cameraOrignQuat, time).OnComplete(() =>
        {
            action?.Invoke();
        });
    }

    public void ShakeCamera(float duration = 0.5f)
    {
        // Shakes on x and y only with strength 0.2, vibrato 10 and randomness 90. Snapping is off
        // and fade-out is on.
        mCamera.transform.DOShakePosition(duration, new Vector3(0.2f, 0.2f, 0), 10, 90, false, true);
    }

    public void PlayCloseUpView(GameObject target)
    {
        mCamera.GetComponent<CloseUpView>().Play(target);
    }

    public void StopCloseUpView()
    {
        mCamera.GetComponent<CloseUpView>().Stop();
    }

    public void PauseGame()
    {
    }

    public void ReStarGame()
    {
    }
}
