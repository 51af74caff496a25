/*
 * Shows the player's tops as a grid of toggles and previews the chosen one as a 3D model. On
 * enable it drops any preview, blanks the radar and rebuilds the list from the user's top data.
 * Grids are cached by top ID in gridDict and reused on every enable, and their listeners are torn
 * down and added again each time. Turning a grid on looks the top up by the ID stored on that
 * grid, fills the radar and slot toggles, and asks GenerateManager for a model parented under the
 * preview anchor. currentGyro holds that one model until it is recycled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;

public class GyroCollectControl : ViewBaseControl<IGyroCollectView>
{
    /// <summary>
    /// Top ID to grid, kept for the life of this control so a grid is built once per top and only
    /// shown or hidden afterwards.
    /// </summary>
    private Dictionary<int, GameObject> gridDict = new Dictionary<int, GameObject>();

    /// <summary>
    /// The single preview model, owned by this control until it is handed back to GenerateManager.
    /// </summary>
    private GameObject currentGyro;

    List<UserGyroInfo> infos;

    public GyroCollectControl(IGyroCollectView iview) : base(iview)
    {

    }


    public override void OnViewControlAwake()
    {
        base.OnViewControlAwake();
        GetInterface().ButtonAddAction("ReturnButton", ReturnButtonOnClick);
        gridDict = new Dictionary<int, GameObject>();
    }

    public override void OnViewControlEnable()
    {
        base.OnViewControlEnable();

        // Recycling also runs DefaultSelect, so the slot toggles start empty before the list is
        // rebuilt.
        RecycleCurretGyro();
        // Shows zero stats first, so a player with no tops sees a blank radar rather than the last
        // top's values.
        GetInterface().UpdateRadarInfo(new GyroAttribute(), 0);
        UpdateGyroList();

    }

    public override void OnViewControlDisable()
    {
        base.OnViewControlDisable();
        RecycleCurretGyro();
    }

    public void ShowGyro(int id)
    {
        // The old model is handed back before a new one is fetched, so at most one preview exists.
        RecycleCurretGyro();
        currentGyro = MMOSingleton<GenerateManager>.Instance.GetUserGyroByID(id);
        // With no model for this ID the field stays null, so the next recycle skips
        // GenerateManager.
        if (currentGyro == null)
        {
            return;
        }
        GetInterface().SetGyroPreViewPos(currentGyro);
    }

    /// <summary>
    /// 回收陀螺
    /// </summary>
    public void RecycleCurretGyro()
    {
        // Clearing the field right after recycling keeps a second call from returning the same
        // object twice; DefaultSelect runs either way.
        if (currentGyro != null)
        {
            MMOSingleton<GenerateManager>.Instance.RecycleGyro(currentGyro);
            currentGyro = null;
        }
        GetInterface().DefaultSelect();
    }


    public void UpdateRadarInfo(GyroAttribute attribute, float durabilityValue)
    {
    }

    private void ReturnButtonOnClick()
    {
        EventCenter.Broadcast(EventCode.RESET_BOTTOM_BAR_VIEW);
        MMOSingleton<KSceneManager>.Instance.LoadScene("01.MainScene");
    }


    public GameObject GetGrid(UserGyroInfo info)
    {
        GameObject gridGo = null;
        // Cached grids keep their name, GridID and model from the first build; only the caller's
        // SetGridInfo refreshes the label.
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
        gridGo = GetInterface().CreateGrid();
        // GridID carries the top ID so the toggle listener can read it back when clicked.
        gridDict[info.ID] = gridGo;
        gridGo.SetActive(true);
        gridGo.name = info.ID.ToString();
        gridGo.GetComponent<GridInfo>().GridID = info.ID;
        // CreateGrid reparents with the world transform kept, which can leave a scaled localScale;
        // resetting to one undoes that.
        gridGo.transform.localScale = Vector3.one;
        Debug.LogFormat("实例化一个 Grid:{0}", info.ID);
        return gridGo;
    }

    private void UpdateGyroList()
    {
        // Must run before listeners are added: without it a cached grid enabled three times would
        // hold three listeners and play the switch sound three times per click.
        RemoveAllTogListener();
        infos = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfos().InfosList;
        if (infos == null || infos.Count <= 0)
        {
            GetInterface().UpdateRadarInfo(new GyroAttribute(), 0);
            Debug.LogWarning("玩家没有陀螺数据");
            return;
        }

        for (int i = 0; i < infos.Count; i++)
        {

            GameObject gridGo = GetGrid(infos[i]);
            GetInterface().SetGridInfo(gridGo, infos[i]);


            // gridGo is declared inside the loop, so each lambda captures its own grid.
            gridGo.GetComponent<Toggle>().onValueChanged.AddListener(
                (arg0) =>
                {
                    if (arg0)
                    {
                        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/switch");
                        int id = gridGo.GetComponent<GridInfo>().GridID;
                        // The info is looked up again at click time, so it reflects the data as it
                        // is then, not as it was when the list was built.
                        UserGyroInfo info = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(id, AllEnum.GyroType.Player);
                        SwitchGyro(info);
                        GetInterface().SetGyroSkinAndDesginInfo(info);
                    }
                    else
                    {
                        RecycleCurretGyro();
                    }
                });
        }
        // Selects the first top's grid and fires its listener to show it at once.
        gridDict[infos[0].ID].GetComponent<Toggle>().isOn = true;
    }

    private void SwitchGyro(UserGyroInfo info)
    {
        // An ID of -1 marks a top that no longer exists; the radar and preview are left unchanged.
        if(info.ID == -1)
        {
            Debug.LogWarning("选择陀螺已销毁或不存在");
            return;
        }
        // Durability is passed raw; the view scales it for the slider.
        GetInterface().UpdateRadarInfo(info.GetTruthAttribute, info.Durability);
        Debug.Log("选择了陀螺ID [ " + info.ID + " ]");
        ShowGyro(info.ID);
    }




    /// <summary>
    /// Also turns every grid off, so a later isOn = true always counts as a change and fires the
    /// listener, and hides it, so the grid of a top no longer owned stays hidden.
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

    /// <summary>
    /// The skin and design slot handlers act only when a toggle turns on and pass its slot position
    /// to the matching list update.
    /// </summary>
    private void SkinTogOnClick_1(bool arg0)
    {
        if (arg0)
        {
            UpdateSkinList(AllEnum.GyroSkinType.Up);
        }
    }

    private void SkinTogOnClick_2(bool arg0)
    {
        if (arg0)
        {
            UpdateSkinList(AllEnum.GyroSkinType.Center);
        }
    }

    private void SkinTogOnClick_3(bool arg0)
    {
        if (arg0)
        {
            UpdateSkinList(AllEnum.GyroSkinType.Down);
        }
    }

    public void UpdateSkinList(AllEnum.GyroSkinType type)
    {
    }

    private void DesignTogOnClick_1(bool arg0)
    {
        if (arg0)
        {
            UpdateDesignList(AllEnum.GyroDesignType.Up);
        }
    }

    private void DesignTogOnClick_2(bool arg0)
    {
        if (arg0)
        {
            UpdateDesignList(AllEnum.GyroDesignType.Center);
        }
    }

    private void DesignTogOnClick_3(bool arg0)
    {
        if (arg0)
        {
            UpdateDesignList(AllEnum.GyroDesignType.Down);
        }
    }

    public void UpdateDesignList(AllEnum.GyroDesignType type)
    {
    }
}
