/*
 * Holds the player's treasure boxes, loaded lazily from a binary file and replaced by an empty set
 * when absent. AddToList appends a box only when no box with its ID is held, and keeps insertion
 * order rather than sorting. SaveInfos writes the set back.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserTreasureBoxData
{
    string fileName = "UserTreasureBoxInfos";
    UserTreasureBoxInfos mTreasureBoxInfos = null;
    public UserTreasureBoxInfos GetInfos()
    {
        if (mTreasureBoxInfos == null)
        {
            mTreasureBoxInfos = ReadInfos();
        }

        if (mTreasureBoxInfos == null)
        {
            Debug.LogWarningFormat("提示 ! 文件路径 :{0}下不存在 :{1}  , 游戏结束时 自动创建{1}.bytes文件", AssetsPath.PersPath.USER_TREASUREBOX_DATA_BYTES_PERS, fileName);
            mTreasureBoxInfos = new UserTreasureBoxInfos();
        }

        return mTreasureBoxInfos;
    }

    public UserTreasureBoxInfos ReadInfos()
    {
        return DataLoader.Instance.Load<UserTreasureBoxInfos>(AssetsPath.PersPath.USER_TREASUREBOX_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary, false);
    }

    public void SaveInfos()
    {
        if (mTreasureBoxInfos != null)
        {
            DataLoader.Instance.Save<UserTreasureBoxInfos>(mTreasureBoxInfos, AssetsPath.PersPath.USER_TREASUREBOX_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary);
        }
    }

    /// <summary>
    /// Reads the cached field directly, so it returns null until GetInfos or UpdateInfos has run.
    /// </summary>
    public UserTreasureBoxInfo GetInfoById(int id)
    {
        if (mTreasureBoxInfos == null)
        {
            Debug.LogWarning("UserTreasureBoxInfo == null");
            return null;
        }

        foreach (UserTreasureBoxInfo info in mTreasureBoxInfos.InfosList)
        {
            if (info.ID == id)
            {
                return info;
            }
        }

        Debug.LogWarningFormat("没有找到对应的{0} {1}", typeof(UserTreasureBoxInfo).ToString(), id);
        return null;
    }


    public bool AddToList(UserTreasureBoxInfo target)
    {
        List<UserTreasureBoxInfo> infos = GetInfos().InfosList;
        foreach (UserTreasureBoxInfo info in infos)
        {
            if (info.ID == target.ID)
            {
                // A duplicate ID is refused silently, with no dialog, unlike the design list.
                return false;
            }
        }

        // GetInfos returns the same cached object already fetched above, so this adds to that
        // list.
        GetInfos().InfosList.Add(target);
        return true;
    }

    public void UpdateInfos(UserTreasureBoxInfos infos)
    {
        mTreasureBoxInfos = infos;
    }
}
