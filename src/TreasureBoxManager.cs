/*
 * Manages the player's treasure boxes. The constructor takes a reference to the player's stored
 * box list from UserDataRoot, so adding to that list changes the data that UserDataRoot saves.
 * GetBox turns a box type into static record 1 to 4 and appends a new box if fewer than 100 are
 * held. GetBoxTypeByProbability turns the rarity that PropGetter picks into a box type.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 宝箱管理类
/// </summary>
public class TreasureBoxManager : Singleton<TreasureBoxManager>
{
    private List<UserTreasureBoxInfo> boxInfosList;

    /// <summary>
    /// With 99 boxes held, one more is accepted and the count reaches 100. With 100 held, GetBox
    /// refuses.
    /// </summary>
    private int BoxMaxCount = 100;//宝箱的最大个数

    public TreasureBoxManager()
    {
        //通过管理类 获取到玩家的宝箱列表
        boxInfosList = Singleton<UserDataRoot>.Instance.GetUserTreasureBoxData().GetInfos().InfosList;
    }

    /// <summary>
    /// 获取到一个宝箱以后 会进行存储
    /// 存储在 Bag  对应的宝箱id字典列表中
    /// </summary>
    /// <returns></returns>
    public bool GetBox(AllEnum.TreasureBoxType type, out UserTreasureBoxInfo boxInfo)
    {
        TreasureBoxBaseInfo info = null;
        //  获取到的宝箱类型 是类型枚举type
        switch (type)
        {
            // Common, Rare, Epic and Legend map to static ids 1, 2, 3 and 4. Any other type leaves
            // info null.
            case AllEnum.TreasureBoxType.Common:
                info = Singleton<StaticDataRoot>.Instance.GetTreasureBoxData().GetInfoById(1);
                break;
            case AllEnum.TreasureBoxType.Rare:
                info = Singleton<StaticDataRoot>.Instance.GetTreasureBoxData().GetInfoById(2);
                break;
            case AllEnum.TreasureBoxType.Epic:
                info = Singleton<StaticDataRoot>.Instance.GetTreasureBoxData().GetInfoById(3);
                break;
            case AllEnum.TreasureBoxType.Legend:
                info = Singleton<StaticDataRoot>.Instance.GetTreasureBoxData().GetInfoById(4);
                break;
        }

        // The box is built and handed out through boxInfo even when the list is full, but it is
        // only stored when there is room.
        boxInfo = new UserTreasureBoxInfo(info);
        if (boxInfosList.Count < BoxMaxCount)
        {
            boxInfosList.Add(boxInfo);
            return true;
        }
        else
        {
            // On a full list the player sees a dialog and the method returns false.
            Singleton<DialogControl>.Instance.ShowInfoDialog("宝箱位置已满");
            return false;
        }

    }

    /// <summary>
    /// 传入一个道具的概率属性对象
    /// 获取宝箱类型
    /// </summary>
    /// <param name="prob"></param>
    /// <returns></returns>
    public AllEnum.TreasureBoxType GetBoxTypeByProbability(PropProbability prob)
    {
        // This value is returned as is when the rarity is not one of Grade_S, Grade_A, Grade_B or
        // Grade_C.
        AllEnum.TreasureBoxType type_ = AllEnum.TreasureBoxType.Null;
        switch (Singleton<PropGetter>.Instance.GetRarityByProb(prob))
        {
            case AllEnum.RarityType.Grade_S:
                type_ = AllEnum.TreasureBoxType.Legend;
                break;
            case AllEnum.RarityType.Grade_A:
                type_ = AllEnum.TreasureBoxType.Epic;
                break;
            case AllEnum.RarityType.Grade_B:
                type_ = AllEnum.TreasureBoxType.Rare;
                break;
            case AllEnum.RarityType.Grade_C:
                type_ = AllEnum.TreasureBoxType.Common;
                break;
        }

        return type_;
    }

}
