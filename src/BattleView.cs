/*
 * Battle screen view that hides its skip button on each enable and shows it after 2.5 seconds;
 * ExitBattle plays a click and leaves battle state.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleView : ViewClass
{

    public Button skipBtn;
    private void OnEnable()
    {

       
        skipBtn.gameObject.SetActive(false);
        WaitTimeManager.WaitTime(2.5f,()=> {

            skipBtn.gameObject.SetActive(true);

        });
    }

    public void ExitBattle()
    {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
        MMOSingleton<BattleControl>.Instance.SwitchState(null);
    }

}
