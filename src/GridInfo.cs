/*
 * Data component holding a grid item's ids, name and its linked user gyro, gyro base and shop
 * records.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridInfo : MonoBehaviour
{
    public int ID;
    public int GridID;
    public string Name;

    public UserGyroInfo mUserGyroInfo;
    public GyroBaseInfo mGyroBaseInfo;
    public UserShopInfo mShopInfo;
}
