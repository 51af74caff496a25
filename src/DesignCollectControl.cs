/*
 * Drives the design collection screen through the IDesignCollectView interface. On awake it wires
 * the return button and the four rarity toggles. Each enable resets the prop and design type,
 * rebuilds the design dictionary, clears the radar, and rebuilds the grid list from the user's
 * design data. Grids are pooled by list index in gridDict and reused across rebuilds. Each grid's
 * toggle shows the chosen design's radar, durability and model, and the rarity toggles show or
 * hide grids by rarity.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DesignCollectControl : ViewBaseControl<IDesignCollectView>
{
    /// <summary>
    /// Pool of grid objects keyed by list position. Entries outlive a rebuild, so a shorter list
    /// leaves the extra grids hidden but kept for reuse.
    /// </summary>
    private Dictionary<int, GameObject> gridDict = new Dictionary<int, GameObject>();
    /// <summary>
    /// Recreated on every enable before UpdateGyroList fills it. Dictionary.Add throws on a key
    /// already present, so it must be fresh before each rebuild.
    /// </summary>
    private Dictionary<UserGyroDesignInfo, GameObject> designDict; //所有道具的字典
    private Dictionary<UserGyroSkinInfo, GameObject> skinDict; //所有道具的字典
    /// <summary>
    /// Set to Design on every enable and read by each rarity handler to choose which dictionary
    /// PropFilter walks.
    /// </summary>
    private AllEnum.PropType curPropType;//当前道具属性
    private AllEnum.GyroDesignType curDesignType;

    private List<UserGyroDesignInfo> infos;
    private Texture2D currentShowIcon;

    public DesignCollectControl(IDesignCollectView iview) : base(iview)
    {
    }

    public override void OnViewControlAwake()
    {
        base.OnViewControlAwake();
        GetInterface().ButtonAddAction("ReturnButton", ReturnButtonOnClick);
 
        gridDict = new Dictionary<int, GameObject>();
        GetInterface().ToggleAddAction("KindTogs_C", KindTogs_C_OnClick);
        GetInterface().ToggleAddAction("KindTogs_B", KindTogs_B_OnClick);
        GetInterface().ToggleAddAction("KindTogs_A", KindTogs_A_OnClick);
        GetInterface().ToggleAddAction("KindTogs_S", KindTogs_S_OnClick);
    }

    public override void OnViewControlEnable()
    {
        base.OnViewControlEnable();
        curPropType = AllEnum.PropType.Design;
        curDesignType = AllEnum.GyroDesignType.Null;
        designDict = new Dictionary<UserGyroDesignInfo, GameObject>();
        skinDict = new Dictionary<UserGyroSkinInfo, GameObject>();
        // Zeroes the radar and durability so the panel starts blank until the first grid is
        // selected.
        GetInterface().UpdateRadarInfo(new GyroAttribute(), 0);
        UpdateGyroList();
     
    }

    /// <summary>
    /// Runs when a grid toggle turns off. It clears the preview image only while an icon is
    /// tracked, and it resets the tracker, so a second call does nothing.
    /// </summary>
    public void RecycleCurretGyro()
    {
        if (currentShowIcon != null)
        {
            GetInterface().SetGyroPreViewPos(null);
            currentShowIcon = null;
        }
    }

    private void ReturnButtonOnClick()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        EventCenter.Broadcast(EventCode.RESET_BOTTOM_BAR_VIEW);
        MMOSingleton<KSceneManager>.Instance.LoadScene("01.MainScene"); //滚回主界面（切换场景）
    }
    /// <summary>
    /// gridId is the list index used as the pool key; designId is the design ID written into GridInfo.
    /// </summary>
    public GameObject GetGrid(int gridId, int designId)
    {
        GameObject grid = null;
        // A pooled grid is reused by index: it is reactivated, given the new design ID and
        // returned without being renamed or rescaled.
        if (gridDict.ContainsKey(gridId))
        {
            grid = gridDict[gridId];
            grid.SetActive(true);
            if (grid != null)
            {
                grid.GetComponent<GridInfo>().GridID = designId;
                Debug.LogFormat("从缓存中读取Grid:{0}", gridId);
                return grid;
            }
            else
            {
                Debug.LogFormat("移除无效Grid资源:{0}", gridId);
                gridDict.Remove(gridId);
            }
        }
        // A new grid is named after its index and scaled to one, since the view's CreateGrid only
        // parents it. For example, index 3 is named "3" and stored under key 3, while GridID holds
        // that design's ID.
        grid = GetInterface().CreateGrid();
        gridDict[gridId] = grid;
        grid.SetActive(true);
        grid.name = gridId.ToString();
        grid.GetComponent<GridInfo>().GridID = designId;
        grid.transform.localScale = Vector3.one;
        Debug.LogFormat("实例化一个 Grid:{0}", gridId);

        return grid;
    }

    /// <summary>
    /// Strips, turns off and hides every pooled grid first. It then fetches one grid per design by
    /// index, lets the view fill it in, records it in designDict and gives it a selection listener.
    /// </summary>
    private void UpdateGyroList()
    {
        RemoveAllTogListener();

        infos = Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().GetInfos().InfosList;
        // With no designs, nothing is selected and designDict stays empty, so PropFilter returns
        // at once.
        if (infos == null || infos.Count <= 0)
        {
            GetInterface().UpdateRadarInfo(new GyroAttribute(), 0);
            Debug.LogWarning("玩家没有陀螺数据");
            return;
        }
        for (int i = 0; i < infos.Count; i++)
        {
            GameObject gridGo = GetGrid(i, infos[i].ID);
            GetInterface().SetGridInfo(gridGo, infos[i]);
            designDict.Add(infos[i], gridGo);

            // The delegate captures this iteration's gridGo, so each listener reads its own grid.
            gridGo.GetComponent<Toggle>().onValueChanged.AddListener(
                delegate (bool arg0)
                {
                    if (arg0)
                    {
                        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/switch");
                        // The design is looked up by the ID stored on the grid, not by the loop
                        // variable.
                        var id = gridGo.GetComponent<GridInfo>().GridID; 
                        var info = Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().GetInfoById(id);
                        UpdateView(info);
                    }
                    else
                    {
                        RecycleCurretGyro();
                    }
                }
            );

        }
        // RemoveAllTogListener set every toggle off, so turning the first design's toggle on is a
        // real change. The listener just added runs and shows that design's radar and model.
        designDict[infos[0]].GetComponent<Toggle>().isOn = true;
    }

    /// <summary>
    /// Pushes the design's attribute and durability to the radar panel, then hands the design to
    /// the view to rebuild the displayed model.
    /// </summary>
    void UpdateView(UserGyroDesignInfo info)
    {
        GetInterface().UpdateRadarInfo(info.attribute, info.Durability);
        //刷新选中Grid的数据
        Debug.Log("选择了grid GridID [ " + info.ID + " ]");
        ShowSkinIcon(info);
    }

    private void ShowSkinIcon(UserGyroDesignInfo info)
    {
        GetInterface().SetGyroComDesign(info);
    }

    /// <summary>
    /// Shows only the grids whose rarity equals rarityType and hides the rest, in the dictionary
    /// chosen by propType. An empty dictionary returns early, and other prop types do nothing. For
    /// example, Grade_A over designs of rarity A, B, A leaves the first and third grids visible.
    /// </summary>
    public void PropFilter(AllEnum.PropType propType, AllEnum.RarityType rarityType)
    {
        switch (propType)
        {
            case AllEnum.PropType.Design:
                if (designDict.Count == 0)
                {
                    return;
                } 
                foreach (var info in designDict.Keys)
                {
                    if (info.RarityType == rarityType)
                    {
                        designDict[info].SetActive(true);
                    }
                    else
                    {
                        designDict[info].SetActive(false);
                    }
                }
                break;
            case AllEnum.PropType.Skin:
                if (skinDict.Count == 0) return;
                foreach (var info in skinDict.Keys)
                {
                    if (info.RarityType == rarityType)
                    {
                        skinDict[info].SetActive(true);
                    }
                    else
                    {
                        skinDict[info].SetActive(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Each rarity handler acts only when its toggle turns on: it plays the select sound and
    /// filters the current prop type by its grade. Turning off does nothing, so grids stay filtered
    /// until another grade is picked.
    /// </summary>
    private void KindTogs_B_OnClick(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            PropFilter(curPropType, AllEnum.RarityType.Grade_B);
        }
    }

    private void KindTogs_A_OnClick(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            PropFilter(curPropType, AllEnum.RarityType.Grade_A);
        }
    }

    private void KindTogs_C_OnClick(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            PropFilter(curPropType, AllEnum.RarityType.Grade_C);
        }
    }

    private void KindTogs_S_OnClick(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            PropFilter(curPropType, AllEnum.RarityType.Grade_S);
        }
    }

    /// <summary>
    /// Turning each toggle off after its listeners are gone keeps the clear from firing the preview
    /// recycle in RecycleCurretGyro; each grid is hidden too, so grids left over from a longer
    /// earlier list stay hidden.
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
