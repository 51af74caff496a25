/*
 * Caches TreasureBoxBaseInfo records read from JSON under Data/StaticData/TreasureBoxBaseData,
 * keyed by id and loaded once each. SaveInfo writes a record under its ID. GetAllInfos fills the
 * cache for ids 1 through 30. TreasureBoxManager relies on ids 1 to 4 matching the four box types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TreasureBoxBaseData
{
    private string fileHead = "TreasureBoxBaseInfo_";
    public Dictionary<int, TreasureBoxBaseInfo> mInfosDict = new Dictionary<int, TreasureBoxBaseInfo>();

    /// <summary>
    /// 获取宝箱基础信息
    /// </summary>
    /// <param name="infoId"></param>
    /// <returns></returns>
    public TreasureBoxBaseInfo GetInfoById(int infoId)
    {
        //优先从字典中获取
        TreasureBoxBaseInfo _info = null;

        if (mInfosDict.TryGetValue(infoId, out _info))
        {
            Debug.LogFormat("从缓存中读取:{0} 材质信息", fileHead + infoId);
            return _info;
        }
        else
        {
            // A null result from a missing file is cached, so the file is not read again.
            _info = ReadInfoById(infoId);
            mInfosDict.Add(infoId, _info);
            return _info;
        }

    }

    /// <summary>
    /// 读取 TreasureBoxBaseInfo_{infoId}.json 文件
    /// </summary>
    /// <param name="infoId"></param>
    /// <returns></returns>
    private TreasureBoxBaseInfo ReadInfoById(int infoId)
    {
        string fileName = fileHead + infoId;
        return Singleton<DataLoader>.Instance.Load<TreasureBoxBaseInfo>("Data/StaticData/TreasureBoxBaseData", fileName, AllEnum.SerializaedType.Json, true);
    }

    public void SaveInfo(TreasureBoxBaseInfo baseInfo)
    {
        if (baseInfo != null)
        {
            // For ID 4 the file name is "TreasureBoxBaseInfo_4". The cache stays unchanged.
            string filename_ = string.Concat(fileHead, baseInfo.ID);
            Singleton<DataLoader>.Instance.Save<TreasureBoxBaseInfo>(baseInfo, "Data/StaticData/TreasureBoxBaseData", filename_, AllEnum.SerializaedType.Json);
        }
    }

    public Dictionary<int, TreasureBoxBaseInfo> GetAllInfos()
    {
        // Each of ids 1 to 30 is looked up through the cache, so the dictionary gains at most 30
        // entries here.
        for (int i = 1; i <= 30; i++)
        {
            GetInfoById(i);
        }
        return mInfosDict;
    }
}

[System.Serializable]
public class TreasureBoxBaseInfo
{
    public int ID;
    public string Name;
    public string Introduce;
    public string typeString;

    /// <summary>
    /// Loaded from JSON as a float. Nothing in these files converts it to a time unit.
    /// </summary>
    public float LockTime;//开启时间

    //概率数值
    public float[] Probability;

    //道具出现需要的钻石价格
    public int[] Golds;

    public AllEnum.TreasureBoxType BoxType
    {
        get
        {
            // Throws if typeString is null or does not name a TreasureBoxType member.
            return (AllEnum.TreasureBoxType)Enum.Parse(typeof(AllEnum.TreasureBoxType), typeString);
        }
    }
}
