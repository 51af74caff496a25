using UnityEngine;

/// <summary>
/// Callbacks for one ad slot, handed to UnionSDK at load time. Only OnRewardUser means the player
/// earned the reward.
/// </summary>
public abstract class BaseAdHandler
{
    /// <summary>
    ///  广告加载完成 回调
    /// </summary>
    public abstract void OnAdIsLoaded();
    /// <summary>
    /// 广告显示 回调
    /// </summary>
    public abstract void OnAdShow();
    /// <summary>
    /// 广告加载失败 会回调
    /// </summary>
    public abstract void OnAdFailedToLoad();
    /// <summary>
    /// 广告显示失败 回调
    /// </summary>
    public abstract void OnAdFailedToShow();
    /// <summary>
    /// 广告关闭 回调
    /// </summary>
    public abstract void OnAdClosed();
    /// <summary>
    /// 奖励用户 回调
    /// </summary>
    public abstract void OnRewardUser();
    /// <summary>
    /// 直接跳过  回调
    /// </summary>
    public abstract void OnAdSkipped();
}
