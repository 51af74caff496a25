/*
 * Manages the player's glue inventory, stored as a binary file at the persistent user-data path.
 * GetInfos loads it once, or starts an empty list. AddToList and both RemoveToList overloads go
 * through GetInfos, change the count of one entry and keep the list sorted by ID. GetInfoById,
 * GetInfoCount and haveGlue read the held list directly and do not load it, so before GetInfos has
 * run they report nothing found. A Count of -1 marks an entry that never runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserGlueData
{
    string fileName = "UserGlueAllInfos";
    UserGlueAllInfos mUserGlueAllInfos;

    public UserGlueAllInfos GetInfos()
    {

        if (mUserGlueAllInfos == null)
        {
            // The read happens only while nothing is held. A failed read is replaced below by an
            // empty container, which is then kept.
            mUserGlueAllInfos = ReadInfos();
        }

        if (mUserGlueAllInfos == null)
        {
            Debug.LogWarningFormat("提示 ! 文件路径 :{0}下不存在 :{1}  , 游戏结束时 自动创建{1}.bytes文件", AssetsPath.PersPath.USER_DATA_BYTES_PERS, fileName);
            mUserGlueAllInfos = new UserGlueAllInfos();
        }

        return mUserGlueAllInfos;
    }

    public UserGlueAllInfos ReadInfos()
    {
        return Singleton<DataLoader>.Instance.Load<UserGlueAllInfos>(AssetsPath.PersPath.USER_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary, false);
    }

    public void SaveInfos()
    {
        if (mUserGlueAllInfos != null)
        {
            // The binary file is created or overwritten here. Nothing is written if the list was
            // never loaded.
            Singleton<DataLoader>.Instance.Save<UserGlueAllInfos>(mUserGlueAllInfos, AssetsPath.PersPath.USER_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary);
        }
    }


    public UserGlueInfo GetInfoById(int id)
    {
        // This method does not load data. Until GetInfos has run, it warns and returns null.
        if (mUserGlueAllInfos == null)
        {
            Debug.LogWarning("mUserGlueAllInfos == null");
            return null;
        }
        // The first entry with a matching ID is returned. The list normally holds one entry per
        // ID, because AddToList merges matching IDs.
        foreach (UserGlueInfo info in mUserGlueAllInfos.InfosList)
        {
            if (info.ID == id)
                return info;
        }
        Debug.LogWarningFormat("没有找到对应的{0} {1}", typeof(UserGlueInfo).ToString(), id);
        return null;
    }
    /// <summary>
    /// 获取治具数量
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetInfoCount(int id)
    {
        // Returns 0 for "not held" and also when nothing is loaded yet. An unlimited entry returns
        // -1.
        if (mUserGlueAllInfos == null)
        {
            return 0;
        }
        foreach (UserGlueInfo info in mUserGlueAllInfos.InfosList)
        {
            if (info.ID == id)
                return info.Count;
        }
        return 0;
    }

    /// <summary>
    /// 有没有这个材质
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool haveGlue(int id)
    {
        // This check does not load data either, so it returns false until GetInfos has run.
        if (mUserGlueAllInfos == null)
        {
            return false;
        }
        foreach (UserGlueInfo info in mUserGlueAllInfos.InfosList)
        {
            if (info.ID == id)
                return true;
        }
        return false;
    }

    /// <summary>
    /// 往User陀螺材质信息数组添加本地设计师设计的新陀螺材质信息  比较比较和数量后添加到UserGlueAllInfos文件
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool AddToList(UserGlueInfo target,int count = 1)
    {
        // Uses GetInfos, so the file is loaded if needed.
        List<UserGlueInfo> userInfoList = GetInfos().InfosList;
        for (int i = 0; i < userInfoList.Count; i++)
        {
            // A matching ID adds count to the existing entry. For example, Count 2 with count 3
            // gives 5. The target object is then discarded.
            if (target.ID == userInfoList[i].ID)
            {
                // An unlimited Count of -1 stays unlimited.
                if (userInfoList[i].Count != -1)
                    userInfoList[i].Count += count;
                return true;
            }
        }
        // A new entry stores the target object itself with Count set to count, so later changes to
        // that object also change the list.
        target.Count = count;
        //user 信息列表会刷新
        userInfoList.Add(target);
        // The list is kept in ascending ID order after each insertion. Both paths return true.
        SortList(userInfoList);
        return true;
    }

    /// <summary>
    /// 安装陀螺之后 移除一个治具
    /// </summary>
    /// <param name="target"></param>
    public void RemoveToList(UserGlueInfo target)
    {
        // Only the first entry whose ID matches is changed. If no entry matches, the list is only
        // re-sorted.
        List<UserGlueInfo> userInfoList = GetInfos().InfosList;
        for (int i = 0; i < userInfoList.Count; i++)
        {
            if (target.ID == userInfoList[i].ID)
            {
                // Example: Count 1 drops to 0 and the entry is removed below. Count 3 drops to 2
                // and the entry stays.
                if (userInfoList[i].Count != -1)
                    userInfoList[i].Count--;

                // The entry is removed only when Count reaches exactly 0; an unlimited -1 is not
                // used up.
                if (userInfoList[i].Count == 0)
                {
                    // The loop stops right after RemoveAt, so the index shift it causes is never
                    // walked over.
                    userInfoList.RemoveAt(i);
                    break;
                }
                break;
            }
        }

        SortList(userInfoList);
    }

    /// <summary>
    /// Same steps as the overload above, matched by id instead of by an object.
    /// </summary>
    public void RemoveToList(int id)
    {
        List<UserGlueInfo> userInfoList = GetInfos().InfosList;
        for (int i = 0; i < userInfoList.Count; i++)
        {
            if (id == userInfoList[i].ID)
            {
                if (userInfoList[i].Count != -1)
                    userInfoList[i].Count--;

                if (userInfoList[i].Count == 0)
                {
                    userInfoList.RemoveAt(i);
                    break;
                }
                break;
            }
        }

        SortList(userInfoList);
    }

    public void UpdateInfos(UserGlueAllInfos infos)
    {
        // Replaces the held container. Later saves and lookups use this object.
        mUserGlueAllInfos = infos;
    }

    //排序
    private void SortList(List<UserGlueInfo> list)
    {
        //获取数组长度，遍历数组
        for (int i = 0; i < list.Count - 1; i++)
        {
            //比较相邻的元素，如果后面的比前面的小
            for (int j = 0; j < list.Count - 1 - i; j++)
            {
                if (list[j].ID > list[j + 1].ID)
                {
                    //交换两者
                    UserGlueInfo temp = list[j];
                    list[j] = list[j + 1];
                    list[j + 1] = temp;
                }
            }
        }
    }
}
