/*
 * Unity view for the design collection screen; it implements IDesignCollectView and creates its
 * DesignCollectControl on awake. It finds its toggles, return button, grid container, grid
 * template and radar panel by child path. It exposes the methods the control calls to build grids,
 * wire handlers, update radar and durability, and show a design's model. Each enable builds a
 * rotating preview object under the collection camera's preview point, and each disable destroys
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DesignCollectView : ViewBase<IDesignCollectView>, IDesignCollectView
{
    private Toggle KindTogs_B;
    private Toggle KindTogs_A;
    private Toggle KindTogs_S;
    /// <summary>
    /// Cleared and set to null on destroy. Grid pooling itself is done in the control's own
    /// dictionary.
    /// </summary>
    public Dictionary<int, GameObject> gridDict = new Dictionary<int, GameObject>();
    private Toggle KindTogs_C;
    private Button returnButton;
    /// <summary>
    /// Looked up by scene path on every access rather than cached, so the camera's preview object
    /// must exist whenever this is read.
    /// </summary>
    public Transform ShowPos
    {
        get
        {
            return GameObject.Find("CollectSceneCamera/PreViewPos").transform;
        }
    }
 
    private RadarController radarController;
    private Slider durabilitySlider;
    private Text durabilityText;

 
    private Transform gridParent;
    private GameObject gridPrefab;
    private Transform tempPool;
    private RawImage SkinIcon;
    private GameObject renderGyroViewGo;
    private GameObject lastSelectBtn;
    private Toggle skinSwitchTog;
    private Toggle designSwitchTog;
    private GameObject ShowGyroCom;

   
    public override void OnViewAwake()
    {
        base.OnViewAwake();
        SetViewControl(new DesignCollectControl(this));
        KindTogs_C = transform.Find("BottomView/ShowView/Left View/TogPanel/KindTogs/Tog_C").GetComponent<Toggle>();
        KindTogs_B = transform.Find("BottomView/ShowView/Left View/TogPanel/KindTogs/Tog_B").GetComponent<Toggle>();
        KindTogs_A = transform.Find("BottomView/ShowView/Left View/TogPanel/KindTogs/Tog_A").GetComponent<Toggle>();
        KindTogs_S = transform.Find("BottomView/ShowView/Left View/TogPanel/KindTogs/Tog_S").GetComponent<Toggle>();

        SkinIcon = transform.Find("TopView/propIcon").GetComponent<RawImage>();
        returnButton = transform.Find("ReturnButton").GetComponent<Button>();
 
        gridParent = transform.Find("BottomView/ShowView/Left View/Mask/Content");

        gridPrefab = transform.Find("TemoObj/grid").gameObject;
        // The template is hidden so it never appears in the layout. Clones made by CreateGrid
        // start hidden too, until GetGrid activates them.
        gridPrefab.SetActive(false);
        tempPool = transform.Find("TemoObj/pool");
        radarController = transform.Find("BottomView/ShowView/Right View/RadarControl").GetComponent<RadarController>();
        radarController.OnInit(30);
        durabilitySlider = transform.Find("BottomView/ShowView/Right View/DurabilitySlider/Slider").GetComponent<Slider>();
        durabilityText = transform.Find("BottomView/ShowView/Right View/DurabilitySlider/value").GetComponent<Text>();
    }

    public override void OnViewEnable()
    {
        base.OnViewEnable();
        radarController.UpdateRadar(new GyroAttribute());
        // A fresh preview object is built on each enable, tilted, given an auto-rotate component
        // and hidden until a design is chosen. OnViewDisable destroys it.
        ShowGyroCom = CreateGyroCom(ShowPos);
        ShowGyroCom.name = "GyroDesignCom";
        ShowGyroCom.AddComponent<AutoRotate>();
        ShowGyroCom.transform.eulerAngles = new Vector3(10f,0f,10f);
        ShowGyroCom.SetActive(false);
    }

    public override void OnViewDisable()
    {
        base.OnViewDisable();
        Destroy(ShowGyroCom);
    }

 
    public override void OnViewDestroy()
    {
        base.OnViewDestroy();
        gridDict.Clear();
        gridDict = null;
    }
 

    /// <summary>
    /// Loads the gyro com prefab through ResManager, parents it and places it at a fixed local
    /// offset from the parent. The interpolated path resolves to "Prefabs/Gyro/Com/gyro_com1".
    /// </summary>
    public static GameObject CreateGyroCom(Transform parent)
    {
        var resPath = $"Prefabs/Gyro/Com/gyro_com{1}";
        GameObject gyroCom = GameObject.Instantiate(Singleton<ResManager>.Instance.GetPrefab(resPath));
        gyroCom.transform.SetParent(parent);
        gyroCom.transform.localPosition = new Vector3(0,-1.25f,-5.5f);
        gyroCom.GetComponent<GenerateGyro>().IsInBattle = true;
        return gyroCom;
    }

 
    /// <summary>
    /// Falls back to the texture named "null" in the same folder when the requested one is not
    /// found.
    /// </summary>
    public Texture GetSkinIcon(string resName)
    {
        Texture skinSprite = Singleton<ResManager>.Instance.GetRes<Texture>("Textures/GyroSkin", resName);
        if (skinSprite == null)
        {
            skinSprite = Singleton<ResManager>.Instance.GetRes<Texture>("Textures/GyroSkin", "null");
        }
        return skinSprite;
    }

    /// <summary>
    /// Logs and returns when no preview object exists. Otherwise it shows the object and rebuilds
    /// it from the design's JSON.
    /// </summary>
    public void SetGyroComDesign(UserGyroDesignInfo designInfo)
    {
        if (ShowGyroCom == null)
        {
            Debug.Log("展示组件为空");
            return;
        }
        ShowGyroCom.SetActive(true);
 
        ShowGyroCom.GetComponent<GenerateGyro>().CreateGyroByJson(designInfo.ComJson);
    }

    /// <summary>
    /// Only instantiates and parents the clone. SetParent keeps the world position by default, so
    /// callers set the local scale, as GetGrid does.
    /// </summary>
    public GameObject CreateGrid()
    {
        GameObject grid = GameObject.Instantiate(gridPrefab);
        grid.transform.position = Vector3.zero;
        grid.transform.SetParent(gridParent);

        return grid;
    }

    /// <summary>
    /// Only the name "ReturnButton" is recognised; any other name adds nothing.
    /// </summary>
    public void ButtonAddAction(string name, UnityEngine.Events.UnityAction action)
    {
        if (name == "ReturnButton")
        {
            returnButton.onClick.AddListener(action);
        }
    }

    /// <summary>
    /// Unrecognised names fall through the switch and add no listener.
    /// </summary>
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
    /// Turns all four rarity toggles off. The rarity handlers ignore off changes, so no filtering
    /// runs.
    /// </summary>
    public void ResetRarityTogs()
    {
        KindTogs_C.isOn = false;
        KindTogs_B.isOn = false;
        KindTogs_A.isOn = false;
        KindTogs_S.isOn = false;
    }

    /// <summary>
    /// Durability is shown both as a slider fraction and as text. A value of 75 sets the slider to
    /// 0.75 and the text to "75".
    /// </summary>
    public void UpdateRadarInfo(GyroAttribute attribute, float durabilityValue)
    {
        radarController.UpdateRadar(attribute);
        durabilitySlider.value = durabilityValue / 100f;
        durabilityText.text = durabilityValue.ToString();
    }

    public void SetGyroPreViewPos(Texture currentSkinIcon)
    {
        SkinIcon.texture = currentSkinIcon;
    }

    public void SetGridInfo(GameObject gridGo,UserGyroDesignInfo info)
    {
        gridGo.transform.Find("Text").GetComponent<Text>().text = info.Name;
        gridGo.transform.Find("Text").GetComponent<Text>().color = CommonTool.GetColorByRarity(info.RarityType);
        gridGo.transform.Find("icon").GetComponent<RawImage>().texture = CommonTool.GetDesginIcon(info.ID);
    }

    /// <summary>
    /// Hides the previous selection's bg child and shows the new one's. A null argument only hides
    /// the previous one and keeps it as the last selection.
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
    /// Turns the matching switch toggle on and the other off. Other prop types leave both
    /// unchanged.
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

    private Dictionary<string, object> generateGyroInfo = new Dictionary<string, object>();

    /// <summary>
    /// Stores generateGyroInfo under "GENERATE_GYRO_INFO" in TempMessage before asking UIManager to
    /// close this view.
    /// </summary>
    public void CloseView()
    {
        TempMessage.Set("GENERATE_GYRO_INFO", generateGyroInfo);
        MMOSingleton<UIManager>.Instance.CloseView(gameObject);
    }
}
