/*
 * Runs the shop screen's logic. On enable it reads the player's info and shop list, redraws the
 * stock when no refresh is recorded for today, and builds one grid per entry through the view
 * interface. A draw fills nine entries: one glue, three design-or-skin slots and five skins, all
 * using one shared rarity probability. Each grid gets buy and show-info callbacks. A purchase
 * deducts gold from the shared user info, adds the item to the player's data, destroys the grid
 * and drops the entry from the list. The refresh button plays a reward ad, and the ad's completion
 * event sets a flag that the next update turns into a fresh draw.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
public class ShopControl : ViewBaseControl<IShopView>
{

    UserInfo userInfo;
    /// <summary>
    /// Entries are added, cleared and removed here directly, so draws and purchases change the list
    /// that GetUserShopData returned.
    /// </summary>
    List<UserShopInfo> shopInfos;
    /// <summary>
    /// Maps a grid id to its grid object. The id is the entry's index in shopInfos. After a
    /// purchase destroys a grid, its entry here still points to the destroyed object until the next
    /// clear.
    /// </summary>
    Dictionary<int, GameObject> gridDict = new Dictionary<int, GameObject>();

    /// <summary>
    /// Built once in awake and passed to every rarity, design and skin draw.
    /// </summary>
    PropProbability prob;
    /// <summary>
    /// Set by the ad callback and read by the next update, which clears it and runs GetAdAward.
    /// </summary>
    bool isAward;

    public ShopControl(IShopView iview) : base(iview)
    {

    }

    public override void OnViewControlAwake()
    {
        base.OnViewControlAwake();
        //UI界面添加响应

        GetInterface().ButtonAddAction("ReturnBtn", ReturnMainScene);
        // The refresh button only starts the reward ad. The redraw itself waits for the
        // REWARDAD_UPDATE_SHOP event that AsynGetAdAward listens to.
        GetInterface().ButtonAddAction("RefreshBtn", UpdateShopOnClick);

        //抽取概率
        prob = Singleton<PropGetter>.Instance.CreatePropProbability(0.05f, 0.15f, 0.2f, 0.6f);

        //观看广告后关闭回调
        EventCenter.AddListener(EventCode.REWARDAD_UPDATE_SHOP, AsynGetAdAward);       
    }

    public override void OnViewControlEnable()
    {
        base.OnViewControlEnable();

        // Read again on each enable. TrySpendGold lowers Gold on this same object, so purchases
        // change it in place.
        userInfo = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo();
        shopInfos = Singleton<UserDataRoot>.Instance.GetUserShopData().GetInfos().InfosList;

        //判断是否需要生成新的商店物品
        if (!ShopRefreshedToday())
        {
            // ShopRefreshedToday returns true when the last refresh was the same day, so a false result
            // means a new day or no record, and the stock is redrawn.
            GetNewShopList();
        }

        //创建商店物品列表
        UpdateShopList();

        
       
    }
    public override void OnViewControlStart()
    {
        base.OnViewControlStart();
                
           
    }

    public override void OnViewControlUpdate()
    {
        base.OnViewControlUpdate();
        //刷新倒计时
        CountDown();

        // Running the redraw here puts the ad reward on the controller's update pass instead of
        // inside the event callback.
        if(isAward)
        {
            // Cleared before the redraw. Several ad events arriving before one update still give a
            // single redraw.
            isAward = false;
            GetAdAward();
        }
    }

    public override void OnViewControlDisable()
    {
        base.OnViewControlDisable();

    }

    public override void OnViewControlDestroy()
    {
        base.OnViewControlDestroy();
        EventCenter.RemoveListener(EventCode.REWARDAD_UPDATE_SHOP, AsynGetAdAward);       


    }

  

    private void UpdateShopOnClick()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        MMOSingleton<AdManager>.Instance.ShowReward(SdkConstDefine.UNION_REWARD_UPDATESHOP);      
        

        
    }

    private void GetAdAward()
    {
        //刷新商店物品
        GetNewShopList();

        //更新商店界面
        UpdateShopList();

        //上传观看广告事件
        Tracking.Instance.setEvent("event_1");
    }

    /// <summary>
    /// Only raises the flag; the actual work happens in OnViewControlUpdate.
    /// </summary>
    private void AsynGetAdAward()
    {
        isAward = true;
    }


    //根据物品列表生成商店物品
    private void UpdateShopList()
    {
        // ClearGridDict leaves the dictionary empty, so GetGrid creates every grid anew. The loop
        // index becomes the grid id, so an entry's ID field plays no part in choosing its grid.
        ClearGridDict();

        for(int i = 0; i < shopInfos.Count; i ++)
        {
            // An entry whose type matches none of the three cases gets no grid.
            switch(shopInfos[i].type)
            {
                case AllEnum.PropType.Skin:
                    CreateSkinItem(i, shopInfos[i]);
                    break;
                case AllEnum.PropType.Design:
                    CreateDesignItem(i, shopInfos[i]);
                    break;
                case AllEnum.PropType.Glue:
                    CreateGlueItem(i, shopInfos[i]);
                    break;
            }
        }
    }

    //随机获取新的商店物品列表
    private void GetNewShopList()
    {
        // Rebuilds the list in a fixed order: glue, then IDs 6 to 8, then IDs 0 to 4. For example,
        // list index 0 holds the glue with ID 5, and index 4 holds the slot with ID 8.
        shopInfos.Clear();
        UserShopInfo info = new UserShopInfo();

        //重置Design发放池
        Singleton<PropGetter>.Instance.ResetDesignHandOutPool();

        //根据概率抽取一个品质的胶水(5)
        {
            info = new UserShopInfo();
            info.ID = 5;
            // Grades C and B both map to glue 1, A to glue 2 and S to glue 3. Any other rarity
            // value leaves glue null.
            AllEnum.RarityType rarity = Singleton<PropGetter>.Instance.GetRarityByProb(prob);
            GlueBaseInfo glue = null;
            switch (rarity)
            {
                case AllEnum.RarityType.Grade_C:
                case AllEnum.RarityType.Grade_B:
                    glue = Singleton<StaticDataRoot>.Instance.GetGlueBaseData().GetInfoById(1);
                    break;
                case AllEnum.RarityType.Grade_A:
                    glue = Singleton<StaticDataRoot>.Instance.GetGlueBaseData().GetInfoById(2);
                    break;
                case AllEnum.RarityType.Grade_S:
                    glue = Singleton<StaticDataRoot>.Instance.GetGlueBaseData().GetInfoById(3);
                    break;
            }

            info.glueInfo = glue;
            info.type = AllEnum.PropType.Glue;

            shopInfos.Add(info);
        }



        //随机获取3个(6-8)设计图或者皮肤
        for (int i = 6; i < 9; i++)
        {
            info = new UserShopInfo();
            info.ID = i;
            GyroDesignBaseInfo design = Singleton<PropGetter>.Instance.GetDesign(prob);
            // A null design falls back to a skin draw, so each of the three slots gets an entry.
            if (design == null)
            {
                //GetDesginInfo返回为空则返回背包皮肤
                GyroSkinBaseInfo skin = Singleton<PropGetter>.Instance.GetSkin(prob);
                info.skinInfo = skin;
                info.type = AllEnum.PropType.Skin;
                shopInfos.Add(info);
            }
            else
            {
                //GetDesginInfo返回不为空则返回道具
                info.designInfo = design;
                info.type = AllEnum.PropType.Design;
                shopInfos.Add(info);
                //确保每日一个商店刷新的Design道具不重复
                Singleton<PropGetter>.Instance.RemoveDesignToCacheList(design);
            }
        }



        //随机获取5个(0-4)背包皮肤
        for (int i=0; i<5; i++)
        {
            info = new UserShopInfo();
            info.ID = i;
            GyroSkinBaseInfo skinInfo = Singleton<PropGetter>.Instance.GetSkin(prob);
            info.skinInfo = skinInfo;
            info.type = AllEnum.PropType.Skin;

            shopInfos.Add(info);
        }             
        
    }

    private void CreateDesignItem(int gridId, UserShopInfo shopInfo)
    {


        GameObject gridGo = GetGrid(gridId, shopInfo);

        GyroDesignBaseInfo info = shopInfo.designInfo;

        GetInterface().SetDesignGridInfo(gridGo, info,
            //购买Design物品回调
            delegate ()
            {
                MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
                // The id is used only in the log line. The entry to remove comes from the grid's
                // GridInfo.
                int id = gridGo.GetComponent<GridInfo>().GridID;
                UserShopInfo _shopInfo = gridGo.GetComponent<GridInfo>().mShopInfo;
                GyroDesignBaseInfo designInfo = _shopInfo.designInfo;
                // TrySpendGold deducts the gold itself when it returns true, so no separate
                // subtraction follows.
                if (TrySpendGold(designInfo.GoldPrice))
                {
                    UserGyroDesignInfo ugDesignInfo = new UserGyroDesignInfo(designInfo);

                    bool isSuccess = Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().AddToList(ugDesignInfo);
                    Debug.Log("道具 是否已拥有 " + isSuccess.ToString() + "道具ID design: " + id);
                    EventCenter.Broadcast(EventCode.UPDATE_USER_MONEY);
                    // The dictionary still holds this grid after it is destroyed. GetGrid later
                    // sees it as null through Unity's overloaded equality and creates a new one.
                    GameObject.Destroy(gridGo);
                    RemoveShopInfo(_shopInfo);
                    Singleton<DialogControl>.Instance.ShowInfoDialog("购买成功");
                    return;
                }

                Singleton<DialogControl>.Instance.ShowInfoDialog("Bt 不足,购买失败");
            },
            //展示Design物品回调
            delegate ()
            {
                int id = gridGo.GetComponent<GridInfo>().GridID;
                UserShopInfo _shopInfo = gridGo.GetComponent<GridInfo>().mShopInfo;
                GyroDesignBaseInfo designInfo = _shopInfo.designInfo;
                GetInterface().ShowDesignItemInfo(CommonTool.GetDesginIcon(designInfo.ID), designInfo.Name, designInfo.Introduce, designInfo.RarityType);
            });
    }

    private void CreateSkinItem(int gridId, UserShopInfo shopInfo)
    {
        GyroSkinBaseInfo info = shopInfo.skinInfo;

        GameObject gridGo = GetGrid(gridId, shopInfo);
        GetInterface().SetSkinGridInfo(gridGo, info,
            delegate ()
            {
                MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
                int id = gridGo.GetComponent<GridInfo>().GridID;
                UserShopInfo _shopInfo = gridGo.GetComponent<GridInfo>().mShopInfo;
                // The price and skin come from the captured shopInfo parameter. _shopInfo, read
                // from the grid, is what gets removed from the list.
                GyroSkinBaseInfo skinInfo = shopInfo.skinInfo;
                if (TrySpendGold(skinInfo.GoldPrice))
                {
                    UserGyroSkinInfo ugSkinInfo = new UserGyroSkinInfo(skinInfo);
                    Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().AddToList(ugSkinInfo, 1);
                    EventCenter.Broadcast(EventCode.UPDATE_USER_MONEY);
                    GameObject.Destroy(gridGo);
                    RemoveShopInfo(_shopInfo);
                    Singleton<DialogControl>.Instance.ShowInfoDialog("购买成功");
                    return;
                }

                Singleton<DialogControl>.Instance.ShowInfoDialog("Bt 不足,购买失败");
            },
            delegate ()
            {
                int id = gridGo.GetComponent<GridInfo>().GridID;
                UserShopInfo _shopInfo = gridGo.GetComponent<GridInfo>().mShopInfo;
                GyroSkinBaseInfo skinInfo = shopInfo.skinInfo;
                GetInterface().ShowSkinItemInfo(gridGo, skinInfo);
            });
    }

    private void CreateGlueItem(int gridId, UserShopInfo shopInfo)
    {
        GlueBaseInfo info = shopInfo.glueInfo;

        GameObject gridGo = GetGrid(gridId, shopInfo);
        GetInterface().SetGlueGridInfo(gridGo, info,
            delegate ()
            {
                MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
                int id = gridGo.GetComponent<GridInfo>().GridID;
                UserShopInfo _shopInfo = gridGo.GetComponent<GridInfo>().mShopInfo;
                // As with skins, the price comes from the captured parameter, while _shopInfo from
                // the grid decides which entry is removed.
                GlueBaseInfo glueInfo = shopInfo.glueInfo;
                if (TrySpendGold(glueInfo.GoldPrice))
                {
                    UserGlueInfo ugGlueInfo = new UserGlueInfo(glueInfo);
                    Singleton<UserDataRoot>.Instance.GetUserGlueData().AddToList(ugGlueInfo, 1);
                    EventCenter.Broadcast(EventCode.UPDATE_USER_MONEY);
                    GameObject.Destroy(gridGo);
                    RemoveShopInfo(_shopInfo);
                    Singleton<DialogControl>.Instance.ShowInfoDialog("购买成功");
                    return;
                }

                Singleton<DialogControl>.Instance.ShowInfoDialog("Bt 不足,购买失败");
            },
            delegate ()
            {
                int id = gridGo.GetComponent<GridInfo>().GridID;
                UserShopInfo _shopInfo = gridGo.GetComponent<GridInfo>().mShopInfo;
                GlueBaseInfo glueInfo = shopInfo.glueInfo;
                GetInterface().ShowGlueItemInfo(gridGo, glueInfo);
            });
    }
    //清空gridDict里的内容
    private void ClearGridDict()
    {
        // An empty dictionary returns at once, skipping the loop and the clear.
        if (gridDict.Count <= 0)
            return;

        // Reads keys 0 to Count-1, which matches the index-as-id keys that UpdateShopList creates.
        // Nine grids, for example, have keys 0 to 8.
        for (int i = 0; i < gridDict.Count; i++)
        {
            GameObject.Destroy(gridDict[i]);
        }
        gridDict.Clear();
    }
    //返回主场景
    private void ReturnMainScene()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        // The bottom bar is reset before the main scene starts loading.
        EventCenter.Broadcast(EventCode.RESET_BOTTOM_BAR_VIEW);
        MMOSingleton<KSceneManager>.Instance.LoadScene("01.MainScene");
    }
    //获取金币是否足够
    private bool TrySpendGold(int propPrice)
    {

        bool canUse = false;

        // An equal price is allowed. With 100 gold, a price of 100 leaves 0 and returns true. A
        // price of 101 returns false and leaves Gold unchanged.
        if (userInfo.Gold >= propPrice)
        {
            userInfo.Gold -= propPrice;
            canUse = true;
        }

        return canUse;

    }

    //根据Grid的id生成，或者缓存里读取Grid,返回gameObject
    private GameObject GetGrid(int gridId, UserShopInfo propInfo)
    {
        GameObject grid = null;

        //检测缓存里是否有该grid
        if (gridDict.ContainsKey(gridId))
        {
            grid = gridDict[gridId];
            // A destroyed grid compares equal to null here, so it falls through to creating a
            // replacement.
            if (grid != null)
            {
                grid.SetActive(true);
                Debug.LogFormat("从缓存中读取Grid:{0}", gridId);
                return grid;
            }
            else
                Debug.LogFormat("移除无效Grid资源:{0}", gridId);
        }

        //缓存中没有则创建grid,并且缓存至dict中
        grid = GetInterface().CreateGrid();
        // The indexer overwrites a stale entry for the same id instead of throwing, as Add would.
        gridDict[gridId] = grid;

        grid.name = gridId.ToString();

        // Only newly created grids get their shop entry assigned here. A grid reused from the
        // cache keeps the entry it already had.
        grid.GetComponent<GridInfo>().mShopInfo = propInfo;

        return grid;
    }

    //判断是否需要更新商店
    private bool ShopRefreshedToday()
    {
        string lastDateTime = Singleton<UserDataRoot>.Instance.GetUserShopData().GetInfos().LastUpdateShopDateTime;

        //判断本地是否记录了上次更新商店的时间，没有则更新
        if (lastDateTime == "")
        {
            Singleton<UserDataRoot>.Instance.GetUserShopData().GetInfos().LastUpdateShopDateTime = TimeTool.GetFormatString();
            return false;
        }

        // The stamp is written before the comparison, so the stored time always becomes now. The
        // old value survives only in lastDateTime for IsSameDay.
        Singleton<UserDataRoot>.Instance.GetUserShopData().GetInfos().LastUpdateShopDateTime = TimeTool.GetFormatString();
        return TimeTool.IsSameDay(lastDateTime);
    }

    //根据商店里的购买物品 移除shopInfos中响应的物品信息
    private void RemoveShopInfo(UserShopInfo shopInfo)
    {
        // The Contains check makes a second removal of the same entry do nothing. Remove deletes
        // only the first match.
        if (shopInfos.Contains(shopInfo))
        {
            shopInfos.Remove(shopInfo);
        }
    }

    //刷新时间显示UI
    private float updateTime = 1;
    /// <summary>
    /// Starting at the period makes the first update cross it, so the countdown shows on the first
    /// frame.
    /// </summary>
    private float updateTimer = 1;
    private void CountDown()
    {
        updateTimer += Time.deltaTime;
        if (updateTimer > updateTime)
        {
            // Subtracting the period, instead of resetting to zero, keeps the overshoot. At 1.02,
            // for example, the timer drops to 0.02, and the next display comes after about 0.98
            // more seconds.
            updateTimer -= 1;
            GetInterface().ShowTime(TimeTool.GetCountDwonDay());
        }
    }
}
