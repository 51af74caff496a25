/*
 * Lists the player's glue items as toggle grids and shows the selected item's icon and
 * introduction alongside. Awake finds the return button, grid container and hidden grid template.
 * Each enable hides the detail icon and rebuilds the list from the user's glue data. Grids are
 * pooled by list index in gridDict and reused, with their listeners cleared before each rebuild.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GlueCollectView : ViewClass
{
    public Text GlueIntroduce;
    public Image ShowIcon;
    private Button returnButton;

    private Transform gridParent;
    private GameObject gridPrefab;
    private Transform tempPool;
    private GameObject renderGyroViewGo;
    private GameObject lastSelectBtn;
    private Toggle skinSwitchTog;
    private Toggle designSwitchTog;
    /// <summary>
    /// Pool keyed by list index. A shorter list leaves the extra grids hidden but kept for reuse.
    /// </summary>
    public Dictionary<int, GameObject> gridDict = new Dictionary<int, GameObject>();
    private void Awake()
    {
        returnButton = transform.Find("ReturnButton").GetComponent<Button>();
        returnButton.onClick.AddListener(CloseView);
        gridParent = transform.Find("BottomView/ShowView/Left View/Mask/Content");
        gridPrefab = transform.Find("TemoObj/grid").gameObject;
        gridPrefab.SetActive(false);
        tempPool = transform.Find("TemoObj/pool");
    }

    private void OnEnable()
    {
        // The detail icon stays hidden until a grid toggle turns on.
        ShowIcon.enabled = false;
        UpdateGlueList();
    }

    private void OnDestroy()
    {
        gridDict.Clear();
        gridDict = null;
    }


    /// <summary>
    /// Fills a grid from the glue info: the icon by ID, the count under Count/Text, and the name
    /// tinted by rarity.
    /// </summary>
    public void SetGridInfo(GameObject gridGo,UserGlueInfo info)
    {
        gridGo.transform.Find("icon").GetComponent<Image>().sprite = CommonTool.GetGlueIcon(info.ID);
        gridGo.transform.Find("Count/Text").GetComponent<Text>().text = info.Count.ToString();
        gridGo.transform.Find("Text").GetComponent<Text>().text = info.Name;
        gridGo.transform.Find("Text").GetComponent<Text>().color = CommonTool.GetColorByRarity(info.RarityType);
    }
 
    public void CloseView()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        EventCenter.Broadcast(EventCode.RESET_BOTTOM_BAR_VIEW);
        MMOSingleton<KSceneManager>.Instance.LoadScene("01.MainScene"); //滚回主界面（切换场景）
    }
    /// <summary>
    /// gridId is the list index used as the pool key; glueId is the glue ID written into GridInfo.
    /// </summary>
    public GameObject GetGrid(int gridId,int glueId)
    {
        GameObject grid = null;
        // A pooled grid is reactivated and relabelled with the new glue ID, keeping its name and
        // scale.
        if (gridDict.ContainsKey(gridId))
        {
            grid = gridDict[gridId];
            grid.SetActive(true);
            if (grid != null)
            {
                grid.GetComponent<GridInfo>().GridID = glueId;
                Debug.LogFormat("从缓存中读取Grid:{0}",gridId);
                return grid;
            }
            else
            {
                Debug.LogFormat("移除无效Grid资源:{0}",gridId);
                gridDict.Remove(gridId);
            }
        }
        // A new grid gets its index as its name and unit scale after parenting.
        grid = CreateGrid();
        gridDict[gridId] = grid;
        grid.SetActive(true);
        grid.name = gridId.ToString();
        grid.GetComponent<GridInfo>().GridID = glueId;
        grid.transform.localScale = Vector3.one;
        Debug.LogFormat("实例化一个 Grid:{0}", gridId);
        
        return grid;
    }

    public GameObject CreateGrid()
    {
        GameObject grid = GameObject.Instantiate(gridPrefab);
        grid.transform.position = Vector3.zero;
        grid.transform.SetParent(gridParent);

        return grid;
    }
 
    private void UpdateGlueList()
    {
        RemoveAllTogListener();

        // 创建 Grids
        List<UserGlueInfo> infos = Singleton<UserDataRoot>.Instance.GetUserGlueData().GetInfos().InfosList;
        // With no glue items, a dialog tells the player and no grid is selected.
        if (infos == null || infos.Count <= 0)
        {
            Debug.LogWarning("玩家没有道具信息");
            Singleton<DialogControl>.Instance.ShowInfoDialog("您还没有获得道具");
            return;
        }
        for (int i = 0; i < infos.Count; i++)
        {
            GameObject gridGo = GetGrid(i, infos[i].ID);
            SetGridInfo(gridGo, infos[i]);

            // Each listener reads the glue ID stored on its own grid, so a reused grid shows the
            // item it now holds. Turning off hides the detail icon.
            gridGo.GetComponent<Toggle>().onValueChanged.AddListener(
                delegate (bool arg0)
                {
                    if (arg0)
                    {
                        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/switch");
                        ShowIcon.enabled = true;
                        var id = gridGo.GetComponent<GridInfo>().GridID;
                        var info = Singleton<UserDataRoot>.Instance.GetUserGlueData().GetInfoById(id);
                        ShowGlueInfo(info);
                    }
                    else
                    {
                        ShowIcon.enabled = false;
                    }

                }
            );

        }
        // Every toggle was set off first, so turning the first pooled grid on runs its listener
        // and shows a detail straight away.
        gridDict.First().Value.GetComponent<Toggle>().isOn = true;
    }

    void ShowGlueInfo(UserGlueInfo info)
    {
        ShowIcon.sprite = CommonTool.GetGlueIcon(info.ID);
        GlueIntroduce.text = info.Introduce;
    }

    /// <summary>
    /// Listeners are removed before each toggle is set off, so the old listener cannot hide the
    /// icon. Every pooled grid is also hidden.
    /// </summary>
    public void RemoveAllTogListener()
    {
        foreach (var item in gridDict.Values)
        {
            item.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            item.GetComponent<Toggle>().isOn = false;
            item.SetActive(false);
        }
    }
}
