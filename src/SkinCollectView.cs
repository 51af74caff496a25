/*
 * Builds the skin collection screen: rarity filter toggles, a scrollable grid of skin items, a
 * radar and durability readout, and a rotating preview gyro. Awake creates a SkinCollectControl
 * and caches components by fixed paths. Handlers are attached through ButtonAddAction and
 * ToggleAddAction, and list items are built with CreateGrid and SetGridInfo. OnViewEnable spawns a
 * preview gyro under the scene camera's PreViewPos, and OnViewDisable destroys it, so each enable
 * and disable pair owns one instance. CloseView stores generateGyroInfo in TempMessage before
 * asking UIManager to close the view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AllEnum;
using DG.Tweening;
using LitJson;
using UnityEngine.EventSystems;

public class SkinCollectView : ViewBase<ISkinCollectView>, ISkinCollectView
{
    /// <summary>
    /// Cleared and set to null in OnViewDestroy, so any use after that throws.
    /// </summary>
    public Dictionary<int, GameObject> gridDict = new Dictionary<int, GameObject>();

    //稀有度筛选
    private Toggle KindTogs_C;
    private Toggle KindTogs_B;
    private Toggle KindTogs_A;
    private Toggle KindTogs_S;

    //ButtonCommon
    private Button returnButton;
    private RadarController radarController;
    private Slider durabilitySlider;
    private Text durabilityText;
    private Transform gridParent;
    private GameObject gridPrefab;
    private Transform tempPool;

    //战陀显示点
    public Transform ShowPos
    {
        get
        {
            // Looked up in the scene on every access; if CollectSceneCamera or its PreViewPos
            // child is missing, Find returns null and reading transform throws.
            return GameObject.Find("CollectSceneCamera/PreViewPos").transform;
        }
    }

    /// <summary>
    /// Preview gyro created in OnViewEnable and destroyed in OnViewDisable; it is null before the
    /// first enable.
    /// </summary>
    private GameObject ShowGyroCom;
    private RawImage SkinIcon;
    //产生的战陀
    private GameObject renderGyroViewGo;
    //上次选择按钮
    private GameObject lastSelectBtn;

    private Dictionary<string, object> generateGyroInfo = new Dictionary<string, object>();

    //切换TogGroup
    private Toggle skinSwitchTog;
    private Toggle designSwitchTog;

    private ScrollRect scrollRect;

    public override void OnViewAwake()
    {
        base.OnViewAwake();

        SetViewControl(new SkinCollectControl(this));

        this.KindTogs_C = transform.Find("BottomView/ShowView/Left View/TogPanel/KindTogs/Tog_C").GetComponent<Toggle>();
        this.KindTogs_B = transform.Find("BottomView/ShowView/Left View/TogPanel/KindTogs/Tog_B").GetComponent<Toggle>();
        this.KindTogs_A = transform.Find("BottomView/ShowView/Left View/TogPanel/KindTogs/Tog_A").GetComponent<Toggle>();
        this.KindTogs_S = transform.Find("BottomView/ShowView/Left View/TogPanel/KindTogs/Tog_S").GetComponent<Toggle>();

        //Icon
        this.SkinIcon = transform.Find("TopView/propIcon").GetComponent<RawImage>();

        this.returnButton = transform.Find("ReturnButton").GetComponent<Button>();
        gridParent = transform.Find("BottomView/ShowView/Left View/Mask/Content");
        gridPrefab = transform.Find("TemoObj/grid").gameObject;
        // Hiding the template keeps it out of the list; instantiated copies start inactive as
        // well.
        gridPrefab.SetActive(false);
        tempPool = transform.Find("TemoObj/pool");

        radarController = transform.Find("BottomView/ShowView/Right View/RadarControl").GetComponent<RadarController>();
        // With 30 as the maximum, an attribute of 30 or more fills its radar axis.
        radarController.OnInit(30);
        durabilitySlider = transform.Find("BottomView/ShowView/Right View/DurabilitySlider/Slider").GetComponent<Slider>();
        durabilityText = transform.Find("BottomView/ShowView/Right View/DurabilitySlider/value").GetComponent<Text>();

        scrollRect = transform.Find("BottomView/ShowView/Left View").GetComponent<ScrollRect>();
    }

    public override void OnViewEnable()
    {
        base.OnViewEnable();

        //radar
        radarController.UpdateRadar(new GyroAttribute());

        //显示战陀
        ShowGyroCom = CreateGyroCom(ShowPos);
        ShowGyroCom.name = "GyroSkinCom";
        ShowGyroCom.AddComponent<AutoRotate>();
        // The 10 degree tilt on x and z sets the preview's starting orientation.
        ShowGyroCom.transform.eulerAngles = new Vector3(10, 0, 10);
    }

    public override void OnViewDisable()
    {
        base.OnViewDisable();
        // Destroying here pairs with creation in OnViewEnable, so re-enabling the view never
        // leaves an older preview behind.
        Destroy(ShowGyroCom);
    }

    public override void OnViewDestroy()
    {
        base.OnViewDestroy();
        gridDict.Clear();
        gridDict = null;
    }

    //获取皮肤/贴片纹理
    public Texture GetSkinIcon(string resName)
    {
        // Falls back to the texture named "null" in the same folder, so callers get a placeholder
        // unless that texture is missing too.
        Texture texture = Singleton<ResManager>.Instance.GetRes<Texture>("Textures/GyroSkin", resName);
        if (texture == null)
        {
            texture = Singleton<ResManager>.Instance.GetRes<Texture>("Textures/GyroSkin", "null");
        }
        return texture;
    }

    //创建Grid
    public GameObject CreateGrid()
    {
        GameObject item = Instantiate(gridPrefab);
        //测试
        item.transform.position = Vector3.zero;
        item.transform.SetParent(gridParent);
        return item;
    }

    public void ButtonAddAction(string name, UnityEngine.Events.UnityAction action)
    {
        // Only "ReturnButton" is recognised; any other name is ignored.
        switch (name)
        {
            case "ReturnButton":
                returnButton.onClick.AddListener(action);
                break;
        }
    }

    public void ToggleAddAction(string name, UnityEngine.Events.UnityAction<bool> action)
    {
        switch (name)
        {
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
    /// Switching off a toggle that was on raises its onValueChanged(false), so handlers added
    /// through ToggleAddAction also see these resets.
    /// </summary>
    public void ResetRarityTogs()
    {
        KindTogs_C.isOn = false;
        KindTogs_B.isOn = false;
        KindTogs_A.isOn = false;
        KindTogs_S.isOn = false;
    }

    public void UpdateRadarInfo(GyroAttribute attribute, float durabilityValue)
    {
        radarController.UpdateRadar(attribute);

        // Durability is read on a 0 to 100 scale: 75 gives a slider value of 0.75 and the label
        // "75".
        durabilitySlider.value = (durabilityValue / 100.0f);
        durabilityText.text = durabilityValue.ToString();
    }

    //设置战斗显示战陀皮肤
    public void SetGyroComSkin(UserGyroSkinInfo skinInfo)
    {
        // Returns without change when no preview exists, as before the first OnViewEnable or after
        // the preview has been destroyed.
        if (ShowGyroCom == null)
        {
            Debug.Log("展示组件为空");
            return;
        }
        ShowGyroCom.GetComponent<MeshRenderer>().material = CommonTool.GetSkinMat(skinInfo.ResName);
    }

    public void RecycleCom()
    {
        // Only hides the preview; the object stays alive until OnViewDisable destroys it.
        if (ShowGyroCom.activeInHierarchy)
        {
            ShowGyroCom.SetActive(false);
        }
    }

    //创建合成组件用于显示
    public static GameObject CreateGyroCom(Transform parent)
    {
        // The interpolated constant makes this gyro_com1 on every call, so the same prefab is
        // always loaded.
        string showResName = $"Prefabs/Gyro/Com/gyro_com{1}";
        GameObject gyroCom = Object.Instantiate(Singleton<ResManager>.Instance.GetPrefab(showResName));
        gyroCom.transform.SetParent(parent);
        // The offset is local, so the model sits 1.25 below and 5.5 behind the parent's origin.
        gyroCom.transform.localPosition = new Vector3(0, -1.25f, -5.5f);
        gyroCom.GetComponent<GenerateGyro>().IsInBattle = true;
        return gyroCom;
    }

    //设置GridInfo
    public void SetGridInfo(GameObject gridGo, UserGyroSkinInfo info)
    {
        gridGo.transform.Find("Text").GetComponent<Text>().text = info.Name;
        gridGo.transform.Find("Text").GetComponent<Text>().color = CommonTool.GetColorByRarity(info.RarityType);
        gridGo.transform.Find("Count").GetComponent<Text>().text = "X" + info.Count;
        // A count of -1 overwrites the "X" text with "Max".
        if (info.Count == -1)
        {
            gridGo.transform.Find("Count").GetComponent<Text>().text = "Max";
        }
        Transform spriteTran = gridGo.transform.Find("icon");
        // A reused grid drops the model of its last skin; Destroy only happens at end of frame, so
        // DetachChildren is needed for the icon to read as empty right away.
        if (spriteTran.childCount == 1)
        {
            Destroy(spriteTran.GetChild(0).gameObject);
            spriteTran.DetachChildren();
        }
        // After the detach, childCount is 0, so a new grade model is built; a grid holding two or
        // more children skips both branches and keeps its old models.
        if (spriteTran.childCount == 0)
        {
            GameObject gradeModel = CommonTool.GetSkinGradeModel(info.RarityType);
            KUnityTools.ChangeGameObjectLayer(gradeModel, 5);  //设置UI层
            gradeModel.transform.SetParent(spriteTran);
            gradeModel.transform.localPosition = new Vector3(0, 0, -10);
            // This multiplies the new model's own scale (0.5 becomes 2); because the model is
            // always new, repeated calls do not compound.
            gradeModel.transform.localScale = gradeModel.transform.localScale * 4;
            gradeModel.GetComponent<Renderer>().material = CommonTool.GetSkinMat(info.ResName);
        }
    }

    //切换按钮背景框显示
    public void SwitchButtonBg(GameObject curSelectGo)
    {
        // Only one grid shows its bg at a time; passing null hides the last selection's bg but
        // keeps lastSelectBtn, so a later call just hides it again.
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
    //切换TogGroup
    public void SwitchTogGroup(PropType type)
    {
        // PropType values other than Skin and Design leave both toggles unchanged.
        switch (type)
        {
            case PropType.Skin:
                skinSwitchTog.isOn = true;
                designSwitchTog.isOn = false;
                break;
            case PropType.Design:
                skinSwitchTog.isOn = false;
                designSwitchTog.isOn = true;
                break;
        }
    }


    public void CloseView()
    {
        // The dictionary is handed on under the GENERATE_GYRO_INFO key before the view is closed.
        TempMessage.Set("GENERATE_GYRO_INFO", generateGyroInfo);
        MMOSingleton<UIManager>.Instance.CloseView(this.gameObject);
    }
}
