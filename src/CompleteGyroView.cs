/*
 * Shows the result screen for a newly generated gyro. On enable it swaps the generate camera for
 * the complete camera and reads the UserGyroInfo stored under GENERATE_GYRO_INFO in TempMessage.
 * It then fills the name field, completion bar, durability bar and radar chart from that object.
 * Child widgets are looked up by fixed paths in OnViewAwake, so the prefab hierarchy must match
 * them. CompleteGyroViewControl attaches the confirm handler through ButtonAddAction and later
 * calls SaveGyroName, which writes any edited name back into the same gyroInfo object.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
public class CompleteGyroView : ViewBase<ICompleteGyroView>, ICompleteGyroView
{
    private Button EditNameBtn;
    private InputField nameInputField;


    Transform StarGroup;
    GameObject starGo;
    List<GameObject> StarList = new List<GameObject>();
    private Slider completeSlider;
    private Text completeText;
    private Button confirmButton;
    private RawImage preViewGyro;
    private RadarController radarController;

    private Slider DurabilitySlider;
    private Text DurabilityText;

    override public void OnViewAwake()
    {
        base.OnViewAwake();
        SetViewControl(new CompleteGyroViewControl(this));
        nameInputField = transform.Find("ChangeNameBar/InputField").GetComponent<InputField>();
        this.EditNameBtn = transform.Find("ChangeNameBar/EditBtn").GetComponent<Button>();
        // The edit button only plays a click sound and focuses the input field; the typed text
        // reaches gyroInfo only when SaveGyroName runs.
        this.EditNameBtn.onClick.AddListener(() =>
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            nameInputField.ActivateInputField();
        });
        completeText = transform.Find("AttributeView/CompleteMsg/CompleteText").GetComponent<Text>();
        completeSlider = transform.Find("AttributeView/CompleteMsg/Slider").GetComponent<Slider>();
        preViewGyro = transform.Find("LookCompleteGyroView").GetComponent<RawImage>();
        confirmButton = transform.Find("ConfirmButton").GetComponent<Button>();

        radarController = transform.Find("AttributeView/RadarControl").GetComponent<RadarController>();
        // OnInit runs once here, before SetBaseInfoText calls UpdateRadar on every enable.
        radarController.OnInit(100);

        DurabilitySlider = transform.Find("AttributeView/DurabilitySlider/Slider").GetComponent<Slider>();
        DurabilityText = transform.Find("AttributeView/DurabilitySlider/value").GetComponent<Text>();
    }

    UserGyroInfo gyroInfo;
    Camera completeCamera;
    override public void OnViewEnable()
    {
        base.OnViewEnable();
        MMOSingleton<CameraManager>.Instance.ActiveCameraByName("GenerateMainCamera", false);
        MMOSingleton<CameraManager>.Instance.ActiveCameraByName("CompleteCamera", true);

        // StarList is never filled, so this loop runs over an empty list.
        foreach (var item in StarList)
        {
            item.SetActive(false);
        }

        // The cast and the key lookup throw if the message is missing or holds another type, so
        // GENERATE_GYRO_INFO must be posted before this view is enabled.
        Dictionary<string, object> param = (Dictionary<string, object>)TempMessage.Get("GENERATE_GYRO_INFO");
        gyroInfo = (UserGyroInfo)param["generateGyroInfo"];

        SetBaseInfoText();
    }

    override public void OnViewStart()
    {
        base.OnViewStart();
    }

    override public void OnViewDisable()
    {
        base.OnViewDisable();
    }

    public void ButtonAddAction(string name, UnityAction action)
    {
        // Only "ConfirmButton" is wired; any other name is silently ignored.
        if (name == "ConfirmButton")
        {
            confirmButton.onClick.AddListener(action);
        }
    }

    void SetBaseInfoText()
    {
        nameInputField.text = gyroInfo.Name;
        // Durability is always set to 100 here, which matches the fixed "100" label and the bar
        // animated to 1 below.
        gyroInfo.Durability = 100;

        // Averages the three component scores, e.g. 0.9, 0.6 and 0.3 give 0.6. The bar is reset to
        // 0 and tweened to that value over 1.5 seconds. The label multiplies by 100 and truncates,
        // so 0.666 shows as 66%.
        float completeScore = (gyroInfo.ComInfo_1.Score + gyroInfo.ComInfo_2.Score + gyroInfo.ComInfo_3.Score) / 3f;
        gyroInfo.Complete = completeScore;
        completeSlider.value = 0;
        completeSlider.DOValue(completeScore, 1.5f);
        completeText.text = "完成度 " + (int)(completeScore * 100) + "%";

        DurabilityText.text = "100";
        DurabilitySlider.value = 0;
        DurabilitySlider.DOValue(1, 1.5f);

        radarController.UpdateRadar(gyroInfo.GetTruthAttribute);
    }

    public void SaveGyroName()
    {
        string inputFieldName = nameInputField.text;
        // The name is written back only when the text differs; an empty field is stored as an
        // empty name.
        if (inputFieldName != gyroInfo.Name)
        {
            gyroInfo.Name = inputFieldName;
        }
    }



}
