using System;
using UnityEngine;
using AllEnum;

[Serializable]
public class UserShopInfo
{
    public int ID;

    public PropType type;
    public int Gold;

    /// <summary>
    /// 商品ID
    /// </summary>
    public int propId;
    /// <summary>
    /// 材质信息
    /// </summary>
    public GyroSkinBaseInfo skinInfo;
    /// <summary>
    /// 图纸信息
    /// </summary>
    public GyroDesignBaseInfo designInfo;

    public GlueBaseInfo glueInfo;

    public int Count = 1;
}
