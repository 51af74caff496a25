using UnityEngine;

public class UserSignInData
{
    string fileName = "UserSignInInfo";
    UserSignInInfo mUserInfo = null;
    public UserSignInInfo GetInfo()
    {
        if (mUserInfo == null)
        {
            mUserInfo = ReadInfos();
        }
        if (mUserInfo == null)
        {
            Debug.LogWarningFormat("提示 ! 文件路径 :{0}下不存在 :{1}  , 游戏结束时 自动创建{1}.bytes文件", AssetsPath.PersPath.USER_DATA_BYTES_PERS, fileName);
            mUserInfo = new UserSignInInfo();
        }

        return mUserInfo;
    }

    public UserSignInInfo ReadInfos()
    {
        return DataLoader.Instance.Load<UserSignInInfo>(AssetsPath.PersPath.USER_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary, false);
    }

    public void SaveInfos()
    {
        if (mUserInfo != null)
        {
            DataLoader.Instance.Save<UserSignInInfo>(mUserInfo, AssetsPath.PersPath.USER_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary);
        }
    }

    public void UpdateInfos(UserSignInInfo info)
    {
        mUserInfo = info;
    }
}
