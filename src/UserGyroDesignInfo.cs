/*
 * Serializable record of one owned design, copied field by field from its base info, with enum
 * views derived from stored strings and integers.
 */
using System;
using UnityEngine;
using AllEnum;

[Serializable]
public class UserGyroDesignInfo
{

    public int ID;
    public string Name;

    public string designTypeString;

    public AllEnum.GyroDesignType DesignType
    {
        get
        {
           // Parsed on every access; a string that names no GyroDesignType member makes Enum.Parse
           // throw.
           return  (AllEnum.GyroDesignType)(Enum.Parse(typeof(AllEnum.GyroDesignType), designTypeString));
        }
    }
    public string SuitName;
    public string ComJson;
    public string Introduce;

    public int RarityInt;
    public RarityType RarityType
    {
        get
        {
            return (RarityType)RarityInt;
        }
    }

    public float Durability;

    public GyroAttribute attribute = new GyroAttribute();

    public UserGyroDesignInfo() { }
    public UserGyroDesignInfo(GyroDesignBaseInfo baseInfo)
    {
        ID = baseInfo.ID;
        Name = baseInfo.Name;
        designTypeString = baseInfo.designTypeString;
        SuitName = baseInfo.SuitName;
        ComJson = baseInfo.ComJson;
        Introduce = baseInfo.Introduce;
        RarityInt = baseInfo.RarityInt;
        Durability = baseInfo.Durability;

        // GyroAttribute is a reference type, so the design and its base info share one attribute
        // object.
        attribute = baseInfo.attribute ;
    }
}
