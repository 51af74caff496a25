/*
 * Controller for the cutting UI. In awake it wires every button, slider and toggle of
 * GenerateGyroView by name and listens for CLOSE_GENERATE_GYRO_VIEW, removing that listener on
 * destroy. The slider handlers quantize the raw slider value into a few steps and send the result
 * to CutController. Cutter buttons switch the cutter, reset the size to the 0.2 step and update
 * the icon. Confirm resets the cutter position and calls GenerateManager.Confirm; disabling the
 * view or returning to the main scene releases GenerateManager.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GenerateGyroViewControl : ViewBaseControl<IGenerateGyroView>
{
    public GenerateGyroViewControl(IGenerateGyroView iview) : base(iview)
    {
    }

    public override void OnViewControlAwake()
    {
        base.OnViewControlAwake();
        GetInterface().ButtonAddAction("ReturnBtn", ReturnMainScenceBtnOnClick);
        GetInterface().ButtonAddAction("ConfirmBtn", ConfirmBtnOnClick);
        GetInterface().ButtonAddAction("cutBtn_1", Dao_1_BtnOnClick);
        GetInterface().ButtonAddAction("cutBtn_2", Dao_2_BtnOnClick);
        GetInterface().ButtonAddAction("cutBtn_3", Dao_3_BtnOnClick);
        GetInterface().SliderAddAction("CutSizeSlider", CutSizeOnValueChange);
        GetInterface().SliderAddAction("CutDragSlider", CutDragOnValueChange);
        GetInterface().ToggleAddAction("ShakeTog", ShakeTogAction);

        // Removed again in OnViewControlDestroy; the handler only asks the view to close itself.
        EventCenter.AddListener(EventCode.CLOSE_GENERATE_GYRO_VIEW, CloseView);
    }

    private void ShakeTogAction(bool arg0)
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        PrefsConfig.SetBool("CuttingShake", arg0);
    }

    public override void OnViewControlEnable()
    {
        base.OnViewControlEnable();
        // Every enable applies the defaults (drag 0.35, size 0.2) to both the sliders and
        // CutController, so each opening starts from the same settings.
        CutDragOnValueChange(0.35f);
        CutSizeOnValueChange(0.2f);
    }

    public override void OnViewControlStart()
    {
        base.OnViewControlStart();
    }

    public override void OnViewControlDisable()
    {
        // Releases GenerateManager whenever the view is disabled; the return button also releases
        // it before leaving the scene.
        MMOSingleton<GenerateManager>.Instance.OnRelease();
    }

    public override void OnViewControlDestroy()
    {
        base.OnViewControlDestroy();
        EventCenter.RemoveListener(EventCode.CLOSE_GENERATE_GYRO_VIEW, CloseView);
    }

    private void CutDragOnValueChange(float arg0)
    {
        // Buckets the value by tenths. For example, 0.35 gives 3, so the label is "1" and the drag
        // is 0.35; 0.5 gives 5, so the label is "2" and the drag is 0.65; 0.05 gives 0, which
        // snaps the slider to 0. In steps 1–9 the slider keeps its raw position and only the value
        // sent to CutController is snapped. Values that match no case leave the label unchanged
        // and pass through raw.
        switch ((int)(arg0 * 10))
        {
            case 0:
                arg0 = 0f;
                GetInterface().SetDragSlider(arg0, "0");
                break;
            case 1:
            case 2:
            case 3:
                GetInterface().SetDragSlider(arg0, "1");
                arg0 = 0.35f;
                break;
            case 4:
            case 5:
            case 6:
                GetInterface().SetDragSlider(arg0, "2");
                arg0 = 0.65f;
                break;
            case 7:
            case 8:
            case 9:
            case 10:
                GetInterface().SetDragSlider(arg0, "3");
                arg0 = 1f;
                break;
        }
        MMOSingleton<CutController>.Instance.ChangeCutDrag(arg0);
    }

    private void CutSizeOnValueChange(float arg0)
    {
        // Size 1 is kept when the value matches no case.
        float showSize = 1;
        // For example, 0.55 gives 5, so the slider snaps to 0.6 and the size is 2. CutController
        // receives showSize, not the slider value. Snapping the slider fires this handler once
        // more with 0.6, which falls in the same step and settles.
        switch ((int)(arg0 * 10))
        {
            case 0:
                arg0 = 0;
                showSize = 0.5f;
                break;
            case 1:
            case 2:
                arg0 = 0.2f;
                showSize = 1f;
                break;
            case 3:
            case 4:
                arg0 = 0.4f;
                showSize = 1.5f;
                break;
            case 5:
            case 6:
                arg0 = 0.6f;
                showSize = 2f;
                break;
            case 7:
            case 8:
                arg0 = 0.8f;
                showSize = 2.5f;
                break;
            case 9:
            case 10:
                showSize = 3f;
                arg0 = 1;
                break;
        }
        GetInterface().SetSizeSlider(arg0, showSize.ToString());
        MMOSingleton<CutController>.Instance.ChangeCutSize(showSize);
    }

    private void Dao_3_BtnOnClick()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        MMOSingleton<CutController>.Instance.SwitchCutByID(3);
        // Each cutter switch resets the size to the 0.2 step, which is size 1.
        this.CutSizeOnValueChange(0.2f);
        GetInterface().SwitchCutIcon(3);
    }

    private void Dao_2_BtnOnClick()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        MMOSingleton<CutController>.Instance.SwitchCutByID(2);
        this.CutSizeOnValueChange(0.2f);
        GetInterface().SwitchCutIcon(2);
    }

    private void Dao_1_BtnOnClick()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        MMOSingleton<CutController>.Instance.SwitchCutByID(1);
        this.CutSizeOnValueChange(0.2f);
        GetInterface().SwitchCutIcon(1);
    }

    private void ConfirmBtnOnClick()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");


        // The cutter position is reset before GenerateManager.Confirm runs.
        MMOSingleton<CutController>.Instance.ResetCurrentCutPos();
        MMOSingleton<GenerateManager>.Instance.Confirm();
        GetInterface().ActiveConfirmBtn();
    }

    private void CloseView()
    {
        GetInterface().CloseView();
    }
    private void ReturnMainScenceBtnOnClick()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        // GenerateManager is released before the bottom bar reset is broadcast and the main scene
        // is loaded.
        MMOSingleton<GenerateManager>.Instance.OnRelease();
        EventCenter.Broadcast(EventCode.RESET_BOTTOM_BAR_VIEW);
        MMOSingleton<KSceneManager>.Instance.LoadScene("01.MainScene");
    }
}
