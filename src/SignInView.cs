/*
 * Runs a seven-day sign-in panel for the player's saved sign-in record, which is fetched once in
 * Awake and read and written by every other method. Each time the panel is enabled, it may rebuild
 * the record's seven gifts, then redraws the day tiles from that list. UpdateSignInGiftInfo fills
 * the list with gold, a random skin or a blueprint picked by rarity; ShowGiftPanel binds each tile
 * to its day's gift; and the claim button runs GetItemGift, which grants the current day's reward
 * and advances the day. Tapping a tile opens a detail dialog, and OnDisable removes the 3D skin
 * models that were added under icons.
 */
using UnityEngine;
using UnityEngine.UI;
public class SignInView : ViewClass
{
    public Button GetRewardBtn;

    public Button CloseBtn;

    public GameObject AwardPanel;

    public Transform DayGroup;

    /// <summary>
    /// Every change made here (getAward, currentDay, LastSignInDate, giftInfos) goes to this
    /// object, the one returned by GetInfo in Awake.
    /// </summary>
    private UserSignInInfo signInInfo;

    public Texture beginnerIcon;

    [Header("详情查看")]
    public RawImage PropRawImage;

    public GameObject DialogPanel;

    public Text PropNameText;

    public Text IntroduceText;

    public Text propCountText;

    private void Awake()
    {
        // This is fetched only once, so later enables of the same panel keep working on this same
        // object.
        this.signInInfo = Singleton<UserDataRoot>.Instance.GetUserSignInData().GetInfo();

        GetRewardBtn.onClick.AddListener(GetRewardBtnOnClick);
        CloseBtn.onClick.AddListener(CloseBtnOnClick);
        AwardPanel.GetComponent<Button>().onClick.AddListener(AwardPanelBtnOnClick);
    }

    private void OnEnable()
    {
        AwardPanel.SetActive(false);
        DialogPanel.SetActive(false);

        // A new calendar day clears getAward so the claim button works again; an empty date counts
        // as never signed in.
        if (signInInfo.LastSignInDate == "" || !TimeTool.IsSameDay(signInInfo.LastSignInDate))
            signInInfo.getAward = false;
        // An empty date means no cycle exists yet, so a fresh seven-day list is built.
        if (signInInfo.LastSignInDate == "")
            UpdateSignInGiftInfo();

        // currentDay is 8 only after day 7 has been claimed, because each claim increments it; on
        // a later day the cycle restarts at day 1, while on the day of that last claim the
        // finished week stays on screen.
        if (!TimeTool.IsSameDay(signInInfo.LastSignInDate) && signInInfo.currentDay == 8)
        {
            UpdateSignInGiftInfo();
        }

        ShowGiftPanel();
    }

    private void Start()
    {

    }

    private void OnDisable()
    {
        // Each tile's icon/Image holds at most one skin model from ShowSkinItem; the model is
        // destroyed and the ×4 scale is reset to one, so that ShowSkinItem builds a new model on
        // the next enable.
        foreach (Transform item in DayGroup)
        {
            var t = item.Find("icon/Image").transform;
            if (t.childCount == 1)
            {
                t.localScale = Vector3.one;
                Object.Destroy(t.GetChild(0).gameObject);
            }
        }
        // A claimed skin leaves its model under the award icon; the next claim needs a new
        // opening, so removing it here keeps it from showing over a later award.
        var awardIcon = AwardPanel.transform.Find("icon");
        if (awardIcon.childCount == 1)
            Object.Destroy(awardIcon.GetChild(0).gameObject);
    }

