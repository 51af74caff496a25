/*
 * Implements the top collection screen behind IGyroCollectView. In OnViewAwake it creates its
 * GyroCollectControl and finds each widget by a fixed child path, so renaming a child in the
 * hierarchy breaks the lookup. The control then drives it: it clones grid toggles under the scroll
 * content, routes listeners by string name, writes radar and durability values, parents the
 * preview model under a scene anchor and fills the three skin and three design slot toggles for
 * the chosen top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;


public class GyroCollectView : ViewBase<IGyroCollectView>, IGyroCollectView 
{
    public Dictionary<int, GameObject> gridDict = new Dictionary<int, GameObject>();
    /// <summary>
    /// Found by name in the scene on every read; if that object is missing, .transform throws.
    /// </summary>
    public Transform ShowPos { get { return GameObject.Find("CollectSceneCamera/PreViewPos").transform; } }

    /// <summary>
    /// Passed to TempMessage under "GENERATE_GYRO_INFO" when the view closes.
    /// </summary>
    Dictionary<string, object> generateGyroInfo = new Dictionary<string, object>();

    #region 控件
    ToggleGroup skinTogs;
    Toggle skinTog_1;
    Toggle skinTog_2;
    Toggle skinTog_3;
    List<Toggle> skinToggles;

    ToggleGroup designTogs;
    Toggle designTog_1;
    Toggle designTog_2;
    Toggle designTog_3;
    List<Toggle> designToggles;

    Toggle skinSwitchTog;
    Toggle designSwitchTog;

    Button returnButton;

    RadarController radarController;
    Slider durabilitySlider;
    Text durabilityText;

    Transform gridParent;
    GameObject gridPrefab;

    Transform tempPool;


    #endregion


    #region 预览Gyro相关
    private GameObject renderGyroViewGo;

    #endregion

    /// <summary>
    /// 上一次选中的对象
    /// </summary>
    private GameObject lastSelectBtn;
    public override void OnViewAwake()
    {
        base.OnViewAwake();
        SetViewControl(new GyroCollectControl(this));

        skinTogs = transform.Find("TopView/Togs/Right_Tog_Group").GetComponent<ToggleGroup>();
        skinTog_1 = skinTogs.transform.Find("Tog_1").GetComponent<Toggle>();
        skinTog_2 = skinTogs.transform.Find("Tog_2").GetComponent<Toggle>();
        skinTog_3 = skinTogs.transform.Find("Tog_3").GetComponent<Toggle>();
        skinToggles = new List<Toggle>() { skinTog_1, skinTog_2, skinTog_3};

        designTogs = transform.Find("TopView/Togs/Left_Tog_Group").GetComponent<ToggleGroup>();
        designTog_1 = designTogs.transform.Find("Tog_1").GetComponent<Toggle>();
        designTog_2 = designTogs.transform.Find("Tog_2").GetComponent<Toggle>();
        designTog_3 = designTogs.transform.Find("Tog_3").GetComponent<Toggle>();
        designToggles = new List<Toggle>() { designTog_1, designTog_2, designTog_3 };



        returnButton = transform.Find("ReturnButton").GetComponent<Button>();

        gridParent = transform.Find("BottomView/ShowView/Left View/Mask/Content");
        // The grid template stays under the view and is switched off so it never shows itself;
        // clones are switched on by the control.
        gridPrefab = transform.Find("TemoObj/grid").gameObject;
        gridPrefab.SetActive(false);
        tempPool = transform.Find("TemoObj/pool");

        radarController = transform.Find("BottomView/ShowView/Right View/RadarControl").GetComponent<RadarController>();
        durabilitySlider = transform.Find("BottomView/ShowView/Right View/DurabilitySlider/Slider").GetComponent<Slider>();
        durabilityText = transform.Find("BottomView/ShowView/Right View/DurabilitySlider/value").GetComponent<Text>();
    }


    public override void OnViewEnable()
    {
        base.OnViewEnable();
        radarController.OnInit(100);
    }

    public override void OnViewDestroy()
    {
        base.OnViewDestroy();
        gridDict.Clear();
        gridDict = null;
    }
    public Texture GetSkinIcon(string resName)
    {
        // A missing texture falls back to the resource named "null" in the same folder.
        Texture icon = Singleton<ResManager>.Instance.GetRes<Texture>("Textures/GyroSkin", resName);
        if (icon == null)
        {
            icon = Singleton<ResManager>.Instance.GetRes<Texture>("Textures/GyroSkin", "null");
        }
        return icon;
    }

    #region --IGyroCollectView--

    public GameObject CreateGrid()
    {
        // The clone starts at world origin, and SetParent keeps that world position, so its local
        // position is derived from gridParent.
        GameObject grid = Instantiate(gridPrefab);
        grid.transform.position = Vector3.zero;
        grid.transform.SetParent(gridParent);
        return grid;
    }

    /// <summary>
    /// Only "ReturnButton" is recognised; any other name is ignored without error.
    /// </summary>
    public void ButtonAddAction(string name, UnityAction action)
    {
        switch (name)
        {

            case "ReturnButton":
                returnButton.onClick.AddListener(action);
                break;

        }
    }

    /// <summary>
    /// Routes by one of six fixed names; an unknown name adds nothing.
    /// </summary>
    public void ToggleAddAction(string name, UnityAction<bool> action)
    {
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
        }
    }


    public void UpdateRadarInfo(GyroAttribute attribute, float durabilityValue)
    {
        radarController.UpdateRadar(attribute);
        // The slider takes durability out of 100: a value of 75 sets the slider to 0.75 and the
        // text to "75".
        durabilitySlider.value = durabilityValue / 100;
        durabilityText.text = durabilityValue.ToString();
    }

    public void SetGyroPreViewPos(GameObject currentGyro)
    {
        // Keeps the world transform while reparenting, then the final localPosition places the
        // model at a fixed offset from the preview anchor.
        currentGyro.transform.SetParent(ShowPos);
        currentGyro.transform.localPosition = Vector3.zero;
        currentGyro.transform.localPosition = new Vector3(0,-1.06f,-2.83f);
    }

    public void SetGridInfo(GameObject gridGo, UserGyroInfo info)
    {
        gridGo.transform.Find("Text").GetComponent<Text>().text = info.Name;
        var showItemTransform = gridGo.transform.Find("icon");
        // A model is added only while the icon slot is empty, so a reused grid keeps its first
        // model and its 1.4 scale is applied once.
        if (showItemTransform.childCount == 0)
        {

            var gyroModelGo = MMOSingleton<GenerateManager>.Instance.GetGyroModel(info);
            // Layer 5 is Unity's built-in UI layer.
            KUnityTools.ChangeGameObjectLayer(gyroModelGo, 5);//UI摄像机层级

            gyroModelGo.transform.SetParent(showItemTransform);
            gyroModelGo.transform.localPosition = Vector3.zero;
            gyroModelGo.transform.localScale = gyroModelGo.transform.localScale * 1.4f;
        }
    }

    /// <summary>
    /// Passing null hides the previous background but leaves lastSelectBtn pointing at it, so a
    /// later call hides it again.
    /// </summary>
    public void SwitchButtonBg(GameObject curSelectGo)
    {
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

    /// <summary>
    /// Puts the two switch toggles in opposite states; a PropType other than Skin or Design changes
    /// neither.
    /// </summary>
    public void SwitchTogGroup(AllEnum.PropType type)
    {
        switch (type)
        {
            case AllEnum.PropType.Skin:
                skinSwitchTog.isOn = true;
                designSwitchTog.isOn = false;
                break;
            case AllEnum.PropType.Design:
                skinSwitchTog.isOn = false;
                designSwitchTog.isOn = true;
                break;               
        }
    }

    /// <summary>
    /// Returns all six slots to their placeholder text with the icon hidden and off; a 3D model
    /// already under a skin icon stays there, hidden.
    /// </summary>
    public void DefaultSelect()
    {

        foreach (var tg in skinToggles)
        {
            tg.transform.Find("icon").GetComponent<RawImage>().texture = null;
            tg.transform.Find("Text").GetComponent<Text>().text = "材质";
            tg.transform.Find("icon").gameObject.SetActive(false);
            tg.isOn = false;
        }
        foreach (var tg in designToggles)
        {
            tg.transform.Find("icon").GetComponent<RawImage>().texture = null;
            tg.transform.Find("Text").GetComponent<Text>().text = "图纸";
            tg.transform.Find("icon").gameObject.SetActive(false);
            tg.isOn = false;
        }
    }

    /// <summary>
    /// Slot n of each row is filled from ComInfo_n: skins go to the skin toggles and designs go to
    /// the design toggles.
    /// </summary>
    public void SetGyroSkinAndDesginInfo(UserGyroInfo info)
    {
        SetGyroSkinInfo(info.ComInfo_1.SkinBaseInfo, skinTog_1);
        SetGyroSkinInfo(info.ComInfo_2.SkinBaseInfo, skinTog_2);
        SetGyroSkinInfo(info.ComInfo_3.SkinBaseInfo, skinTog_3);

        SetGyroDesignInfo(info.ComInfo_1.DesignBaseInfo, designTog_1);
        SetGyroDesignInfo(info.ComInfo_2.DesignBaseInfo, designTog_2);
        SetGyroDesignInfo(info.ComInfo_3.DesignBaseInfo, designTog_3);
    }

    private void SetGyroSkinInfo(UserGyroSkinInfo skinInfo, Toggle tog)
    {
        tog.transform.Find("icon").gameObject.SetActive(true);
        //更换样式
        var trans = tog.transform.Find("icon");
        // Destroy is deferred to the end of the frame, so DetachChildren is what brings childCount
        // to zero at once, before the new model is added.
        if (trans.childCount == 1)
        {
            Destroy(trans.GetChild(0).gameObject);
            trans.DetachChildren();
        }

        // The grade model is chosen by rarity, put on the UI layer, set 10 units in front of the
        // icon, scaled by 4 and given the skin's material by resource name.
        var gradeModelPrefab = CommonTool.GetSkinGradeModel(skinInfo.RarityType);
        KUnityTools.ChangeGameObjectLayer(gradeModelPrefab, 5);//UI摄像机层级
        gradeModelPrefab.transform.SetParent(trans);
        gradeModelPrefab.transform.localPosition = new Vector3(0, 0, -10);
        gradeModelPrefab.transform.localScale = gradeModelPrefab.transform.localScale * 4;
        gradeModelPrefab.GetComponent<Renderer>().material = CommonTool.GetSkinMat(skinInfo.ResName);
        tog.transform.Find("Text").GetComponent<Text>().text = skinInfo.Name;
    }

    private void SetGyroDesignInfo(UserGyroDesignInfo designInfo, Toggle tog)
    {
        tog.transform.Find("icon").gameObject.SetActive(true);
        // The design icon is a flat texture fetched by design ID, not a model as in the skin
        // slots.
        tog.transform.Find("icon").GetComponent<RawImage>().texture = CommonTool.GetDesginIcon(designInfo.ID);
        tog.transform.Find("Text").GetComponent<Text>().text = designInfo.Name;
    }

    public void CloseView()
    {
        // The data is stored before the view is closed.
        TempMessage.Set("GENERATE_GYRO_INFO", generateGyroInfo);
        MMOSingleton<UIManager>.Instance.CloseView(this.gameObject);
    }
    #endregion
}
