/*
 * Fills in the battle result screen each time it is enabled and settles that battle's gold and
 * gyro wear. OnViewEnable reads the shared BATTLE_INFO dictionary, shows the time and win or lose
 * icon, and lowers durability on the gyros used, one slot in single battles and three in
 * multiplayer, with slider animations. It then grants a treasure box on a win and adds gold. A
 * rewarded ad can grant a box after a loss: the ad event only raises a flag that the next update
 * consumes. Repair events redraw the matching row, and on disable any selected gyro at zero
 * durability or below is deleted and its slot cleared.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AccountingView : ViewBase<IAccountingView>,IAccountingView
{
    public Button LookAdBtn;
    public Button ReturnBtn;
    /// <summary>
    /// Box models indexed by rarity in ShowBoxModel: 0 Common, 1 Rare, 2 Epic, 3 Legend, so at
    /// least four entries are needed.
    /// </summary>
    public GameObject[] BoxModels;
    /// <summary>
    /// Durability rows for the three launcher slots; each needs Slider, value, reduce, name and
    /// FixBtn children, and FixBtn must carry a GridInfo.
    /// </summary>
    public GameObject DSlider_1;
    public GameObject DSlider_2;
    public GameObject DSlider_3;

    private Image winnerIcon;
    private Text timeFen;
    private Text timeMiao;

    private Image BoxImage;
    private Text getCoinText;
    /// <summary>
    /// True once a box has been granted during this showing; cleared on every enable and checked by
    /// GetAdAward so an ad cannot give a second box.
    /// </summary>
    private bool haveBox;
    /// <summary>
    /// Battle length in seconds from BATTLE_INFO; drives the time text and the coin bonus bands in
    /// GetCoin.
    /// </summary>
    private float gameTime;
    /// <summary>
    /// Set by the ad event handler and cleared by OnViewUpdate, so box creation runs inside the
    /// view's update step rather than inside the event callback.
    /// </summary>
    private bool isAward;


    public override void OnViewAwake()
    {
        base.OnViewAwake();
        SetViewControl(new AccountingControl(this));
        timeFen = transform.Find("AccountingPanel/BattleTime/fenText").GetComponent<Text>();
        timeMiao = transform.Find("AccountingPanel/BattleTime/miaoText").GetComponent<Text>();
        winnerIcon = transform.Find("AccountingPanel/Bg/winnerIcon").GetComponent<Image>();
        BoxImage = transform.Find("AccountingPanel/Bg/BoxImage").GetComponent<Image>();
        getCoinText = transform.Find("AccountingPanel/Bg/Coin/CoinText").GetComponent<Text>();
        // The control also registers a LookAdBtn handler through ButtonAddAction, so a click runs
        // both listeners.
        LookAdBtn.onClick.AddListener(() => { LookAdAction(); });
        // Added once here and removed only in OnViewDestroy, so these listeners stay live while
        // the view is disabled.
        EventCenter.AddListener(EventCode.REWARDAD_GETBOX, AsynGetAdAward);
        EventCenter.AddListener(EventCode.UPDATE_FIX_GYRO, UpdateFixGyroSlider);
    }

    public override void OnViewEnable()
    {
        base.OnViewEnable();
        // Every enable starts from a clean state: all rows, the box image and all models hidden,
        // the box flag cleared and the ad button shown.
        DSlider_1.gameObject.SetActive(false);
        DSlider_3.gameObject.SetActive(false);
        DSlider_2.gameObject.SetActive(false);


        BoxImage.gameObject.SetActive(false);
        haveBox = false;
        LookAdBtn.gameObject.SetActive(true);

        for (int i = 0; i < BoxModels.Length; i++)
        {
            BoxModels[i].SetActive(false);
        }

        // These casts are unboxing conversions, so gameTime must be stored as a float, battletype
        // as the enum and loser as a string, or an InvalidCastException is thrown.
        Dictionary<string,object> battleInfo = (Dictionary<string, object>)TempMessage.Get("BATTLE_INFO");
        gameTime = (float)battleInfo["gameTime"];
        // Whole minutes go to the minutes text and the rest to the seconds text; 75 s shows 01 and 15.
        timeFen.text = ((int)gameTime / 60).ToString("00");
        timeMiao.text = ((int)gameTime % 60).ToString("00");

        // A loser of "Player" means the player lost; any other value is treated as a win here and
        // in the box check below.
        UpdateWinnerIcon((string)battleInfo["loser"]);
        Debug.Log("battleInfobattleInfo" + (string)battleInfo["loser"]);
        AllEnum.BattleType battleType = (AllEnum.BattleType)battleInfo["battletype"];
        // Durability is settled before the box and gold steps; battle types other than these two
        // leave every row hidden.
        switch (battleType) {
            case AllEnum.BattleType.SingleBattle:
                UpdateDurabilityBySingleType();
                
                break;
            case AllEnum.BattleType.MultiplayerBattle:
                UpdateDurabilityByMultyType();
                
                break;
        }

        // A win grants a box right away, which also hides the ad button.
        if ((string)battleInfo["loser"] != "Player")
        {
            CreateTreasureBox();
            haveBox = true;
        }

        // Base gold is 50 for single and 200 for multiplayer, and GetCoin adds a time bonus; any
        // other battle type gives no gold.
        switch (battleType)
        {
            case AllEnum.BattleType.SingleBattle:
                GetCoin(50);
                break;
            case AllEnum.BattleType.MultiplayerBattle:
                GetCoin(200);
                break;
        }
    }

    public override void OnViewUpdate()
    {
        base.OnViewUpdate();
        // The flag is reset before granting, so one ad event leads to at most one GetAdAward call.
        if (isAward) {
            isAward = false;
            GetAdAward();
        }
    }

    public override void OnViewDisable()
    {
        // Deletion waits until the view closes, so any durability change made while the screen is
        // open is counted before the zero check.
        RemoveZeroDurabilityGyro();
    }

    public override void OnViewDestroy()
    {
        base.OnViewDestroy();
        EventCenter.RemoveListener(EventCode.REWARDAD_GETBOX, AsynGetAdAward);
        EventCenter.RemoveListener(EventCode.UPDATE_FIX_GYRO, UpdateFixGyroSlider);
    }

    private void UpdateCoin(int value) {
        // Writes the gold straight into the user data and broadcasts UPDATE_USER_MONEY so other
        // money displays can refresh.
        getCoinText.text = " +" + value.ToString();
        Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().Gold += value;
        EventCenter.Broadcast(EventCode.UPDATE_USER_MONEY);
    }

    private void GetCoin(int value)
    {
        int getValue = value;
        // Faster battles earn more: under 10 s adds 100 to 149, under 20 s adds 50 to 99,
        // otherwise 25 to 74, since integer Random.Range excludes its upper bound. Example: a 15 s
        // single battle gives 50 plus 50..99, so 100 to 149 gold.
        if (gameTime < 10)
        {
            getValue += UnityEngine.Random.Range(100, 150);
        }
        else if (gameTime < 20)
        {
            getValue += UnityEngine.Random.Range(50, 100);
        }
        else {
            getValue += UnityEngine.Random.Range(25, 75);
        }
        UpdateCoin(getValue);
    }

    private void UpdateWinnerIcon(string loser) {

        Debug.Log(loser);
        // The player losing shows the loserIcon sprite; every other loser value shows winnerIcon.
        if (loser == "Player")
        {
            winnerIcon.sprite = Singleton<ResManager>.Instance.GetRes<Sprite>("Sprite/BattleScene", "loserIcon");
        }
        else {
            winnerIcon.sprite = Singleton<ResManager>.Instance.GetRes<Sprite>("Sprite/BattleScene", "winnerIcon");
        }
    }

    private void UpdateDurability(GameObject mSliderGo, UserGyroInfo info) {
        mSliderGo.SetActive(true);
        Slider m_Slider = mSliderGo.transform.Find("Slider").GetComponent<Slider>();
        int oldDurab = info.Durability;
        m_Slider.value = oldDurab / 100f;
        // This overload changes the stored durability itself, taking 5 to 10 points, while the
        // overload below only displays a change its caller already made.
        int reduceDurability = Random.Range(5, 11);
        info.Durability -= reduceDurability;

        m_Slider.DOValue(info.Durability / 100f, 1.5f);

        // Only the label is clamped to 0..100; the stored value and the slider target can go below
        // zero.
        mSliderGo.transform.Find("value").GetComponent<Text>().text = Mathf.Clamp(info.Durability, 0, 100).ToString();
        if (info.Durability <= 15)
        {
            Singleton<DialogControl>.Instance.ShowInfoDialog("陀螺耐久度低于 0 会被销毁,请点击修复陀螺");
        }

        Text reduceText = mSliderGo.transform.Find("reduce").GetComponent<Text>();
        reduceText.text = " -" + reduceDurability.ToString();
        reduceText.color = Color.red;

        mSliderGo.transform.Find("name").GetComponent<Text>().text = info.Name;

        Button btn = mSliderGo.transform.Find("FixBtn").GetComponent<Button>();
        btn.GetComponent<GridInfo>().ID = info.ID;
        btn.onClick.AddListener(() => { MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03"); GameData.CurrentSelectFixGyroID = btn.GetComponent<GridInfo>().ID; });

    }

    //只用于展示耐久度消耗动画 不进行实际数据操作
    private void UpdateDurability(GameObject mSliderGo, UserGyroInfo info,int reduceDurability)
    {
        mSliderGo.SetActive(true);
        Slider m_Slider = mSliderGo.transform.Find("Slider").GetComponent<Slider>();
        // The pre-battle value is rebuilt by adding back the reduction the caller already applied:
        // durability now 46 with reduction 4 starts the slider at 0.50 and tweens it to 0.46 over
        // 1.5 s.
        int oldDurab = info.Durability + reduceDurability;
        m_Slider.value = oldDurab/100f;

        m_Slider.DOValue(info.Durability / 100f, 1.5f);

        mSliderGo.transform.Find("value").GetComponent<Text>().text = Mathf.Clamp(info.Durability, 0, 100).ToString();
        // A dialog warns once durability is 15 or less.
        if (info.Durability <= 15)
        {
            Singleton<DialogControl>.Instance.ShowInfoDialog("陀螺耐久度低于 0 会被销毁,请点击修复陀螺");
        }

        Text reduceText = mSliderGo.transform.Find("reduce").GetComponent<Text>();
        reduceText.text = " -" + reduceDurability.ToString();
        reduceText.color = Color.red;

        mSliderGo.transform.Find("name").GetComponent<Text>().text = info.Name;

        Button btn = mSliderGo.transform.Find("FixBtn").GetComponent<Button>();

        btn.GetComponent<GridInfo>().ID = info.ID;
        // Clearing listeners first keeps repeated enables from stacking handlers on the same
        // button.
        btn.onClick.RemoveAllListeners();
        // The fix button stores this gyro's ID in GameData.CurrentSelectFixGyroID and opens
        // UseGlueView; UpdateFixGyroSlider later uses that ID to pick the row to redraw.
        btn.onClick.AddListener(() => { MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03"); GameData.CurrentSelectFixGyroID = btn.GetComponent<GridInfo>().ID; MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "UseGlueView")); });

    }

   
    //单人和人机
    private void UpdateDurabilityBySingleType() {
        int gyroID = 0;
        UserGyroInfo gyroInfo = null;

        gyroID = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_1;
        gyroInfo = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(gyroID, AllEnum.GyroType.Player);

        // Takes 3 to 7 points off the slot 1 gyro in user data, then hands the same amount to the
        // display overload.
        int reduceDurability = Random.Range(3, 8);
        gyroInfo.Durability -= reduceDurability;

        UpdateDurability(DSlider_1, gyroInfo, reduceDurability);

    }

    private void UpdateDurabilityByMultyType()
    {

        // Same steps as the single-battle case, repeated for all three slots, each with its own 3
        // to 7 reduction and its own row.
        int gyroID = 0;
        UserGyroInfo gyroInfo = null;

        gyroID = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_1;
        gyroInfo = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(gyroID, AllEnum.GyroType.Player);
        int reduceDurability = Random.Range(3, 8);
        gyroInfo.Durability -= reduceDurability;
        
        UpdateDurability(DSlider_1, gyroInfo, reduceDurability);

        gyroID = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_2;
        gyroInfo = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(gyroID, AllEnum.GyroType.Player);
        reduceDurability = Random.Range(3, 8);
        gyroInfo.Durability -= reduceDurability;
       
        UpdateDurability(DSlider_2, gyroInfo, reduceDurability);

        gyroID = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_3;
        gyroInfo = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(gyroID, AllEnum.GyroType.Player);
        reduceDurability = Random.Range(3, 8);
        gyroInfo.Durability -= reduceDurability;

        UpdateDurability(DSlider_3, gyroInfo, reduceDurability);
    }


    /// <summary>
    /// Handles UPDATE_FIX_GYRO by comparing the selected ID with each slot's gyro ID and redrawing
    /// only the matching rows from current data.
    /// </summary>
    private void UpdateFixGyroSlider() {

        if (GameData.CurrentSelectFixGyroID == -1) {
            Debug.Log("GameData.CurrentSelectFixGyroID == -1");
        }
        int gyroID = 0;
        UserGyroInfo gyroInfo = null;

        gyroID = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_1;
        if (GameData.CurrentSelectFixGyroID == gyroID)
        {
            gyroInfo = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(gyroID, AllEnum.GyroType.Player);
            UpdateFixSlider(DSlider_1, gyroInfo);
        }
        gyroID = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_2;
        if (GameData.CurrentSelectFixGyroID == gyroID)
        {
            gyroInfo = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(gyroID, AllEnum.GyroType.Player);
            UpdateFixSlider(DSlider_2, gyroInfo);
        }
        gyroID = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_3;
        if (GameData.CurrentSelectFixGyroID == gyroID)
        {
            gyroInfo = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(gyroID, AllEnum.GyroType.Player); 
            UpdateFixSlider(DSlider_3, gyroInfo);
        }

    }

    private void UpdateFixSlider(GameObject mSliderGo, UserGyroInfo info)
    {
        mSliderGo.SetActive(true);
        Slider m_Slider = mSliderGo.transform.Find("Slider").GetComponent<Slider>();
        // The slider refills from 0 to the current durability, and the reduce label is blanked
        // because this shows a repair, not wear.
        m_Slider.value = 0;
        m_Slider.DOValue(info.Durability / 100f, 1.5f);

        mSliderGo.transform.Find("value").GetComponent<Text>().text = Mathf.Clamp(info.Durability, 0, 100).ToString();
        if (info.Durability <= 15)
        {
            Singleton<DialogControl>.Instance.ShowInfoDialog("陀螺耐久度低于 0 会被销毁,请点击修复陀螺");
        }

        Text reduceText = mSliderGo.transform.Find("reduce").GetComponent<Text>();
        reduceText.text ="";
        reduceText.color = Color.red;

        mSliderGo.transform.Find("name").GetComponent<Text>().text = info.Name;

        Button btn = mSliderGo.transform.Find("FixBtn").GetComponent<Button>();
        btn.GetComponent<GridInfo>().ID = info.ID;

        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => { MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03"); 
            GameData.CurrentSelectFixGyroID = btn.GetComponent<GridInfo>().ID;
            MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "UseGlueView"));
        });
    }

    /// <summary>
    /// Null info means there is nothing to check. Durability at or below zero removes the gyro
    /// through GenerateManager and sets the matching LastSelectGyro slot to -1.
    /// </summary>
    private void RemoveInfo(UserGyroInfo info, AllEnum.LancherGyro type) {
        if (info == null) {
            return;
        }
         
        if (info.Durability <= 0) {
            MMOSingleton<GenerateManager>.Instance.RemoveUserGyro(info);
            switch (type) {
                case AllEnum.LancherGyro.First:
                    Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_1 = -1;
                    break;
                case AllEnum.LancherGyro.Second:
                    Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_2 = -1;
                    break;
                case AllEnum.LancherGyro.Third:
                    Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_3 = -1;
                    break;

            }

        }

    }

    private void FixGyro(UserGyroInfo gyroInfo,UserGlueInfo glueinfo) {
        gyroInfo.Durability += glueinfo.FixValue;
    }

    /// <summary>
    /// All three slots are checked whatever the battle type, so a slot unused in this battle is
    /// also removed if its gyro is at zero or below.
    /// </summary>
    private void RemoveZeroDurabilityGyro() {
        int gyroID = 0;
        UserGyroInfo gyroInfo = null;

        gyroID = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_1;
        gyroInfo = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(gyroID, AllEnum.GyroType.Player);
        RemoveInfo(gyroInfo, AllEnum.LancherGyro.First);

        gyroID = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_2;
        gyroInfo = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(gyroID, AllEnum.GyroType.Player);
        RemoveInfo(gyroInfo, AllEnum.LancherGyro.Second);

        gyroID = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_3;
        gyroInfo = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(gyroID, AllEnum.GyroType.Player);
        RemoveInfo(gyroInfo, AllEnum.LancherGyro.Third);
    }

    private void LookAdAction()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        // Only requests the ad; the reward arrives later as REWARDAD_GETBOX, which AsynGetAdAward
        // turns into the isAward flag.
        MMOSingleton<AdManager>.Instance.ShowReward(SdkConstDefine.UNION_REWARD_GETBOX);



    }

    private void GetAdAward()
    {
        // A win has already set haveBox, so the ad grants a box only after a loss, and only once
        // per showing.
        if (haveBox)
        {
            Singleton<DialogControl>.Instance.ShowInfoDialog("你已经获得过一个宝箱了 !");
            return;
        }
        CreateTreasureBox();
        Tracking.Instance.setEvent("event_3");
    }

    private void AsynGetAdAward() {
        isAward = true;
    }
  
    private void CreateTreasureBox()
    {
        // The flag and the hidden button are set first, so even a box that cannot be stored counts
        // as this showing's box.
        haveBox = true;
        LookAdBtn.gameObject.SetActive(false);
        // Four weights summing to 1.0 are passed; which weight goes to which box type is decided
        // by PropGetter and TreasureBoxManager.
        PropProbability probability = Singleton<PropGetter>.Instance.CreatePropProbability(0.10f,0.20f, 0.20f,0.50f);
        AllEnum.TreasureBoxType boxType = Singleton<TreasureBoxManager>.Instance.GetBoxTypeByProbability(probability);
     
        // The model is shown before the storage check, so it stays visible even when GetBox fails
        // and the box is discarded.
        ShowBoxModel(boxType);

        UserTreasureBoxInfo boxInfo;
        // When GetBox fails a dialog is shown and the method returns before BoxImage is made
        // visible.
        if(Singleton<TreasureBoxManager>.Instance.GetBox(boxType, out boxInfo))
        {
            Debug.Log("获得一个" + boxType.ToString() + "宝箱");
        }else
        {
            Singleton<DialogControl>.Instance.ShowInfoDialog("宝箱位置已满,自动销毁");
            return;
        }
        BoxImage.gameObject.SetActive(true);
        BoxImage.transform.Find("Text").GetComponent<Text>().text = boxInfo.Name;
        // The box name is tinted by rarity through CommonTool.
        BoxImage.transform.Find("Text").GetComponent<Text>().color = CommonTool.GetColorByRarity(boxInfo.BoxType);

    }

    private void ShowBoxModel(AllEnum.TreasureBoxType boxType)
    {
        switch (boxType)
        {
            case AllEnum.TreasureBoxType.Common:
                BoxModels[0].SetActive(true);
                break;
            case AllEnum.TreasureBoxType.Rare:
                BoxModels[1].SetActive(true);
                break;
            case AllEnum.TreasureBoxType.Epic:
                BoxModels[2].SetActive(true);
                break;
            case AllEnum.TreasureBoxType.Legend:
                BoxModels[3].SetActive(true);
                break;
        }
    }


    public void CloseView()
    {
        MMOSingleton<UIManager>.Instance.CloseView(gameObject);
    }
    //添加按钮监听
    public void ButtonAddAction(string name, UnityAction action)
    {
        // Names other than these two are ignored.
        switch (name)
        {
            case "LookAdBtn":
                LookAdBtn.onClick.AddListener(action);
                break;
            case "ReturnBtn":
                ReturnBtn.onClick.AddListener(action);
                break;
        }
    }

}
