/*
 * Serializable record of one owned skin stack, copied from its base info, with a Count and enum
 * views over stored string and integer values.
 */
using System;
using AllEnum;

[Serializable]
public class UserGyroSkinInfo
{
    public int ID;
    public string ResName;

    public string Name;

    public string Introduce;

    public string MatTypeString;//材质类型

    public AllEnum.MatType MatType
    {
        get
        {
            // Parsed on every access and throws when MatTypeString names no MatType member;
            // RarityType below is a plain cast with no range check.
            return (AllEnum.MatType)(Enum.Parse(typeof(AllEnum.MatType), MatTypeString));
        }
    }

    public int RarityInt;
    public RarityType RarityType
    {
        get
        {
            return (RarityType)RarityInt;
        }
    }


    public float Durability;

    public int Count = 1;
    public GyroAttribute attribute = new GyroAttribute();


    public UserGyroSkinInfo() { }
    public UserGyroSkinInfo(GyroSkinBaseInfo baseInfo)
    {
        ID = baseInfo.ID;
        ResName = baseInfo.ResName;
        Name = baseInfo.Name;
        Introduce = baseInfo.Introduce;
        MatTypeString = baseInfo.MatTypeString;
        RarityInt = baseInfo.RarityInt;
        Durability = baseInfo.Durability;

        attribute = baseInfo.attribute;
    }
}
