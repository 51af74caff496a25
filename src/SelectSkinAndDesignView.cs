/*
 * Runs a screen where the player fills three skin slots and three design slots (Up, Center, Down)
 * for a gyro, previews the parts in 3D and totals their attributes on a radar. Public methods such
 * as GetGrid, SetSkinGridListener, SetDesignGridListener, RecycleAllGrid, ButtonAddAction and
 * ToggleAddAction are the entry points for building the pooled item list and hooking up handlers.
 * Every pick is written into generateGyroInfo, which drives the stock labels, the radar through
 * PropertyAmount and the confirm button through CheckSelectPass. CloseView publishes that
 * dictionary under GENERATE_GYRO_INFO before closing the view.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.PlayerLoop;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;

public class SelectSkinAndDesignView : ViewBase<ISelectSkinAndDesignView>, ISelectSkinAndDesignView
{
    //皮肤图标切换
    private ToggleGroup skinTogs;
    private Toggle skinTog_1;
    private Toggle skinTog_2;
    private Toggle skinTog_3;
    /// <summary>
    /// The skin toggles in Up, Center, Down order; DefaultSelect walks this list and keeps the
    /// first entry switched on.
    /// </summary>
    private List<Toggle> skinToggles;
    //图纸图标切换
    private ToggleGroup designTogs;
    private Toggle designTog_1;
    private Toggle designTog_2;
    private Toggle designTog_3;
    /// <summary>
    /// The design toggles in the same Up, Center, Down order, all reset together by DefaultSelect.
    /// </summary>
    private List<Toggle> designToggles;

    private Button ConfirmButton;
    private Button returnButton;
    /// <summary>
    /// Pooled list cells keyed by grid id. The id doubles as the index into the skin or design info
    /// list, so one cell object is reused for whichever list is shown. Entries survive recycling
    /// and are dropped only when the cached object was destroyed or the view itself is destroyed.
    /// </summary>
    public Dictionary<int, GameObject> gridDict = new Dictionary<int, GameObject>();

    /// <summary>
    /// Current picks keyed "skin1" to "skin3" and "design1" to "design3", holding UserGyroSkinInfo
    /// or UserGyroDesignInfo values; six keys means every slot is filled.
    /// </summary>
    private Dictionary<string, object> generateGyroInfo = new Dictionary<string, object>();

    private RadarController radarController;

    /// <summary>
    /// Lazily resolves the 3D preview root. GameObject.Find only returns active objects, so the
    /// first lookup must happen while it is active. Afterwards the cached reference is reused even
    /// while OnViewDisable keeps it hidden. A destroyed object compares equal to null and triggers
    /// a fresh search.
    /// </summary>
    public GameObject RenderGyroViewGo
    {
        get
        {
            if (renderGyroViewGo == null)
            {
                renderGyroViewGo = GameObject.Find("SelectSkinAndDesignView");
            }
            return renderGyroViewGo;
        }
    }

    private Transform gridParent;
    private Transform grid;
    private Transform tempPool;
    private GameObject renderGyroViewGo;
    /// <summary>
    /// The single list cell whose "bg" highlight is on, remembered so SwitchButtonBg can switch it
    /// off when another cell is picked.
    /// </summary>
    private GameObject lastSelectBtn;

    private Toggle skinSwitchTog;
    private Toggle designSwitchTog;

    private Toggle KindTogs_C;
    private Toggle KindTogs_B;
    private Toggle KindTogs_A;
    private Toggle KindTogs_S;

    private Camera generateMainCamera;



    /// <summary>
    /// Resolves every child by a fixed hierarchy path. A renamed or moved child makes Find return
    /// null, and the following GetComponent call then throws.
    /// </summary>
    public override void OnViewAwake()
    {
        base.OnViewAwake();
        SetViewControl(new SelectSkinAndDesignViewControl(this));

        skinTogs = transform.Find("TopView/Togs/Right_Tog_Group").GetComponent<ToggleGroup>();
        skinTog_1 = skinTogs.transform.Find("Tog_1").GetComponent<Toggle>();
        skinTog_2 = skinTogs.transform.Find("Tog_2").GetComponent<Toggle>();
        skinTog_3 = skinTogs.transform.Find("Tog_3").GetComponent<Toggle>();
        skinToggles = new List<Toggle>() { skinTog_1, skinTog_2, skinTog_3 };

        designTogs = transform.Find("TopView/Togs/Left_Tog_Group").GetComponent<ToggleGroup>();
        designTog_1 = designTogs.transform.Find("Tog_1").GetComponent<Toggle>();
        designTog_2 = designTogs.transform.Find("Tog_2").GetComponent<Toggle>();
        designTog_3 = designTogs.transform.Find("Tog_3").GetComponent<Toggle>();
        designToggles = new List<Toggle>() { designTog_1, designTog_2, designTog_3 };


        KindTogs_C = transform.Find("BottomView/ShowView/Left View/KindGroup/KindTogs/Tog_C").GetComponent<Toggle>();
        KindTogs_B = transform.Find("BottomView/ShowView/Left View/KindGroup/KindTogs/Tog_B").GetComponent<Toggle>();
        KindTogs_A = transform.Find("BottomView/ShowView/Left View/KindGroup/KindTogs/Tog_A").GetComponent<Toggle>();
        KindTogs_S = transform.Find("BottomView/ShowView/Left View/KindGroup/KindTogs/Tog_S").GetComponent<Toggle>();

        ConfirmButton = transform.Find("ConfirmButton").GetComponent<Button>();
        returnButton = transform.Find("ReturnButton").GetComponent<Button>();
        gridParent = transform.Find("BottomView/ShowView/Left View/Mask/Content");
        grid = transform.Find("TemoObj/grid");
        // The template cell stays inactive; GetGrid clones it and activates each clone.
        grid.gameObject.SetActive(false);
        tempPool = transform.Find("TemoObj/pool");
        radarController = transform.Find("BottomView/ShowView/Right View/RadarControl").GetComponent<RadarController>();
    }

    /// <summary>
    /// Resets the screen each time it is shown. The confirm button starts disabled until all six
    /// slots are filled again, the radar is reinitialised, any highlight is cleared, and the three
    /// preview parts are hidden until SetComDesignView shows them.
    /// </summary>
    public override void OnViewEnable()
    {
        base.OnViewEnable();
        MMOSingleton<CameraManager>.Instance.ActiveCameraByName("GenerateMainCamera", false);
        MMOSingleton<CameraManager>.Instance.ActiveCameraByName("CompleteCamera", false);
        ConfirmButton.interactable = false;
        radarController.OnInit(100);
        // Passing null only switches off the previous highlight; lastSelectBtn still refers to
        // that cell afterwards.
        SwitchButtonBg(null);
        RenderGyroViewGo.SetActive(true);
        RenderGyroViewGo.transform.Find("gyro_com_up").gameObject.SetActive(false);
        RenderGyroViewGo.transform.Find("gyro_com_center").gameObject.SetActive(false);
        RenderGyroViewGo.transform.Find("gyro_com_down").gameObject.SetActive(false);


    }

    public override void OnViewDisable()
    {
        base.OnViewDisable();
        if (RenderGyroViewGo != null)
        {
            RenderGyroViewGo.SetActive(false);
        }
    }

    public override void OnViewDestroy()
    {
        base.OnViewDestroy();
        // After this gridDict is null, so GetGrid and the count refresh must not run again on this
        // instance.
        gridDict.Clear();
        gridDict = null;

    }

    /// <summary>
    /// 默认选择
    /// </summary>
    public void DefaultSelect()
    {
        // Empties all six picks, then blanks every toggle's icon and label. Only the first skin
        // toggle is turned back on, and its Up slot is refilled with the first skin through
        // SkinTogDefault, which needs gridDict[0] to exist already. Design slots stay empty, so
        // generateGyroInfo holds at most one entry afterwards.
        generateGyroInfo.Clear();
        foreach (Toggle tog in skinToggles)
        {
            tog.transform.Find("icon").GetComponent<RawImage>().texture = null;
            tog.transform.Find("Text").GetComponent<Text>().text = "请选择材质";
            tog.transform.Find("icon").gameObject.SetActive(false);
            tog.isOn = false;
            // Matched by name, so the toggle sharing the first toggle's name is the one left on.
            if (tog.name == skinToggles[0].name)
            {
                tog.isOn = true;
                SkinTogDefault(AllEnum.GyroSkinType.Up);
            }
        }

        foreach (Toggle tog in designToggles)
        {
            tog.transform.Find("icon").GetComponent<RawImage>().texture = null;
            tog.transform.Find("Text").GetComponent<Text>().text = "请选择图纸";
            tog.transform.Find("icon").gameObject.SetActive(false);
            tog.isOn = false;
        }
    }

    /// <summary>
    /// 设置图纸按钮点击逻辑
    /// </summary>
    /// <param name="gridGo"></param>
    /// <param name="type"></param>
    public void SetDesignGridListener(GameObject gridGo, AllEnum.GyroDesignType type)
    {
        SwitchTogGroup(AllEnum.PropType.Design);
        // The cell's GridID is used directly as the index into the design list, so cell ids and
        // list positions must line up; an id past the list end throws.
        int GridId = gridGo.GetComponent<GridInfo>().GridID;
        //设置选择的图纸
        UserGyroDesignInfo designBaseInfo = Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().GetInfos().InfosList[GridId];
        gridGo.transform.Find("icon").GetComponent<RawImage>().texture = CommonTool.GetDesginIcon(designBaseInfo.ID);
        gridGo.transform.Find("Text").GetComponent<Text>().text = designBaseInfo.Name;
        gridGo.transform.Find("Text").GetComponent<Text>().color = CommonTool.GetColorByRarity(designBaseInfo.RarityType);
        // Designs carry no stock, so the count label is hidden; ShowSkinCount re-enables it when
        // the cell is reused for skins.
        gridGo.transform.Find("Count").GetComponent<Text>().enabled = false;


        // The listener captures designBaseInfo and type as they are now, so a click fills the slot
        // that was current when the list was built. Each call adds another listener; RecycleGrid
        // removes them all before a cell is reused.
        gridGo.GetComponent<Button>().onClick.AddListener(() =>
        {
            switch (type)
            {
                case AllEnum.GyroDesignType.Up:
                    SetDesginTogMessage(type, designTog_1, "design1", designBaseInfo);
                    break;
                case AllEnum.GyroDesignType.Center:
                    SetDesginTogMessage(type, designTog_2, "design2", designBaseInfo);
                    break;
                case AllEnum.GyroDesignType.Down:
                    SetDesginTogMessage(type, designTog_3, "design3", designBaseInfo);
                    break;
            }
            // The pick is stored first, so CheckSelectPass sees the new entry count and the radar
            // totals include it.
            SwitchButtonBg(gridGo);
            CheckSelectPass();
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/switch");
        });
    }

    /// <summary>
    /// 设置图纸托盘信息
    /// </summary>
    private void SetDesginTogMessage(AllEnum.GyroDesignType type, Toggle tog, string key, UserGyroDesignInfo designBaseInfo)
    {
        // Writing the slot's key replaces its previous design, so each design slot holds at most
        // one design.
        generateGyroInfo[key] = designBaseInfo;
        tog.transform.Find("icon").gameObject.SetActive(true);
        tog.transform.Find("icon").GetComponent<RawImage>().texture = CommonTool.GetDesginIcon(designBaseInfo.ID);
        tog.transform.Find("Text").GetComponent<Text>().text = designBaseInfo.Name;
        //设置组件视图
        SetComDesignView(type, designBaseInfo);
    }

    /// <summary>
    /// 设置默认配置
    /// </summary>
    /// <param name="type"></param>
    public void DesignTogDefault(AllEnum.GyroDesignType type)
    {
        // Defaults map by position: Up takes design entry 0, Center entry 1, and Down entry 2, and
        // the matching cell gridDict[0], [1] or [2] is highlighted. A list shorter than three or a
        // missing cell throws.
        switch (type)
        {
            case AllEnum.GyroDesignType.Up:
                SetDesginTogMessage(type, designTog_1, "design1", Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().GetInfos().InfosList[0]);
                SwitchButtonBg(gridDict[0]);
                break;
            case AllEnum.GyroDesignType.Center:
                SetDesginTogMessage(type, designTog_2, "design2", Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().GetInfos().InfosList[1]);
                SwitchButtonBg(gridDict[1]);
                break;
            case AllEnum.GyroDesignType.Down:
                SetDesginTogMessage(type, designTog_3, "design3", Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().GetInfos().InfosList[2]);
                SwitchButtonBg(gridDict[2]);
                break;
        }
        CheckSelectPass();
    }

    /// <summary>
    /// 设置皮肤按钮点击逻辑
    /// </summary>
    /// <param name="gridGo">按钮</param>
    /// <param name="type"></param>
    public void SetSkinGridListener(GameObject gridGo, AllEnum.GyroSkinType type)
    {
        SwitchTogGroup(AllEnum.PropType.Skin);
        // As with designs, the id indexes the skin list directly.
        int GridId = gridGo.GetComponent<GridInfo>().GridID;
        UserGyroSkinInfo skinBaseInfo = Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().GetInfos().InfosList[GridId];

        gridGo.transform.Find("Text").GetComponent<Text>().text = skinBaseInfo.Name;
        gridGo.transform.Find("Text").GetComponent<Text>().color = CommonTool.GetColorByRarity(skinBaseInfo.RarityType);

        // Refreshes the stock label of every skin cell, not only this one; GetGrid creates any
        // cell not yet pooled for ids 0 through list count minus one.
        UpdateAllSkinCountShow();
        var icon = gridGo.transform.Find("icon").GetComponent<RawImage>();
        // The flat icon is hidden and a 3D model is shown in its place; AddSkinModel reuses a
        // model still attached to the cell instead of stacking a second one.
        icon.enabled = false;
        AddSkinModel(icon.transform, skinBaseInfo.ResName, skinBaseInfo.RarityType);

        // Uses the same capture and accumulation rules as the design listener. Once a pick is
        // stored, every count is refreshed, because a skin placed in a slot lowers the remaining
        // stock shown on its cell.
        gridGo.GetComponent<Button>().onClick.AddListener(() =>
        {
            switch (type)
            {
                case AllEnum.GyroSkinType.Up:
                    SetSkinTogMessage(type, skinTog_1, "skin1", skinBaseInfo);
                    break;
                case AllEnum.GyroSkinType.Center:
                    SetSkinTogMessage(type, skinTog_2, "skin2", skinBaseInfo);
                    break;
                case AllEnum.GyroSkinType.Down:
                    SetSkinTogMessage(type, skinTog_3, "skin3", skinBaseInfo);
                    break;
            }
            SwitchButtonBg(gridGo);
            UpdateAllSkinCountShow();
            CheckSelectPass();
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/switch");
        });
    }

    private void UpdateAllSkinCountShow()
    {
        // Walks the whole skin list by index; an empty list returns before touching any cell.
        List<UserGyroSkinInfo> infoList = Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().GetInfos().InfosList;
        if (infoList.Count == 0)
        {
            return;
        }
        for (int i = 0; i < infoList.Count; i++)
        {
            ShowSkinCount(GetGrid(i), infoList[i]);
        }
    }

    private void ShowSkinCount(GameObject gridGo, UserGyroSkinInfo skinBaseInfo)
    {
        // Re-enables the label that SetDesignGridListener hides when this cell is showing a
        // design.
        gridGo.transform.Find("Count").GetComponent<Text>().enabled = true;
        int selectSkinCount = GetSelectCount(skinBaseInfo.ID);
        // Remaining stock is the owned count minus the slots already using this skin, clamped to
        // 0..999. For example, Count 3 with two slots holding the skin shows "X1". A Count of -1
        // is overwritten with "Max" just below.
        gridGo.transform.Find("Count").GetComponent<Text>().text = "X" + Mathf.Clamp(skinBaseInfo.Count - selectSkinCount, 0, 999);
        if (skinBaseInfo.Count == -1)
        {
            gridGo.transform.Find("Count").GetComponent<Text>().text = "Max";
        }
    }

    /// <summary>
    /// Counts how many of the three skin slots currently hold this skin ID, giving 0 to 3;
    /// GetItemSelectSkinCount computes the same value.
    /// </summary>
    private int GetSelectCount(int SkinID)
    {
        int count = 0;
        for (int i = 1; i <= 3; i++)
        {
            object obj = null;
            UserGyroSkinInfo item = null;
            // Empty slots are skipped, and a filled slot is cast straight to UserGyroSkinInfo, the
            // only type this class stores under skin keys.
            if (generateGyroInfo.TryGetValue("skin" + i, out obj))
            {
                item = (UserGyroSkinInfo)obj;
                if (SkinID == item.ID)
                {
                    count++;
                }
            }
        }

        return count;
    }

    private void AddSkinModel(Transform parent, string resName, AllEnum.RarityType type)
    {
        // A cell that still has a child keeps it: the child is reactivated as it is, and its
        // material is not changed. Layer 5 is Unity's built-in UI layer.
        if (parent.childCount == 0)
        {
            GameObject go = CommonTool.GetSkinGradeModel(type);
            KUnityTools.ChangeGameObjectLayer(go, 5);
            go.transform.SetParent(parent);
            go.transform.localPosition = new Vector3(0, 0, -10f);
            go.transform.localScale = go.transform.localScale * 4f;
            go.GetComponent<Renderer>().material = CommonTool.GetSkinMat(resName);
        }
        else
        {
            parent.GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Undoes AddSkinModel when a cell returns to the pool. Destroy is deferred to the end of the
    /// frame, so DetachChildren is what drops childCount to zero at once; this lets AddSkinModel
    /// build a fresh model if the cell is reused in the same frame. Only the exact one-child case
    /// is handled.
    /// </summary>
    private void RemoveSkinModel(GameObject gridGo)
    {
        var icon = gridGo.transform.Find("icon").GetComponent<RawImage>();
        icon.enabled = true;
        Debug.Log("RemoveSkinModel ChildCount -------------------- " + icon.transform.childCount);
        if (icon.transform.childCount == 1)
        {
            Destroy(icon.transform.GetChild(0).gameObject);
            icon.transform.DetachChildren();
        }
    }

    /// <summary>
    /// 设置皮肤托盘信息
    /// </summary>
    /// <param name="type"></param>
    public void SkinTogDefault(AllEnum.GyroSkinType type)
    {
        // Every slot's default is the first skin in the list, and the first cell is highlighted in
        // all three cases; gridDict[0] must already exist, or the dictionary indexer throws.
        switch (type)
        {
            case AllEnum.GyroSkinType.Up:
                SetSkinTogMessage(type, skinTog_1, "skin1", Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().GetInfos().InfosList[0]);
                break;
            case AllEnum.GyroSkinType.Center:
                SetSkinTogMessage(type, skinTog_2, "skin2", Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().GetInfos().InfosList[0]);
                break;
            case AllEnum.GyroSkinType.Down:
                SetSkinTogMessage(type, skinTog_3, "skin3", Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().GetInfos().InfosList[0]);
                break;
        }
        SwitchButtonBg(gridDict[0]);
        CheckSelectPass();
    }


    /// <summary>
    /// 设置皮肤托盘信息
    /// </summary>
    private void SetSkinTogMessage(AllEnum.GyroSkinType type, Toggle tog, string key, UserGyroSkinInfo skinBaseInfo)
    {
        Debug.Log("GetItemSelectSkinCount" + GetItemSelectSkinCount(skinBaseInfo.ID));
        // Stock check: the pick is refused once the slots already holding this skin reach its
        // Count. For example, Count 1 with one slot using the skin blocks a second slot. The slot
        // being replaced is counted too. Skin ID 1 skips the check. On refusal nothing changes,
        // and the slot keeps its previous pick.
        if (GetItemSelectSkinCount(skinBaseInfo.ID) >= skinBaseInfo.Count && (skinBaseInfo.ID != 1))
        {
            Singleton<DialogControl>.Instance.ShowInfoDialog("材质数量不足");
            return;
        }

        generateGyroInfo[key] = skinBaseInfo;
        tog.transform.Find("icon").gameObject.SetActive(true);

        Transform iconParent = tog.transform.Find("icon");
        iconParent.GetComponent<RawImage>().enabled = false;

        // The old model is destroyed and detached so that the new one becomes the only child;
        // Destroy alone would leave childCount at 1 until the frame ends.
        if (iconParent.childCount == 1)
        {
            Destroy(iconParent.GetChild(0).gameObject);
            iconParent.DetachChildren();
        }

        // Builds the toggle's model the same way AddSkinModel does, always fresh: the grade model
        // for the skin's rarity, drawn with the skin's material.
        GameObject go = CommonTool.GetSkinGradeModel(skinBaseInfo.RarityType);
        KUnityTools.ChangeGameObjectLayer(go, 5);
        go.transform.SetParent(iconParent);
        go.transform.localPosition = new Vector3(0, 0, -10f);
        go.transform.localScale = go.transform.localScale * 4f;
        go.GetComponent<Renderer>().material = CommonTool.GetSkinMat(skinBaseInfo.ResName);

        tog.transform.Find("Text").GetComponent<Text>().text = skinBaseInfo.Name;
        SetComSkinView(type, skinBaseInfo);
    }

    private void CheckSelectPass()
    {
        // Six entries means all three skin slots and all three design slots are filled. The button
        // is only ever switched on here; OnViewEnable is where it is switched off. The radar
        // updates on every call, using the partial totals.
        if (generateGyroInfo.Count == 6)
        {
            ConfirmButton.interactable = true;
        }
        radarController.UpdateRadar(PropertyAmount());
    }

    /// <summary>
    /// 获取已选择的材料数量
    /// </summary>
    /// <returns></returns>
    private int GetItemSelectSkinCount(int userSkinId)
    {
        int count = 0;
        for (int i = 1; i <= 3; i++)
        {
            object obj = null;
            // TryGetValue leaves obj null for a missing key, and the null test then skips that
            // slot.
            generateGyroInfo.TryGetValue("skin" + i, out obj);
            if (obj != null && ((UserGyroSkinInfo)obj).ID == userSkinId)
            {
                count++;
            }
        }

        return count;
    }

    public GameObject GetGrid(int id)
    {
        // Returns the pooled cell for this id, reactivated and restamped with the id. Unity's
        // overloaded null check catches cells destroyed elsewhere; such entries are removed and
        // replaced below by a fresh clone.
        GameObject go = null;
        if (gridDict.ContainsKey(id))
        {
            go = gridDict[id];
            if (go != null)
            {
                go.SetActive(true);
                Debug.LogFormat("从缓存中读取Grid:{0}", id);
                go.GetComponent<GridInfo>().GridID = id;
                return go;
            }
            else
            {
                Debug.LogFormat("移除无效Grid资源:{0}", id);
                gridDict.Remove(id);
            }
        }
        // New cells are clones of the inactive template, placed under the list content and named
        // by their id.
        go = Instantiate(grid.gameObject);
        go.transform.SetParent(gridParent);
        go.transform.position = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // The cell is cached before it is returned, so the next call with the same id reuses it
        // instead of cloning again.
        gridDict[id] = go;
        go.SetActive(true);
        go.name = id.ToString();
        go.GetComponent<GridInfo>().GridID = id;
        Debug.LogFormat("实例化一个 Grid:{0}", id);
        return go;
    }


    private void RecycleGrid(GameObject go)
    {
        // Removing listeners is required because SetSkinGridListener and SetDesignGridListener
        // each add one; without this, a reused cell would also fire handlers for earlier items and
        // slots.
        go.GetComponent<Button>().onClick.RemoveAllListeners();
        go.SetActive(false);
        RemoveSkinModel(go);
    }

    public void RecycleAllGrid()
    {
        // Recycles every child of the list content. Cells stay both in gridDict and under the
        // parent, only deactivated, so the logged count equals the count before recycling.
        if (gridParent.childCount > 0)
        {
            foreach (Transform t in gridParent)
            {
                RecycleGrid(t.gameObject);
            }
            Debug.LogFormat("回收  {0} 个Grid", gridParent.childCount);
        }
    }

    public void RarityFilter(AllEnum.RarityType type)
    {
        if (gridParent.childCount > 0)
        {
            foreach (Transform t in gridParent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                }
            }
        }
    }

    /// <summary>
    /// 设置图纸视图
    /// </summary>
    /// <param name="type"></param>
    /// <param name="baseInfo"></param>
    public void SetComDesignView(AllEnum.GyroDesignType type, UserGyroDesignInfo baseInfo)
    {
        // Showing the root and then the part is what reveals a slot hidden by OnViewEnable. A type
        // outside Up, Center and Down leaves target null, and the call below throws.
        RenderGyroViewGo.SetActive(true);
        GameObject target = null;
        switch (type)
        {
            case AllEnum.GyroDesignType.Up:
                target = RenderGyroViewGo.transform.Find("gyro_com_up").gameObject;
                break;
            case AllEnum.GyroDesignType.Center:
                target = RenderGyroViewGo.transform.Find("gyro_com_center").gameObject;
                break;
            case AllEnum.GyroDesignType.Down:
                target = RenderGyroViewGo.transform.Find("gyro_com_down").gameObject;
                break;
        }
        // Rebuilds the part's geometry from the design's ComJson data.
        target.GetComponent<GenerateGyro>().CreateGyroByJson(baseInfo.ComJson);
        target.SetActive(true);
    }

    /// <summary>
    /// 设置皮肤视图
    /// </summary>
    /// <param name="type"></param>
    /// <param name="baseInfo"></param>
    public void SetComSkinView(AllEnum.GyroSkinType type, UserGyroSkinInfo baseInfo)
    {
        // Only the material of the part's MeshRenderer changes. Nothing is activated, so a skin
        // picked before its slot's design stays invisible until SetComDesignView shows the part.
        GameObject target = null;
        switch (type)
        {
            case AllEnum.GyroSkinType.Up:
                target = RenderGyroViewGo.transform.Find("gyro_com_up").gameObject;
                break;
            case AllEnum.GyroSkinType.Center:
                target = RenderGyroViewGo.transform.Find("gyro_com_center").gameObject;
                break;
            case AllEnum.GyroSkinType.Down:
                target = RenderGyroViewGo.transform.Find("gyro_com_down").gameObject;
                break;
        }
        target.GetComponent<MeshRenderer>().material = CommonTool.GetSkinMat(baseInfo.ResName);
    }

    private Texture GetGyroSkinIcon(string skinName)
    {
        return Singleton<ResManager>.Instance.GetRes<Texture>("Textures/GyroSkin", skinName);
    }

    /// <summary>
    /// 按钮事件注册
    /// </summary>
    /// <param name="name"></param>
    /// <param name="action"></param>
    public void ButtonAddAction(string name, UnityAction action)
    {
        // "OkButton" maps to ConfirmButton, and unknown names are ignored without error. Each call
        // adds a listener, so registering the same action twice runs it twice.
        switch (name)
        {
            case "OkButton":
                ConfirmButton.onClick.AddListener(action);
                break;
            case "ReturnButton":
                returnButton.onClick.AddListener(action);
                break;
        }
    }

    /// <summary>
    /// 开关事件注册
    /// </summary>
    /// <param name="name"></param>
    /// <param name="action"></param>
    public void ToggleAddAction(string name, UnityAction<bool> action)
    {
        // Keys match the field names; unknown names are ignored, and repeated calls stack
        // listeners.
        switch (name)
        {
            case "skinTog_1":
                skinTog_1.onValueChanged.AddListener(action);
                break;
            case "skinTog_2":
                skinTog_2.onValueChanged.AddListener(action);
                break;
            case "skinTog_3":
                skinTog_3.onValueChanged.AddListener(action);
                break;
            case "designTog_1":
                designTog_1.onValueChanged.AddListener(action);
                break;
            case "designTog_2":
                designTog_2.onValueChanged.AddListener(action);
                break;
            case "designTog_3":
                designTog_3.onValueChanged.AddListener(action);
                break;
            case "KindTogs_C":
                KindTogs_C.onValueChanged.AddListener(action);
                break;
            case "KindTogs_B":
                KindTogs_B.onValueChanged.AddListener(action);
                break;
            case "KindTogs_A":
                KindTogs_A.onValueChanged.AddListener(action);
                break;
            case "KindTogs_S":
                KindTogs_S.onValueChanged.AddListener(action);
                break;
        }
    }

    /// <summary>
    /// 属性统计
    /// </summary>
    public GyroAttribute PropertyAmount()
    {
        // Sums the six stat fields over every pick, designs and skins alike. An empty selection
        // returns null rather than an all-zero attribute. For example, an Up design with Attack 5
        // plus an Up skin with Attack 2 gives Attack 7.
        if(generateGyroInfo.Count > 0)
        {
            GyroAttribute gyroAttribute = new GyroAttribute();
            foreach (object value in generateGyroInfo.Values)
            {
                if (value != null)
                {
                    //图纸属性统计
                    if (value.ToString() == typeof(UserGyroDesignInfo).ToString())
                    {
                        UserGyroDesignInfo designInfo = (UserGyroDesignInfo)value;
                        gyroAttribute.Attack += designInfo.attribute.Attack;
                        gyroAttribute.Defence += designInfo.attribute.Defence;
                        gyroAttribute.Quality += designInfo.attribute.Quality;
                        gyroAttribute.Balance += designInfo.attribute.Balance;
                        gyroAttribute.Speed += designInfo.attribute.Speed;
                        gyroAttribute.Refinement += designInfo.attribute.Refinement;
                    }
                    //材质属性统计
                    if (value.ToString() == typeof(UserGyroSkinInfo).ToString())
                    {
                        UserGyroSkinInfo skinInfo = (UserGyroSkinInfo)value;
                        gyroAttribute.Attack += skinInfo.attribute.Attack;
                        gyroAttribute.Defence += skinInfo.attribute.Defence;
                        gyroAttribute.Quality += skinInfo.attribute.Quality;
                        gyroAttribute.Balance += skinInfo.attribute.Balance;
                        gyroAttribute.Speed += skinInfo.attribute.Speed;
                        gyroAttribute.Refinement += skinInfo.attribute.Refinement;
                    }
                }
            }
            return gyroAttribute;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 切换选择背景
    /// </summary>
    /// <param name="curSelectGo"></param>
    public void SwitchButtonBg(GameObject curSelectGo)
    {
        // Keeps at most one highlighted cell: the previous cell's "bg" is hidden before the new
        // one's is shown.
        if (lastSelectBtn != null)
        {
            lastSelectBtn.transform.Find("bg").gameObject.SetActive(false);
        }
        if (curSelectGo != null)
        {
            lastSelectBtn = curSelectGo;
            lastSelectBtn.transform.Find("bg").gameObject.SetActive(true);
        }
    }

    public void SwitchTogGroup(AllEnum.PropType type)
    {

    }

    public void ResetRarityTogs()
    {
        // Setting isOn raises onValueChanged whenever the value actually changes, so handlers
        // added through ToggleAddAction for the kind toggles can run here.
        KindTogs_C.isOn = false;
        KindTogs_B.isOn = false;
        KindTogs_A.isOn = false;
        KindTogs_S.isOn = false;
    }

    /// <summary>
    /// 关闭视图
    /// </summary>
    public void CloseView()
    {
        // Publishes the current picks under GENERATE_GYRO_INFO before asking UIManager to close
        // this view's object.
        TempMessage.Set("GENERATE_GYRO_INFO", generateGyroInfo);
        MMOSingleton<UIManager>.Instance.CloseView(gameObject);
    }

}
