/*
 * Holds the shop state, loaded lazily from its own binary file and replaced by an empty state when
 * absent. SaveInfos writes it back and UpdateInfos swaps it.
 */
using UnityEngine;

public class UserShopData
{
    string fileName = "UserShopAllInfos";
    UserShopAllInfos mUserShopAllInfos = null;
    /// <summary>
    /// The second null check covers a missing file, since the load returns null rather than
    /// throwing in that case.
    /// </summary>
    public UserShopAllInfos GetInfos()
    {
        if (mUserShopAllInfos == null)
        {
            mUserShopAllInfos = ReadInfos();
        }

        if (mUserShopAllInfos == null)
        {
            Debug.LogWarningFormat("提示 ! 文件路径 :{0}下不存在 :{1}  , 游戏结束时 自动创建{1}.bytes文件", AssetsPath.PersPath.USER_USER_SHOP_DATA_BYTES_PERS, fileName);
            mUserShopAllInfos = new UserShopAllInfos();
        }

        return mUserShopAllInfos;
    }

    public UserShopAllInfos ReadInfos()
    {
        return DataLoader.Instance.Load<UserShopAllInfos>(AssetsPath.PersPath.USER_USER_SHOP_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary, false);
    }

    public void SaveInfos()
    {
        if (mUserShopAllInfos != null)
        {
            DataLoader.Instance.Save<UserShopAllInfos>(mUserShopAllInfos, AssetsPath.PersPath.USER_USER_SHOP_DATA_BYTES_PERS, fileName, AllEnum.SerializaedType.Binary);
        }
    }

    /// <summary>
    /// Matches on propId, not ID, and reads the cached field, so it returns null until GetInfos or
    /// UpdateInfos has filled it.
    /// </summary>
    public UserShopInfo GetInfoById(int id)
    {
        if (mUserShopAllInfos == null)
        {
            Debug.LogWarning("mUserShopAllInfos == null");
            return null;
        }

        foreach (UserShopInfo info in mUserShopAllInfos.InfosList)
        {
            if (info.propId == id)
            {
                return info;
            }
        }
        Debug.LogWarningFormat("没有找到对应的{0} {1}", typeof(UserShopInfo).ToString(), id);
        return null;
    }

    public void UpdateInfos(UserShopAllInfos infos)
    {
        mUserShopAllInfos = infos;
    }
}
