/*
 * Holds a single sign-in record rather than a list, loaded lazily from the user data directory and
 * created empty when the file is missing. SaveInfos writes it back and UpdateInfos replaces it.
 */
using UnityEngine;

public class UserSignInData
{
    string fileName = "UserSignInInfo";
    UserSignInInfo mUserSignInInfo = null;
    public UserSignInInfo GetInfo()
    {
        if (mUserSignInInfo == null)
        {
            mUserSignInInfo = ReadInfos();
        }
        if (mUserSignInInfo == null)
        {
            Debug.LogWarningFormat("提示 ! 文件路径 :{0}下不存在 :{1}  , 游戏结束时 自动创建{1}.bytes文件", AssetsPath.PersPath.USER_DATA_BYTES_PERS, fileName);
            mUserSignInInfo = new UserSignInInfo();
        }

        return mUserSignInInfo;
    }

    public UserSignInInfo ReadInfos()
    {
        return DataLoader.Instance.Load<UserSignInInfo>(AssetsPath.PersPath.USER_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary, false);
    }

    public void SaveInfos()
    {
        if (mUserSignInInfo != null)
        {
            // Nothing is written until GetInfo or UpdateInfos has set the record.
            DataLoader.Instance.Save<UserSignInInfo>(mUserSignInInfo, AssetsPath.PersPath.USER_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary);
        }
    }

    public void UpdateInfos(UserSignInInfo info)
    {
        mUserSignInInfo = info;
    }
}
