/*
 * Drives the gyro selection view: each enable clears the radar, reads the stand picked in the
 * ready menu and binds one toggle grid per user gyro. Turning a toggle on checks that the gyro
 * still exists and shows its attributes and model on that stand; turning it off recycles the
 * preview gyro. Confirm reopens the ready menu and closes this view.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SelectGyroControl : ViewBaseControl<ISelectGyroView>
{
    public SelectGyroControl(ISelectGyroView iView) : base(iView)
    {
    }

    public override void OnViewControlAwake()
    {
        base.OnViewControlAwake();

        GetInterface().ButtonAddAction("ConfirmBtn", ConfirmAction);
    }

    public override void OnViewControlEnable()
    {
        base.OnViewControlEnable();

        // Resets the radar and durability to empty values before the list is rebuilt, so nothing
        // from the last opening stays on screen.
        GetInterface().UpdateRadarInfo(new GyroAttribute(), 0f);
        UpdateGyroList();
    }

    public override void OnViewControlDisable()
    {
        base.OnViewControlDisable();
    }
    public override void OnViewControlDestroy()
    {
        base.OnViewControlDestroy();
    }

    private void ConfirmAction()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "ReadyPlayView"));
        GetInterface().CloseView();
    }

    private string currentStandName;

    /// <summary>
    /// 更新陀螺列表
    /// </summary>
    private void UpdateGyroList()
    {
        currentStandName = MMOSingleton<GyroStandManager>.Instance.CurSelectStand;

        // Grids are reused across openings, so old toggle listeners are cleared here; without this
        // each opening would add one more listener per grid.
        GetInterface().RemoveAllTogListener();
        List<UserGyroInfo> userGyroList = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfos().InfosList;

        if (userGyroList == null || userGyroList.Count <= 0)
        {
            GetInterface().UpdateRadarInfo(new GyroAttribute(), 0f);
            Debug.LogWarning("玩家没有陀螺数据");
            return;
        }

        for (int i = 0; i < userGyroList.Count; i++)
        {
            //陀螺格子
            GameObject gridGo = GetInterface().GetGrid(userGyroList[i]);
            GetInterface().SetGridInfo(gridGo, userGyroList[i]);

            //Toggle添加监听
            gridGo.GetComponent<Toggle>().onValueChanged.AddListener((isOn) =>
            {
                MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/switch");

                if (isOn)
                {
                    // The lambda captures this iteration's gridGo, so each toggle reads the gyro
                    // info from its own GridInfo when switched on.
                    UserGyroInfo userGyroInfo = gridGo.GetComponent<GridInfo>().mUserGyroInfo;
                    SwitchGyro(userGyroInfo.ID, userGyroInfo);
                }
                else
                {
                    GetInterface().RecycleCurretGyro();
                    return;
                }
            });
        }
    }

    /// <summary>
    /// 切换出战陀螺
    /// </summary>
    private void SwitchGyro(int GyroID, UserGyroInfo info)
    {
        // Rejects IDs of 0 or below, then any ID no longer in the player's gyro data, before the
        // radar or the stand changes.
        if (GyroID <= 0)
        {
            Debug.LogWarning("选择陀螺已销毁或不存在");
            return;
        }

        if (Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(GyroID, AllEnum.GyroType.Player) == null)
        {
            Debug.LogWarning("陀螺已被删除");
            return;
        }
        GetInterface().UpdateRadarInfo(info.GetTruthAttribute, info.Durability);
        Debug.Log("选择了陀螺ID [ " + GyroID + " ]");

        //更新
        GetInterface().ShowGyro(GyroID, currentStandName);
    }
}
