/*
 * Holds constants for the ad slot IDs, app key, channel and event names. The slot IDs are shared
 * by AdManager's preload list and DefaultAdHandle's reward switch, so renaming one changes both.
 */
using UnityEngine;

public class SdkConstDefine
{
    public const string UNION_REWARD_UPDATESHOP = "YOUR_REWARD_AD_SLOT_ID_UPDATESHOP"; //更新商店
    public const string UNION_REWARD_FIXGYRO = "YOUR_REWARD_AD_SLOT_ID_FIXGYRO";     //看广告修复陀螺
    public const string UNION_REWARD_OPENBOX = "YOUR_REWARD_AD_SLOT_ID_OPENBOX";     //看广告开箱 
    public const string UNION_REWARD_GETBOX = "YOUR_REWARD_AD_SLOT_ID_GETBOX";      //看广告领取到背包
    public const string APPKEY = "YOUR_APP_KEY";
    public const string CHANNELID = "_chuanshanjia_";

    /// <summary>
    /// These event names are separate from the EventCode values broadcast on reward.
    /// </summary>
    public const string EVENT_UPDATE_SHOP = "event_1";     //更新商店
    public const string EVENT_FIXGYRO = "event_2";     //看广告修复陀螺
    public const string EVENT_GETBOX = "event_3";     //看广告领取到背包
    public const string EVENT_OPENBOX = "event_4";     //看广告开箱 
}
