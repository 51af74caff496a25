/*
 * Gyro selection view: it builds one toggle grid per user gyro from a hidden template, caches each
 * grid by gyro ID for later openings, and fills in the name and a preview model. It also updates
 * the radar chart and durability readout and shows the chosen gyro on a stand through
 * GyroStandManager. The SelectGyroControl it attaches calls these members; on disable all grids
 * are hidden, and the next list update reactivates the ones still wanted.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SelectGyroView : ViewBase<ISelectGyroView>, ISelectGyroView
{
    private RadarController radarController;
    private Slider DurabilitySlider;
    private Text DurabilityText;
    private Text GyroMsgText;
    private Button ConfirmBtn;

    private GameObject grid; //格子预设
    private Transform gridParent;//格子父控件,添加格子
    private GameObject currentGyro; //当前预览陀螺

    /// <summary>
    /// Maps gyro ID to its grid; entries stay after the grid is hidden, so a later opening reuses
    /// the same object.
    /// </summary>
    Dictionary<int, GameObject> gridDict = new Dictionary<int, GameObject>();

    public Transform ShowPos
    {
        get
        {
            // GameObject.Find searches the scene by name on every read and finds only an active
            // object named GyroShowPos.
            return GameObject.Find("GyroShowPos").transform;
        }
    }

    ObjectPool gyroGridPool;

    public override void OnViewAwake()
    {
        base.OnViewAwake();
        SetViewControl(new SelectGyroControl(this));
        radarController = transform.Find("SelectGyroPanel/Right View/RadarControl").GetComponent<RadarController>();
        radarController.OnInit(100);
        DurabilitySlider = transform.Find("SelectGyroPanel/Right View/DurabilitySlider/Slider").GetComponent<Slider>();
        DurabilityText = transform.Find("SelectGyroPanel/Right View/DurabilitySlider/value").GetComponent<Text>();
        GyroMsgText = transform.Find("SelectGyroPanel/Right View/Tip").GetComponent<Text>();
        ConfirmBtn = transform.Find("SelectGyroPanel/ConfirmButton").GetComponent<Button>();

        gridParent = transform.Find("SelectGyroPanel/Left View/Content/Groups");
        grid = transform.Find("SelectGyroPanel/Left View/Content/Groups/gird").gameObject;
        // The template stays inactive as a source for clones, so it never shows as a grid itself.
        grid.SetActive(false);

        gyroGridPool = MMOSingleton<ObjectPoolManager>.Instance.CreatePool<ObjectPool>("gyroGridPool");
        gyroGridPool.MaxCount = 30;
        gyroGridPool.Prefab = grid;
    }

    public override void OnViewEnable()
    {
        base.OnViewEnable();
    }

    public override void OnViewStart()
    {
        base.OnViewStart();
    }

    public override void OnViewDisable()
    {
        HideAllGyro();
    }
    public override void OnViewDestroy()
    {
        base.OnViewDestroy();
    }

    /// <summary>
    /// 获取格子
    /// </summary>
    public GameObject GetGrid(UserGyroInfo info)
    {
        GameObject gridGo = null;

        //判断该格子不为空,且没有删除
        if (gridDict.ContainsKey(info.ID))
        {
            gridGo = gridDict[info.ID];
            gridGo.SetActive(true);
            if (gridGo != null)
            {
                Debug.LogFormat("从缓存中读取Grid:{0}", info.ID);
                return gridGo;
            }
            else
            {
                Debug.LogFormat("移除无效Grid资源:{0}", info.ID);
                gridDict.Remove(info.ID);
            }
        }

        // A clone of the inactive template is inactive too, which is why it is activated further
        // down.
        gridGo = GameObject.Instantiate(grid.gameObject);
        gridGo.transform.position = Vector3.zero;
        gridGo.transform.SetParent(gridParent);
        gridGo.transform.localScale = Vector3.one;

        // GridInfo is added only when the clone lacks one; the toggle handler reads the gyro info
        // from it.
        if (gridGo.GetComponent<GridInfo>() == null)
        {
            gridGo.AddComponent<GridInfo>().mUserGyroInfo = info;
        }

        gridDict[info.ID] = gridGo;
        gridGo.SetActive(true);
        // The grid's object name becomes the gyro ID, so ID 12 gives "12".
        gridGo.name = info.ID.ToString();

        Debug.LogFormat("实例化一个 Grid:{0}", info.ID);

        return gridGo;
    }

    public GameObject GetItem()
    {
        return null;
    }


    /// <summary>
    /// 隐藏所有陀螺
    /// </summary>
    private void HideAllGyro()
    {
        foreach (GameObject item in gridDict.Values)
        {
            item.SetActive(false);
        }
    }

    //显示陀螺
    public void ShowGyro(int id)
    {
        RecycleCurretGyro();

        currentGyro = MMOSingleton<GenerateManager>.Instance.GetUserGyroByID(id);
        if (currentGyro == null) return;

        currentGyro.transform.SetParent(ShowPos);
        currentGyro.transform.localPosition = Vector3.zero;
    }

    public void ShowGyro(int id, string standName)
    {
        GyroStandManager.Instance.ShowGyroInStand(id, standName, true);
    }

    /// <summary>
    /// 释放(回收)当前预览陀螺
    /// </summary>
    public void RecycleCurretGyro()
    {
        if (currentGyro != null)
        {
            MMOSingleton<GenerateManager>.Instance.RecycleGyro(currentGyro);
            currentGyro = null;
        }
    }

    public void SetGridInfo(GameObject gridGo, UserGyroInfo info)
    {
        gridGo.transform.Find("GyroName").GetComponent<Text>().text = info.Name;
        Transform t = gridGo.transform.Find("icon").transform;
        // The preview model is built only into an empty icon, so a reused grid does not get a
        // second model.
        if (t.childCount == 0)
        {
            CommonTool.GetPreViewGyroModel(t, info, 1.4f);
        }
    }

    public void ButtonAddAction(string name, UnityEngine.Events.UnityAction action)
    {
        if (name == "ConfirmBtn")
        {
            ConfirmBtn.onClick.AddListener(action);
        }
    }

    public void CloseView()
    {
        MMOSingleton<UIManager>.Instance.CloseView(gameObject);
    }

    public void RemoveAllTogListener()
    {
        foreach (GameObject item in gridDict.Values)
        {
            // Listeners are removed before isOn is cleared, so unchecking here does not run the
            // old handlers that play a sound and recycle the preview gyro.
            item.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            item.GetComponent<Toggle>().isOn = false;
        }
    }

    public void UpdateRadarInfo(GyroAttribute attribute, float durabilityValue)
    {
        radarController.UpdateRadar(attribute);
        // The slider gets durability divided by 100 and the text the raw value: durability 75 sets
        // the slider to 0.75 and the text to "75".
        DurabilitySlider.value = durabilityValue / 100;
        DurabilityText.text = durabilityValue.ToString();
    }
}
