/*
 * Serializable state of one treasure box, built only from its base info because it has no
 * parameterless constructor.
 */
using System;
using UnityEngine;
using AllEnum;

[Serializable]
public class UserTreasureBoxInfo
{
    public int ID;
    public string Name;


    public string Introduce;
    public string typeString;

    public TreasureBoxType BoxType
    {
        get
        {
            // Parsed on each read; a typeString that names no TreasureBoxType member throws.
            return (TreasureBoxType)Enum.Parse(typeof(TreasureBoxType), typeString);
        }
    }
    public bool UnLock;

    /// <summary>
    /// 开启需要的总时间
    /// </summary>
    public float TotalLockTime;
    public float LockTime;

    /// <summary>
    /// 上锁日期
    /// </summary>
    public string GetBoxDate;

    //概率

    public float[] Probability;

    public int[] Golds;

    public UserTreasureBoxInfo(TreasureBoxBaseInfo baseInfo)
    {
        ID = baseInfo.ID;
        Name = baseInfo.Name;
        Introduce = baseInfo.Introduce;
        typeString = baseInfo.typeString;
        // Both timers start at the base lock time, and the arrays below are shared with the base
        // info rather than copied.
        TotalLockTime = baseInfo.LockTime;
        LockTime = baseInfo.LockTime;
        Probability = baseInfo.Probability;
        Golds = baseInfo.Golds;

        GetBoxDate = TimeTool.GetFormatString();
    }
}
