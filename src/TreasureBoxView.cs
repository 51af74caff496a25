/*
 * Rebuilds a list of buttons from the user's treasure box list every time the view is enabled and
 * every time UPDATE_TREASURE_BOX_SHOW is broadcast. REMOVE_TREASURE_BOX deletes that box from the
 * user data and rebuilds the list. The listeners are added in Awake and removed only in OnDestroy,
 * so a disabled view still rebuilds when these events arrive. A click opens BoxAwardView and then
 * broadcasts the box under one of two event codes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宝箱列表：列出玩家的宝箱。未解锁的宝箱显示 BoxAwardView 的倒计时，已解锁的直接开启
/// </summary>
public class TreasureBoxView : ViewClass
{
    public Transform Content;

    public GameObject grid;

    private void Awake()
    {
        EventCenter.AddListener<UserTreasureBoxInfo>(EventCode.REMOVE_TREASURE_BOX, RemoveTreasureBox);
        EventCenter.AddListener(EventCode.UPDATE_TREASURE_BOX_SHOW, UpdateTreasureBoxShow);
    }

    private void OnEnable()
    {
        UpdateTreasureBoxShow();
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener<UserTreasureBoxInfo>(EventCode.REMOVE_TREASURE_BOX, RemoveTreasureBox);
        EventCenter.RemoveListener(EventCode.UPDATE_TREASURE_BOX_SHOW, UpdateTreasureBoxShow);
    }

    /// <summary>
    /// 刷新宝箱列表
    /// </summary>
    private void UpdateTreasureBoxShow()
    {
        foreach (Transform item in Content)
        {
            Destroy(item.gameObject);
        }
        // Destroy only takes effect at the end of the frame, so detaching the children empties
        // Content right away, and the new buttons are its only children from this point on.
        Content.DetachChildren();

        List<UserTreasureBoxInfo> boxInfosList = Singleton<UserDataRoot>.Instance.GetUserTreasureBoxData().GetInfos().InfosList;
        for (int i = 0; i < boxInfosList.Count; i++)
        {
            // A for loop shares one i across all iterations. Copying the box into a local variable
            // lets each click lambda keep its own box instead of reading a changed index.
            UserTreasureBoxInfo boxInfo = boxInfosList[i];
            GameObject go = Instantiate(grid, Content);
            // The button's name is its index in the list at build time, and it changes after a
            // removal.
            go.name = i.ToString();
            Text text = go.transform.Find("Text").GetComponent<Text>();
            text.text = boxInfo.Name;
            text.color = CommonTool.GetColorByRarity(boxInfo.BoxType);
            go.GetComponent<Button>().onClick.AddListener(() => BoxBtnOnClick(boxInfo));
        }
    }

    private void BoxBtnOnClick(UserTreasureBoxInfo boxInfo)
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/Common", "BoxAwardView"));
        // The view is shown before the broadcast. An unlocked box sends OPEN_TREASUREBOX_UI and a
        // locked one sends SHOW_TREASUREBOX_UI.
        EventCenter.Broadcast(boxInfo.UnLock ? EventCode.OPEN_TREASUREBOX_UI : EventCode.SHOW_TREASUREBOX_UI, boxInfo);
    }

    /// <summary>
    /// 从玩家的宝箱列表中移除已开启的宝箱
    /// </summary>
    private void RemoveTreasureBox(UserTreasureBoxInfo boxInfo)
    {
        // List.Remove drops only the first match. If the box is not in the list, the data stays
        // the same but the list is still rebuilt.
        Singleton<UserDataRoot>.Instance.GetUserTreasureBoxData().GetInfos().InfosList.Remove(boxInfo);
        UpdateTreasureBoxShow();
    }
}
