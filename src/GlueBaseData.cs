/*
 * Provides id-keyed lookup of GlueBaseInfo records, which are read from JSON under
 * Data/StaticData/GlueBaseData and cached in mInfosDict after the first read. SaveInfo writes a
 * record back under its ID. GlueBaseInfo stores its enum values as a string and an int, and
 * converts them only when read through its properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GlueBaseData
{
    /// <summary>
    /// This prefix also appears in GyroSkinBaseData. The two tables stay separate only because they
    /// use different directories.
    /// </summary>
    private string fileHead = "GyroSkinInfo_";
    public Dictionary<int, GlueBaseInfo> mInfosDict = new Dictionary<int, GlueBaseInfo>();

    public GlueBaseInfo GetInfoById(int infoId)
    {
        //优先从字典中获取
        GlueBaseInfo _info = null;

        if (mInfosDict.TryGetValue(infoId, out _info))
        {
            Debug.LogFormat("从缓存中读取:{0} 材质信息", fileHead + infoId);
            return _info;
        }
        else
        {
            _info = ReadInfoById(infoId);
            // A miss is cached even if the loader returned null. Dictionary.Add is reached only
            // when TryGetValue failed, so it cannot hit a duplicate key.
            mInfosDict.Add(infoId, _info);
            return _info;
        }

    }

    /// <summary>
    /// 读取 GyroSkinInfo_{infoId}.json 文件
    /// </summary>
    /// <param name="infoId"></param>
    /// <returns></returns>
    private GlueBaseInfo ReadInfoById(int infoId)
    {
        string fileName = fileHead + infoId;
        return Singleton<DataLoader>.Instance.Load<GlueBaseInfo>("Data/StaticData/GlueBaseData", fileName, AllEnum.SerializaedType.Json, true);
    }

    public void SaveInfo(GlueBaseInfo baseInfo)
    {
        if (baseInfo != null)
        {
            // For ID 3 the file name becomes "GyroSkinInfo_3" in the glue directory. The cache is
            // left as it was.
            string filename_ = string.Concat(fileHead, baseInfo.ID);
            Singleton<DataLoader>.Instance.Save<GlueBaseInfo>(baseInfo, "Data/StaticData/GlueBaseData", filename_, AllEnum.SerializaedType.Json);
        }
    }
}

[System.Serializable]
/// <summary>
/// 治具基础信息（不会发生变化的
/// 可以用于编辑！
/// </summary>
public class GlueBaseInfo
{
    public int ID;
    public string Name;
    public string Introduce;
    public string PropTypeString;//材质的类型
    /// <summary>
    /// This field is serialized on its own and is not related to the Type property, which parses
    /// PropTypeString.
    /// </summary>
    public AllEnum.PropType type;
    public int GoldPrice;//购买金币价格
    public int DiamondPrice;//购买钻石资格

    public int RarityInt;
    public int FixValue;//影响属性的固定值

    public AllEnum.PropType Type
    {
        get
        {
            // Enum.Parse runs on every access and throws if PropTypeString is null or is not a
            // member name of PropType.
            return (AllEnum.PropType)Enum.Parse(typeof(AllEnum.PropType), PropTypeString);
        }
    }

    public AllEnum.RarityType RarityType
    {
        get
        {
            // This is a plain cast with no range check, so any int value gives a RarityType value,
            // including values that are not defined.
            return (AllEnum.RarityType)RarityInt;
        }
    }
}
