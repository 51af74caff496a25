/*
 * Shows the end-of-battle result: a GAME_OVER_EVENT turns on the victory or failure panel, and any
 * left click closes the view and opens the accounting view. ShowDialog with text instead fades a
 * message in, holds it, and fades it out before closing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VFTipView : ViewClass
{
    public bool isVictory;
    public CanvasGroup WinnerDailog;
    public Text InfoText;
    public GameObject victoryPanel;
    public GameObject failurePanel;

    // Use this for initialization
    void Awake()
    {
        EventCenter.AddListener<bool>(EventCode.GAME_OVER_EVENT, ShowDialog);
    }

    private void OnEnable()
    {
        // Both panels are hidden on each enable, so the result of an earlier battle does not show
        // before the new event arrives.
        victoryPanel.SetActive(false);
        failurePanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            MMOSingleton<UIManager>.Instance.CloseView(gameObject);
            MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "AccountingView"));
        }
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener<bool>(EventCode.GAME_OVER_EVENT, ShowDialog);
    }

    public void ShowDialog(string content)
    {
        InfoText.text = content;

        WinnerDailog.alpha = 0;

        // Fades in over 0.5 s, then after a 2 s delay fades out over 0.5 s, so the view closes
        // about 3 s after the call.
        WinnerDailog.DOFade(1, 0.5f).OnComplete(() =>
        {
            WinnerDailog.DOFade(0, 0.5f).SetDelay(2f).OnComplete(() =>
            {
                MMOSingleton<UIManager>.Instance.CloseView(gameObject);
            });
        });
    }

    public void ShowDialog(bool value)
    {
        isVictory = value;

        if (isVictory)
        {
            victoryPanel.SetActive(true);
        }
        else
        {
            failurePanel.SetActive(true);
        }
    }
}
