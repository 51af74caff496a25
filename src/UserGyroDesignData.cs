/*
 * Holds the player's owned designs, loaded lazily from a binary file under the persistent path and
 * replaced by an empty set when the file is absent. AddToList rejects a design whose ID is already
 * held and shows a dialog; otherwise it inserts the design and re-sorts the list by ascending ID.
 * Lookups and haveDesign read the cached field directly, so they only see data after GetInfos or
 * UpdateInfos has run. SaveInfos writes the cached set back.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserGyroDesignData
{
    string fileName = "UserGyroDesignAllInfos";
    UserGyroDesignAllInfos mUserGyroDesignAllInfos = null;
    public UserGyroDesignAllInfos GetInfos()
    {
        if (mUserGyroDesignAllInfos == null)
        {
            mUserGyroDesignAllInfos = ReadInfos();
        }

        if (mUserGyroDesignAllInfos == null)
        {
            Debug.LogWarningFormat("提示 ! 文件路径 :{0}下不存在 :{1}  , 游戏结束时 自动创建{1}.bytes文件", AssetsPath.PersPath.USER_GYRO_DATA_BYTES_PERS, fileName);
            mUserGyroDesignAllInfos = new UserGyroDesignAllInfos();
        }

        return mUserGyroDesignAllInfos;
    }

    public UserGyroDesignAllInfos ReadInfos()
    {
        // Shares its directory constant with the gyro collection; only the file name keeps the two
        // files apart.
        return DataLoader.Instance.Load<UserGyroDesignAllInfos>(AssetsPath.PersPath.USER_GYRO_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary, false);
    }

    public void SaveInfos()
    {
        if (mUserGyroDesignAllInfos != null)
        {
            DataLoader.Instance.Save<UserGyroDesignAllInfos>(mUserGyroDesignAllInfos, AssetsPath.PersPath.USER_GYRO_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary);
        }
    }

    public UserGyroDesignInfo GetInfoById(int id)
    {
        if (mUserGyroDesignAllInfos == null)
        {
            Debug.LogWarning("mUserGyroDesignAllInfos == null");
            return null;
        }

        foreach (UserGyroDesignInfo info in mUserGyroDesignAllInfos.InfosList)
        {
            if (info.ID == id)
            {
                return info;
            }
        }
        Debug.LogWarningFormat("没有找到对应的{0} {1}", typeof(UserGyroDesignInfo).ToString(), id);
        return null;
    }

    /// <summary>
    /// 是否有该图纸
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool haveDesign(int id)
    {
        if (mUserGyroDesignAllInfos == null)
        {
            return false;
        }

        foreach (UserGyroDesignInfo info in mUserGyroDesignAllInfos.InfosList)
        {
            if (info.ID == id)
            {
                return true;
            }
        }

        return false;
    }

    public bool AddToList(UserGyroDesignInfo target)
    {
        // GetInfos is used here so that adding works even before anything was loaded.
        List<UserGyroDesignInfo> infoslist = GetInfos().InfosList;

        foreach (UserGyroDesignInfo info in infoslist)
        {
            if (info.ID == target.ID)
            {
                DialogControl.Instance.ShowInfoDialog("同样的图纸不可以重复获取");
                return false;
            }
        }

        infoslist.Add(target);
        SortList(infoslist);
        return true;
    }

    public void UpdateInfos(UserGyroDesignAllInfos infos)
    {
        mUserGyroDesignAllInfos = infos;
    }
    private void SortList(List<UserGyroDesignInfo> list)
    {
        // Bubble sort by ascending ID. Equal IDs keep their order because only strictly greater
        // neighbours swap. Example: IDs 3,1,2 become 1,3,2 and then 1,2,3 within the first pass.
        for (int i = 0; i < list.Count - 1; i++)
        {
            for (int j = 0; j < list.Count - 1 - i; j++)
            {
                if (list[j].ID > list[j + 1].ID)
                {
                    UserGyroDesignInfo temp = list[j];
                    list[j] = list[j + 1];
                    list[j + 1] = temp;
                }
            }
        }
    }
}
