/*
 * Holds the gyro static data. GyroBaseData caches GyroBaseInfo records read from JSON under
 * Data/StaticData/GyroBaseData, loading each id once through GetInfoById. A GyroBaseInfo holds
 * three component slots and an overall GyroAttribute. Each slot has its own attribute, skin id and
 * design id. GyroAttribute.GetDiscountsAttribute scales all six stats in place.
 */
using System.Collections.Generic;
using UnityEngine;

public class GyroBaseData
{
    private string fileHead = "GyroInfo_";
    public Dictionary<int, GyroBaseInfo> mInfosDict = new Dictionary<int, GyroBaseInfo>();

    public GyroBaseInfo GetInfoById(int infoId)
    {
        //优先从字典中获取
        GyroBaseInfo _info = null;

        if (mInfosDict.TryGetValue(infoId, out _info))
        {
            Debug.LogFormat("从缓存中读取:{0}", fileHead + infoId);
            return _info;
        }
        else
        {
            // A null load result is stored as well, so a missing file is read only once per id.
            _info = ReadInfoById(infoId);
            mInfosDict.Add(infoId, _info);
            return _info;
        }

    }

    /// <summary>
    /// 读取 GyroInfo_{infoId}.json 文件
    /// </summary>
    /// <param name="infoId"></param>
    /// <returns></returns>
    public GyroBaseInfo ReadInfoById(int infoId)
    {
        string fileName = fileHead + infoId;
        return Singleton<DataLoader>.Instance.Load<GyroBaseInfo>("Data/StaticData/GyroBaseData", fileName, AllEnum.SerializaedType.Json, true);
    }

    public void SaveInfo(GyroBaseInfo baseInfo)
    {
        if (baseInfo != null)
        {
            // For ID 12 the file name is "GyroInfo_12". SaveInfo does not update the cache.
            string filename_ = string.Concat(fileHead, baseInfo.ID);
            Singleton<DataLoader>.Instance.Save<GyroBaseInfo>(baseInfo, "Data/StaticData/GyroBaseData", filename_, AllEnum.SerializaedType.Json);
        }
    }
}

[System.Serializable]
/// <summary>
/// 陀螺基础信息（不会发生变化的
/// 可以用于编辑！
/// </summary>
public class GyroBaseInfo
{
    public int ID;
    public string Name;
    public string Introduce;
    public float Durability;
    /// <summary>
    /// Records whose JSON omits type keep Enemy, because the field initializer runs before the
    /// loaded values are applied.
    /// </summary>
    public AllEnum.GyroType type = AllEnum.GyroType.Enemy;

    /// <summary>
    /// The initializers make every slot and attribute non-null on a freshly constructed record.
    /// </summary>
    public GyroComBaseInfo ComBaseInfo1 = new GyroComBaseInfo();
    public GyroComBaseInfo ComBaseInfo2 = new GyroComBaseInfo();
    public GyroComBaseInfo ComBaseInfo3 = new GyroComBaseInfo();

    public GyroAttribute attribute = new GyroAttribute();
}

[System.Serializable]
public class GyroComBaseInfo
{
    public string comJson;
    public int skinID;
    public int DesignID;

    public GyroAttribute attribute = new GyroAttribute();
}

[System.Serializable]
public class GyroAttribute
{
    public float Attack; //攻击力
    public float Defence;//防御力
    public float Quality;//品质
    public float Balance;//平衡性
    public float Speed; //速度
    public float Refinement; //精炼


    /// <summary>
    /// The parameterless constructor below is what leaves all six stats at 0 when they are not
    /// given.
    /// </summary>
    public GyroAttribute(float attack, float defence, float quality, float balance, float speed, float refinement)
    {
        Attack = attack;
        Defence = defence;
        Quality = quality;
        Balance = balance;
        Speed = speed;
        Refinement = refinement;
    }

    public GyroAttribute()
    {
    }

    /// <summary>
    /// 根据fixvalue来对attri 进行修改
    /// </summary>
    /// <param name="score"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public static GyroAttribute GetDiscountsAttribute(float score, GyroAttribute target)
    {
        target.Attack = Mathf.RoundToInt(target.Attack * score);
        target.Defence = Mathf.RoundToInt(target.Defence * score);
        target.Quality = Mathf.RoundToInt(target.Quality * score);
        target.Balance = Mathf.RoundToInt(target.Balance * score);
        target.Speed = Mathf.RoundToInt(target.Speed * score);
        target.Refinement = Mathf.RoundToInt(target.Refinement * score);
        return target;
    }
}
