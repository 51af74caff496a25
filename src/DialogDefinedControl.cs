/*
 * Control for the defined dialog view; its lifecycle hooks only call the base implementation, so
 * it adds no behaviour beyond ViewBaseControl.
 */
using UnityEngine;
using UnityEngine.UI;
using AllEnum;


public class DialogDefinedControl : ViewBaseControl<IDialogDefinedView>
{
    public DialogDefinedControl(IDialogDefinedView iview) : base(iview)
    {
    }

    public override void OnViewControlAwake()
    {
        base.OnViewControlAwake();
    }

    public override void OnViewControlEnable()
    {
        base.OnViewControlEnable();
    }

    public override void OnViewControlStart()
    {
        base.OnViewControlStart();
    }

    public override void OnViewControlUpdate()
    {
        base.OnViewControlUpdate();
    }

    public override void OnViewControlDisable()
    {
        base.OnViewControlDisable();
    }

    public override void OnViewControlDestroy()
    {
        base.OnViewControlDestroy();
    }
}
