/*
 * Shows paged beginner tip images: a SET_BEGINNER_MESSAGE event picks one of three texture arrays,
 * ShowMessage stores it as the current group and shows its first image, and the next and previous
 * buttons step an index through that group. The buttons are hidden on enable and then shown or
 * hidden after each step, so only a direction that has another image is offered.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeginnerView : ViewClass
{
    public Texture[] mainTip;

    public Texture[] battleTip;
    public Texture[] generateTip;

    public RawImage showImage;

    public Button nextBtn;

    public Button lastBtn;
    public Button CloseBtn;
    /// <summary>
    /// Shared by ShowMessage and the two paging handlers; the clamps below keep the index between 0
    /// and Length - 1.
    /// </summary>
    private Texture[] currentGroup;
    private int currentIndex;
    public AllEnum.BeginnerMessage testmsg;

    private void Awake()
    {
        nextBtn.onClick.AddListener(NextImageBtn);
        lastBtn.onClick.AddListener(LastImageBtn);

        CloseBtn.onClick.AddListener(CloseView);

        // The listener added here is removed in OnDestroy, so the handler does not stay registered
        // after the object is gone.
        EventCenter.AddListener<AllEnum.BeginnerMessage>(EventCode.SET_BEGINNER_MESSAGE, ShowMessage);
    }

    private void OnEnable()
    {
        nextBtn.gameObject.SetActive(false);
        lastBtn.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener<AllEnum.BeginnerMessage>(EventCode.SET_BEGINNER_MESSAGE, ShowMessage);
    }

    public void ShowMessage(AllEnum.BeginnerMessage msg)
    {
        Texture[] group = null;

        switch (msg)
        {
            case AllEnum.BeginnerMessage.MianSceneTip:
                group = mainTip;
                break;

            case AllEnum.BeginnerMessage.GenerateSceneTip:
                group = generateTip;
                break;

            case AllEnum.BeginnerMessage.BattleSceneTip:
                group = battleTip;
                break;
        }

        // ShowGroupTip does not store the group itself, so it is kept here for the next and
        // previous buttons to page through.
        currentGroup = group;
        currentIndex = 0;
        ShowGroupTip(group);
    }

    public void ShowGroupTip(Texture[] group)
    {
        ShowImage(group[0]);

        currentIndex = 0;
        // A single image offers no paging; with more, only next is shown, because the first image
        // has nothing before it.
        if (group.Length == 1)
        {
            nextBtn.gameObject.SetActive(false);
            lastBtn.gameObject.SetActive(false);
        }
        else
        {
            nextBtn.gameObject.SetActive(true);
            lastBtn.gameObject.SetActive(false);
        }
    }

    private void ShowImage(Texture target)
    {
        showImage.texture = target;
    }

    private void NextImageBtn()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        currentIndex++;

        // Clamp keeps the index inside the array. With three images, stepping from 1 to 2 reaches
        // Length - 1 and hides next; previous is always shown after a forward step.
        currentIndex = Mathf.Clamp(currentIndex, 0, currentGroup.Length - 1);
        if (currentGroup.Length - 1 == currentIndex)
        {
            nextBtn.gameObject.SetActive(false);
        }
        lastBtn.gameObject.SetActive(true);

        ShowImage(currentGroup[currentIndex]);
    }

    private void LastImageBtn()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        currentIndex--;

        currentIndex = Mathf.Clamp(currentIndex, 0, currentGroup.Length - 1);
        // With three images, stepping back from 1 to 0 hides previous; next is shown again because
        // a later image now exists.
        if (currentIndex == 0)
        {
            lastBtn.gameObject.SetActive(false);
        }

        nextBtn.gameObject.SetActive(true);
        ShowImage(currentGroup[currentIndex]);
    }

    private void CloseView()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        MMOSingleton<UIManager>.Instance.CloseView(gameObject);
    }
}
