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
        if (baseAttribute == null)
        {
            attribute.Attack = SkinBaseInfo.attribute.Attack + DesignBaseInfo.attribute.Attack;
            attribute.Defence = SkinBaseInfo.attribute.Defence + DesignBaseInfo.attribute.Defence;
            attribute.Speed = SkinBaseInfo.attribute.Speed + DesignBaseInfo.attribute.Speed;
            attribute.Balance = SkinBaseInfo.attribute.Balance + DesignBaseInfo.attribute.Balance;
            attribute.Refinement = SkinBaseInfo.attribute.Refinement + DesignBaseInfo.attribute.Refinement;
            attribute.Quality = SkinBaseInfo.attribute.Quality + DesignBaseInfo.attribute.Quality;
            baseAttribute = attribute;
        }

        return baseAttribute;
    }
}
