/*
 * Holds the player's UserInfo profile in memory. The profile is read once from a binary file at
 * the persistent user-data path, and a fresh UserInfo is made if the file is not there. SaveInfos
 * writes whatever instance is held at that moment.
 */
using UnityEngine;

/// <summary>
/// 玩家数据structure中心
/// 玩家数据的保存和读取控制中心
/// </summary>
public class UserData
{
    string fileName = "UserInfo";
    private UserInfo mUserInfo;

    public UserInfo GetInfo()
    {
        if(mUserInfo== null)
        {
            // The file is read only while nothing is cached. After a failed read the new empty
            // UserInfo is cached, so the file is not read again.
            mUserInfo = ReadInfos();
        }

        if(mUserInfo == null)
        {
            Debug.LogWarningFormat("提示 ! 文件路径 :{0}下不存在 :{1}  , 游戏结束时 自动创建{1}.bytes文件", AssetsPath.PersPath.USER_DATA_BYTES_PERS, fileName);
            // This profile exists only in memory until SaveInfos writes it.
            mUserInfo= new UserInfo();
        }

        return mUserInfo;
    }

    /// <summary>
    /// 请不要调用Singleton<DataLoader>.Instance.LoadBinaryFileToObject()
    /// 去读取结构化数据文件
    /// 调用方法 Singleton<DataLoader>.Instance.Load()
    /// </summary>
    /// <returns></returns>
    public UserInfo ReadInfos()
    {
        return Singleton<DataLoader>.Instance.Load<UserInfo>(AssetsPath.PersPath.USER_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary, false);
    }

    public void SaveInfos()
    {
        // Nothing is written if GetInfo has never run and UpdateInfos has not set an instance.
        if (mUserInfo != null)
        {
            Singleton<DataLoader>.Instance.Save<UserInfo>(mUserInfo, AssetsPath.PersPath.USER_DATA_BYTES_PERS,
                fileName, AllEnum.SerializaedType.Binary);
        }
    }

    public void UpdateInfos(UserInfo info)
    {
        // Replaces the held profile. The next SaveInfos writes this object.
        mUserInfo = info;
    }
}