    /// <summary>
    /// 更新今天签到信息
    /// </summary>
    public void UpdateSignInGiftInfo()
    {
        // Resets the cycle to an unclaimed day 1 and stamps today's date, so OnEnable's same-day
        // checks treat this as today's cycle.
        this.signInInfo.getAward = false;
        this.signInInfo.firstWeek = true;
        this.signInInfo.currentDay = 1;

        this.signInInfo.LastSignInDate = TimeTool.GetFormatString();
        // The list is cleared in place, so GiftListHaveDesign sees no old entries while the new
        // gifts are chosen.
        if (this.signInInfo.giftInfos != null)
            this.signInInfo.giftInfos.Clear();

        // The schedule is fixed: days 1 and 4 give 5888 gold, day 5 gives 6888, day 6 gives 7888,
        // day 2 gives a random skin, and days 3 and 7 give a blueprint.
        for (int i = 0; i < 7; i++)
        {
            int day = i + 1;
            GiftInfo info = null;

            if (day == 1)
            {
                info = GetGoldInfo(5888);
                info.Day = day;
            }
            else if (day == 2)
            {
                // An id of 0 keeps the randomly drawn skin instead of a fixed one.
                info = GetSkinInfo(0);
                info.Day = day;
            }
            else if (day == 3)
            {
                info = GetDesignInfo();
                info.Day = day;
            }
            else if (day == 4)
            {
                info = GetGoldInfo(5888);
                info.Day = day;
            }
            else if (day == 5)
            {
                info = GetGoldInfo(6888);
                info.Day = day;
            }
            else if (day == 6)
            {
                info = GetGoldInfo(7888);
                info.Day = day;
            }
            else if (day == 7)
            {
                // By now the day-3 gift is already in giftInfos, so GiftListHaveDesign keeps day 7
                // from getting the same blueprint.
                info = GetDesignInfo();
                info.Day = day;
            }

            if (info != null)
                signInInfo.giftInfos.Add(info);
        }
    }
    private GiftInfo GetGoldInfo(int count)
    {
        return new GiftInfo
        {
            Gold = count,
            type = AllEnum.GiftType.Gold
        };
    }
    /// <summary>
    /// The skin is drawn at random by PropGetter from the probability built with these arguments; a
    /// non-zero skinId replaces it with that entry from the static skin table. Count 3 is the
    /// amount later passed to AddToList on claim.
    /// </summary>
    private GiftInfo GetSkinInfo(int skinId = 0)
    {
        var giftInfo = new GiftInfo();
        giftInfo.type = AllEnum.GiftType.Skin;

        //根据概率随机一个材质 
        PropProbability probability = Singleton<PropGetter>.Instance.CreatePropProbability(5, 5, 0, 0);
        GyroSkinBaseInfo skin = Singleton<PropGetter>.Instance.GetSkin(probability);
        giftInfo.skinInfo = skin;
        if (skinId != 0)
        {
            giftInfo.skinInfo = Singleton<StaticDataRoot>.Instance.GetGyroSkinData().GetInfoById(skinId);
        }

        giftInfo.Count = 3;
        return giftInfo;
    }
    /// <summary>
    /// Scans IDs 47 down to 1 and takes the first S-grade blueprint that the player does not own
    /// and that is not already in the gift list. If none is found, it runs the same scan over
    /// A-grade blueprints; for example, with every S-grade owned, the highest-ID unowned A-grade is
    /// chosen. A non-zero designId overrides the choice when that blueprint is not owned.
    /// </summary>
    private GiftInfo GetDesignInfo(int designId = 0)
    {
        var giftInfo = new GiftInfo();
        giftInfo.type = AllEnum.GiftType.Design;

        giftInfo.Count = 1;
        #region 确定图纸信息
        //判读图纸等级 优先发放s级的 如果全部领取了 就发放a级的

        for (int i = 47; i >= 1; i--)
        {
            GyroDesignBaseInfo designInfo = Singleton<StaticDataRoot>.Instance.GetGyroDesginData().GetInfoById(i);
            if (designInfo.RarityType == AllEnum.RarityType.Grade_S)
            {
                if (!Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().haveDesign(i) && !GiftListHaveDesign(i))
                {
                    giftInfo.designInfo = designInfo;
                    break;
                }
            }
        }

        if (giftInfo.designInfo == null)
        {
            for (int i = 47; i >= 1; i--)
            {
                GyroDesignBaseInfo designInfo = Singleton<StaticDataRoot>.Instance.GetGyroDesginData().GetInfoById(i);
                if (designInfo.RarityType == AllEnum.RarityType.Grade_A)
                {
                    if (!Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().haveDesign(i) && !GiftListHaveDesign(i))
                    {
                        giftInfo.designInfo = designInfo;
                        break;
                    }
                }
            }
        }

        if (designId != 0)
        {
            if (!Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().haveDesign(designId))
            {
                giftInfo.designInfo = Singleton<StaticDataRoot>.Instance.GetGyroDesginData().GetInfoById(designId);
            }
        }
        
        #endregion
        // When no blueprint qualifies, the day becomes a three-count random skin gift instead, so
        // ShowGiftPanel and GetItemGift treat it as a skin.
        if (giftInfo.designInfo == null)
        {
            giftInfo = GetSkinInfo(0);
        }
        return giftInfo;
    }
    /// <summary>
    /// 签到列表重复检测
    /// </summary>
    /// <param name="designID"></param>
    /// <returns></returns>
    private bool GiftListHaveDesign(int designID)
    {
        if (this.signInInfo.giftInfos == null)
            return false;
        foreach (var item in signInInfo.giftInfos)
        {
            if (item.designInfo==null)
                continue;
            if (item.designInfo.ID == designID)
                return true;
        }
        return false;
    }

