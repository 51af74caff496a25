/*
 * Caches GyroSkinBaseInfo records read from JSON under Data/StaticData/GyroSkinBaseData, loading
 * each id once on demand. SaveInfo writes a record to the file for its ID. GetAllInfos loads ids 1
 * through 30 into the cache and returns the cache itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GyroSkinBaseData
{
    private string fileHead = "GyroSkinInfo_";
    public Dictionary<int, GyroSkinBaseInfo> mInfosDict = new Dictionary<int, GyroSkinBaseInfo>();

    public GyroSkinBaseInfo GetInfoById(int infoId)
    {
        //优先从字典中获取
        GyroSkinBaseInfo _info = null;

        if (mInfosDict.TryGetValue(infoId, out _info))
        {
            Debug.LogFormat("从缓存中读取:{0} 材质信息", fileHead + infoId);
            return _info;
        }
        else
        {
            // A null load is cached too, so GetAllInfos can hold null values for ids that have no
            // file.
            _info = ReadInfoById(infoId);
            mInfosDict.Add(infoId, _info);
            return _info;
        }

    }

    /// <summary>
    /// 读取 GyroSkinInfo_{infoId}.json 文件
    /// </summary>
    /// <param name="infoId"></param>
    /// <returns></returns>
    private GyroSkinBaseInfo ReadInfoById(int infoId)
    {
        string fileName = fileHead + infoId;
        return Singleton<DataLoader>.Instance.Load<GyroSkinBaseInfo>("Data/StaticData/GyroSkinBaseData", fileName, AllEnum.SerializaedType.Json, true);
    }

    public void SaveInfo(GyroSkinBaseInfo baseInfo)
    {
        if (baseInfo != null)
        {
            // For ID 2 the file name is "GyroSkinInfo_2" in the skin directory. The cache is not
            // updated.
            string filename_ = string.Concat(fileHead, baseInfo.ID);
            Singleton<DataLoader>.Instance.Save<GyroSkinBaseInfo>(baseInfo, "Data/StaticData/GyroSkinBaseData", filename_, AllEnum.SerializaedType.Json);
        }
    }

    public Dictionary<int, GyroSkinBaseInfo> GetAllInfos()
    {
        // Ids 1 to 30 are fetched through GetInfoById, so entries that are already cached are not
        // read again.
        for (int i = 1; i <= 30; i++)
        {
            GetInfoById(i);
        }
        // The returned dictionary is the cache itself, which can also hold ids outside 1 to 30
        // fetched earlier.
        return mInfosDict;
    }
}

[System.Serializable]
/// <summary>
/// 陀螺皮肤基础信息（不会发生变化的
/// </summary>
public class GyroSkinBaseInfo
{
    public int ID;
    public string ResName;
    public string Name;
    public string Introduce;
    public string MatTypeString;//材质的类型
    public int GoldPrice;//购买金币价格
    public int DiamondPrice;//购买钻石资格
    public int RarityInt;
    public float Durability;//耐久度

    public AllEnum.MatType MatType
    {
        get
        {
            // Parsed on every access; a null MatTypeString or an unknown name makes Enum.Parse
            // throw.
            return (AllEnum.MatType)Enum.Parse(typeof(AllEnum.MatType), MatTypeString);
        }

    }

    public AllEnum.RarityType RarityType
    {
        get
        {
            return (AllEnum.RarityType)RarityInt;
        }
    }

    /// <summary>
    /// 每一个皮肤自己的attribute 不是总体陀螺的attribute
    /// </summary>
    public GyroAttribute attribute = new GyroAttribute();

}
