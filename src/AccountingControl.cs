/*
 * Wires the battle result screen's return and ad buttons to handlers on the control's awake step.
 * Return plays a click sound, closes the view and switches the battle control to a null state.
 */
using UnityEngine;

public class AccountingControl : ViewBaseControl<IAccountingView>
{

    public AccountingControl(IAccountingView iview) : base(iview)
    {
    }

    public override void OnViewControlAwake()
    {
        base.OnViewControlAwake();
        GetInterface().ButtonAddAction("ReturnBtn", ReturnBtnAction);
        GetInterface().ButtonAddAction("LookAdBtn", LookAdAction);
    }

    public override void OnViewControlStart()
    {
        base.OnViewControlStart();
    }

    private void LookAdAction() {

    }

    private void ReturnBtnAction() {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        GetInterface().CloseView();
        MMOSingleton<BattleControl>.Instance.SwitchState(null);
    }

}