    #region 每日签到的逻辑部分
    /// <summary>
    /// Tile names must end in "_N" with N from 1 to 7; for example, "Day_3" parses to 3 and reads
    /// giftInfos[2]. Each tile is first reset (normal look, gold hidden, raw image off, old
    /// listeners removed), and then the method for its gift type shows its parts and adds this
    /// opening's click listener.
    /// </summary>
    public void ShowGiftPanel()
    {

        foreach (Transform item in DayGroup)
        {
            var day = int.Parse(item.name.Split('_')[1]);
            GiftInfo info = this.signInInfo.giftInfos[day - 1];
            // The GridInfo is added on the first opening only, and the listeners of the last
            // opening are removed before the Show*Item methods add this opening's.
            var gridInfo = item.GetComponent<GridInfo>();
            if (gridInfo == null)
                gridInfo = item.gameObject.AddComponent<GridInfo>();
            gridInfo.ID = day;
            item.GetComponent<Button>().onClick.RemoveAllListeners();
            ActiveItem(item.gameObject, false);
            item.Find("goldImage").gameObject.SetActive(false);
            item.Find("icon/Image").GetComponent<RawImage>().enabled = false;
            switch (info.type)
            {
                case AllEnum.GiftType.Gold:
                    {
                        ShowGoldItem(item, info);
                        break;
                    }
                case AllEnum.GiftType.Skin:
                    {
                        ShowSkinItem(item, info);
                        break;
                    }
                case AllEnum.GiftType.Design:
                    {
                        ShowDesignItem(item, info);
                        break;
                    }
                default:
                    {
                        Debug.Log("gift info is null");
                        break;
                    }
            }
        }
        // Only an unclaimed current day is highlighted; this must run after the loop, because
        // GetItem finds tiles by the GridInfo IDs set there.
        if (!this.signInInfo.getAward)
        {
            ActiveItem(GetItem(this.signInInfo.currentDay), true);
        }
    }
    /// <summary>
    /// Swaps the tile's light and normal children and labels it with its day number, or with the
    /// claimed label once haveAccess is set. It reads GridInfo.ID, so it works only on tiles that
    /// ShowGiftPanel has already prepared.
    /// </summary>
    void ActiveItem(GameObject Item, bool active = true)
    {
        GameObject light = Item.transform.Find("light").gameObject;
        GameObject normal = Item.transform.Find("normal").gameObject;

        light.SetActive(active);
        normal.SetActive(!active);

        var day = Item.GetComponent<GridInfo>().ID;
        var info = this.signInInfo.giftInfos[day - 1];

        var t = Item.transform.Find("DayNum/Text").GetComponent<Text>();
        t.text = string.Format("第 {0} 天", day);
        if (info.haveAccess)
        {
            t.text = string.Format("已签到");
        }
    }

    /// <summary>
    /// The gold detail view shows the gold texture with Gold as the count and passes upside 1, so
    /// the icon is not flipped as blueprint icons are.
    /// </summary>
    public void ShowGoldItem(Transform item, GiftInfo giftInfo)
    {
        item.Find("goldImage").gameObject.SetActive(true);
        item.Find("goldImage/Text").GetComponent<Text>().text = giftInfo.Gold.ToString();
        item.GetComponent<Button>().onClick.AddListener(

            () =>
            {
                var icon = Singleton<ResManager>.Instance.GetRes<Texture>("Sprite/Common/GoldT");
                string introduce = "一种稀有的货币,可用来购买道具!";
                ShowDesignItemInfo(icon, "Bt ", introduce, AllEnum.RarityType.Grade_C, giftInfo.Gold, 1);

            }
            );
    }

