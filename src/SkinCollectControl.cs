/*
 * Lists the player's skins as grid toggles and shows the chosen one's stats and skin through the
 * view. Unlike the top screen, grids are cached by list position and GridInfo.GridID is rewritten
 * on each rebuild to the skin ID now at that position. skinDict links each skin info to its grid
 * so the rarity toggles can show or hide grids by grade. On enable the prop type is set to Skin
 * and both dictionaries are recreated before the list is rebuilt. Selection and filtering both act
 * on the same grid objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;

public class SkinCollectControl : ViewBaseControl<ISkinCollectView>
{
    private AllEnum.PropType curPropType;
    private AllEnum.GyroDesignType curDesignType;

    /// <summary>
    /// Keyed by info object for the rarity filter; rebuilt on each enable.
    /// </summary>
    private Dictionary<UserGyroDesignInfo, GameObject> designDict;
    private Dictionary<UserGyroSkinInfo, GameObject> skinDict;

    private Texture currentShowIcon;

    /// <summary>
    /// List position to grid; entries outlive each enable so grids are reused.
    /// </summary>
    private Dictionary<int, GameObject> gridDict = new Dictionary<int, GameObject>();

    List<UserGyroSkinInfo> infos;

    public SkinCollectControl(ISkinCollectView iview) : base(iview)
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
        curPropType = AllEnum.PropType.Skin;
        curDesignType = AllEnum.GyroDesignType.Null;

        // Fresh dictionaries are needed because skinDict.Add throws on a key already present, and
        // old entries would point at grids from the last list.
        designDict = new Dictionary<UserGyroDesignInfo, GameObject>();
        skinDict = new Dictionary<UserGyroSkinInfo, GameObject>();

        GetInterface().UpdateRadarInfo(new GyroAttribute(), 0);
        UpdateGyroList();
        
    }

    public void RecycleCurretGyro()
    {
    }

    private void ReturnButtonOnClick()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        EventCenter.Broadcast(EventCode.RESET_BOTTOM_BAR_VIEW);
        MMOSingleton<KSceneManager>.Instance.LoadScene("01.MainScene");
    }


    /// <summary>
    /// GridID is overwritten even on a cached grid: if the list shrinks from 5 to 3, grids 0 to 2
    /// get the new skin IDs and grids 3 and 4 stay hidden from RemoveAllTogListener.
    /// </summary>
    public GameObject GetGrid(int gridId, int skinid)
    {
        GameObject gridGo = null;
        if (gridDict.ContainsKey(gridId))
        {
            gridGo = gridDict[gridId];
            gridGo.SetActive(true);
            if (gridGo != null)
            {
                gridGo.GetComponent<GridInfo>().GridID = skinid;
                Debug.LogFormat("从缓存中读取Grid:{0}", gridId);
                return gridGo;
            }
            else
            {
                Debug.LogFormat("移除无效Grid资源:{0}", gridId);
                gridDict.Remove(gridId);
            }
        }
        gridGo = GetInterface().CreateGrid();
        gridDict[gridId] = gridGo;
        gridGo.SetActive(true);
        gridGo.name = gridId.ToString();
        gridGo.GetComponent<GridInfo>().GridID = skinid;
        gridGo.transform.localScale = Vector3.one;
        Debug.LogFormat("实例化一个 Grid:{0}", gridId);
        return gridGo;
    }

    private void UpdateGyroList()
    {
        RemoveAllTogListener();
        infos = Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().GetInfos().InfosList;
        if (infos == null || infos.Count <= 0)
        {
            GetInterface().UpdateRadarInfo(new GyroAttribute(), 0);
            Debug.LogWarning("玩家没有陀螺数据");
            return;
        }
   
        for (int i = 0; i < infos.Count; i++)
        {

            // The loop index is the cache key and the skin ID is what the listener reads back.
            GameObject gridGo = GetGrid(i, infos[i].ID);
            GetInterface().SetGridInfo(gridGo, infos[i]);

            // A skin info appearing twice in the list would make Add throw.
            skinDict.Add(infos[i], gridGo);
            gridGo.GetComponent<Toggle>().onValueChanged.AddListener(
                (arg0) =>
                {
                    if (arg0)
                    {
                        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/switch");
                        int id = gridGo.GetComponent<GridInfo>().GridID;
                        // The info is fetched again by the stored ID when the grid is turned on.
                        UserGyroSkinInfo info = Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().GetInfoById(id);
                        UpdateView(info);
                    }
                    else
                    {
                        RecycleCurretGyro();
                    }
                });
        }
        // RemoveAllTogListener left every grid off, so this counts as a change and fires the first
        // grid's listener.
        skinDict[infos[0]].GetComponent<Toggle>().isOn = true;
    }

    private void UpdateView(UserGyroSkinInfo info)
    {
        GetInterface().UpdateRadarInfo(info.attribute, info.Durability);
        Debug.Log("选择了grid GridID [ " + info.ID + " ]");

        ShowSkinIcon(info);
    }

    private void ShowSkinIcon(UserGyroSkinInfo info)
    {
        GetInterface().SetGyroComSkin(info);
    }


    /// <summary>
    /// 通过星级对比 进行物品过滤
    /// </summary>
    /// <param name="propType"></param>
    public void PropFilter(AllEnum.PropType propType, AllEnum.RarityType rarityType)
    {
        // Shows only the grids whose rarity equals the chosen grade and hides the rest; Null
        // changes nothing.
        switch (propType)
        {
            case AllEnum.PropType.Null:
                break;

            case AllEnum.PropType.Design:
                // Grade checks read the key object; the value is the grid shown or hidden.
                if (designDict.Count > 0)
                {
                    foreach (var item in designDict.Keys)
                    {
                        if (item.RarityType == rarityType)
                        {
                            designDict[item].SetActive(true);
                        }
                        else
                        {
                            designDict[item].SetActive(false);
                        }
                    }
                }
                break;

            case AllEnum.PropType.Skin:
                if (skinDict.Count > 0)
                {
                    foreach (var item in skinDict.Keys)
                    {
                        if (item.RarityType == rarityType)
                        {
                            skinDict[item].SetActive(true);
                        }
                        else
                        {
                            skinDict[item].SetActive(false);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The four grade toggles act only when turned on and filter the current prop type, which is
    /// Skin after each enable; rebuilding the list on enable shows all grids again.
    /// </summary>
    private void KindTogs_S_OnClick(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            PropFilter(curPropType, AllEnum.RarityType.Grade_S);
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

    private void KindTogs_B_OnClick(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            PropFilter(curPropType, AllEnum.RarityType.Grade_B);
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

    /// <summary>
    /// Also turns every grid off, so selecting the first grid afterwards always counts as a change,
    /// and hides it, so grids left over from a longer earlier list stay hidden.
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
