/*
 * Controller for the completion screen. On start it hooks the confirm button. On every enable it
 * removes the three skins stored under skin1, skin2 and skin3 in the GENERATE_GYRO_INFO message
 * from the user's skin data. Confirm saves the edited name through the view, resets the bottom bar
 * and loads the main scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
public class CompleteGyroViewControl : ViewBaseControl<ICompleteGyroView>
{
    public CompleteGyroViewControl(ICompleteGyroView iview) : base(iview)
    {

    }

    public override void OnViewControlStart()
    {
        base.OnViewControlStart();
        GetInterface().ButtonAddAction("ConfirmButton", ConfirmButtonOnClick);
    }

    public override void OnViewControlEnable()
    {
        base.OnViewControlEnable();
        Dictionary<string, object> param = (Dictionary<string, object>)TempMessage.Get("GENERATE_GYRO_INFO");
        UserGyroSkinInfo skinInfo1 = (UserGyroSkinInfo)param["skin1"];
        UserGyroSkinInfo skinInfo2 = (UserGyroSkinInfo)param["skin2"];
        UserGyroSkinInfo skinInfo3 = (UserGyroSkinInfo)param["skin3"];
        // This runs on every enable, so enabling the view again with the same message calls
        // RemoveToList again for the same three skins.
        Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().RemoveToList(skinInfo1);
        Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().RemoveToList(skinInfo2);
        Singleton<UserDataRoot>.Instance.GetUserGyroSkinData().RemoveToList(skinInfo3);
    }


    private void ConfirmButtonOnClick()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");

        // The name is saved first, so the gyroInfo held in the message carries the final name
        // before the scene changes.
        GetInterface().SaveGyroName();
        Dictionary<string, object> param = (Dictionary<string, object>)TempMessage.Get("GENERATE_GYRO_INFO");
        UserGyroInfo generateGyroInfo = (UserGyroInfo)param["generateGyroInfo"];
        EventCenter.Broadcast(EventCode.RESET_BOTTOM_BAR_VIEW);
        MMOSingleton<KSceneManager>.Instance.LoadScene("01.MainScene");
    }

}