    public void ShowSkinItem(Transform item, GiftInfo giftInfo)
    {
        item.Find("icon/Image").localScale = new Vector3(1, 1, 1);
        item.Find("icon/Image").GetComponent<RawImage>().enabled = false;

        Transform model = item.Find("icon/Image").transform;
        // A model is created only when the image has no child, so redrawing while the panel stays
        // enabled does not stack models; the parent is scaled from 1 to 4 to size the model.
        if (model.childCount == 0)
        {
            GameObject gradeModel = CommonTool.GetSkinGradeModel(giftInfo.skinInfo.RarityType);
            KUnityTools.ChangeGameObjectLayer(gradeModel, 5);
            gradeModel.transform.SetParent(model);
            gradeModel.transform.localPosition = new Vector3(0, 0, -10);
            model.localScale = model.localScale * 4;
            gradeModel.GetComponent<Renderer>().material = CommonTool.GetSkinMat(giftInfo.skinInfo.ResName);
        }
        item.GetComponent<Button>().onClick.AddListener(
            () =>
            {
                ShowSkinItemInfo(giftInfo);
            }
            );
    }

    public void ShowDesignItem(Transform item, GiftInfo giftInfo)
    {
        // Blueprint icons are drawn with a Y scale of -1; the award panel and the detail dialog
        // use the same flip for them.
        item.Find("icon/Image").localScale = new Vector3(1, -1, 1);
        var rawImage = item.Find("icon/Image").GetComponent<RawImage>();
        rawImage.enabled = true;
        rawImage.texture = CommonTool.GetDesginIcon(giftInfo.designInfo.ID);
        item.GetComponent<Button>().onClick.AddListener(
            () =>
            {
                GyroDesignBaseInfo designInfo = giftInfo.designInfo;
                ShowDesignItemInfo(CommonTool.GetDesginIcon(designInfo.ID), designInfo.Name, designInfo.Introduce, designInfo.RarityType, giftInfo.Count);
            }
            );
    }

    /// <summary>
    /// Shows beginnerIcon on the tile, and its detail view is S-grade with a count of 1 and the
    /// default flipped icon.
    /// </summary>
    public void ShowBeginnerGiftItem(Transform item)
    {
        var rawImage = item.Find("icon/Image").GetComponent<RawImage>();
        rawImage.enabled = true;
        rawImage.texture = beginnerIcon;
        item.GetComponent<Button>().onClick.AddListener(
            () =>
            {
                string introduce = "永久材质 <color=red>颗粒木</color> 一个,<color=red>大爷套装</color> 图纸,以及 <color=red>5888</color> Bt币";
                ShowDesignItemInfo(this.beginnerIcon,"新手大礼包 !",introduce,AllEnum.RarityType.Grade_S,1);
            }
            );
    }
    /// <summary>
    /// Matches by the GridInfo ID set in ShowGiftPanel and returns null when no tile has that day,
    /// such as day 8.
    /// </summary>
    private GameObject GetItem(int day)
    {
        foreach (Transform item in DayGroup)
        {
            if (item.GetComponent<GridInfo>().ID == day)
            {
                return item.gameObject;
            }
        }
        return null;
    }


    /// <summary>
    /// Marks the gift claimed, grants it by type, then sets getAward, advances currentDay and
    /// stamps today's date. For example, claiming day 3 leaves currentDay at 4.
    /// </summary>
    public void GetItemGift(int day)
    {
        var info = this.signInInfo.giftInfos[day - 1];
        info.haveAccess = true;
        switch (info.type)
        {
            case AllEnum.GiftType.Gold:
                GetGoldAward(info);
                break;
            case AllEnum.GiftType.Design:
                GetDesignAward(info);
                break;
            case AllEnum.GiftType.Skin:
                GetSkinAward(info);
                break;
        }

        this.signInInfo.getAward = true;
        this.signInInfo.currentDay++;

        this.signInInfo.LastSignInDate = TimeTool.GetFormatString();
    }

