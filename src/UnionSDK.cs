/*
 * Each component handles one ad slot and one handler at a time, and a later LoadRewardAd replaces
 * both. Loading registers this object as the load listener, and a loaded ad is kept until
 * ShowRewardAd hands it out once. Showing registers this object for the ad's show, reward and
 * close callbacks. Every close starts a new load for the same slot.
 */
using ByteDance.Union;
using UnityEngine;

/// <summary>
/// 穿山甲激励视频的封装：AdManager 为每个广告位建一个，加载和展示的结果都回调给加载时传入的 handler。
/// </summary>
public class UnionSDK : MonoBehaviour, IRewardVideoAdListener, IRewardAdInteractionListener
{
    private string adId;
    private BaseAdHandler handler;
    /// <summary>
    /// 已加载、还没展示的广告；一条广告只能展示一次。
    /// </summary>
    private RewardVideoAd rewardAd;

    /// <summary>
    /// 加载激励视频
    /// </summary>
    /// <param name="adId">广告位ID</param>
    /// <param name="handler">回调</param>
    public void LoadRewardAd(string adId, BaseAdHandler handler)
    {
        this.adId = adId;
        this.handler = handler;
        // The old ad is cleared before the request. A show called while loading therefore reports
        // a failure instead of replaying an ad that was already used.
        rewardAd = null;
        RewardAdNetwork.LoadRewardVideoAd(adId, this);
    }

    /// <summary>
    /// 展示已加载的激励视频；没有加载好的广告时回调显示失败
    /// </summary>
    public void ShowRewardAd()
    {
        if (rewardAd == null)
        {
            Debug.Log(adId + "  UnionSDK 没有加载好的广告");
            // The ?. is needed because handler is still null if this runs before the first
            // LoadRewardAd.
            handler?.OnAdFailedToShow();
            return;
        }
        RewardVideoAd ad = rewardAd;
        // The field is cleared before the ad plays, so a second call reports a failure instead of
        // showing the same ad again.
        rewardAd = null;
        ad.SetRewardAdInteractionListener(this);
        ad.ShowRewardVideoAd();
    }

    public void OnError(int code, string message)
    {
        Debug.LogFormat("{0}  UnionSDK 加载失败 {1}: {2}", adId, code, message);
        handler.OnAdFailedToLoad();
    }

    public void OnRewardVideoAdLoad(RewardVideoAd ad)
    {
        rewardAd = ad;
        handler.OnAdIsLoaded();
    }

    public void OnAdShow()
    {
        handler.OnAdShow();
    }

    /// <summary>
    /// 只有广告平台确认了奖励才奖励用户
    /// </summary>
    public void OnRewardVerify(bool rewardVerify)
    {
        if (rewardVerify)
        {
            handler.OnRewardUser();
        }
    }

    /// <summary>
    /// 关闭后为同一广告位预加载下一条
    /// </summary>
    public void OnAdClose()
    {
        handler.OnAdClosed();
        // The reload uses the same slot and handler. If it fails, the result arrives through
        // OnError as OnAdFailedToLoad.
        LoadRewardAd(adId, handler);
    }
}
