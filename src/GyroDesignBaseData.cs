/*
 * Caches GyroDesignBaseInfo blueprint records read from JSON under
 * Data/StaticData/GyroDesignBaseData. GetInfoById loads an id once and keeps it. GetAllInfos fills
 * the cache for ids 1 through 48. Unlike the other static tables, SaveInfo also writes the saved
 * record into the cache, so later lookups return it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GyroDesignBaseData
{
    private string fileHead = "GyroDesginInfo_";
    public Dictionary<int, GyroDesignBaseInfo> mInfosDict = new Dictionary<int, GyroDesignBaseInfo>();

    /// <summary>
    /// 获取到陀螺图纸
    /// 号数
    /// </summary>
    /// <param name="infoId"></param>
    /// <returns></returns>
    public GyroDesignBaseInfo GetInfoById(int infoId)
    {
        //优先从字典中获取
        GyroDesignBaseInfo _info = null;

        if (mInfosDict.TryGetValue(infoId, out _info))
        {
            Debug.LogFormat("从缓存中读取:{0} 图纸信息", fileHead + infoId);
            return _info;
        }
        else
        {
            // A missing file caches a null for that id.
            _info = ReadInfoById(infoId);
            mInfosDict.Add(infoId, _info);
            return _info;
        }

    }

    public Dictionary<int, GyroDesignBaseInfo> GetAllInfos()
    {
        // Every id from 1 to 48 goes through GetInfoById, so ids that are already cached are not
        // reread, and an id with no file leaves a null entry in the result.
        for (int i = 1; i <= 48 ; i++)
        {
            GetInfoById(i);
        }
        // This is the live cache dictionary, not a copy. Changing it changes what GetInfoById
        // returns.
        return mInfosDict;
    }
    /// <summary>
    /// 读取 GyroDesginInfo_{infoId}.json 文件
    /// </summary>
    /// <param name="infoId"></param>
    /// <returns></returns>
    public GyroDesignBaseInfo ReadInfoById(int infoId)
    {
        string fileName = fileHead + infoId;
        return Singleton<DataLoader>.Instance.Load<GyroDesignBaseInfo>("Data/StaticData/GyroDesignBaseData", fileName, AllEnum.SerializaedType.Json, true);
    }

    public void SaveInfo(GyroDesignBaseInfo baseInfo)
    {
        if (baseInfo != null)
        {
            string filename_ = string.Concat(fileHead, baseInfo.ID);
            Singleton<DataLoader>.Instance.Save<GyroDesignBaseInfo>(baseInfo, "Data/StaticData/GyroDesignBaseData", filename_, AllEnum.SerializaedType.Json);
            // The indexer is used instead of Add, so saving an id that is already cached replaces
            // the entry instead of throwing.
            mInfosDict[baseInfo.ID] = baseInfo;
        }
    }
}



[System.Serializable]
public class GyroDesignBaseInfo
{
    public int ID;
    public string Name;
    public string designTypeString;
    public string SuitName; //套装名字
    public string ComJson;
    public string Introduce;
    public int GoldPrice;//购买金币价格
    public int DiamondPrice;//购买钻石资格

    public int RarityInt; //设计图稀有度
    public float Durability; //耐久度

    public AllEnum.GyroDesignType DesignType
    {
        get
        {
            // Parsed on every access; throws if designTypeString is null or is not a
            // GyroDesignType name.
            return (AllEnum.GyroDesignType)Enum.Parse(typeof(AllEnum.GyroDesignType), designTypeString);
        }
    }

    public AllEnum.RarityType RarityType
    {
        get
        {
            // A plain cast of RarityInt with no range check.
            return (AllEnum.RarityType)RarityInt;
        }
    }

    public GyroAttribute attribute = new GyroAttribute();


}
