/*
 * Loads the info dialog view on first use and caches it, then shows it through UIManager and hands
 * the text to its DialogInfoView component.
 */
using AllEnum;
using UnityEngine;

public class DialogControl : Singleton<DialogControl>
{
    private GameObject InfoDialogGo;//首页对话框




    public void ShowInfoDialog(string content)
    {
        if (InfoDialogGo == null)
        {
            InfoDialogGo = MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/Common", "DialogInfoView");
        }

        MMOSingleton<UIManager>.Instance.ShowView(InfoDialogGo);

        InfoDialogGo.GetComponent<DialogInfoView>().Show(content);
    }

}
