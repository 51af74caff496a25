/*
 * Battle state in which the player launches a top by dragging on a surface tagged PLACE_TAG. A
 * press on that surface records a start point at a fixed depth in front of the camera. Dragging
 * stretches and aims an arrow toward the current point and records where the ray hits the surface.
 * Releasing over the surface writes strength, direction and landing point into the BATTLE_INFO
 * temp message, then switches BattleControl to the single or multiplayer battle state. The
 * constructor creates and hides the arrow, and StateEnd closes the tip view and destroys the
 * arrow.
 */
using System.Collections.Generic;
using UnityEngine;

public class LancherGyroState : IBattleState
{
    /// <summary>
    /// Owned by this state; it is hidden by setting its scale to zero rather than by deactivating
    /// it.
    /// </summary>
    GameObject LaunchArrowGo;

    bool isDrag;//是否拖拽
    Camera battleCamera;

    Vector3 DownPosition;//按下的点
    Vector3 LastPosition;//最后位置
    Vector3 PointPosition;//陀螺点

    /// <summary>
    /// Decides in StartGame which battle state follows the launch.
    /// </summary>
    AllEnum.BattleType battleType= AllEnum.BattleType.SingleBattle;

    /// <summary>
    /// Arrow Z scale per world unit of drag: a drag of 10 units gives a Z scale of 2.
    /// </summary>
    float smooth = 0.2f;//拉伸系数
    /// <summary>
    /// Both drag points are projected at this same camera depth, so their difference measures the
    /// on-screen drag rather than distance along the surface.
    /// </summary>
    float distance = 15f;//相机到箭头距离

    public LancherGyroState(AllEnum.BattleType battleType):base(BattleModelType.LancherGyroState)
    {
        // The global game state is set when the state is constructed, before StateStart runs.
        GameRoot.Instance.GameState = AllEnum.GameStates.Battle;
        this.battleType = battleType;
        LaunchArrowGo = GameObject.Instantiate(Singleton<ResManager>.Instance.GetPrefab("Prefabs/Scene/BattleScene/Arrow"));
        ResetArrow();
        battleCamera = MMOSingleton<BattleControl>.Instance.MCamera;
    }

    #region 重写

