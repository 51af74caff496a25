/*
 * Runs a three-part gyro carving session, and also builds and stores finished gyros. OnInit reads
 * the chosen skins and designs from TempMessage and creates a new UserGyroInfo. After 1.5 seconds
 * it spawns three part models that are carved one at a time, while a reference model (MapGyro)
 * shows the target design. Confirm scores the current part against its design and stores the score
 * and shape JSON. It then either tweens to the next part or, on the last part, adds the gyro to
 * the user's list, stacks the parts with BulidGyro, releases the session and opens the completion
 * view. Cutting events switch vibration and per-material effects on and off, and separate methods
 * build, cache and park player and enemy gyro objects.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Utility;
using Random = UnityEngine.Random;

public class GenerateManager : MMOSingleton<GenerateManager>
{
    /// <summary>
    /// The three carvable parts, in carving order; skinList and designList are parallel lists
    /// indexed the same way, and all three are replaced with three-slot lists in OnInit.
    /// </summary>
    List<GameObject> gyroComs = new List<GameObject>();
    private List<UserGyroSkinInfo> skinList = new List<UserGyroSkinInfo>();
    List<UserGyroDesignInfo> designList = new List<UserGyroDesignInfo>();

    /// <summary>
    /// Reference model showing the design of the part being carved; it is created only when the
    /// first part's slide-in tween completes, and it stays null until then.
    /// </summary>
    private GameObject MapGyro;
    private UserGyroInfo curGyroInfo;

    /// <summary>
    /// currentGyroCom is the part being carved; curComIndex is its position in gyroComs, recomputed
    /// by Confirm with IndexOf; isInChange is true while the switch-to-next-part tween runs.
    /// </summary>
    private GameObject currentGyroCom;
    private int curComIndex;
    bool isInChange;


    #region 震动与陀螺拼合相关

    private float vibTimer;
    private float vibTime = 0.5f;


    #endregion

    /// <summary>
    /// Cached in Awake and shared by Confirm, GetNextGyroIndex and GetUserGyroAmount.
    /// </summary>
    private UserGyroAllInfos mUserGyroAllInfos;

    public List<UserGyroInfo> infoslist;

    /// <summary>
    /// Cache of built player gyro objects keyed by gyro ID; entries whose objects were destroyed
    /// are dropped and rebuilt by GetUserGyroByID.
    /// </summary>
    public Dictionary<int, GameObject> UserGyroDict = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> EnemyGyroDict = new Dictionary<int, GameObject>();


    /// <summary>
    /// The same dictionary read from TempMessage in InitSkinsAndDesignInfo; Confirm writes the
    /// finished gyro into it and stores it back under the same key.
    /// </summary>
    Dictionary<string, object> generateGyroMessage;
    /// <summary>
    /// The lists and curGyroInfo must exist before InitSkinsAndDesignInfo, because that method
    /// fills the list slots and writes into curGyroInfo's ComInfo fields. GenerateGyros is invoked
    /// by its name string, so renaming it would silently stop the parts from spawning.
    /// </summary>
    public void OnInit()
    {

        //有一个装配特效播放
        PlayGyroStand();

        GameRoot.Instance.GameState = AllEnum.GameStates.GenerageGyro;
        gyroComs = new List<GameObject>()
        {
            null, null, null
        };

        skinList = new List<UserGyroSkinInfo>()
        {
            null, null, null
        };
        designList = new List<UserGyroDesignInfo>()
        {
            null, null, null
        };
        curGyroInfo = new UserGyroInfo();
        // The ID is one past the last stored gyro's ID (see GetNextGyroIndex).
        curGyroInfo.ID = GetNextGyroIndex();
        curGyroInfo.Name = "陀螺_" + curGyroInfo.ID;
        InitSkinsAndDesignInfo();
        Invoke("GenerateGyros", 1.5f);
        MMOSingleton<CutController>.Instance.OnInit();
    }

    void PlayGyroStand()
    {
        GameObject.Find("zhizuotai").GetComponent<Animator>().SetTrigger("start");
    }

    /// <summary>
    /// After this, gyroComs, skinList and designList are null, so PlayEffect, Confirm or BulidGyro
    /// need a new OnInit first. Clearing only drops the references; the spawned part objects remain
    /// in the scene.
    /// </summary>
    public void OnRelease()
    {
        GameRoot.Instance.GameState = AllEnum.GameStates.Normal;
        curGyroInfo = null;
        if (gyroComs != null)
        {
            gyroComs.Clear();
            gyroComs = null;
        }

        if (skinList != null)
        {
            skinList.Clear();
            skinList = null;
        }

        if (designList != null)
        {
            designList.Clear();
            designList = null;
        }

        if (currentGyroCom != null)
        {
            currentGyroCom = null;
        }

        MapGyro = null;
        MMOSingleton<CutController>.Instance.OnRelease();
    }

    /// <summary>
    /// A true argument starts a 0.5-second repeating vibration, but only when the "CuttingShake"
    /// preference is set (it defaults to off), and it starts the effect. A false argument cancels
    /// the vibration, which does nothing if none is running, and stops the audio and effect.
    /// </summary>
    void CuttingGyroEvent(bool arg)
    {
        if (arg)
        {
            Debug.Log("is true");
            if (PrefsConfig.GetBool("CuttingShake", false))
                InvokeRepeating("ShakePhone", 0f, 0.5f);
            PlayEffect();
        }
        else
        {
            Debug.Log("is false");
            CancelInvoke("ShakePhone");
            MMOSingleton<CuttingEffectController>.Instance.StopAudioAndEffect();
        }
    }

    void ShakePhone()
    {
        Handheld.Vibrate();
    }

    private void PlayEffect()
    {
        // The material is chosen from the part's object name, which GenerateGyros sets to
        // "gyro_com_1".."gyro_com_3". Any other name keeps the wood default.
        string gyroName = currentGyroCom.name;
        AllEnum.MatType matType = AllEnum.MatType.wood;
        AllEnum.CuttingMatAudioType audioType = MMOSingleton<CutController>.Instance.GetCuttingMatAudioType();
        GameObject cutObj = MMOSingleton<CutController>.Instance.CurrentCutObj;
        switch (gyroName)
        {
            case "gyro_com_1":
                matType = skinList[0].MatType;
                break;
            case "gyro_com_2":
                matType = skinList[1].MatType;
                break;
            case "gyro_com_3":
                matType = skinList[2].MatType;
                break;
        }

        MMOSingleton<CuttingEffectController>.Instance.PlayAudioAndEffect(matType, audioType, cutObj);
    }



    private void Awake()
    {
        // The listener added here is removed in OnDestroy so that the event no longer reaches a
        // destroyed manager.
        mUserGyroAllInfos = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfos();
        EventCenter.AddListener<bool>(EventCode.GYRO_IS_CUTTING, CuttingGyroEvent);
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener<bool>(EventCode.GYRO_IS_CUTTING, CuttingGyroEvent);
    }


    /// <summary>
    /// Does nothing until a part is active. Otherwise it scores and records the current part, then
    /// advances or finishes.
    /// </summary>
    public void Confirm()
    {
        if (currentGyroCom == null)
        {
            return;
        }

        // The design's ComJson is parsed into the same float-to-float shape map as the part's
        // GenerateInfo so that GyroUtility.Score can compare the two.
        curComIndex = gyroComs.IndexOf(currentGyroCom);
        Dictionary<float, float> designComJson = JsonUtility
            .FromJson<SerializationDictionary<float, float>>(designList[curComIndex].ComJson)
            .ToDictionary();
        // The score is rounded to two decimals by formatting and reparsing (87.456 becomes 87.46).
        // It is written under SCORE_KEY and then removed again, so the serialized comJson holds
        // only shape data and the score is kept in the separate Score field.
        GenerateGyro gyro = currentGyroCom.GetComponent<GenerateGyro>();
        //计算得分
        float score = (float)GyroUtility.Score(designComJson, gyro.GenerateInfo);
        //取两位小数
        score = float.Parse(score.ToString("f2"));

        //得分记录存起来
        if (gyro.GenerateInfo.ContainsKey((float)GyroUtility.SCORE_KEY))
        {
            //原来有分数的
            gyro.GenerateInfo[(float)GyroUtility.SCORE_KEY] = score;
        }
        else
        {
            //原来没分数的
            gyro.GenerateInfo.Add((float)GyroUtility.SCORE_KEY, score);
        }

        //得分记录登记完移出去
        gyro.GenerateInfo.Remove((float)GyroUtility.SCORE_KEY);
        //确认陀螺之后就不能再切割陀螺了
        gyro.SetCanCut(false);
        //序列化
        string gyroComJson =
            JsonUtility.ToJson(new SerializationDictionary<float, float>(gyro.GenerateInfo));
        //赋值分数和Json
        switch (curComIndex)
        {
            // Index 0, 1 and 2 map to ComInfo_1, ComInfo_2 and ComInfo_3. Any other index records
            // nothing.
            case 0:
                curGyroInfo.ComInfo_1.Score = score;
                curGyroInfo.ComInfo_1.comJson = gyroComJson;
                break;
            case 1:
                curGyroInfo.ComInfo_2.Score = score;
                curGyroInfo.ComInfo_2.comJson = gyroComJson;
                break;
            case 2:
                curGyroInfo.ComInfo_3.Score = score;
                curGyroInfo.ComInfo_3.comJson = gyroComJson;

                break;
        }


        //隐藏地图陀螺
        MapGyro.SetActive(false);
        ///===确认拼合后,切换模型===///
        if (curComIndex == gyroComs.Count - 1)
        {
            // Last part: BulidGyro must run before OnRelease, because it reads gyroComs, which
            // OnRelease sets to null.
            gyro.enabled = false;
            Debug.Log("陀螺雕刻完");
            mUserGyroAllInfos.InfosList.Add(curGyroInfo);

            // This relies on generateGyroMessage still holding the dictionary loaded in OnInit.
            generateGyroMessage["generateGyroInfo"] = curGyroInfo;
            TempMessage.Set("GENERATE_GYRO_INFO", generateGyroMessage);
            BulidGyro();
            OnRelease();
            EventCenter.Broadcast(EventCode.CLOSE_GENERATE_GYRO_VIEW);
            MMOSingleton<UIManager>.Instance.ShowView(
                MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/GenerateScene", "CompleteGyroView"));
            EventCenter.Broadcast(EventCode.COMPLETE_GYROCOM);
        }
        else
        {
            // The next part moves from its spawn point at x=2 to the current part's spot while the
            // finished part shrinks to half size and moves aside. Its side slot y is 0.6 + (1 -
            // index) * 0.3, so part 0 goes to 0.9 and part 1 to 0.6, stacking finished parts
            // downward.
            gyro.enabled = false;
            isInChange = true;
            GameObject next_com = gyroComs[curComIndex + 1];
            next_com.transform.DOMove(currentGyroCom.transform.position, 0.5f, false);
            next_com.SetActive(true);
            currentGyroCom.transform.DOScale(Vector3.one * 0.5f, 0.5f);
            currentGyroCom.transform.DOMove(new Vector3(-0.6f, 0.6f + (1 - curComIndex) * 0.3f, -2f), 0.5f, false)
                .OnComplete(() =>
                 {
                     isInChange = false;
                     // curComIndex still holds the previous part's index here, so curComIndex + 1
                     // selects the new part's design; the next Confirm resets curComIndex via
                     // IndexOf.
                     currentGyroCom = next_com;
                     currentGyroCom.GetComponent<GenerateGyro>().SetCanCut(true);
                     currentGyroCom.GetComponent<GenerateGyro>().Cut_body =
                         MMOSingleton<CutController>.Instance.CurrentCutObj.transform;

                     //开启地图的下一个陀螺模型
                     MapGyro.SetActive(true);
                     SwitchMapGyro(curComIndex + 1);
                 });
        }
    }

    /// <summary>
    ///  初始化每个陀螺模型
    /// </summary>
    void GenerateGyros()
    {
        // The loop writes indexes 0 to GYRO_COM_COUNT - 1 into this three-slot list, so that count
        // cannot exceed three. The prefab name "gyro_com1" is renamed to "gyro_com_1" because
        // PlayEffect matches the renamed form.
        gyroComs = new List<GameObject>()
        {
            null, null, null
        };
        for (int i = 0; i < GyroUtility.GYRO_COM_COUNT; i++)
        {
            GameObject com = GameObject.Instantiate(
                ResManager.Instance.GetPrefab("Prefabs/Gyro/Com", "gyro_com" + (i + 1)),
                new Vector3(2f, 0f, 0f), Quaternion.identity);
            com.SetActive(false);
            gyroComs[i] = com;
            com.name = "gyro_com_" + (i + 1);
            // skinList is already filled, because OnInit calls InitSkinsAndDesignInfo before
            // scheduling this method.
            com.GetComponent<MeshRenderer>().material = GetGyroSkinMat(skinList[i].ResName);
        }

        currentGyroCom = gyroComs[0];
        curComIndex = 0;
        currentGyroCom.SetActive(true);
        currentGyroCom.GetComponent<GenerateGyro>().SetCanCut(true);
        // The first part slides from x=2 to x=0 over 0.5 seconds. MapGyro exists only once this
        // completes.
        currentGyroCom.transform.DOMoveX(0, 0.5f, false).OnComplete(() =>
        {
            //生成地图上的数据
            MapGyro = GameObject.Instantiate(
                ResManager.Instance.GetPrefab("Prefabs/Gyro/Com", "gyro_com_pre"),
                new Vector3(0f, 0f, -0.25f), Quaternion.identity);
            SwitchMapGyro(0);
        });
    }

    /// <summary>
    /// Indexes above 2 are ignored, which makes the call after the last part a no-op. Otherwise the
    /// reference model is cleared, rebuilt from that design's JSON, and its GenerateGyro component
    /// is disabled.
    /// </summary>
    private void SwitchMapGyro(int designIndex)
    {
        if (designIndex > 2)
        {
            return;
        }

        MapGyro.GetComponent<GenerateGyro>().GenerateInfo.Clear();
        MapGyro.GetComponent<GenerateGyro>().CreateGyroByJson(designList[designIndex].ComJson);
        MapGyro.GetComponent<GenerateGyro>().enabled = false;
    }

    private Material GetGyroSkinMat(string skinName)
    {
        return ResManager.Instance.GetRes<Material>("Materials/SkinMat", skinName);
    }

    /// <summary>
    /// Overload that resolves a skin ID to a resource name through the static skin table, then
    /// loads the material the same way as the name-based overload.
    /// </summary>
    Material GetGyroSkinMat(int skinID)
    {
        string skinName = Singleton<StaticDataRoot>.Instance.GetGyroSkinData().GetInfoById(skinID).ResName;
        return ResManager.Instance.GetRes<Material>("Materials/SkinMat", skinName);
    }


    /// <summary>
    /// 拼合的时候需要的动画
    /// </summary>
    void BulidGyro()
    {
        // Restores parts that Confirm shrank to half size before stacking them.
        for (int i = 0; i < gyroComs.Count; i++)
        {
            gyroComs[i].transform.localScale = Vector3.one;
        }

        //隐藏所有格子
        MMOSingleton<CutController>.Instance.HideCuts();
        //修改位置

        var trans = gyroComs[2].transform;
        var pos = Vector3.zero;
        //获取相关的组件 
        GenerateGyro comGyro = trans.GetComponent<GenerateGyro>();
        comGyro.SetCanCut(false);
        //确定拼合的高度 
        float bottomGap =
            GyroUtility.GetHeightDiff(comGyro.GenerateInfo, GyroUtility.HEIGHT_DIFF_TYPE.down);
        float topGap =
            GyroUtility.GetHeightDiff(comGyro.GenerateInfo, GyroUtility.HEIGHT_DIFF_TYPE.up);

        //计算位置
        pos = new Vector3(trans.position.x, trans.position.y, trans.position.z);
        //加上了1个往下偏移的位置
        pos.y -= 0.5f;

        // Part 2 is the bottom of the stack and sits 0.5 below its carving position; the running y
        // in pos then climbs through parts 1 and 0.
        gyroComs[2].transform.position = pos;
        // Example: TotalHeight 1.0 and topGap 0.1 put the running y 0.4 above part 2's centre.
        pos.y += comGyro.TotalHeight * 0.5f - topGap;
        //------~第二个~----//

        trans = gyroComs[1].transform;
        // Parts 1 and 0 are activated and locked against cutting before they are placed.
        trans.gameObject.SetActive(true);
        //-----------更新高度--------------//
        comGyro = trans.GetComponent<GenerateGyro>();
        comGyro.SetCanCut(false);
        //确定拼合的高度 
        bottomGap =
            GyroUtility.GetHeightDiff(comGyro.GenerateInfo, GyroUtility.HEIGHT_DIFF_TYPE.down);
        topGap =
            GyroUtility.GetHeightDiff(comGyro.GenerateInfo, GyroUtility.HEIGHT_DIFF_TYPE.up);
        // Each part's centre goes half its height above the previous part's top, minus its own
        // bottom gap. With TotalHeight 0.8 and bottomGap 0.05, the running y rises by 0.35.
        pos.y += comGyro.TotalHeight * 0.5f - bottomGap;


        gyroComs[1].transform.position = pos;
        // Advances to part 1's top, minus its top gap, which is where part 0's bottom-gap step
        // starts.
        pos.y += comGyro.TotalHeight * 0.5f - topGap;
        trans = gyroComs[0].transform;
        trans.gameObject.SetActive(true);
        comGyro = trans.GetComponent<GenerateGyro>();
        comGyro.SetCanCut(false);

        //确定拼合的高度 
        bottomGap =
            GyroUtility.GetHeightDiff(comGyro.GenerateInfo, GyroUtility.HEIGHT_DIFF_TYPE.down);
        topGap =
            GyroUtility.GetHeightDiff(comGyro.GenerateInfo, GyroUtility.HEIGHT_DIFF_TYPE.up);
        pos.y += comGyro.TotalHeight * 0.5f - bottomGap;


        gyroComs[0].transform.position = pos;


        //接下来提高上下陀螺和中间陀螺靠近


        var com0Pos = gyroComs[0].transform.position;
        var com2Pos = gyroComs[2].transform.position;
        // The top and bottom parts are moved 0.5 away from their final slots, then tween back over
        // 3 seconds so they visibly close onto the middle part.
        var adPos = new Vector3(0,0.5f,0);
        
        var com0PosResult = com0Pos + adPos;
        var com2PosResult = com2Pos - adPos;


        gyroComs[0].transform.position = com0PosResult;
        gyroComs[2].transform.position = com2PosResult;
        gyroComs[0].transform.DOMove(com0Pos,3f);
        gyroComs[2].transform.DOMove(com2Pos,3f);
    }

    #region 陀螺回收

    /// <summary>
    /// Unity's null check also catches objects that were destroyed. The gyro is hidden and parked
    /// at this manager's local origin; a later GetUserGyroByID call reactivates it.
    /// </summary>
    public void RecycleGyro(GameObject go)
    {
        if (go == null)
        {
            Debug.Log("陀螺已被销毁");
            return;
        }

        go.SetActive(false);
        // Unparenting first makes the scale reset a world scale of one. SetParent then keeps that
        // world scale by default.
        go.transform.parent = null;
        go.transform.localScale = Vector3.one;
        go.transform.SetParent(transform);
        go.transform.localPosition = new Vector3(0f, 0f, 0f);
        Debug.Log("回收一个陀螺" + go.name);
    }

    #endregion

    /// <summary>
    /// The gyro object is fetched, or built and cached, first, and it is destroyed only when the
    /// info is in the user's list. The destroyed entry stays in UserGyroDict until the next lookup
    /// removes it.
    /// </summary>
    public void RemoveUserGyro(UserGyroInfo info)
    {
        var infos = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfos().InfosList;
        var go = GetUserGyroByID(info.ID);

        if (infos.Contains(info))
        {
            if (go != null)
            {
                GameObject.Destroy(go);
            }

            infos.Remove(info);
        }
    }

    public GameObject GetUserGyroByID(int gyroId)
    {
        GameObject gyroGo = null;

        // A cached object is reactivated because RecycleGyro hides it. A destroyed one is removed
        // and rebuilt below.
        if (UserGyroDict.ContainsKey(gyroId))
        {
            if (UserGyroDict[gyroId] != null)
            {
                gyroGo = UserGyroDict[gyroId];
                gyroGo.SetActive(true);
                return gyroGo;
            }
            else
            {
                UserGyroDict.Remove(gyroId);
            }
        }


        // Returns null when there is no player record for the ID; in that case nothing is cached.
        var userGyroInfo = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(gyroId, AllEnum.GyroType.Player);
        if (userGyroInfo == null)
        {
            return null;
        }

        gyroGo = GyroUtility.BulidUserGyro(userGyroInfo);
        gyroGo.GetComponent<GyroInfo>().userGyroInfo = userGyroInfo;

        SetGyroBaseInfo(gyroGo, gyroId);
        UserGyroDict.Add(gyroId, gyroGo);

        return gyroGo;
    }

    /// <summary>
    /// Enemy gyros are not cached, so each call builds a new object. The built object must have the
    /// three child paths below, and each part gets its skin material by static skin ID.
    /// </summary>
    public GameObject GetEnemyByID(int gyroId)
    {
        var gyrobaseInfo = Singleton<StaticDataRoot>.Instance.GetGyroData().GetInfoById(gyroId);
        GameObject gyroGo = GyroUtility.BuildEnemyGyroByInfo(gyrobaseInfo);
        gyroGo.transform.Find("Gyro/gyro_com1(Clone)").GetComponent<MeshRenderer>().material =
            GetGyroSkinMat(gyrobaseInfo.ComBaseInfo1.skinID);
        gyroGo.transform.Find("Gyro/gyro_com2(Clone)").GetComponent<MeshRenderer>().material =
            GetGyroSkinMat(gyrobaseInfo.ComBaseInfo2.skinID);
        gyroGo.transform.Find("Gyro/gyro_com3(Clone)").GetComponent<MeshRenderer>().material =
            GetGyroSkinMat(gyrobaseInfo.ComBaseInfo3.skinID);

        SetEnemyGyroBaseInfo(gyroGo, gyroId);

        return gyroGo;
    }

    /// <summary>
    /// The player gyro is parented under this manager, reset with the user record's attributes, its
    /// controller is disabled, and its "tuowei" child is hidden.
    /// </summary>
    private void SetGyroBaseInfo(GameObject gyroGo, int gyroId)
    {
        gyroGo.transform.SetParent(transform);
        gyroGo.name = "UserGyro_" + (gyroId);

        var userGyroInfo = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(gyroId, AllEnum.GyroType.Player);
        gyroGo.GetComponent<GyroController>().OnReset(userGyroInfo.GetTruthAttribute);
        gyroGo.GetComponent<GyroController>().enabled = false;

        // 尾巴隐藏 
        gyroGo.transform.Find("tuowei").gameObject.SetActive(false);
        gyroGo.GetComponent<GyroController>().GetBaseAttribute();

        TextShowGyroInfo(userGyroInfo.GetTruthAttribute, gyroId.ToString());
    }


    private void SetEnemyGyroBaseInfo(GameObject gyroGo, int gyroId)
    {
        // Enemy gyros are placed at the scene root rather than under this manager.
        if (gyroGo.transform.parent != null)
        {
            gyroGo.transform.parent = null;
        }

        gyroGo.name = "EnemyGyro_" + gyroId;

        var BasegyroInfo = Singleton<StaticDataRoot>.Instance.GetGyroData().GetInfoById(gyroId);
        gyroGo.GetComponent<GyroController>().OnReset(BasegyroInfo.attribute);
        gyroGo.GetComponent<GyroController>().enabled = false;

        // 尾巴隐藏 
        gyroGo.transform.Find("tuowei").gameObject.SetActive(false);
        // For enemies, the logged values are the ones GetBaseAttribute returns rather than the
        // static attribute.
        var attr = gyroGo.GetComponent<GyroController>().GetBaseAttribute();

        TextShowGyroInfo(attr);
    }

    /// <summary>
    /// 打印陀螺信息
    /// </summary>
    /// <param name="attr"></param>
    public void TextShowGyroInfo(GyroAttribute attr, string target = "default", GameObject gyro = null)
    {
        // Debug log only; a null attribute logs nothing.
        if (attr == null)
        {
            return;
        }


        string value = "";
        value += "Test 打印陀螺属性 \n";
        value += "陀螺ID :" + target + "\n";
        value += "攻击 :" + attr.Attack + "\n";
        value += "防御 :" + attr.Defence + "\n";
        value += "速度 :" + attr.Speed + "\n";
        value += "重量 :" + attr.Quality + "\n";
        value += "平衡 :" + attr.Balance + "\n";
        value += "精度 :" + attr.Refinement + "\n";
        value += "-----------------------------------";
        Debug.Log(value);
    }

    /// <summary>
    /// 获取陀螺数量
    /// </summary>
    /// <returns></returns>
    public int GetUserGyroAmount()
    {
        return mUserGyroAllInfos.InfosList.Count;
    }


    /// <summary>
    /// Sums each field: skin Attack 5 plus design Attack 3 gives 8.
    /// </summary>
    GyroAttribute CombineDesignAndSkinAttribute(GyroAttribute skin, GyroAttribute design)
    {
        return new GyroAttribute()
        {
            Attack = skin.Attack + design.Attack,
            Defence = skin.Defence + design.Defence,
            Speed = skin.Speed + design.Speed,
            Balance = skin.Balance + design.Balance,
            Refinement = skin.Refinement + design.Refinement,
            Quality = skin.Quality + design.Quality
        };
    }

    public void AppDebugHeight()
    {
        // Logs the current part's top and bottom gaps, the same values BulidGyro uses for
        // stacking; it needs an active part.
        float up = GyroUtility.GetHeightDiff(currentGyroCom.GetComponent<GenerateGyro>().GenerateInfo,
            GyroUtility.HEIGHT_DIFF_TYPE.up);
        float down = GyroUtility.GetHeightDiff(currentGyroCom.GetComponent<GenerateGyro>().GenerateInfo,
            GyroUtility.HEIGHT_DIFF_TYPE.down);
        Debug.Log("AppDebugHeight>>>>>>" + up + " " + down);
    }

    private void InitSkinsAndDesignInfo()
    {
        // The caller must store the dictionary under GENERATE_GYRO_INFO before OnInit, and it must
        // contain skin1..skin3 and design1..design3; a missing key makes the indexer throw.
        generateGyroMessage =
            (Dictionary<string, object>)TempMessage.Get("GENERATE_GYRO_INFO", null);
        skinList[0] = (UserGyroSkinInfo)generateGyroMessage["skin1"];
        skinList[1] = (UserGyroSkinInfo)generateGyroMessage["skin2"];
        skinList[2] = (UserGyroSkinInfo)generateGyroMessage["skin3"];
        designList[0] = (UserGyroDesignInfo)generateGyroMessage["design1"];
        designList[1] = (UserGyroDesignInfo)generateGyroMessage["design2"];
        designList[2] = (UserGyroDesignInfo)generateGyroMessage["design3"];
        //赋值skin和design    
        curGyroInfo.ComInfo_1.SkinBaseInfo = skinList[0];
        curGyroInfo.ComInfo_2.SkinBaseInfo = skinList[1];
        curGyroInfo.ComInfo_3.SkinBaseInfo = skinList[2];
        curGyroInfo.ComInfo_1.DesignBaseInfo = designList[0];
        curGyroInfo.ComInfo_2.DesignBaseInfo = designList[1];
        curGyroInfo.ComInfo_3.DesignBaseInfo = designList[2];


        //合并皮肤和图纸的属性
        curGyroInfo.ComInfo_1.attribute = CombineDesignAndSkinAttribute(skinList[0].attribute, designList[0].attribute);
        curGyroInfo.ComInfo_2.attribute = CombineDesignAndSkinAttribute(skinList[1].attribute, designList[1].attribute);
        curGyroInfo.ComInfo_3.attribute = CombineDesignAndSkinAttribute(skinList[2].attribute, designList[2].attribute);
    }

    public int GetNextGyroIndex()
    {
        // A null or empty list gives 1. Otherwise the result is the last entry's ID plus one, so
        // IDs [1, 2, 5] give 6 regardless of order.
        if (mUserGyroAllInfos.InfosList == null || mUserGyroAllInfos.InfosList.Count == 0)
        {
            return 1;
        }

        return mUserGyroAllInfos.InfosList[mUserGyroAllInfos.InfosList.Count - 1].ID + 1;
    }

    /// <summary>
    /// 通过Json获取模型
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="comJson"></param>
    /// <returns></returns>
    public GameObject GetGyroComModel(Transform parent, string comJson)
    {
        // Thin pass-through to GyroUtility.CreateGyroComModel.
        return GyroUtility.CreateGyroComModel(parent, comJson);
    }


    /// <summary>
    /// 通过userGyroInfo对象生成模型 将信息传入模型身上
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public GameObject GetGyroModel(UserGyroInfo info)
    {
        // Thin pass-through to GyroUtility.CreateGyroModel.
        return GyroUtility.CreateGyroModel(info);
    }
}
