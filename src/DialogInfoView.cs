/*
 * Carries the settings for a message dialog and shows a timed message that fades out and closes
 * itself. Show resets the timer and sets full opacity. Update keeps the text fully visible for a
 * third of showTime, then lowers the alpha by smoothing per second. Once showTime has passed, it
 * closes the view through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogInfo
{
    public string warnInfo;
    public string sureBtnInfo = "确定";
    public string cancleBtnInfo = "取消";
    public OnCancel onCancel;
    public OnSure onSure;
    public OpenMessageType openType;
}

public class DialogInfoView : ViewClass
{
    private float showTimer = 0;
    private float showTime = 3;
    private bool isShow = true;
    private float smoothing = 1.0f;

    private Text showMessage;
    private CanvasGroup canvasGroup;

    void Awake()
    {
        showMessage = transform.Find("Text").GetComponent<Text>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Update()
    {
        if (isShow)
        {
            showTimer += Time.deltaTime;

            // With the default showTime of 3, fading starts after 1 second and alpha drops about 1
            // per second, reaching 0 near 2 seconds; the close follows at 3 seconds.
            if (showTimer > showTime / 3)
            {
                canvasGroup.alpha -= smoothing * Time.deltaTime;

                if (showTimer > showTime)
                {
                    isShow = false;
                    MMOSingleton<UIManager>.Instance.CloseView(this.gameObject);
                }
            }
        }
    }

    public void Show(string content)
    {
        showTimer = 0;
        canvasGroup.alpha = 1;
        isShow = true;
        showMessage.text = content;
    }

    /// <summary>
    /// The new showTime persists, so later calls to the one-argument Show keep using the last value
    /// set here.
    /// </summary>
    public void Show(string content,float showTime)
    {
        this.showTime = showTime;
        showTimer = 0;
        canvasGroup.alpha = 1;
        isShow = true;
        showMessage.text = content;
    }

}
