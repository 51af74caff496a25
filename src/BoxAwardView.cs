/*
 * Shows a treasure box as a spinning 3D model with an unlock countdown, then opens it into a
 * random design or skin plus gold. EventCenter events drive it: SHOW_TREASUREBOX_UI fills the box
 * panel and starts the CountDown coroutine, OPEN_TREASUREBOX_UI grants the contents and swaps to
 * the award panel, and REWARDAD_OPENBOX sets a flag that Update turns into an unlock. OnEnable
 * resets the model copies that Awake builds, which Unity runs first. Unlocking by timer or by ad
 * writes into currentBoxInfo and then closes the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BoxAwardView : ViewClass
{
    
    public   GameObject showBoxPanel;
    public Image boxIcon;
    public Text boxUnLockTime;
    public Text boxName;
    public Button closeBtn;
    public Button openButton;
    public Button lookAdButton;
    public  GameObject showAwardPanel;
    public Image propBg;
    public RawImage propIcon;
    public Text propName;
    public Text goldCount;
    public Button closeAwardBtn;
    /// <summary>
    /// Box last passed to ShowTreasureBoxPanel or OpenTreasureBox; UnLockTreasureBox and the gold
    /// rolls read it, so one of those must have run first.
    /// </summary>
    public UserTreasureBoxInfo currentBoxInfo;

    private UserInfo userInfo;
        
    
   
    private Tweener BoxIconTweener;

   
    /// <summary>
    /// Source models in the order Common, Rare, Epic, Legend, as ShowBoxModel maps them; boxPrefabs
    /// has room for four, so this array must hold no more than four.
    /// </summary>
    public GameObject[] boxModels;
    /// <summary>
    /// Display copies of boxModels, made once in Awake and reused each time the view opens.
    /// </summary>
    private  GameObject[] boxPrefabs;
    /// <summary>
    /// Copy that Update spins; null means nothing spins.
    /// </summary>
    private GameObject currentBoxGo;
    
    private void Awake()
    {
        EventCenter.AddListener<UserTreasureBoxInfo>(EventCode.OPEN_TREASUREBOX_UI, OpenTreasureBox);
        EventCenter.AddListener<UserTreasureBoxInfo>(EventCode.SHOW_TREASUREBOX_UI,ShowTreasureBoxPanel);
        EventCenter.AddListener(EventCode.REWARDAD_OPENBOX, AsynLookAdOpenTreasureBox);
        closeBtn.onClick.AddListener(()=>
        {
            CloseView();
        });
        closeAwardBtn.onClick.AddListener(()=>
        {
            CloseView();
        });

        lookAdButton.onClick.AddListener(LookAdOpenTreasureBox);
            userInfo = Singleton<UserDataRoot>.
                Instance.GetUserData().GetInfo();
            // Copies are built once per component. Each is parented under this view, loses its
            // BoxInfo component, moves to layer 5 (Unity's UI layer) and has the Animator on its
            // Box_1 child switched off, so it turns only through Update.
            if (boxPrefabs==null)
            { boxPrefabs=new GameObject[4];
            for (int i = 0; i < boxModels.Length; i++)
            {
                
                boxPrefabs[i] =Instantiate(boxModels[i],transform);
                
                Destroy(boxPrefabs[i].transform.GetComponent<BoxInfo>());
                KUnityTools.ChangeGameObjectLayer(boxPrefabs[i],5);
                boxPrefabs[i].transform.Find("Box_1").GetComponent<Animator>().enabled = false;
                
            }
            }
        
       
    }

    private void OnEnable()
    {
         // Each opening starts with both panels hidden and every copy hidden at a fixed pose
         // (position 0,50,-100, scale 120) with only its rotate effect on, so a box from the last
         // opening does not show.
         showBoxPanel.SetActive(false);
         showAwardPanel.SetActive(false);
         openButton.interactable = false;
         lookAdButton.interactable = true;
            currentBoxGo = null;
         for (int i = 0; i < boxModels.Length; i++)
            {
                boxPrefabs[i].transform.localPosition = new Vector3(0, 50, -100);
                boxPrefabs[i].transform.localScale = new Vector3(120, 120, 120);
                boxPrefabs[i].transform.eulerAngles =  new Vector3(0, 0, 0);
                boxPrefabs[i].SetActive(false);
                boxPrefabs[i].transform.Find("RotateEffect").gameObject.SetActive(true);
                boxPrefabs[i].transform.Find("BoomEffect").gameObject.SetActive(false);
                boxPrefabs[i].transform.Find("TextMesh").gameObject.SetActive(false);
            }
    }
    // Update is called once per frame
    void Update()
    {
        if (currentBoxGo!=null)
        {
            // Turns the shown box 60 degrees per second, independent of frame rate.
            currentBoxGo.transform.Rotate(Vector3.up,60*Time.deltaTime);
        }

        // The ad event only sets IsAward; the grant runs here on the next Update, and clearing the
        // flag first makes each event grant once.
        if (IsAward)
        {
            IsAward = false;
            GetAdAward();
        }
    }

    private void OnDisable()
    {
        // Stops the countdown so it does not keep ticking while the view is hidden.
        StopAllCoroutines();
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener<UserTreasureBoxInfo>(EventCode.OPEN_TREASUREBOX_UI,OpenTreasureBox);
        EventCenter.RemoveListener<UserTreasureBoxInfo>(EventCode.SHOW_TREASUREBOX_UI,ShowTreasureBoxPanel);
        EventCenter.RemoveListener(EventCode.REWARDAD_OPENBOX, AsynLookAdOpenTreasureBox);
    }
    /// <summary>
    /// 宝箱倒计时协程
    /// </summary>
    IEnumerator CountDown(UserTreasureBoxInfo boxInfo)
    {
        // Unlocks at once when the box is already unlocked or more seconds have passed since
        // GetBoxDate than TotalLockTime. Otherwise the remaining time is TotalLockTime minus
        // elapsed, clamped to that range: with 3600 total and 1000 elapsed, LockTime is 2600 and
        // shows as 00:43:20.
        if (boxInfo.UnLock)
        {
            UnLockTreasureBox();
            yield break;
        }

        if (TimeTool.GetLeadTimeSpan(boxInfo.GetBoxDate).TotalSeconds> boxInfo.TotalLockTime)
        {
            boxInfo.UnLock = true;
            UnLockTreasureBox();
            yield break;
        }
        
        int timeSpan= (int)TimeTool.GetLeadTimeSpan(boxInfo.GetBoxDate).TotalSeconds;
        boxInfo.LockTime = boxInfo.TotalLockTime - timeSpan;
        boxInfo.LockTime = Mathf.Clamp(boxInfo.LockTime, 0, boxInfo.TotalLockTime);
        
       
        // Counts down one second per tick and writes LockTime back into boxInfo, so the remaining
        // time is kept on the box object itself.
        while (boxInfo.LockTime>0)
        {
            boxUnLockTime.text = "解锁时间: " + TimeSpan.FromSeconds(boxInfo.LockTime).ToString();
            yield return new WaitForSeconds(1);
            boxInfo.LockTime -= 1;
        }

        boxInfo.UnLock = true;
        UnLockTreasureBox();
    }

    private void UnLockTreasureBox()
    {
        // The ad button is disabled so a finished box cannot take another ad; CloseView then
        // broadcasts UPDATE_TREASURE_BOX_SHOW.
        lookAdButton.interactable = false;
        currentBoxInfo.UnLock = true;
        currentBoxInfo.LockTime = 0;
        boxUnLockTime.text = "解锁时间: " + TimeSpan.FromSeconds(0).ToString();
        CloseView();
    }
    
    public void ShowTreasureBoxPanel(UserTreasureBoxInfo boxInfo)
    {
        showBoxPanel.SetActive(true);
        showAwardPanel.SetActive(false);
        
        currentBoxInfo = boxInfo;
        // The label shows the remaining ad opens; at zero the button is also disabled, while
        // OnEnable re-enables it for each opening.
        lookAdButton.transform.Find("Text").GetComponent<Text>().text = "广告开启"+"  X"+userInfo.CanOpenBoxAmount;
        if (userInfo.CanOpenBoxAmount==0)
        {
            lookAdButton.interactable = false;
        }
        boxName.text = boxInfo.Name;
        boxName.color = CommonTool.GetColorByRarity(boxInfo.BoxType);
       
        // Stops any earlier countdown so only one coroutine writes boxUnLockTime.
        StopAllCoroutines();
        StartCoroutine(CountDown(boxInfo));
        ShowBoxModel(boxInfo.BoxType);
        
    }

    public void ShowBoxModel(AllEnum.TreasureBoxType type)
    {
        // Types outside the four cases fall back to index 0, the Common model.
        int boxIndex=0;
        switch (type)
        {
            case AllEnum.TreasureBoxType.Common:
                boxIndex = 0;
                break;
            case AllEnum.TreasureBoxType.Rare:
                boxIndex = 1;
                break;
                case AllEnum.TreasureBoxType.Epic:
                boxIndex = 2;
                break;
            case AllEnum.TreasureBoxType.Legend:
                boxIndex = 3;
                break;
        }
        boxPrefabs[boxIndex].SetActive(true);
        PlayBoxRotate(boxPrefabs[boxIndex]);
        currentBoxGo = boxPrefabs[boxIndex];
    }
    private void PlayBoxRotate(GameObject boxGo)
    {
        boxGo.transform.Find("RotateEffect").gameObject.SetActive(true);
        boxGo.transform.Find("BoomEffect").gameObject.SetActive(false);
        boxGo.transform.Find("TextMesh").gameObject.SetActive(false);
    }
    /// <summary>
    /// 打开宝箱
    /// </summary>
    public  void OpenTreasureBox(UserTreasureBoxInfo boxInfo)
    {
        currentBoxInfo = boxInfo;
        if(currentBoxInfo==null)
        {
            Debug.LogError("宝箱信息为空 ");
        }
        showBoxPanel.SetActive(false);
        showAwardPanel.SetActive(true);
        PropProbability pp = Singleton<PropGetter>.Instance.CreatePropProbability(currentBoxInfo.Probability);
        // Random.Range on ints excludes the upper bound, so r runs 0 to 8: 0, 1 or 2 gives a
        // design (3 chances in 9) and 3 to 8 a skin. REMOVE_TREASURE_BOX is broadcast only after
        // the award is granted.
        int r=UnityEngine.Random.Range(0, 9);
        if (r==0||r==1||r==2)
        {
            GetDesign(pp);
        }
        else
        {
            GetSkin(pp);
        }
        EventCenter.Broadcast(EventCode.REMOVE_TREASURE_BOX, currentBoxInfo);
        
    }

    /// <summary>
    /// Set by AsynLookAdOpenTreasureBox and consumed by Update.
    /// </summary>
    private bool IsAward;

    private void LookAdOpenTreasureBox()
    {
        // Only requests the reward ad; the grant comes later through the REWARDAD_OPENBOX event.
        MMOSingleton<AdManager>.Instance.ShowReward(SdkConstDefine.UNION_REWARD_OPENBOX);
    }

    private void AsynLookAdOpenTreasureBox()
    {
       
        IsAward = true;
    }

    private void GetAdAward()
    {
        // The count drops only while positive, so it never goes below zero; the box unlocks either
        // way.
        if (userInfo.CanOpenBoxAmount>0)
        { userInfo.CanOpenBoxAmount--; }
        
        UnLockTreasureBox();
        Tracking.Instance.setEvent("event_4");
    }
    /// <summary>
    /// 获得图纸
    /// </summary>
    private void GetDesign(PropProbability prob)
    {
        GyroDesignBaseInfo design = Singleton<PropGetter>.Instance.GetDesign(prob);
        // When no design comes back for this probability, the box gives a skin through GetSkin
        // instead.
        if (design==null)
        {
            GetSkin(prob);
            return;
        }
        Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().AddToList(new UserGyroDesignInfo(design));
        propName.text = design.Name;
        propName.color = CommonTool.GetColorByRarity(design.RarityType);
        propIcon.enabled = true;
        // A single child under propIcon would be a model parented there by GetSkin; it is removed
        // so only the texture icon shows.
        if (propIcon.transform.childCount==1)
        {
            Destroy(propIcon.transform.GetChild(0).gameObject);
        }
        propIcon.texture=CommonTool.GetDesginIcon(design.ID);
       
        // Gold is rolled between Golds[0] and Golds[1] of the box and added to the user at once;
        // UPDATE_USER_MONEY lets other views refresh the total.
        var gold = UnityEngine.Random.Range(currentBoxInfo.Golds[0], currentBoxInfo.Golds[1]);
        goldCount.text = gold.ToString();
        userInfo.Gold += gold;
        EventCenter.Broadcast(EventCode.UPDATE_USER_MONEY);

    }
    /// <summary>
    /// 得到皮肤
    /// </summary>
    private void GetSkin(PropProbability prob)
    {
        
        GyroSkinBaseInfo skin = Singleton<PropGetter>.Instance.GetSkin(prob);
        Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().AddToList(new UserGyroSkinInfo(skin), 1);
        propName.text = skin.Name;
        propName.color = CommonTool.GetColorByRarity(skin.RarityType);
        // Skins show as a 3D grade model instead of a texture, so the RawImage is turned off and
        // the old child removed; the new model goes to layer 5, sits in front at z -10, is scaled
        // by 4 and gets the skin material.
        propIcon.enabled = false;
        if (propIcon.transform.childCount==1)
        {
            Destroy(propIcon.transform.GetChild(0).gameObject);
        }
        GameObject gradeGo = CommonTool.GetSkinGradeModel(skin.RarityType);
        KUnityTools.ChangeGameObjectLayer(gradeGo, 5);
        gradeGo.transform.SetParent(propIcon.transform);
        gradeGo.transform.localPosition = new Vector3(0, 0, -10);
        gradeGo.transform.localScale = gradeGo.transform.localScale* 4;
        Material skinMat= CommonTool.GetSkinMat(skin.ResName);
        gradeGo.GetComponent<Renderer>().material = skinMat;
      
        
        var gold = UnityEngine.Random.Range(currentBoxInfo.Golds[0], currentBoxInfo.Golds[1]);
        goldCount.text = gold.ToString();
        userInfo.Gold += gold;
        EventCenter.Broadcast(EventCode.UPDATE_USER_MONEY);
       
       
    }

    public void CloseView()
    {
        // Broadcasts before closing so the box list refreshes to changes made here, such as an
        // unlock or a removed box.
        EventCenter.Broadcast(EventCode.UPDATE_TREASURE_BOX_SHOW);
        MMOSingleton<UIManager>.Instance.CloseView(this.gameObject);
    }
}
