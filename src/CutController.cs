/*
 * Manages the carving blades, with only one shown at a time. It records each blade's start
 * position and scale on the first OnInit, then places the current blade from those values. A drag
 * value pushes the blade along dragDirection and a size factor scales it. The stored drag carries
 * over when the blade changes. The current blade index also picks the cutting sound level.
 */
using UnityEngine;

/// <summary>
/// 雕刻刀具控制：场景中的三把刀（平刀、圆刀、尖刀），同时只显示当前一把。
/// 陀螺部件在 x = 0 处绕 y 轴旋转，GenerateGyro 用当前刀具碰撞体的包围盒切割它；
/// 拖动值让刀具从起始位置沿 dragDirection 向轴心推进，尺寸值缩放刀具
/// </summary>
public class CutController : MMOSingleton<CutController>
{
    //刀具，下标 0..2 对应刀具ID 1..3，每把需带 Collider
    public GameObject[] cuts;
    //刀具靠近陀螺轴心的方向
    public Vector3 dragDirection = Vector3.right;
    //拖动值为 1 时刀具移动的距离
    public float dragDistance = 1f;

    private GameObject currentCutObj;
    private int currentCutIndex;
    private float currentDrag;

    //每把刀的起始位置和大小
    private Vector3[] startPositions;
    private Vector3[] startScales;

    public GameObject CurrentCutObj
    {
        get { return currentCutObj; }
    }

    /// <summary>
    /// 开始雕刻：刀具回到起始位置和大小，显示第一把刀
    /// </summary>
    public void OnInit()
    {
        if (cuts == null || cuts.Length == 0)
        {
            Debug.LogError("CutController 没有设置刀具");
            return;
        }
        // The start transforms are recorded only once, so later OnInit calls restore the original
        // layout even after blades were moved or scaled.
        if (startPositions == null)
        {
            startPositions = new Vector3[cuts.Length];
            startScales = new Vector3[cuts.Length];
            for (int i = 0; i < cuts.Length; i++)
            {
                startPositions[i] = cuts[i].transform.localPosition;
                startScales[i] = cuts[i].transform.localScale;
            }
        }
        ResetAllCuts();
        // ResetAllCuts has just set the drag to 0, so blade 1 appears at its start position.
        SwitchCutByID(1);
    }

    /// <summary>
    /// 结束雕刻：刀具复位并隐藏
    /// </summary>
    public void OnRelease()
    {
        ResetAllCuts();
        HideCuts();
    }

    public void HideCuts()
    {
        if (cuts == null)
        {
            return;
        }
        for (int i = 0; i < cuts.Length; i++)
        {
            cuts[i].SetActive(false);
        }
    }

    /// <summary>
    /// 切换刀具，ID 从 1 开始；新刀保持当前的拖动值
    /// </summary>
    public void SwitchCutByID(int id)
    {
        // IDs start at 1: ID 3 maps to index 2. ID 0 or any ID past the array length is rejected
        // with an error.
        int index = id - 1;
        if (cuts == null || index < 0 || index >= cuts.Length)
        {
            Debug.LogErrorFormat("刀具ID {0} 不存在", id);
            return;
        }
        HideCuts();
        currentCutIndex = index;
        currentCutObj = cuts[index];
        currentCutObj.SetActive(true);
        // The stored drag is applied again so the new blade takes the same depth as the old one.
        ChangeCutDrag(currentDrag);
    }

    /// <summary>
    /// 缩放当前刀具，size 是相对起始大小的倍数
    /// </summary>
    public void ChangeCutSize(float size)
    {
        if (currentCutObj == null)
        {
            return;
        }
        // Scale is always taken from the start scale, not from the current one. With start (1,1,1)
        // and size 1.5 the blade becomes (1.5,1.5,1.5), and calling it again with 1.5 leaves it
        // unchanged.
        currentCutObj.transform.localScale = startScales[currentCutIndex] * size;
    }

    /// <summary>
    /// 推进当前刀具，drag 为 0 时在起始位置，为 1 时推进 dragDistance
    /// </summary>
    public void ChangeCutDrag(float drag)
    {
        currentDrag = drag;
        if (currentCutObj == null)
        {
            return;
        }
        // The direction is normalized, so only dragDistance sets the travel. With direction
        // (2,0,0), dragDistance 1 and drag 0.5, the blade moves 0.5 along x from its start.
        currentCutObj.transform.localPosition = startPositions[currentCutIndex] + dragDirection.normalized * (dragDistance * drag);
    }

    /// <summary>
    /// 当前刀具回到起始位置
    /// </summary>
    public void ResetCurrentCutPos()
    {
        ChangeCutDrag(0);
    }

    /// <summary>
    /// 切割音效等级：平刀、圆刀、尖刀依次为一、二、三级
    /// </summary>
    public AllEnum.CuttingMatAudioType GetCuttingMatAudioType()
    {
        // The index 0, 1 or 2 is cast straight to the enum. CuttingEffectController uses that
        // value as an array index.
        return (AllEnum.CuttingMatAudioType)currentCutIndex;
    }

    private void ResetAllCuts()
    {
        // The drag is cleared even when no start transforms have been recorded yet.
        currentDrag = 0;
        if (cuts == null || startPositions == null)
        {
            return;
        }
        for (int i = 0; i < cuts.Length; i++)
        {
            cuts[i].transform.localPosition = startPositions[i];
            cuts[i].transform.localScale = startScales[i];
        }
    }
}
