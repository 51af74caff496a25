/*
 * The player's owned copy of a glue record. It holds the GlueBaseInfo fields it copies plus a
 * Count of how many are held. The constructor copies the static values, and Count starts at 1.
 */
using System;
using UnityEngine;

[Serializable]
public class UserGlueInfo
{
    public int ID;
    public string Name;
    public string PropTypeString;
    public string Introduce;
    public int GoldPrice;//购买金币价格
    public int DiamondPrice;//购买钻石资格
    public int RarityInt;
    public int FixValue;//影响属性的固定值

    public AllEnum.PropType Type
    {
        get
        {
            // Parsed on each access; throws if PropTypeString is null or is not a PropType name.
            return (AllEnum.PropType)Enum.Parse(typeof(AllEnum.PropType), PropTypeString);
        }
    }

    public AllEnum.RarityType RarityType
    {
        get
        {
            return (AllEnum.RarityType)RarityInt;
        }
    }
    //如果收集数量变成 -1 那么没有限制
    public int Count = 1;

    /// <summary>
    /// A null info throws a NullReferenceException. The separate type field of GlueBaseInfo is not
    /// copied; only PropTypeString is.
    /// </summary>
    public UserGlueInfo(GlueBaseInfo info)
    {
        ID = info.ID;
        Name = info.Name;
        PropTypeString = info.PropTypeString;
        Introduce = info.Introduce;
        RarityInt = info.RarityInt;
        GoldPrice = info.GoldPrice;
        DiamondPrice = info.DiamondPrice;
        FixValue = info.FixValue;
    }
}
