/*
 * Draws shop rewards. GetRarityByProb chooses a rarity from up to four weights. GetSkin and
 * GetDesign then pick a random item of that rarity. Skins fall back to the nearest rarity that has
 * any. Designs come only from a pool of designs the player does not own yet, and the caller
 * removes given designs so they do not repeat until ResetDesignHandOutPool refills the pool.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具抽取：先按权重抽一个品质，再从该品质中随机一个皮肤或图纸。
/// 权重按 S、A、B、C 的顺序排列，weight[0] 是 S 级；权重是相对值，不必加起来为 1。
/// 例如商店 (0.05, 0.15, 0.2, 0.6)：S 级 5%，C 级 60%
/// </summary>
public class PropGetter : Singleton<PropGetter>
{
    //参与抽取的品质数（S、A、B、C）
    private const int RARITY_COUNT = 4;

    //图纸发放池：商店每次刷新前重置，发出去的图纸移出，保证一次刷新中图纸不重复
    private List<GyroDesignBaseInfo> designHandOutPool = new List<GyroDesignBaseInfo>();

    public override void Init()
    {
        ResetDesignHandOutPool();
    }

    /// <summary>
    /// 创建概率对象，参数依次为 S、A、B、C 的权重
    /// </summary>
    public PropProbability CreatePropProbability(params float[] weight)
    {
        PropProbability prob = new PropProbability();
        // The weights are cloned, so later changes to the caller's array do not affect the object.
        prob.weight = (float[])weight.Clone();
        return prob;
    }

    /// <summary>
    /// 按权重抽取品质；没有任何正权重时返回 Null
    /// </summary>
    public AllEnum.RarityType GetRarityByProb(PropProbability prob)
    {
        // Extra weights past the fourth are ignored. Negative weights count as 0 in the total.
        int count = prob.weight == null ? 0 : Mathf.Min(prob.weight.Length, RARITY_COUNT);
        float total = 0;
        for (int i = 0; i < count; i++)
        {
            total += Mathf.Max(prob.weight[i], 0);
        }
        if (total <= 0)
        {
            Debug.LogError("抽取品质失败：没有大于0的权重");
            return AllEnum.RarityType.Null;
        }

        // Random.Range with floats can return total itself, and the fallback after the loop covers
        // that case.
        float r = Random.Range(0f, total);
        int last = 0;
        for (int i = 0; i < count; i++)
        {
            if (prob.weight[i] <= 0)
            {
                continue;
            }
            // With weights (0.05, 0.15, 0.2, 0.6) and r = 0.3, the loop goes 0.3 → 0.25 → 0.10,
            // and 0.10 < 0.2 picks index 2, which is B.
            if (r < prob.weight[i])
            {
                return IndexToRarity(i);
            }
            r -= prob.weight[i];
            last = i;
        }
        // r 恰好取到总和时落在最后一个有权重的品质
        return IndexToRarity(last);
    }

    /// <summary>
    /// 抽取一个皮肤。抽中的品质没有皮肤时改取最接近的品质，有皮肤数据就不会返回 null
    /// </summary>
    public GyroSkinBaseInfo GetSkin(PropProbability prob)
    {
        Dictionary<int, GyroSkinBaseInfo> allSkins = Singleton<StaticDataRoot>.Instance.GetGyroSkinData().GetAllInfos();
        int rarity = (int)GetRarityByProb(prob);
        // The step is the rarity distance. Step 0 is the drawn rarity, and each further step takes
        // both neighbours at that distance, so ties between higher and lower are picked at random.
        for (int step = 0; step <= RARITY_COUNT; step++)
        {
            List<GyroSkinBaseInfo> skins = new List<GyroSkinBaseInfo>();
            foreach (GyroSkinBaseInfo info in allSkins.Values)
            {
                if (info != null && System.Math.Abs(info.RarityInt - rarity) == step)
                {
                    skins.Add(info);
                }
            }
            if (skins.Count > 0)
            {
                return skins[Random.Range(0, skins.Count)];
            }
        }
        Debug.LogError("没有可抽取的皮肤");
        return null;
    }

    /// <summary>
    /// 从发放池中抽取一个玩家未拥有的图纸，池中没有该品质的未拥有图纸时返回 null（调用方改发皮肤）。
    /// 抽出的图纸不会自动移出发放池，需要时调用 RemoveDesignToCacheList
    /// </summary>
    public GyroDesignBaseInfo GetDesign(PropProbability prob)
    {
        AllEnum.RarityType rarity = GetRarityByProb(prob);
        // Ownership is checked at draw time, so designs bought after the last reset are skipped
        // without rebuilding the pool.
        List<GyroDesignBaseInfo> designs = designHandOutPool.FindAll(info => info.RarityType == rarity && !Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().haveDesign(info.ID));
        if (designs.Count == 0)
        {
            return null;
        }
        return designs[Random.Range(0, designs.Count)];
    }

    /// <summary>
    /// 重置图纸发放池为全部图纸
    /// </summary>
    public void ResetDesignHandOutPool()
    {
        designHandOutPool.Clear();
        foreach (GyroDesignBaseInfo info in Singleton<StaticDataRoot>.Instance.GetGyroDesginData().GetAllInfos().Values)
        {
            if (info != null)
            {
                designHandOutPool.Add(info);
            }
        }
    }

    /// <summary>
    /// 已发放的图纸移出发放池，下次重置前不会再抽到
    /// </summary>
    public void RemoveDesignToCacheList(GyroDesignBaseInfo info)
    {
        // The match is by ID, so a separate instance with the same ID is removed too.
        designHandOutPool.RemoveAll(design => design.ID == info.ID);
    }

    //weight 下标 0..3 对应 S、A、B、C
    private AllEnum.RarityType IndexToRarity(int index)
    {
        // Index 0 gives enum value 4 and index 3 gives 1. This relies on S through C holding the
        // values 4 down to 1.
        return (AllEnum.RarityType)(RARITY_COUNT - index);
    }
}
