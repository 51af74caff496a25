/*
 * Wires the bottom navigation bar's five toggles to scene switches and closes the bar on request.
 * On awake it registers one handler per toggle by name through the view interface. When its toggle
 * turns on, each handler plays the same click sound, asks the view to highlight that toggle, then
 * starts an asynchronous scene load. The CLOSE_BOTTOM_VIEW listener added on awake is removed on
 * destroy, so the two calls must stay paired.
 */
using AllEnum;
using UnityEngine;
using UnityEngine.UI;

public class BottomBarControl : ViewBaseControl<IBottomBarView>
{
    public BottomBarControl(IBottomBarView iview) : base(iview)
    {
    }

    public override void OnViewControlAwake()
    {
        base.OnViewControlAwake();
        // These names must match the cases in the view's ButtonAddAction switch exactly; an
        // unmatched name falls to its default and the handler is never attached, with no error.
        GetInterface().ButtonAddAction("CollectTog", CollectTogChange);
        GetInterface().ButtonAddAction("illustratedTog", illustratedTogChange);
        GetInterface().ButtonAddAction("BattleTog", BattleTogChange);
        GetInterface().ButtonAddAction("GenerateTog", GenerateTogChange);
        GetInterface().ButtonAddAction("ShopTog", ShopTogChange);

        EventCenter.AddListener(EventCode.CLOSE_BOTTOM_VIEW, CloseView);
    }

    public override void OnViewControlEnable()
    {
        base.OnViewControlEnable();
    }

    public override void OnViewControlDestroy()
    {
        base.OnViewControlDestroy();
        EventCenter.RemoveListener(EventCode.CLOSE_BOTTOM_VIEW, CloseView);
    }

    private void CollectTogChange(bool arg0)
    {
        // onValueChanged also fires with false when the toggle is switched off, for example when
        // HideAllTog sets isOn to false, so only the true case acts.
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            // ShowLightBg also makes this toggle non-interactable, so it cannot be clicked again
            // until the bar is reset.
            GetInterface().ShowLightBg("CollectTog");
            MMOSingleton<KSceneManager>.Instance.AsynLoadScene("05.CollectScene");
        }
    }

    private void illustratedTogChange(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            GetInterface().ShowLightBg("illustratedTog");
            MMOSingleton<KSceneManager>.Instance.AsynLoadScene("06.illustratedScene");
        }
    }

    private void BattleTogChange(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            GetInterface().ShowLightBg("BattleTog");
            MMOSingleton<KSceneManager>.Instance.AsynLoadScene("03.BattleScene");
        }
    }

    private void GenerateTogChange(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            GetInterface().ShowLightBg("GenerateTog");
            MMOSingleton<KSceneManager>.Instance.AsynLoadScene("02.GenerateScene");
        }
    }

    private void ShopTogChange(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            GetInterface().ShowLightBg("ShopTog");
            MMOSingleton<KSceneManager>.Instance.AsynLoadScene("04.ShopScene");
        }
    }

    /// <summary>
    /// Runs on the CLOSE_BOTTOM_VIEW broadcast and plays the click sound before the view closes
    /// itself.
    /// </summary>
    private void CloseView()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        GetInterface().CloseView();
    }

}
