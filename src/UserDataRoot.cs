/*
 * A singleton that owns every player data store and creates each one the first time it is
 * requested. SaveAllData asks each created store to save, in a fixed order, and skips any store
 * that was never requested. Getting a store is therefore what makes it eligible for saving, which
 * UserDataManager.LoadAllDatas does for all of them at startup. Every getter returns the same
 * store instance for the lifetime of this root.
 */
using UnityEngine;

public class UserDataRoot : Singleton<UserDataRoot>
{
    //定义所有用户数据类
    private UserData mUserData;
    private UserSignInData mUserSignInData;
    private UserGyroData mUserGyroData;
    private UserGyroDesignData mUserGyroDesignData;
    private UserGyroSkinData mUserGyroSkinData;
    private UserTreasureBoxData mUserTreasureBoxData;
    private UserShopData mUserShopData;
    private UserGlueData mUserGlueData;

    #region GetData系列方法
    /// <summary>
    /// 获取到玩家个人数据
    /// </summary>
    /// <returns></returns>
    public UserData GetUserData()
    {
        // Only the store object is created here. UserData reads its file later, when GetInfo is
        // first called.
        if (mUserData == null)
        {
            mUserData = new UserData();
        }
        return mUserData;
    }
    /// <summary>
    /// 获取到玩家登录数据
    /// </summary>
    /// <returns></returns>
    public UserSignInData GetUserSignInData()
    {
        if (mUserSignInData == null)
        {
            mUserSignInData = new UserSignInData();
        }
        return mUserSignInData;
    }


    public UserGyroData GetUserGyroData()
    {
        if (mUserGyroData == null)
        {
            mUserGyroData = new UserGyroData();
        }
        return mUserGyroData;
    }

    public UserGyroDesignData GetUserGyroDesignData()
    {
        if (mUserGyroDesignData == null)
        {
            mUserGyroDesignData = new UserGyroDesignData();
        }
        return mUserGyroDesignData;
    }

    public UserGyroSkinData GetUserGyroSkinData()
    {
        if (mUserGyroSkinData == null)
        {
            mUserGyroSkinData = new UserGyroSkinData();
        }
        return mUserGyroSkinData;
    }

    public UserTreasureBoxData GetUserTreasureBoxData()
    {
        // TreasureBoxManager gets its box list from the store returned here, so both work on the
        // same data.
        if (mUserTreasureBoxData == null)
        {
            mUserTreasureBoxData = new UserTreasureBoxData();
        }
        return mUserTreasureBoxData;
    }

    public UserShopData GetUserShopData()
    {
        if (mUserShopData == null)
        {
            mUserShopData = new UserShopData();
        }
        return mUserShopData;
    }

    public UserGlueData GetUserGlueData()
    {
        if (mUserGlueData == null)
        {
            mUserGlueData = new UserGlueData();
        }
        return mUserGlueData;
    }
    #endregion

    /// <summary>
    /// 保存所有数据方法
    /// </summary>
    public void SaveAllData()
    {
        //保存玩家个人数据
        if (mUserData != null)
        {
            // UserData saves only if its profile was loaded or set.
            mUserData.SaveInfos();
        }
        //保存玩家陀螺数据
        if (mUserGyroData != null)
        {
            mUserGyroData.SaveInfos();
        }
        //保存玩家图纸数据
        if (mUserGyroDesignData != null)
        {
            mUserGyroDesignData.SaveInfos();
        }
        //保存陀螺皮肤数据
        if (mUserGyroSkinData != null)
        {
            mUserGyroSkinData.SaveInfos();
        }
        //保存玩家宝箱数据
        if (mUserTreasureBoxData != null)
        {
            mUserTreasureBoxData.SaveInfos();
        }
        //保存玩家商店数据
        if (mUserShopData != null)
        {
            mUserShopData.SaveInfos();
        }
        //保存玩家材质数据
        if (mUserGlueData != null)
        {
            // UserGlueData likewise writes nothing unless its list object has been loaded or set.
            mUserGlueData.SaveInfos();
        }
        //保存玩家登陆数据
        if (mUserSignInData != null)
        {
            // The sign-in store is saved last.
            mUserSignInData.SaveInfos();
        }
    }

}
