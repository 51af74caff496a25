/*
 * Logs each ad callback together with the ad ID it was created for. When a reward is granted, it
 * maps that ID to one event code and broadcasts it through EventCenter. Unknown IDs are only
 * logged.
 */
using UnityEngine;

public class DefaultAdHandle : BaseAdHandler
{

    /// <summary>
    /// Set once by the constructor and used only for logging and for choosing the reward event.
    /// </summary>
    string adId = "";

    public DefaultAdHandle() 
    {
        
    }
    public DefaultAdHandle(string adId) 
    {
        this.adId = adId;
    }

    public override void OnAdClosed()
    {
        Debug.Log(adId+"  DefaultAdHandle 广告关闭");
    }

    public override void OnAdFailedToLoad()
    {
        Debug.Log(adId + "  DefaultAdHandle 广告加载失败");
    }

    public override void OnAdFailedToShow()
    {
        Debug.Log(adId + "  DefaultAdHandle 广告显示失败");
    }

    public override void OnAdIsLoaded()
    {
        Debug.Log(adId + "  DefaultAdHandle 广告加载完成");
    }

    public override void OnAdShow()
    {
        Debug.Log(adId + "  DefaultAdHandle 广告显示");
    }

    public override void OnAdSkipped()
    {
        Debug.Log(adId + "  OnAdSkipped 广告显示");
    }

    public override void OnRewardUser()
    {
        Debug.Log(adId + "  DefaultAdHandle 奖励用户");

        // Case labels must be compile-time constants, which is why the slot IDs are declared as
        // const strings. Each known ID raises exactly one event.
        switch (adId)
        {
            case SdkConstDefine.UNION_REWARD_FIXGYRO:
                EventCenter.Broadcast(EventCode.REWARDAD_FIXGYRO);
                break;
            case SdkConstDefine.UNION_REWARD_GETBOX:
                EventCenter.Broadcast(EventCode.REWARDAD_GETBOX);
                break;
            case SdkConstDefine.UNION_REWARD_OPENBOX:
                EventCenter.Broadcast(EventCode.REWARDAD_OPENBOX);
                break;
            case SdkConstDefine.UNION_REWARD_UPDATESHOP:
                EventCenter.Broadcast(EventCode.REWARDAD_UPDATE_SHOP);
                break;

            // An ID outside the four known slots grants no reward; it only writes a log line.
            default:
                Debug.Log(adId + "  奖励用户 失败");
                break;
        }
       
    }

}
