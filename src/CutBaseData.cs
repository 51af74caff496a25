/*
 * Keeps a per-id cache of CutBaseInfo records that are read from JSON files in
 * Data/StaticData/CutBaseData through DataLoader. GetInfosById checks the cache first and loads
 * the file on a miss. SaveInfo writes a record to the file named from its ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class CutBaseData 
{
    private string fileHead = "CutInfo_";
    public Dictionary<int, CutBaseInfo> mInfosDict = new Dictionary<int, CutBaseInfo>();

    public CutBaseInfo GetInfosById(int infoId)
    {
        //优先从字典中获取
        CutBaseInfo _info = null;

        // A hit returns the cached object itself, so changes a caller makes to it are seen by
        // every later caller.
        if (mInfosDict.TryGetValue(infoId, out _info))
        {
            Debug.LogFormat("从缓存中读取:{0}", fileHead + infoId);
            return _info;
        }
        else
        {
            _info = ReadInfoById(infoId);
            // The loaded result is cached even when it is null, so a later call for the same id
            // returns that null without reading the file again.
            mInfosDict.Add(infoId, _info);
            return _info;
        }

    }

    /// <summary>
    /// 读取 CutInfo_{infoId}.json 文件
    /// </summary>
    /// <param name="infoId"></param>
    /// <returns></returns>
    private CutBaseInfo ReadInfoById(int infoId)
    {
        string fileName = fileHead + infoId;
        return Singleton<DataLoader>.Instance.Load<CutBaseInfo>("Data/StaticData/CutBaseData", fileName, AllEnum.SerializaedType.Json, true);
    }

    public void SaveInfo(CutBaseInfo baseInfo)
    {
        if (baseInfo != null)
        {
            // For ID 7 the file name becomes "CutInfo_7". Saving does not touch mInfosDict.
            string filename_ = string.Concat(fileHead, baseInfo.ID);
            Singleton<DataLoader>.Instance.Save<CutBaseInfo>(baseInfo, "Data/StaticData/CutBaseData", filename_, AllEnum.SerializaedType.Json);
        }
    }
}

[System.Serializable]
public class CutBaseInfo
{
    public int ID;
    public string Name;
    public string Introduce;


    /// <summary>
    /// ID and Name are set here; Introduce stays null until JSON fills it.
    /// </summary>
    public CutBaseInfo(int iD, string name)
    {
        ID = iD;
        Name = name;
    }

    public CutBaseInfo()
    {
    }
}