    /// <summary>
    /// 领取 金币奖励
    /// </summary>
    public void GetGoldAward(GiftInfo info)
    {
        // The gold is added to the user's info, and UPDATE_USER_MONEY is broadcast so money
        // displays can refresh.
        int gold = info.Gold;
        ShowAwardPanel();
        AwardPanel.transform.Find("icon").localScale = new Vector3(1, 1, 1);
        var icon = AwardPanel.transform.Find("icon").GetComponent<RawImage>();
        var textName = AwardPanel.transform.Find("Text").GetComponent<Text>();

        icon.enabled = true;
        icon.texture = Singleton<ResManager>.Instance.GetRes<Texture>("Sprite/Common/Gold");
        textName.text = gold.ToString();
        textName.color = Color.yellow;

        Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().Gold += gold;
        EventCenter.Broadcast(EventCode.UPDATE_USER_MONEY);
        string text = string.Format("恭喜你获得 {0} 金币", gold);
        Singleton<DialogControl>.Instance.ShowInfoDialog(text);

    }
    /// <summary>
    /// 领取 材质奖励
    /// </summary>
    public void GetSkinAward(GiftInfo info)
    {
        GyroSkinBaseInfo skin = info.skinInfo;

        ShowAwardPanel();
        AwardPanel.transform.Find("icon").localScale = new Vector3(1, 1, 1);
        var icon = AwardPanel.transform.Find("icon").GetComponent<RawImage>();
        var textName = AwardPanel.transform.Find("Text").GetComponent<Text>();

        // The flat icon is hidden because a 3D model is shown in its place.
        icon.enabled = false;

        Transform model = icon.transform;
        GameObject gradeModel = CommonTool.GetSkinGradeModel(skin.RarityType);
        KUnityTools.ChangeGameObjectLayer(gradeModel, 5);
        gradeModel.transform.SetParent(model);
        gradeModel.transform.localPosition = new Vector3(0, 0, -10);
        // The award icon scale, reset to one above, is multiplied by four for the model; the
        // model itself is removed in OnDisable.
        model.localScale = model.localScale * 4;
        gradeModel.GetComponent<Renderer>().material = CommonTool.GetSkinMat(skin.ResName);

        textName.text = skin.Name;
        textName.color = CommonTool.GetColorByRarity(skin.RarityType);

        string text = string.Format("恭喜你获得 {0} 材质", skin.Name);
        Singleton<DialogControl>.Instance.ShowInfoDialog(text);
        // info.Count (3 for gifts built by GetSkinInfo) is the amount added.
        Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().AddToList(new UserGyroSkinInfo(skin), info.Count);
    }
    /// <summary>
    /// 领取 图纸材质奖励
    /// </summary>
    public void GetDesignAward(GiftInfo info)
    {
        GyroDesignBaseInfo design = info.designInfo;

        ShowAwardPanel();
        AwardPanel.transform.Find("icon").localScale = new Vector3(1, -1, 1);
        var icon = AwardPanel.transform.Find("icon").GetComponent<RawImage>();
        var textName = AwardPanel.transform.Find("Text").GetComponent<Text>();

        icon.enabled = true;
        icon.texture = CommonTool.GetDesginIcon(design.ID);
        textName.text = design.Name;
        textName.color = CommonTool.GetColorByRarity(design.RarityType);
        // When AddToList returns false, the message says the blueprint is already owned, and the
        // player is paid its GoldPrice in gold instead.
        if (!Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().AddToList(new UserGyroDesignInfo(design)))
        {
            string text = string.Format("{0} 图纸已经获得, 自动转换为相同价值的货币 {1}Bt", design.Name, design.GoldPrice);

            Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().Gold += design.GoldPrice;
            EventCenter.Broadcast(EventCode.UPDATE_USER_MONEY);
            Singleton<DialogControl>.Instance.ShowInfoDialog(text);
        }
        else
        {
            string text = string.Format("恭喜你获得 {0} 图纸", design.Name);

            Singleton<DialogControl>.Instance.ShowInfoDialog(text);
        }

    }
    /// <summary>
    /// 领取 初学者大礼包
    /// </summary>
    public void GetBeginnerAward()
    {

    }
    #endregion

    #region UI逻辑部分

    /// <summary>
    /// 领取奖励按钮 回调
    /// </summary>
    private void GetRewardBtnOnClick()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        // Stops a second claim on the same day; OnEnable clears getAward only on a new day or a
        // rebuilt cycle.
        if (this.signInInfo.getAward)
        {
            Singleton<DialogControl>.Instance.ShowInfoDialog("当日签到奖励已经获得过了 ,请明天再来!");
            return;
        }

