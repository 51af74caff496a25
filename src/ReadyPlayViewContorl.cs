 /*
  * Controls the battle-scene ready menu: on awake it binds the four menu buttons, on start it
  * reads the user info that the mode checks need, and each frame it watches for a new touch on a
  * gyro stand. Picking a stand records it in GyroStandManager and opens the gyro selection view,
  * as the change button does. The two battle buttons check the gyro count and the chosen gyros,
  * then recycle the displayed gyros, close the menu and switch the battle state with the matching
  * battle type.
  */
 using UnityEngine;
 using UnityEngine.SceneManagement;
 using UnityEngine.UI;

 public class ReadyPlayViewContorl : ViewBaseControl<IReadyPlayView>
 {
     private Camera mCamera;
     /// <summary>
     /// Set in OnViewControlStart; the battle-mode checks read it, so it stays null until then.
     /// </summary>
     private UserInfo mUserInfo;

     public ReadyPlayViewContorl(IReadyPlayView iview) : base(iview)
     {
     }

     public override void OnViewControlAwake()
     {
         base.OnViewControlAwake();
         GetInterface().ButtonAddAction("ScrimmageBtn", ScrimmageBtnOnClick);
         GetInterface().ButtonAddAction("ChangeGyroBtn", ChangeGyroBtnOnClick);
         GetInterface().ButtonAddAction("HighLadderBtn", HighLadderBtnOnClick);
         GetInterface().ButtonAddAction("ReturnBtn", ReturnBtnOnClick);
     }

     public override void OnViewControlStart()
     {
         base.OnViewControlStart();
         mUserInfo = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo();
     }

     public override void OnViewControlEnable()
     {
         base.OnViewControlEnable();
     }

     public override void OnViewControlUpdate()
     {
         base.OnViewControlUpdate();

         // Only the first touch that starts this frame counts, and only when it is not over a UI
         // element, so tapping a button does not also select a stand.
         if (Input.touchCount > 0)
         {
             if (Input.GetTouch(0).phase == TouchPhase.Began)
             {
                 if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                 {
                     SelectStand();
                 }
             }
         }
     }

     /// <summary>
     /// 是否选择站位
     /// </summary>
     private void SelectStand()
     {
         // The camera is looked up by name on every call; the ray goes from it through
         // Input.mousePosition with no distance limit.
         mCamera = MMOSingleton<CameraManager>.Instance.GetCameraByName("BattleCamera");
         RaycastHit hit;
         if (Physics.Raycast(mCamera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
         {
             if (hit.transform.tag == "GyroStand")
             {
                 MMOSingleton<GyroStandManager>.Instance.SwitchStandMat(hit.transform.name);
                 // The stand name stored here is read by SelectGyroControl.UpdateGyroList to
                 // decide which stand the chosen gyro is shown on.
                 MMOSingleton<GyroStandManager>.Instance.CurSelectStand = hit.transform.name;
                 ChangeGyroBtnOnClick();
             }
         }
     }

     private void ReturnBtnOnClick()
     {
         MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
         MMOSingleton<GyroStandManager>.Instance.RecycleAllGyro();
         EventCenter.Broadcast(EventCode.RESET_BOTTOM_BAR_VIEW);
         MMOSingleton<KSceneManager>.Instance.LoadScene("01.MainScene");
     }

     private void HighLadderBtnOnClick()
     {
         MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");

         // Ladder mode is 1 vs 1: it needs at least one made gyro and a main gyro chosen, with -1
         // marking no choice.
         if (MMOSingleton<GenerateManager>.Instance.GetUserGyroAmount() <= 0)
         {
             string content = "你还没制作陀螺,快去去制作一个吧!";
             Singleton<DialogControl>.Instance.ShowInfoDialog(content);
             return;
         }

         if (mUserInfo.LastSelectGyro_1 == -1)
         {
             string content = "天梯模式(1 vs 1),请选择主将出战陀螺!";
             Singleton<DialogControl>.Instance.ShowInfoDialog(content);
             return;
         }

         MMOSingleton<GyroStandManager>.Instance.RecycleAllGyro();
         GetInterface().CloseView();
         MMOSingleton<BattleControl>.Instance.SwitchState(new PreviewPlayerAndEnemyState(AllEnum.BattleType.SingleBattle));
     }

     private void ChangeGyroBtnOnClick()
     {
         MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
         MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "SelectGyroView"));
         GetInterface().CloseView();
     }

     private void ScrimmageBtnOnClick()
     {
         MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");

         // Brawl mode is 3 vs 3: a count of 2 or less is rejected, so three gyros are needed, and
         // all three selection slots must be set rather than -1.
         if (MMOSingleton<GenerateManager>.Instance.GetUserGyroAmount() <= 2)
         {
             string content = "大乱斗模式(3 vs 3)需要3个陀螺,你制作的陀螺不够3个哦 !";
             Singleton<DialogControl>.Instance.ShowInfoDialog(content);
             return;
         }

         if (mUserInfo.LastSelectGyro_1 == -1 || mUserInfo.LastSelectGyro_2 == -1 || mUserInfo.LastSelectGyro_3 == -1)
         {
             string content = "请选择 主将/副将 出战陀螺!";
             Singleton<DialogControl>.Instance.ShowInfoDialog(content);
             return;
         }

         MMOSingleton<GyroStandManager>.Instance.RecycleAllGyro();
         GetInterface().CloseView();
         MMOSingleton<BattleControl>.Instance.SwitchState(new PreviewPlayerAndEnemyState(AllEnum.BattleType.MultiplayerBattle));
     }
 }
