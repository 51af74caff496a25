/*
 * This is the view side of a view and controller pair. OnViewAwake finds its controls by hierarchy
 * path and attaches an illustratedViewControl. That controller hooks its handlers in by name
 * through ButtonAddAction and ToggleAddAction. It builds and fills the grids through CreateGrid,
 * SetGridInfo and UnLockItem, and it drives the radar and preview through UpdateRadarInfo and
 * ShowGyroCom. The preview object lives only from one OnViewEnable to the next OnViewDisable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 图鉴界面: a grid of every blueprint, locked until the player owns it; the selected blueprint's
/// part turns in front of the scene camera beside its radar.
/// </summary>
public class illustratedView : ViewBase<IillustratedView>, IillustratedView
{
    /// <summary>
    /// These are the four rarity filter toggles. They are found by path in OnViewAwake and reached
    /// by the controller only through ToggleAddAction.
    /// </summary>
    private Toggle KindTogs_C;
    private Toggle KindTogs_B;
    private Toggle KindTogs_A;
    private Toggle KindTogs_S;
    private Button returnButton;
    private RadarController radarController;
    private Transform gridParent;
    private GameObject gridPrefab;
    private GameObject showGyroCom;

    public override void OnViewAwake()
    {
        base.OnViewAwake();
        SetViewControl(new illustratedViewControl(this));
        KindTogs_C = transform.Find("BottomView/ShowView/Left View/TogPanel/KindTogs/Tog_C").GetComponent<Toggle>();
        KindTogs_B = transform.Find("BottomView/ShowView/Left View/TogPanel/KindTogs/Tog_B").GetComponent<Toggle>();
        KindTogs_A = transform.Find("BottomView/ShowView/Left View/TogPanel/KindTogs/Tog_A").GetComponent<Toggle>();
        KindTogs_S = transform.Find("BottomView/ShowView/Left View/TogPanel/KindTogs/Tog_S").GetComponent<Toggle>();
        returnButton = transform.Find("ReturnButton").GetComponent<Button>();

        gridParent = transform.Find("BottomView/ShowView/Left View/Mask/Content");
        // The template sits inside this view and is hidden, so it never shows as a grid itself.
        // Its clones start out inactive, and the controller's GetGrid activates them.
        gridPrefab = transform.Find("TemoObj/grid").gameObject;
        gridPrefab.SetActive(false);
        radarController = transform.Find("BottomView/ShowView/Right View/RadarControl").GetComponent<RadarController>();
        // Blueprint stats are small, so the radar is scaled against 30 as in the design collection.
        radarController.OnInit(30);
    }

    public override void OnViewEnable()
    {
        base.OnViewEnable();
        // One preview part per showing, in front of the scene camera; hidden until a blueprint is selected.
        showGyroCom = DesignCollectView.CreateGyroCom(GameObject.Find("illustratedSceneCamera/PreViewPos").transform);
        showGyroCom.name = "GyroDesignCom";
        showGyroCom.AddComponent<AutoRotate>();
        showGyroCom.transform.eulerAngles = new Vector3(10f, 0f, 10f);
        showGyroCom.SetActive(false);
    }

    public override void OnViewDisable()
    {
        base.OnViewDisable();
        // After the destroy completes, Unity's overloaded == makes showGyroCom compare equal to
        // null. ShowGyroCom's check then skips calls made after disabling or before the next
        // enable.
        Destroy(showGyroCom);
    }

    public GameObject CreateGrid()
    {
        GameObject grid = GameObject.Instantiate(gridPrefab);
        // SetParent keeps the world position by default, so the clone stays at the world origin.
        // The controller then resets localScale to one.
        grid.transform.position = Vector3.zero;
        grid.transform.SetParent(gridParent);
        return grid;
    }

    public void ButtonAddAction(string name, UnityAction action)
    {
        // Only the name "ReturnButton" is recognised. Any other name is ignored without error.
        if (name == "ReturnButton")
        {
            returnButton.onClick.AddListener(action);
        }
    }

    public void ToggleAddAction(string name, UnityAction<bool> action)
    {
        // The names must match the strings the controller passes exactly, for example
        // "KindTogs_S". An unknown name adds no listener.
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

    public void ShowGyroCom(GyroDesignBaseInfo designInfo)
    {
        if (showGyroCom == null)
        {
            Debug.Log("展示组件为空");
            return;
        }
        showGyroCom.SetActive(true);
        // The same preview object is rebuilt for each selection. It must carry a GenerateGyro
        // component, otherwise GetComponent returns null and this line throws.
        showGyroCom.GetComponent<GenerateGyro>().CreateGyroByJson(designInfo.ComJson);
    }

    /// <summary>
    /// Grids are reused, so the lock is shown again here and UnLockItem hides it for owned blueprints.
    /// </summary>
    public void SetGridInfo(GameObject gridGo, GyroDesignBaseInfo info)
    {
        gridGo.transform.Find("Text").GetComponent<Text>().text = info.Name;
        gridGo.transform.Find("Text").GetComponent<Text>().color = CommonTool.GetColorByRarity(info.RarityType);
        gridGo.transform.Find("icon").GetComponent<RawImage>().texture = CommonTool.GetDesginIcon(info.ID);
        gridGo.transform.Find("lock").gameObject.SetActive(true);
    }

    public void UpdateRadarInfo(GyroAttribute attribute)
    {
        // On enable the controller passes a new GyroAttribute here, which clears the radar before
        // a blueprint is selected.
        radarController.UpdateRadar(attribute);
    }

    public void UnLockItem(GameObject item)
    {
        // The grid must have a child named "lock", which SetGridInfo switches back on whenever the
        // grid is refilled.
        item.transform.Find("lock").gameObject.SetActive(false);
    }
}
