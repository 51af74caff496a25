/*
 * Keeps the player's gyro collection in memory, loading it lazily from a binary file under the
 * persistent path and falling back to an empty collection when none exists. SaveInfos writes the
 * in-memory copy back, and UpdateInfos replaces it wholesale.
 */
using UnityEngine;


public class UserGyroData
{
    string fileName = "UserGyroAllInfos";
    UserGyroAllInfos mUserGyroInfos = null;
    public UserGyroAllInfos GetInfos()
    {
        if (mUserGyroInfos == null)
        {
            mUserGyroInfos = ReadInfos();
        }
        if (mUserGyroInfos == null)
        {
            Debug.LogWarningFormat("提示 ! 文件路径 :{0}下不存在 :{1}  , 游戏结束时 自动创建{1}.bytes文件", AssetsPath.PersPath.USER_GYRO_DATA_BYTES_PERS, fileName);
            mUserGyroInfos = new UserGyroAllInfos();
        }

        return mUserGyroInfos;
    }

    public UserGyroAllInfos ReadInfos()
    {
        return DataLoader.Instance.Load<UserGyroAllInfos>(AssetsPath.PersPath.USER_GYRO_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary, false);
    }

    public void SaveInfos()
    {
        if (mUserGyroInfos != null)
        {
            DataLoader.Instance.Save<UserGyroAllInfos>(mUserGyroInfos, AssetsPath.PersPath.USER_GYRO_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary);
        }
    }


    /// <summary>
    /// Reads the cached field rather than calling GetInfos, so it returns null until GetInfos or
    /// UpdateInfos has filled it. A match needs both the ID and the gyro type.
    /// </summary>
    public UserGyroInfo GetInfoById(int id, AllEnum.GyroType type = AllEnum.GyroType.Player)
    {
        if (mUserGyroInfos == null || mUserGyroInfos.InfosList == null)
        {
            Debug.LogWarning("mUserGyroInfos == null or mUserGyroInfos.InfosList == null");
            return null;
        }

        foreach (UserGyroInfo info in mUserGyroInfos.InfosList)
        {
            if (info.ID == id && type == info.type)
            {
                return info;
            }
        }
        Debug.LogWarning("mUserGyroInfos == null or mUserGyroInfos.InfosList == null");
        return null;
    }


    public void UpdateInfos(UserGyroAllInfos infos)
    {
        mUserGyroInfos = infos;
    }
}
