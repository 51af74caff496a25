/*
 * Drives the cutting stage of gyro generation. It finds the return, confirm and three cutter
 * buttons and the size and drag sliders by path, and exposes name-keyed AddAction methods so
 * GenerateGyroViewControl can attach handlers without touching the widgets. On enable it swaps
 * SelectGyroCamera for GenerateMainCamera, highlights cutter 1 and restores the shake toggle from
 * the CuttingShake preference, which defaults to true. The controller pushes snapped slider values
 * and labels back through SetSizeSlider and SetDragSlider.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class GenerateGyroView : ViewBase<IGenerateGyroView>, IGenerateGyroView
{
    private Button ReturnBtn;
    private Button ConfirmBtn;

    private Button Dao_1_Btn;
    private Button Dao_2_Btn;
    private Button Dao_3_Btn;
    private Text CutName;
    /// <summary>
    /// The currently highlighted cutter button; it is null until the first SwitchCutIcon call.
    /// </summary>
    private Button CurrentBtn;

    private Slider cutSizeSlider;
    private Text sizeMsg;
    private Text dragMsg;

    private Slider cutDragSlider;

    /// <summary>
    /// Not looked up in OnViewAwake, so it must be assigned from outside before OnViewEnable reads
    /// it.
    /// </summary>
    public Toggle shakeTog;

    override public void OnViewAwake()
    {
        base.OnViewAwake();

        SetViewControl(new GenerateGyroViewControl(this));
        ReturnBtn = transform.Find("ReturnBtn").GetComponent<Button>();
        ConfirmBtn = transform.Find("ConfirmBtn").GetComponent<Button>();
        Dao_1_Btn = transform.Find("BottomView/CutGroup/cutBtn_1").GetComponent<Button>();
        Dao_2_Btn = transform.Find("BottomView/CutGroup/cutBtn_2").GetComponent<Button>();
        Dao_3_Btn = transform.Find("BottomView/CutGroup/cutBtn_3").GetComponent<Button>();
        CutName = transform.Find("BottomView/CutName/Text").GetComponent<Text>();

        cutSizeSlider = transform.Find("BottomView/CutSizeSlider/Slider").GetComponent<Slider>();
        sizeMsg = transform.Find("BottomView/CutSizeSlider/CutSizeText/Text").GetComponent<Text>();
        cutDragSlider = transform.Find("BottomView/CutDragSlider/Slider").GetComponent<Slider>();
        dragMsg = transform.Find("BottomView/CutDragSlider/CutDragText/Text").GetComponent<Text>();
    }

    override public void OnViewEnable()
    {
        base.OnViewEnable();

        MMOSingleton<CameraManager>.Instance.ActiveCameraByName("SelectGyroCamera", false);
        MMOSingleton<CameraManager>.Instance.ActiveCameraByName("GenerateMainCamera", true);
        SwitchCutIcon(1);
        // Setting isOn raises onValueChanged when the value changes, so the controller's
        // ShakeTogAction may run here and write the same preference back.
        shakeTog.isOn = PrefsConfig.GetBool("CuttingShake", true);
    }

    override public void OnViewDestroy()
    {
        base.OnViewDestroy();
    }

    /// <summary>
    /// The names must match the strings used by GenerateGyroViewControl; unknown names are ignored.
    /// </summary>
    public void ButtonAddAction(string name, UnityAction action)
    {
        switch (name)
        {
            case "ReturnBtn":
                this.ReturnBtn.onClick.AddListener(action);
                break;
            case "ConfirmBtn":
                this.ConfirmBtn.onClick.AddListener(action);
                break;
            case "cutBtn_1":
                this.Dao_1_Btn.onClick.AddListener(action);
                break;
            case "cutBtn_2":
                this.Dao_2_Btn.onClick.AddListener(action);
                break;
            case "cutBtn_3":
                this.Dao_3_Btn.onClick.AddListener(action);
                break;
        }
    }

    public void ToggleAddAction(string name, UnityAction<bool> action)
    {
        switch (name)
        {
            case "ShakeTog":
                this.shakeTog.onValueChanged.AddListener(action);
                break;
        }
    }

    public void SliderAddAction(string name, UnityAction<float> action)
    {
        switch (name)
        {
            case "CutSizeSlider":
                this.cutSizeSlider.onValueChanged.AddListener(action);
                break;
            case "CutDragSlider":
                this.cutDragSlider.onValueChanged.AddListener(action);
                break;
        }

    }

    /// <summary>
    /// Setting Slider.value raises onValueChanged when the value differs, so the controller's size
    /// handler runs again with the value passed here.
    /// </summary>
    public void SetSizeSlider(float sliderValue, string sliderText)
    {
        sizeMsg.text = sliderText;
        cutSizeSlider.value = sliderValue;
    }

    public void SetDragSlider(float sliderValue, string sliderText)
    {
        dragMsg.text = sliderText;
        cutDragSlider.value = sliderValue;
    }

    public void HideConfirmBtn(float time)
    {
    }

    /// <summary>
    /// The previous button goes back to full alpha at 0.7 scale, and the new one gets alpha 200 at
    /// scale 1. An id outside 1–3 leaves CurrentBtn unchanged, so the previous button is simply
    /// highlighted again.
    /// </summary>
    public void SwitchCutIcon(int cutId)
    {
        if (CurrentBtn != null)
        {
            CurrentBtn.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            CurrentBtn.transform.localScale = Vector3.one * 0.7f;
        }
        switch (cutId)
        {
            case 1:
                CurrentBtn = Dao_1_Btn;
                CutName.text = "平刀";
                break;
            case 2:
                CurrentBtn = Dao_2_Btn;
                CutName.text = "圆刀";
                break;
            case 3:
                CurrentBtn = Dao_3_Btn;
                CutName.text = "尖刀";
                break;
        }
        CurrentBtn.GetComponent<Image>().color = new Color32(255, 255, 255, 200);
        CurrentBtn.transform.localScale = Vector3.one;
    }

    public void CloseView()
    {
        MMOSingleton<UIManager>.Instance.CloseView(gameObject);
    }
    public void ActiveConfirmBtn()
    {
        ConfirmBtn.interactable = false;
        // Blocks repeated confirms until the WaitTimeManager callback turns the button back on.
        WaitTimeManager.WaitTime(1, delegate { ConfirmBtn.interactable = true; });
    }
}
