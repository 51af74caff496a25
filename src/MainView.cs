/*
 * Drives the main screen: on each enable it shows a reminder effect while today's sign-in reward
 * is not yet taken, and its button opens the sign-in view in place of this one. MainViewControl,
 * attached in OnViewAwake, hands handlers that load the battle and generation scenes to
 * ButtonAddAction by name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainView : ViewBase<IMainView>,IMainView
{

    public Button ShowSignInBtn;
    public GameObject effectPrefab;
    public Button getRandomGyro;
    public override void OnViewAwake()
    {
        base.OnViewAwake();
       
        SetViewControl(new MainViewControl(this));
        
        // The random gyro button is hidden, though its click handler is still attached.
        this.getRandomGyro.gameObject.SetActive(false);
        getRandomGyro.onClick.AddListener(() => { MMOSingleton<ModifierTest>.Instance.CreateRandomUserGyroInfo(); });

    }

    public override void OnViewStart()
    {
        ShowSignInBtn.onClick.AddListener(ShowSignInView);
    }

    public override void OnViewEnable()
    {
        UserSignInInfo signInfo = Singleton<UserDataRoot>.Instance.GetUserSignInData().GetInfo();
        // An empty last date or one on another day resets getAward, so the effect shows on each
        // new day until the reward is taken.
        if (signInfo.LastSignInDate==""||(!TimeTool.IsSameDay(signInfo.LastSignInDate)))
        {
            signInfo.getAward = false;
        }
        if (!signInfo.getAward)
        {
            effectPrefab.SetActive(true);
        }
        else
        {
            effectPrefab.SetActive(false);
        }
         
    }
    public void ShowSignInView()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/MainScene","SignInView"));
        // The sign-in view is shown before this view is closed.
        MMOSingleton<UIManager>.Instance.CloseView(this.gameObject);
    }
    public void ButtonAddAction(string name, UnityAction action)
    {
        switch (name)
        {
            
            case "StartGameBtn":
                
                break;
            

            case "GenerateGyroBtn":

                break;
        }
    }
    
}

public class MainViewControl : ViewBaseControl<IMainView>
{
    public MainViewControl(IMainView iview) : base(iview)
    {
    }

    public override void OnViewControlStart()
    {
        base.OnViewControlStart();

        // These names must match the case labels in MainView.ButtonAddAction.
        GetInterface().ButtonAddAction("StartGameBtn", StartGameBtnOnClick);
        GetInterface().ButtonAddAction("GenerateGyroBtn", GenerateGyroBtnOnClick);
    }

    private void StartGameBtnOnClick()
    {
        Debug.Log("StartGameBtn OnClick");
        MMOSingleton<KSceneManager>.Instance.AsynLoadScene("03.BattleScene");
    }
    
    private  void GenerateGyroBtnOnClick()
    {
        
        Debug.Log("GenerateGyroBtnOnClick");
        MMOSingleton<KSceneManager>.Instance.AsynLoadScene("02.GenerateScene");
    }
}
