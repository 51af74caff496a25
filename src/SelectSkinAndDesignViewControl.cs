/*
 * Controls the screen where the player picks a gyro skin or design before generation. Part toggles
 * (Up, Center, Down) rebuild the grid from the user's owned items, filling skinDict or designDict
 * with each item and its cell and setting curPropType. Rarity toggles then hide or show those
 * cells through PropFilter, which reads curPropType to pick the map. OK starts GenerateManager and
 * switches to the generation view; Return loads the main scene.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class SelectSkinAndDesignViewControl : ViewBaseControl<ISelectSkinAndDesignView>
{
    AllEnum.PropType curPropType;
    AllEnum.GyroDesignType curDesignType;
    /// <summary>
    /// Map each cell in the current list to its data, so PropFilter can hide cells by rarity;
    /// rebuilt on each list change.
    /// </summary>
    Dictionary<UserGyroDesignInfo, GameObject> designDict;
    Dictionary<UserGyroSkinInfo, GameObject> skinDict;
    public SelectSkinAndDesignViewControl(ISelectSkinAndDesignView iview) : base(iview)
    {
    }


    public override void OnViewControlAwake()
    {
        base.OnViewControlAwake();
        GetInterface().ButtonAddAction("OkButton",OkButtonOnClick);
        GetInterface().ButtonAddAction("ReturnButton",ReturnButtonOnClick);
        
        GetInterface().ToggleAddAction("skinTog_1",SkinTogOnClick_1);
        GetInterface().ToggleAddAction("skinTog_2",SkinTogOnClick_2);
        GetInterface().ToggleAddAction("skinTog_3",SkinTogOnClick_3);
        
        GetInterface().ToggleAddAction("designTog_1",DesignTogOnClick_1);
        GetInterface().ToggleAddAction("designTog_2",DesignTogOnClick_2);
        GetInterface().ToggleAddAction("designTog_3",DesignTogOnClick_3);

        GetInterface().ToggleAddAction("KindTogs_C",KindTogs_C_OnClick);
        GetInterface().ToggleAddAction("KindTogs_B",KindTogs_B_OnClick);
        GetInterface().ToggleAddAction("KindTogs_A",KindTogs_A_OnClick);
        GetInterface().ToggleAddAction("KindTogs_S",KindTogs_S_OnClick);
    }
    public override void OnViewControlEnable()
    {
        
        base.OnViewControlEnable();
        // Each opening starts fresh: no list chosen, empty maps, every cell recycled, then
        // DefaultSelect. The maps exist only from here on, so the toggle callbacks need enable to
        // have run.
        curPropType = AllEnum.PropType.Null;
        curDesignType = AllEnum.GyroDesignType.Null;
        designDict = new Dictionary<UserGyroDesignInfo, GameObject>();
        skinDict = new Dictionary<UserGyroSkinInfo, GameObject>();
        GetInterface().RecycleAllGrid();
        GetInterface().DefaultSelect();
    }
    public override void OnViewControlStart()
    {
        base.OnViewControlStart();
    }
    public override void OnViewControlDisable()
    {
        base.OnViewControlDisable();
    }


    private void SkinTogOnClick_1(bool arg0)
    {
        // Toggles report both on and off; acting only on true keeps a switch within a group from
        // running the update twice.
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            UpdateSkinList(AllEnum.GyroSkinType.Up);
        }
    }
    private void SkinTogOnClick_2(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            UpdateSkinList(AllEnum.GyroSkinType.Center);
        }
    }
    private void SkinTogOnClick_3(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            UpdateSkinList(AllEnum.GyroSkinType.Down);
        }
    }
    public void UpdateSkinList(AllEnum.GyroSkinType type)
    {
        curPropType = AllEnum.PropType.Skin;
        GetInterface().RecycleAllGrid();
        GetInterface().ResetRarityTogs();
        // Cells are recycled and rarity toggles reset before the map is cleared, so no stale cell
        // stays in the filter.
        skinDict.Clear();
        List<UserGyroSkinInfo> skinGyroList = Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().GetInfos()
            .InfosList;
        if (skinGyroList.Count== 0)
        {
            // With no owned skins the grid stays empty and SkinTogDefault is not called.
            return;
        }
        for (int i = 0; i < skinGyroList.Count; i++)
        {
            // Every owned skin gets a cell at its list position, whatever its type; the type goes
            // only to the listener and to SkinTogDefault.
            var grid = GetInterface().GetGrid(i);
            grid.transform.Find("icon").localScale =Vector3.one;
            GetInterface().SetSkinGridListener(grid, type);
            // Dictionary.Add throws on a repeated key, so each info object may appear only once in
            // the list.
            skinDict.Add(skinGyroList[i],grid);
           
        }
        GetInterface().SkinTogDefault(type);   
    }
    private void RarityRanking()
    {
        
    }
    
    private void DesignTogOnClick_1(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            UpdateDesignList(AllEnum.GyroDesignType.Up);
        }
    }
    private void DesignTogOnClick_2(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            UpdateDesignList(AllEnum.GyroDesignType.Center);
        }
    }
    private void DesignTogOnClick_3(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            UpdateDesignList(AllEnum.GyroDesignType.Down);
        }
    }
    public void UpdateDesignList(AllEnum.GyroDesignType type)
    {
        curPropType = AllEnum.PropType.Design;
        GetInterface().RecycleAllGrid();
        GetInterface().ResetRarityTogs();
        designDict.Clear();
        List<UserGyroDesignInfo> gyroDesignList = Singleton<UserDataRoot>.Instance.GetUserGyroDesignData().GetInfos()
            .InfosList;
        if (gyroDesignList.Count== 0)
        {
            return;
        }
        for (int i = 0; i < gyroDesignList.Count; i++)
        {
            
            // Only designs of the chosen type get cells, but the cell index stays the list
            // position: with matches at 0 and 2, cells 0 and 2 are used.
            if (gyroDesignList[i].DesignType == type)
            {
                var grid = GetInterface().GetGrid(i);
                // The negative y scale flips design icons vertically; the skin list sets icons
                // back to scale one.
                grid.transform.Find("icon").localScale = new Vector3(1, -1, 1);
                GetInterface().SetDesignGridListener(grid, type);
                designDict.Add(gyroDesignList[i], grid);
            }
        }
        GetInterface().DesignTogDefault(type);
    }


    private void KindTogs_S_OnClick(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            PropFilter(curPropType,AllEnum.RarityType.Grade_S);
        }
    }
    private void KindTogs_A_OnClick(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            PropFilter(curPropType,AllEnum.RarityType.Grade_A);
        }
    }
    private void KindTogs_B_OnClick(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            PropFilter(curPropType,AllEnum.RarityType.Grade_B);
        }
    }
    private void KindTogs_C_OnClick(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            PropFilter(curPropType,AllEnum.RarityType.Grade_C);
        }
    }
    public void PropFilter(AllEnum.PropType propType, AllEnum.RarityType rarityType)
    {
        switch (propType)
        {
            // With no list chosen yet, a rarity toggle does nothing.
            case AllEnum.PropType.Null:
                break;
            case AllEnum.PropType.Design:
                if (designDict.Count > 0)
                {
                    // Every cell in the current list is set visible or hidden: with S chosen, an S
                    // design shows and an A design hides; cells not in the map are left as they
                    // are.
                    foreach (var designInfo in designDict.Keys)
                    {
                        if (designInfo.RarityType == rarityType)
                        {
                            designDict[designInfo].SetActive(true);
                        }
                        else
                        {
                            designDict[designInfo].SetActive(false);
                        }
                    }
                }
               
                break;
            case AllEnum.PropType.Skin:
                if (skinDict.Count > 0)
                {
                    foreach (var skinInfo in skinDict.Keys)
                    {
                        if (skinInfo.RarityType == rarityType)
                        {
                            skinDict[skinInfo].SetActive(true);
                        }
                        else
                        {
                            skinDict[skinInfo].SetActive(false);
                        }
                    }
                }
               
                break;
        }
    }
    private void ReturnButtonOnClick()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        EventCenter.Broadcast(EventCode.RESET_BOTTOM_BAR_VIEW);
        // Resets the bottom bar, loads the main scene, then releases GenerateManager.
        MMOSingleton<KSceneManager>.Instance.LoadScene("01.MainScene");
        MMOSingleton<GenerateManager>.Instance.OnRelease();
    }
    private void OkButtonOnClick()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        Debug.Log("OkButtonOnClick ");
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/into_making");
        GetInterface().CloseView();
        // GenerateManager is initialised before GenerateGyroView is shown, and the bottom bar is
        // closed for the generation step.
        MMOSingleton<GenerateManager>.Instance.OnInit();
        MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/GenerateScene","GenerateGyroView"));
        MMOSingleton<UIManager>.Instance.CloseView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/Common","BottomBarView"));
    }
}
