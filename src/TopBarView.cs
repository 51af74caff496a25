/*
 * Shows the player's gold and diamond counts and handles the return to the main scene. The counts
 * are refreshed on enable and on every UPDATE_USER_MONEY broadcast. ReturnBtnOnClick first ends a
 * battle if one is running, then broadcasts HIDE_SHOW_GYRO and RESET_BOTTOM_BAR_VIEW, and then
 * loads the main scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopBarView : ViewClass
{
    private Text DiamandCountText;
    private Text GoldCountText;

    private UserInfo userInfo;

    private Button returnBtn;
    private void Awake()
    {
        // The user info object is fetched once, so refreshes show money changes only if they
        // update this same object.
        userInfo = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo();

        GoldCountText = transform.Find("Gold/Text").GetComponent<Text>();
        DiamandCountText = transform.Find("Daimand/Text").GetComponent<Text>();

        EventCenter.AddListener(EventCode.UPDATE_USER_MONEY , UpdateUserMoney);
    }

    private void OnEnable() {
        UpdateUserMoney();
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventCode.UPDATE_USER_MONEY, UpdateUserMoney);
    }

    public void ReturnBtnOnClick()
    {
        // The battle ends first, before the broadcasts and the main scene load.
        if (GameRoot.Instance.GameState == AllEnum.GameStates.Battle) {
            MMOSingleton<BattleManager>.Instance.GameOver();
        }
        EventCenter.Broadcast(EventCode.HIDE_SHOW_GYRO);
        Debug.Log("ReturnBtnOnClick OnClick");
        EventCenter.Broadcast(EventCode.RESET_BOTTOM_BAR_VIEW);
        MMOSingleton<KSceneManager>.Instance.LoadScene("01.MainScene");
    }

    private void UpdateUserMoney()
    {
        GoldCountText.text = userInfo.Gold.ToString();
        DiamandCountText.text = userInfo.Diamond.ToString();
    }
}
