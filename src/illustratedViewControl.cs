using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controller for the illustrated catalogue: one toggle grid per blueprint of the static data,
/// unlocked when the player owns it, with rarity filters; selection shows the radar and the part.
/// </summary>
public class illustratedViewControl : ViewBaseControl<IillustratedView>
{
    /// <summary>
    /// Grids are cached by blueprint ID and reused across enables.
    /// </summary>
    private Dictionary<int, GameObject> gridDict = new Dictionary<int, GameObject>();
    private Dictionary<GyroDesignBaseInfo, GameObject> designDict;

    public illustratedViewControl(IillustratedView iview) : base(iview)
    {
    }

    public override void OnViewControlAwake()
    {
        base.OnViewControlAwake();
        GetInterface().ButtonAddAction("ReturnButton", ReturnButtonOnClick);
        GetInterface().ToggleAddAction("KindTogs_C", KindTogs_C_OnClick);
        GetInterface().ToggleAddAction("KindTogs_B", KindTogs_B_OnClick);
        GetInterface().ToggleAddAction("KindTogs_A", KindTogs_A_OnClick);
        GetInterface().ToggleAddAction("KindTogs_S", KindTogs_S_OnClick);
    }

    public override void OnViewControlEnable()
    {
        base.OnViewControlEnable();
        designDict = new Dictionary<GyroDesignBaseInfo, GameObject>();
        GetInterface().UpdateRadarInfo(new GyroAttribute());
        UpdateDesignList();
    }

    private void ReturnButtonOnClick()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        EventCenter.Broadcast(EventCode.RESET_BOTTOM_BAR_VIEW);
        MMOSingleton<KSceneManager>.Instance.LoadScene("01.MainScene"); //滚回主界面（切换场景）
    }

    public GameObject GetGrid(int designId)
    {
        GameObject grid = null;
        if (gridDict.ContainsKey(designId))
        {
            grid = gridDict[designId];
            if (grid != null)
            {
                grid.SetActive(true);
                Debug.LogFormat("从缓存中读取Grid:{0}", designId);
                return grid;
            }
            Debug.LogFormat("移除无效Grid资源:{0}", designId);
            gridDict.Remove(designId);
        }
        grid = GetInterface().CreateGrid();
        gridDict[designId] = grid;
        grid.SetActive(true);
        grid.name = designId.ToString();
        grid.GetComponent<GridInfo>().GridID = designId;
        grid.transform.localScale = Vector3.one;
        Debug.LogFormat("实例化一个 Grid:{0}", designId);
        return grid;
    }

    /// <summary>
    /// Every blueprint of the static data is listed; only those in the player's design list are unlocked.
    /// </summary>
    private void UpdateDesignList()
    {
        RemoveAllTogListener();

        // In ID order: blueprints read earlier (shop, sign-in) sit first in the static cache.
        foreach (GyroDesignBaseInfo info in Singleton<StaticDataRoot>.Instance.GetGyroDesginData().GetAllInfos().Values.OrderBy(info => info.ID))
        {
            GameObject gridGo = GetGrid(info.ID);
            GetInterface().SetGridInfo(gridGo, info);
            if (Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().haveDesign(info.ID))
            {
                GetInterface().UnLockItem(gridGo);
            }
            designDict.Add(info, gridGo);

            gridGo.GetComponent<Toggle>().onValueChanged.AddListener(
                delegate (bool arg0)
                {
                    if (arg0)
                    {
                        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/switch");
                        var id = gridGo.GetComponent<GridInfo>().GridID;
                        UpdateView(Singleton<StaticDataRoot>.Instance.GetGyroDesginData().GetInfoById(id));
                    }
                }
            );
        }
        // Selecting the first grid fires its listener, so the radar and part show at once.
        designDict.First().Value.GetComponent<Toggle>().isOn = true;
    }

    void UpdateView(GyroDesignBaseInfo info)
    {
        GetInterface().UpdateRadarInfo(info.attribute);
        Debug.Log("选择了grid GridID [ " + info.ID + " ]");
        GetInterface().ShowGyroCom(info);
    }

    /// <summary>
    /// Only grids whose rarity equals rarityType stay active.
    /// </summary>
    public void PropFilter(AllEnum.RarityType rarityType)
    {
        foreach (var info in designDict.Keys)
        {
            designDict[info].SetActive(info.RarityType == rarityType);
        }
    }

    private void KindTogs_C_OnClick(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            PropFilter(AllEnum.RarityType.Grade_C);
        }
    }

    private void KindTogs_B_OnClick(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            PropFilter(AllEnum.RarityType.Grade_B);
        }
    }

    private void KindTogs_A_OnClick(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            PropFilter(AllEnum.RarityType.Grade_A);
        }
    }

    private void KindTogs_S_OnClick(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            PropFilter(AllEnum.RarityType.Grade_S);
        }
    }

    /// <summary>
    /// Listeners go first, so turning the grids off here runs no handler.
    /// </summary>
    public void RemoveAllTogListener()
    {
        foreach (var item in gridDict.Values)
        {
            item.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            item.GetComponent<Toggle>().isOn = false;
        }
    }
}
