/*
 * Serializable gyro component that pairs a skin with a design, holding its own attribute set and a
 * cached sum of the two parts' attributes.
 */
using System;


[Serializable]
public class UserGyroComInfo
{
    public string comJson;

    public UserGyroSkinInfo SkinBaseInfo;
    public UserGyroDesignInfo DesignBaseInfo;

    public float Score;

    public GyroAttribute attribute = new GyroAttribute();
    GyroAttribute baseAttribute;

    /// <summary>
    /// 得到不含加成的属性（蓝图+材质）
    /// </summary>
    public GyroAttribute GetBaseAttribute()
    {
        // Computed once and cached, so later edits to either part's attributes are not reflected.
        // Both SkinBaseInfo and DesignBaseInfo must be non-null on the first call. Example: skin
        // Attack 3 and design Attack 5 give 8.
        if (baseAttribute == null)
        {
            baseAttribute = new GyroAttribute();
            baseAttribute.Attack = SkinBaseInfo.attribute.Attack + DesignBaseInfo.attribute.Attack;
            baseAttribute.Defence = SkinBaseInfo.attribute.Defence + DesignBaseInfo.attribute.Defence;
            baseAttribute.Speed = SkinBaseInfo.attribute.Speed + DesignBaseInfo.attribute.Speed;
            baseAttribute.Balance = SkinBaseInfo.attribute.Balance + DesignBaseInfo.attribute.Balance;
            baseAttribute.Refinement = SkinBaseInfo.attribute.Refinement + DesignBaseInfo.attribute.Refinement;
            baseAttribute.Quality = SkinBaseInfo.attribute.Quality + DesignBaseInfo.attribute.Quality;
        }

        return baseAttribute;
    }
}
