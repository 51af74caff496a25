/*
 * Runs every rewarded ad through one component. On Android, Start preloads four fixed ad slots.
 * LoadReward and ShowReward both go through GetUnion, which keeps one child GameObject with a
 * UnionSDK component per ad ID. ShowReward passes no ID, so the ID is carried by which component
 * it reaches.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 广告管理器，是广告所有行为的调度中心，所有脚本都只需与&lt;b&gt;广告管理器&lt;/b&gt;进行交互
/// </summary>
public class AdManager: MMOSingleton<AdManager>
{

    private Dictionary<string, UnionSDK> cacheUnionDict = new();
    /// <summary>
    /// Maps each ad ID to its child GameObject; an entry can point to a destroyed object, which
    /// GetUnion detects and replaces.
    /// </summary>
    private Dictionary<string, GameObject> cacheDict = new();
    void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        // Preloading happens only on Android; elsewhere nothing loads unless LoadReward is called
        // directly.
        if (Application.platform == RuntimePlatform.Android)
        {
            InitAllAd();
        }
    }

    private void OnDestroy()
    {
        cacheDict.Clear();
    }

    void InitAllAd() 
    {
        LoadReward(SdkConstDefine.UNION_REWARD_FIXGYRO);
        LoadReward(SdkConstDefine.UNION_REWARD_GETBOX);
        LoadReward(SdkConstDefine.UNION_REWARD_OPENBOX);
        LoadReward(SdkConstDefine.UNION_REWARD_UPDATESHOP);

    }

   
    /// <summary>
    /// 加载广告
    /// </summary>
    /// <param name="adID"></param>
    public void LoadReward(string adID)
    {

        UnionSDK unionSDK = GetUnion(adID);
        // Each load gets a new DefaultAdHandle bound to this ID, so its reward callback can tell
        // which reward to grant.
        unionSDK.LoadRewardAd(adID, new DefaultAdHandle(adID));
        
    }
    /// <summary>
    /// 展示激励广告
    /// </summary>
    /// <param name="adID"></param>
    public void ShowReward(string adID)
    {
        UnionSDK unionSDK = GetUnion(adID);
        // The component returned here is the cached one LoadReward used for the same ID, for
        // example GetUnion("A") twice yields one object.
        unionSDK.ShowRewardAd();

    }

    /// <summary>
    /// 根据广告ID获取联盟全局对象====每个广告都获取一个全局对象，用于激励视频的回调，方法内会new或获取全局对象
    /// </summary>
    /// <param name="adID"></param>
    /// <returns></returns>
    public UnionSDK GetUnion(string adID) 
    {
        GameObject _Go = null;

        if (cacheDict.ContainsKey(adID)) 
        {
            _Go = cacheDict[adID];

            // A destroyed Unity object compares equal to null, so the stale entry is dropped and a
            // fresh object is created below.
            if (_Go != null)
            {
                return _Go.GetComponent<UnionSDK>();
            }
            else 
            {
                cacheDict.Remove(adID);
            }
        }
        
        _Go = new GameObject($"UnionAd_{adID}");
        // Parenting under the manager groups every ad object under it.
        _Go.transform.SetParent(transform);

        UnionSDK unionSDK = _Go.AddComponent<UnionSDK>();
        cacheDict[adID] = _Go;

        return unionSDK;
    }

}
