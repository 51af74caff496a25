/*
 * Serializable profile of the player: guide and tip flags, identity, last chosen gyros,
 * currencies, login dates and device details. The three amount properties are not stored; they
 * count entries live through the data objects of the UserDataRoot singleton. PrintUserInfo writes
 * most of these values to the Unity log in one message.
 */
using System;
using UnityEngine;

[Serializable]
public class UserInfo
{
    public bool IsBeginnerGuidance = true;

    public bool MainSceneTip;
    public bool GenerageSceneTip;
    public bool BattleSceneTip;

    public bool IsFirstLogin = true;

    /// <summary>
    /// String fields default to the text "null", not a null reference, so they format and compare
    /// as ordinary strings.
    /// </summary>
    public string UserId = "null";

    public string NickName = "null";

    public string HeadIconId = "null";

    public int Rank;

    /// <summary>
    /// The three last-selected gyro slots start at -1.
    /// </summary>
    public int LastSelectGyro_1 = -1;
    public int LastSelectGyro_2 = -1;
    public int LastSelectGyro_3 = -1;



    public AllEnum.LanuageType Language;

    public int Gold;
    public int Diamond ;


    public int CanOpenBoxAmount = 10;
    /// <summary>
    /// Each read calls GetInfos, which can load the file on first use or create an empty set.
    /// Having no backing field, these counts are not part of the serialized data.
    /// </summary>
    public int GyroAmout { get { return Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfos().InfosList.Count; } }
    public int SkinAmount { get { return Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().GetInfos().InfosList.Count; } }
    public int DesignAmount { get { return Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().GetInfos().InfosList.Count; } }

    public string CreateDate = "";
    public string LastLoginDate = "";
    public string LastLeaveDate = "";

    //app相关
    public string GameVersion = "null";
    public string UserOrigin = "null";

    //系统相关
    public string DeviceID = "null";
    public string MobileType = "null";
    /// <summary>
    /// Screen size defaults to 750 by 1334 until something overwrites it.
    /// </summary>
    public int ScreenWidth = 750;
    public int ScreenHeight = 1334;
    public int CurrentMaxLevel = -1;
    public int LastIntoLevel = -1;

    public void PrintUserInfo()
    {
        // Reading the amount properties here can trigger the same lazy loads. The message leaves
        // out several fields, such as the tip flags and HeadIconId.
        Debug.Log(
                "打印用户信息 :\n"
                + "----------------------------基本信息---------------------------\n"
                + string.Format("玩家是否完成新手引导       : [{0}] \n", IsBeginnerGuidance)
                + string.Format("用户ID                    : [{0}] \n", UserId)
                + string.Format("用户昵称                  : [{0}] \n", NickName)
                + string.Format("最近选择的陀螺LastSelectGyro_1     : [{0}] \n", LastSelectGyro_1)
                + string.Format("最近选择的陀螺LastSelectGyro_2     : [{0}] \n", LastSelectGyro_2)
                + string.Format("最近选择的陀螺LastSelectGyro_3     : [{0}] \n", LastSelectGyro_3)
                + string.Format("玩家 等级                 : [{0}] \n", Rank)
                + string.Format("用户语言                  : [{0}] \n", Language)
                + "----------------------------资源信息---------------------------\n"
                + string.Format("玩家金币               : [{0}] \n", Gold)
                + string.Format("玩家钻石数量            : [{0}] \n", Diamond)
                + string.Format("当天可开启宝箱数量       : [{0}] \n", CanOpenBoxAmount)
                + string.Format("玩家持有 陀螺数量       : [{0}] \n", GyroAmout)
                + string.Format("玩家持有陀螺 材质数量   : [{0}] \n", SkinAmount)
                + string.Format("玩家持有陀螺 图纸数量   : [{0}] \n", DesignAmount)
                + "----------------------------登陆信息---------------------------\n"
                + string.Format("用户创建时间           : [{0}] \n", CreateDate)
                + string.Format("用户上次离开时间        : [{0}] \n", LastLeaveDate)
                + string.Format("用户现在登陆时间            : [{0}] \n", LastLoginDate)
                + "----------------------------系统相关---------------------------\n"
                + string.Format("app当前版本号         : [{0}] \n", GameVersion)
                + string.Format("设备ID                : [{0}] \n", DeviceID)
                + string.Format("屏幕宽度              : [{0}] \n", ScreenWidth)
                + string.Format("屏幕高度              : [{0}] \n", ScreenHeight)
            );
    }
}
