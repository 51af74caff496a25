/*
 * Battle-scene ready menu with four buttons: it looks the buttons up by path and attaches
 * ReadyPlayViewContorl, which registers the click handlers by button name through ButtonAddAction
 * and closes the view through CloseView.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadyPlayView : ViewBase<IReadyPlayView>, IReadyPlayView
{
    private Button ScrimmageBtn;
    private Button ChangeGyroBtn;
    private Button HighLadderBtn;
    private Button ReturnBtn;

    public override void OnViewAwake()
    {
        base.OnViewAwake();
        SetViewControl(new ReadyPlayViewContorl(this));
        // Buttons are found by hierarchy path, so renaming or moving one under ReadyPlayPanel
        // makes Find return null and the GetComponent call throw.
        ScrimmageBtn = transform.Find("ReadyPlayPanel/ScrimmageBtn").GetComponent<Button>();
        ChangeGyroBtn = transform.Find("ReadyPlayPanel/ChangeGyroBtn").GetComponent<Button>();
        HighLadderBtn = transform.Find("ReadyPlayPanel/HighLadderBtn").GetComponent<Button>();
        ReturnBtn = transform.Find("ReadyPlayPanel/ReturnBtn").GetComponent<Button>();
    }

    public void ButtonAddAction(string name, UnityEngine.Events.UnityAction action)
    {
        // Names must match exactly; an unknown name adds no listener and raises no error.
        switch (name)
        {
            case "ScrimmageBtn":
                ScrimmageBtn.onClick.AddListener(action);
                break;

            case "ChangeGyroBtn":
                ChangeGyroBtn.onClick.AddListener(action);
                break;

            case "HighLadderBtn":
                HighLadderBtn.onClick.AddListener(action);
                break;

            case "ReturnBtn":
                ReturnBtn.onClick.AddListener(action);
                break;
        }
    }

    public override void OnViewDestroy()
    {
        base.OnViewDestroy();
    }

    public void CloseView()
    {
        MMOSingleton<UIManager>.Instance.CloseView(gameObject);
    }
}
