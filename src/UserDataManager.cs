/*
 * A component that loads every user data store when it wakes and saves them all when the app
 * pauses, quits or is destroyed. LoadAllDatas pulls each store through UserDataRoot. This creates
 * the store objects, and it matters because UserDataRoot.SaveAllData writes only stores that
 * exist. It then runs first-login setup once and per-login setup every time. Saving is gated on
 * LastLeaveDate, so pause, quit and destroy firing close together write at most once while
 * TimeTool.GetFormatString returns the same string.
 */
using System;
using UnityEngine;

/// <summary>
/// 用户数据管理类 
/// (游戏开始的时候读取数据 存放到对应数据脚本
/// 游戏结束 回收数据 )
/// </summary>
public class UserDataManager : MMOSingleton<UserDataManager>
{
    //提供玩家数据存储所需要的 数据结构
    UserInfo m_UserInfo;
    UserSignInInfo m_UserSignInInfo;
    UserGyroAllInfos m_UserGyroAllInfos;
    UserGyroSkinAllInfos m_UserGyroSkinInfos;
    UserGyroDesignAllInfos m_UserGyroDesignInfos;
    UserTreasureBoxInfos m_UserTreasureBoxInfos;
    UserShopAllInfos m_UserShopAllInfos;
    UserGlueAllInfos m_UserGlueAllInfos;

    /// <summary>
    /// Loading in Awake makes the data ready before other scripts run their Start methods.
    /// </summary>
    void Awake()
    {
        LoadAllDatas();
    }

    private void OnApplicationPause(bool pause)
    {
        SaveAllDatas();
    }

    private void OnApplicationQuit()
    {
        SaveAllDatas();
    }

    private void OnDestroy()
    {
        SaveAllDatas();
    }

    //保存数据！！！！
    private void SaveAllDatas()
    {
        // The save runs only when the formatted current time differs from the last stored leave
        // time. A second call that gets the same string skips it.
        if (m_UserInfo.LastLeaveDate != TimeTool.GetFormatString())
        {
            m_UserInfo.LastLeaveDate = TimeTool.GetFormatString();
            // LastLeaveDate is set before saving, so the new leave time is written along with
            // everything else.
            Singleton<UserDataRoot>.Instance.SaveAllData();
            Debug.Log("数据保存成功 SaveAllDatas");
        }
    }

    /// <summary>
    /// 游戏开始初始化
    /// </summary>
    private void LoadAllDatas()
    {
        //通过各自的 uservalue 中心获取到各个分数据
        m_UserInfo = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo();
        m_UserSignInInfo = Singleton<UserDataRoot>.Instance.GetUserSignInData().GetInfo();
        m_UserGyroAllInfos = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfos();
        m_UserGyroSkinInfos = Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().GetInfos();
        m_UserGyroDesignInfos = Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().GetInfos();
        m_UserTreasureBoxInfos = Singleton<UserDataRoot>.Instance.GetUserTreasureBoxData().GetInfos();
        m_UserShopAllInfos = Singleton<UserDataRoot>.Instance.GetUserShopData().GetInfos();
        m_UserGlueAllInfos = Singleton<UserDataRoot>.Instance.GetUserGlueData().GetInfos();

        // The flag is cleared before setup runs, so the cleared value is saved with the profile at
        // the next save.
        if (m_UserInfo.IsFirstLogin)
        {
            m_UserInfo.IsFirstLogin = false;
            FirstLoginInit();
        }

        // Per-login setup runs after first-login setup, so a new player also gets the box
        // allowance and screen size set on their first launch.
        EachLoginInit();
    }

    /// <summary>
    /// 游戏首次登录初始化
    /// </summary>
    private void FirstLoginInit()
    {
        //首次登录 初始化陀螺皮肤 初始化陀螺图纸信息

        m_UserGyroSkinInfos.InfosList.Add(new UserGyroSkinInfo(Singleton<StaticDataRoot>.Instance.GetGyroSkinData().GetInfoById(1)));
        // Index 0 is the skin just added only when the list was empty before. A value of -1 means
        // the skin is never used up.
        m_UserGyroSkinInfos.InfosList[0].Count = -1;//-1为无限数量


        // Blueprint ids 1, 2 and 3 are added in that order as the starting blueprints.
        m_UserGyroDesignInfos.InfosList.Add(new UserGyroDesignInfo(Singleton<StaticDataRoot>.Instance.GetGyroDesginData().GetInfoById(1)));
        m_UserGyroDesignInfos.InfosList.Add(new UserGyroDesignInfo(Singleton<StaticDataRoot>.Instance.GetGyroDesginData().GetInfoById(2)));
        m_UserGyroDesignInfos.InfosList.Add(new UserGyroDesignInfo(Singleton<StaticDataRoot>.Instance.GetGyroDesginData().GetInfoById(3)));



        Debug.Log("玩家首次登录游戏");
        m_UserInfo.NickName = "逮虾户 9527";
        m_UserInfo.Language = AllEnum.LanuageType.Chinese;
        // Default starting profile values for a new player.
        m_UserInfo.Gold = 0;
        m_UserInfo.Diamond = 0;
        m_UserInfo.CreateDate = TimeTool.GetFormatString();
        m_UserInfo.GameVersion = Application.version;
    }

    /// <summary>
    /// 玩家每次登录游戏的初始化
    /// </summary>
    private void EachLoginInit()
    {
        // This runs after loading but before any save, so LastLeaveDate still holds the previous
        // session's value when it is read below.
        m_UserInfo.ScreenHeight = Screen.height;
        m_UserInfo.ScreenWidth = Screen.width;
        m_UserInfo.LastLoginDate = TimeTool.GetFormatString();
        //判断宝箱使用次数
        if (m_UserInfo.LastLeaveDate == "")
        {
            // With no stored leave time the allowance starts at 10. After a stored leave time on a
            // different day it resets to 10. On the same day the remaining count carries over.
            m_UserInfo.CanOpenBoxAmount = 10; //这次登录为第一次登录
        }
        else if (!TimeTool.IsSameDay(DateTime.Parse(m_UserInfo.LastLeaveDate)))
        {
            Debug.Log("不是同一天,宝箱开启次数清空");
            m_UserInfo.CanOpenBoxAmount = 10;
        }

        m_UserInfo.PrintUserInfo();

    }
}
