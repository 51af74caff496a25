/*
 * Repairs a gyro with glue: on enable it reads the player's glue list and the gyro whose ID is in
 * GameData.CurrentSelectFixGyroID, then labels one toggle per glue type with its name, rarity
 * colour and owned count. Selecting a toggle stores a glue ID, and the fix button spends one glue
 * to raise the gyro's durability. Watching a reward ad raises an event whose handler only sets a
 * flag; the next Update grants a random glue and refreshes the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UseGlueView : ViewClass
{
    /// <summary>
    /// -1 means no glue is selected; the fix button refuses to act while it holds this value.
    /// </summary>
    public int currentSelectGlueId = -1;
    List<UserGlueInfo> userGlueInfos;
    public UserGyroInfo currentFixGyro;
    public Toggle[] togs;
    public Button FixButton;
    public Button CloseButton;
    public Button LookAdButton;
    /// <summary>
    /// Set by the ad event handler and cleared in Update, so the grant runs in Unity's frame loop;
    /// Update does not run while the component is disabled, so a pending grant waits until it is
    /// enabled again.
    /// </summary>
    private bool isAward;

    // Use this for initialization
    void Awake()
    {
        FixButton.onClick.AddListener(FixGyroBtn);
        CloseButton.onClick.AddListener(CloseView);
        LookAdButton.onClick.AddListener(LookAd);
        EventCenter.AddListener(EventCode.REWARDAD_FIXGYRO, AsynUserGetGlue);
    }

    private void OnEnable()
    {
        userGlueInfos = Singleton<UserDataRoot>.Instance.GetUserGlueData().GetInfos().InfosList;
        currentFixGyro = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(GameData.CurrentSelectFixGyroID, AllEnum.GyroType.Player);
        UpdateGlueList();
    }

    // Update is called once per frame
    void Update()
    {
        if (isAward)
        {
            isAward = false;
            UserGetGlue();
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventCode.REWARDAD_FIXGYRO, AsynUserGetGlue);
    }

    /// <summary>
    /// 加载列表
    /// </summary>
    private void UpdateGlueList()
    {
        // Toggle i stands for glue ID i + 1, so togs[0] shows glue 1.
        for (int i = 0; i < togs.Length; i++)
        {
            GlueBaseInfo gb = Singleton<StaticDataRoot>.Instance.GetGlueBaseData().GetInfoById(i + 1);
            var tog = togs[i];
            tog.transform.Find("name").GetComponent<Text>().text = gb.Name;
            tog.transform.Find("name").GetComponent<Text>().color = CommonTool.GetColorByRarity(gb.RarityType);
            tog.transform.Find("count/Text").GetComponent<Text>().text = Singleton<UserDataRoot>.Instance.GetUserGlueData().GetInfoCount(i + 1).ToString();

            // This method runs on every enable and after each ad reward, so old listeners are
            // removed before the one new listener is added.
            tog.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            tog.GetComponent<Toggle>().onValueChanged.AddListener((isOn) =>
            {
                MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/switch");

                if (isOn)
                {
                    // The selected ID is parsed from the toggle's object name, so each toggle must
                    // be named with its glue ID as a whole number.
                    currentSelectGlueId = int.Parse(tog.name);
                    Debug.Log("当前选择 iD" + currentSelectGlueId);
                }
                else
                {
                    currentSelectGlueId = -1;
                }
            });
        }
    }

    /// <summary>
    /// 修复
    /// </summary>
    void FixGyroBtn()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");

        Debug.Log("FixGyroBtn  ");
        // Checks run in order: a glue is selected, the player owns at least one of it, and the
        // gyro to fix was found.
        if (currentSelectGlueId == -1)
        {
            Singleton<DialogControl>.Instance.ShowInfoDialog(string.Format("请先选择胶水,再修复陀螺"));
            return;
        }

        if (Singleton<UserDataRoot>.Instance.GetUserGlueData().GetInfoCount(currentSelectGlueId) == 0)
        {
            GlueBaseInfo gb = Singleton<StaticDataRoot>.Instance.GetGlueBaseData().GetInfoById(currentSelectGlueId);
            Singleton<DialogControl>.Instance.ShowInfoDialog(string.Format("道具 {0} 的数量为 0", gb.Name));
            return;
        }
        if (currentFixGyro == null)
        {
            Debug.LogError("currentFixGyro is null");
            return;
        }

        // The fix amount is the selected glue's FixValue, added straight to Durability; one glue
        // of that ID is then removed and UPDATE_FIX_GYRO tells listeners that the gyro changed.
        var fixValue = Singleton<UserDataRoot>.Instance.GetUserGlueData().GetInfoById(currentSelectGlueId).FixValue;
        currentFixGyro.Durability += fixValue;
        Singleton<DialogControl>.Instance.ShowInfoDialog(string.Format("修复陀螺: {0} 耐久度 {1}", currentFixGyro.Name, fixValue));
        Singleton<UserDataRoot>.Instance.GetUserGlueData().RemoveToList(currentSelectGlueId);
        CloseView();
        EventCenter.Broadcast(EventCode.UPDATE_FIX_GYRO);
    }

    private void LookAd()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        MMOSingleton<AdManager>.Instance.ShowReward(SdkConstDefine.UNION_REWARD_FIXGYRO);
    }

    //广告观看成功回调
    private void AsynUserGetGlue()
    {
        isAward = true;
    }

    private void UserGetGlue()
    {
        UserGlueInfo info = GetGlue();
        Singleton<DialogControl>.Instance.ShowInfoDialog(string.Format("恭喜你获得 {0}", info.Name));
        Tracking.Instance.setEvent("event_2");
        UpdateGlueList();
    }

    //获取一个胶水
    private UserGlueInfo GetGlue()
    {
        //随机一个胶水
        int value = Random.Range(1, 4);
        int id = 1;
        // Random.Range with int arguments excludes the upper bound, so value is 1, 2 or 3 and the
        // glue ID equals it.
        switch (value)
        {
            case 2:
                id = 2;
                break;

            case 3:
                id = 3;
                break;

            default:
                id = 1;
                break;
        }

        UserGlueInfo userGlueInfo = new UserGlueInfo(Singleton<StaticDataRoot>.Instance.GetGlueBaseData().GetInfoById(id));
        // The new glue is added to the player's data with a count of 1 before it is returned for
        // the dialog.
        Singleton<UserDataRoot>.Instance.GetUserGlueData().AddToList(userGlueInfo, 1);
        return userGlueInfo;
    }

    private void CloseView()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        MMOSingleton<UIManager>.Instance.CloseView(gameObject);
    }
}
