/*
 * Holds the player's owned skins as stacks, each with a Count, loaded lazily from a binary file
 * and replaced by an empty set when absent. AddToList grows an existing stack or inserts a new
 * entry and re-sorts by ID. RemoveToList shrinks a stack and drops it at zero. Lookups read the
 * cached field directly, while the add and remove paths go through GetInfos and so load first.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserGyroSkinData
{
    string fileName = "UserGyroSkinAllInfos";
    UserGyroSkinAllInfos mUserGyroSkinAllInfos = null;
    public UserGyroSkinAllInfos GetInfos()
    {
        if (mUserGyroSkinAllInfos == null)
        {
            mUserGyroSkinAllInfos = ReadInfos();
        }
        if (mUserGyroSkinAllInfos == null)
        {
            Debug.LogWarningFormat("提示 ! 文件路径 :{0}下不存在 :{1}  , 游戏结束时 自动创建{1}.bytes文件", AssetsPath.PersPath.USER_GYRO_DATA_BYTES_PERS, fileName);
            mUserGyroSkinAllInfos = new UserGyroSkinAllInfos();
        }

        return mUserGyroSkinAllInfos;
    }

    public UserGyroSkinAllInfos ReadInfos()
    {
        return DataLoader.Instance.Load<UserGyroSkinAllInfos>(AssetsPath.PersPath.USER_GYRO_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary, false);
    }

    public void SaveInfos()
    {
        if (mUserGyroSkinAllInfos != null)
        {
            DataLoader.Instance.Save<UserGyroSkinAllInfos>(mUserGyroSkinAllInfos, AssetsPath.PersPath.USER_GYRO_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary);
        }
    }

    public UserGyroSkinInfo GetInfoById(int id)
    {
        if (mUserGyroSkinAllInfos == null)
        {
            Debug.LogWarning("mUserGyroSkinAllInfos == null");
            return null;
        }

        foreach (UserGyroSkinInfo info in mUserGyroSkinAllInfos.InfosList)
        {
            if (info.ID == id)
            {
                return info;
            }
        }
        Debug.LogWarningFormat("没有找到对应的{0} {1}", typeof(UserGyroSkinInfo).ToString(), id);
        return null;
    }


    public bool AddToList(UserGyroSkinInfo target, int count = 1)
    {
        // ID 1 is never stored, so adding it reports false and leaves the list unchanged.
        if (target.ID == 1)
        {
            return false;
        }
        List<UserGyroSkinInfo> infos = GetInfos().InfosList;
        for (int i = 0; i < infos.Count; i++)
        {
            if (target.ID == infos[i].ID)
            {
                // The passed object is discarded when a stack already exists; for example Count 2
                // plus count 3 gives 5.
                infos[i].Count += count;

                return true;
            }
        }
        // A new entry's Count is overwritten by count, whatever it held before.
        target.Count = count;
        infos.Add(target);
        SortList(infos);

        return true;
    }



    public void RemoveToList(UserGyroSkinInfo target)
    {
        // Only the pairing of Count -1 with ID 1 returns early; any other target goes through the
        // search.
        if (target.Count == -1 && target.ID == 1)
        {
            return;
        }

        List<UserGyroSkinInfo> infos = GetInfos().InfosList;

        for (int i = 0; i < infos.Count; i++)
        {
            if (target.ID == infos[i].ID)
            {
                infos[i].Count--;
                // Removal happens only at exactly zero: Count 2 becomes 1 and stays, while Count 1
                // becomes 0 and is removed. The break follows at once, so the shifted indices are
                // never visited.
                if (infos[i].Count == 0)
                {
                    infos.RemoveAt(i);
                }
                break;
            }
        }
        SortList(infos);
    }

    public void UpdateInfos(UserGyroSkinAllInfos infos)
    {
        mUserGyroSkinAllInfos = infos;
    }

    private void SortList(List<UserGyroSkinInfo> list)
    {
        for (int i = 0; i < list.Count - 1; i++)
        {
            for (int j = 0; j < list.Count - 1 - i; j++)
            {
                if (list[j].ID > list[j + 1].ID)
                {
                    UserGyroSkinInfo temp = list[j];
                    list[j] = list[j + 1];
                    list[j + 1] = temp;
                }
            }
        }
    }
}