    public override void StateStart()
    {
        Debug.Log("Enter ReadyBattleBattleState");

        // The tip view only appears once the camera move reports completion through the callback.
        MMOSingleton<BattleControl>.Instance.MoveCameraToPlace(1,()=> {
            GameObject launchTipView = MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "LancherTipView");
            MMOSingleton<UIManager>.Instance.ShowView(launchTipView);
        });

    }


    public override void StateUpdate()
    {

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = battleCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitinfo;
            if (Physics.Raycast(ray, out hitinfo, Mathf.Infinity))
            {
                if (hitinfo.transform.tag == Utility.GyroUtility.PLACE_TAG)
                {

                    isDrag = true;
                    // The start point is the projected screen point, not the raycast hit; the
                    // arrow is placed there.
                    DownPosition = battleCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance));
                    LaunchArrowGo.transform.localPosition = DownPosition;


                }
            }
        }

        //鼠标移动
        if (Input.GetMouseButton(0))
        {
            if (isDrag)
            {
                Ray ray = battleCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hitinfo;
                if (Physics.Raycast(ray, out hitinfo, Mathf.Infinity))
                {
                    if (hitinfo.transform.tag == Utility.GyroUtility.PLACE_TAG)
                    {
                        //最终位置
                        LastPosition = battleCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance));
                        float Magnitude = (LastPosition - DownPosition).magnitude;
                        // Only Z is stretched, using the drag length times smooth, and LookAt then
                        // points that axis toward the current point.
                        LaunchArrowGo.transform.localScale = new Vector3(1, 1, Magnitude * smooth);
                        LaunchArrowGo.transform.LookAt(LastPosition);

                        // The landing point is the actual surface hit, kept separate from the
                        // projected drag points.
                        PointPosition = hitinfo.point;
                    }
                }

            }

        }

        //鼠标取消
        if (Input.GetMouseButtonUp(0))
        {
            // After a valid press, any release ends the drag and hides the arrow, but the launch
            // only happens if the release is over the tagged surface; otherwise the player can
            // press again.
            if (isDrag)
            {

                isDrag = false;
                ResetArrow();
                Ray ray = battleCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hitinfo;
                if (Physics.Raycast(ray, out hitinfo, Mathf.Infinity))
                {
                    if (hitinfo.transform.tag == Utility.GyroUtility.PLACE_TAG)
                    {
                        // BATTLE_INFO is written before the state switch.
                        SaveBattleInfo();
                        StartGame(battleType);
                    }
                }
                

            }

        }
    }


    /// <summary>
    /// Same input handling as StateUpdate, except the drag flag is only cleared when the release
    /// lands on the tagged surface, so releasing elsewhere leaves isDrag true.
    /// </summary>
    void LancherGyroOlder()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = battleCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitinfo;
            if (Physics.Raycast(ray, out hitinfo, Mathf.Infinity))
            {
                if (hitinfo.transform.tag == Utility.GyroUtility.PLACE_TAG)
                {

                    isDrag = true;
                    DownPosition = battleCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance));
                    LaunchArrowGo.transform.localPosition = DownPosition;


                }
            }
        }

        //鼠标移动
        if (Input.GetMouseButton(0))
        {
            if (isDrag)
            {
                Ray ray = battleCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hitinfo;
                if (Physics.Raycast(ray, out hitinfo, Mathf.Infinity))
                {
                    if (hitinfo.transform.tag == Utility.GyroUtility.PLACE_TAG)
                    {
                        //最终位置
                        LastPosition = battleCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance));
                        Vector3 l = LastPosition - DownPosition;
                        float Magnitude = (LastPosition - DownPosition).magnitude;
                        LaunchArrowGo.transform.localScale = new Vector3(1, 1, Magnitude * smooth);
                        LaunchArrowGo.transform.LookAt(LastPosition);

                        PointPosition = hitinfo.point;
                    }
                }

            }

        }

        //鼠标取消
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = battleCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitinfo;
            if (Physics.Raycast(ray, out hitinfo, Mathf.Infinity))
            {
                if (hitinfo.transform.tag == Utility.GyroUtility.PLACE_TAG)
                {
                    if (isDrag)
                    {

                        isDrag = false;
                        ResetArrow();
                        SaveBattleInfo();
                        StartGame(battleType);

                    }

                }
            }

        }
    }


    public override void StateEnd()
    {
        // Closes the same view that StateStart opened after the camera move.
        GameObject launchTipView = MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "LancherTipView");
        MMOSingleton<UIManager>.Instance.CloseView(launchTipView);
        GameObject.Destroy(LaunchArrowGo);//离开当前状态销毁发射箭头
    }


    #endregion

    #region 方法

    //重置箭头
    void ResetArrow() {
        // A zero scale makes the arrow invisible until the next drag stretches it.
        LaunchArrowGo.transform.localScale = new Vector3(0, 0, 0);

    }

    private void SaveBattleInfo()
    {
        Debug.Log("战斗模式: "+battleType);

        //发射力度
        float Magnitude = (LastPosition - DownPosition).magnitude;
        Debug.Log("发射力度: " + Magnitude);

        //发射方向
        Vector3 dir = (LastPosition - DownPosition).normalized;
        Debug.Log("发射方向: " + dir);

        Debug.Log("落点位置: " + PointPosition);


        // The existing dictionary is updated in place, and only when one is already stored under
        // BATTLE_INFO.
        Dictionary<string, object> battleMessageDic =(Dictionary<string, object>)TempMessage.Get("BATTLE_INFO");
        if( battleMessageDic != null)
        {
            battleMessageDic["battletype"] = battleType;
            battleMessageDic["magnitude"] = Magnitude;
            battleMessageDic["direction"] = dir;
            battleMessageDic["point_position"] = PointPosition;
        }
        TempMessage.Set("BATTLE_INFO", battleMessageDic);

    }

    void StartGame(AllEnum.BattleType type)
    {
        // Any other battle type logs an error and leaves BattleControl in this state.
        switch (type)
        {
            case AllEnum.BattleType.SingleBattle:
                StartSinglePvP();
                break;
            case AllEnum.BattleType.MultiplayerBattle:
                StartMultyPvP();
                break;
            default:
                Debug.LogError("battleType is null");
                break;
        }
    }

    void StartSinglePvP()
    {
        MMOSingleton<BattleControl>.Instance.SwitchState(new SingleBattleState());
    }

    void StartMultyPvP()
    {
        MMOSingleton<BattleControl>.Instance.SwitchState(new MultiplayerBattleState());
    }

    #endregion
}