        GetItemGift(this.signInInfo.currentDay);
        // GetItemGift has already advanced currentDay, so currentDay - 1 is the tile just claimed,
        // which is dimmed and relabelled.
        ActiveItem(GetItem(this.signInInfo.currentDay - 1), false);
    }

    /// <summary>
    /// 关闭按钮 回调
    /// </summary>
    private void CloseBtnOnClick()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        MMOSingleton<UIManager>.Instance.CloseView(gameObject);
        // Closing this view returns to the main view.
        MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/MainScene", "MainView"));
    }
    private void AwardPanelBtnOnClick()
    {
        // Tapping the award panel hides it again.
        this.ShowAwardPanel(false);
    }
    public void ShowAwardPanel(bool isShow = true)
    {
        if (isShow)
        {
            this.AwardPanel.SetActive(isShow);
        }
        else
        {
            this.AwardPanel.SetActive(isShow);
        }
    }

    /// <summary>
    /// 显示 材质道具信息
    /// </summary>
    /// <param name="giftInfo"></param>
    public void ShowSkinItemInfo(GiftInfo giftInfo)
    {
        GyroSkinBaseInfo skinInfo = giftInfo.skinInfo;

        // The dialog is reused, so a skin model left from a previous detail view is removed before
        // the new one is added.
        if (this.PropRawImage.transform.childCount == 1)
        {
            Destroy(this.PropRawImage.transform.GetChild(0).gameObject);
        }


        DialogPanel.SetActive(true);

        PropNameText.text = skinInfo.Name;
        PropNameText.color = CommonTool.GetColorByRarity(skinInfo.RarityType);
        IntroduceText.text = skinInfo.Introduce;
        propCountText.text = giftInfo.Count.ToString();

        // The close listener of the last detail view is replaced by this one.
        DialogPanel.transform.GetComponent<Button>().onClick.RemoveAllListeners();
        // This listener replaces the previous one, so one tap destroys the model and closes the
        // dialog.
        DialogPanel.transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (this.PropRawImage.transform.childCount == 1)
            {
                Destroy(this.PropRawImage.transform.GetChild(0).gameObject);
            }
            DialogPanel.SetActive(false);
        });

        var t = PropRawImage.transform;
        t.localScale = new Vector3(1, 1, 1);
        PropRawImage.GetComponent<RawImage>().enabled = false;
        GameObject gradeModel = CommonTool.GetSkinGradeModel(skinInfo.RarityType);
        KUnityTools.ChangeGameObjectLayer(gradeModel, 5);
        gradeModel.transform.SetParent(t);
        gradeModel.transform.localPosition = new Vector3(0, 0, -10);
        // Here the model itself is scaled ×4, whereas on tiles and the award icon the parent is
        // scaled instead.
        gradeModel.transform.localScale = gradeModel.transform.localScale * 4;
        gradeModel.GetComponent<Renderer>().material = CommonTool.GetSkinMat(skinInfo.ResName);
    }
    /// <summary>
    /// upside sets the image's Y scale: the default -1 flips blueprint textures, while gold passes
    /// 1.
    /// </summary>
    public void ShowDesignItemInfo(Texture icon, string propName, string Introduce, AllEnum.RarityType type, int count, int upside = -1)
    {
        if (this.PropRawImage.transform.childCount == 1)
        {
            Destroy(this.PropRawImage.transform.GetChild(0).gameObject);
        }


        DialogPanel.SetActive(true);
        PropRawImage.GetComponent<RawImage>().enabled = true;
        PropRawImage.transform.localScale = new Vector3(1, upside, 1);
        PropRawImage.texture = icon;

        propCountText.text = count.ToString();

        PropNameText.text = propName;
        PropNameText.color = CommonTool.GetColorByRarity(type);
        IntroduceText.text = Introduce;
        DialogPanel.transform.GetComponent<Button>().onClick.RemoveAllListeners();
        // The close listener only hides the dialog, because any skin model was already destroyed
        // at the top of this method.
        DialogPanel.transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            DialogPanel.SetActive(false);
        });
    }

    #endregion
}
