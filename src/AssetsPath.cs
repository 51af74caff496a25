using UnityEngine;

/// <summary>
/// 资源与存档路径
/// </summary>
public static class AssetsPath
{
    /// <summary>
    /// 持久化目录下的存档路径。每次读取时拼接，persistentDataPath 改变后随之改变
    /// </summary>
    public static class PersPath
    {
        //用户信息、签到、胶水
        public static string USER_DATA_BYTES_PERS { get { return Application.persistentDataPath + "/UserData"; } }
        //用户陀螺、图纸、皮肤
        public static string USER_GYRO_DATA_BYTES_PERS { get { return Application.persistentDataPath + "/UserGyroData"; } }
        //用户宝箱
        public static string USER_TREASUREBOX_DATA_BYTES_PERS { get { return Application.persistentDataPath + "/UserTreasureBoxData"; } }
        //用户商店
        public static string USER_USER_SHOP_DATA_BYTES_PERS { get { return Application.persistentDataPath + "/UserShopData"; } }
        //陀螺外形 json
        public static string GYRO_INFO_PERSISTENT_DIR { get { return Application.persistentDataPath + "/GyroInfo"; } }
    }
}
