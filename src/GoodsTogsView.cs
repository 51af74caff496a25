/*
 * Tab bar for the collection scene, where each of four toggles opens one collection view from
 * Prefabs/UI/CollectScene. Opening a tab makes all tabs clickable, asks UIManager to close other
 * views, locks the chosen tab and shows its view. Each enable resets the bar to the gyro tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoodsTogsView : ViewClass
{
    private Toggle gyroGoodsTog;
    private Toggle skinGoodsTog;
    private Toggle designGoodsTog;
    private Toggle propGoodsTog;
    private void Awake()
    {
        gyroGoodsTog = transform.Find("GoodsBarPanel/GyroTog").GetComponent<Toggle>();
        skinGoodsTog = transform.Find("GoodsBarPanel/SkinTog").GetComponent<Toggle>();
        designGoodsTog = transform.Find("GoodsBarPanel/DesignTog").GetComponent<Toggle>();
        propGoodsTog = transform.Find("GoodsBarPanel/PropTog").GetComponent<Toggle>();

        gyroGoodsTog.onValueChanged.AddListener(GyroGoodsTog);
        skinGoodsTog.onValueChanged.AddListener(SkinGoodsTog);
        designGoodsTog.onValueChanged.AddListener(DesignGoodsTog);
        propGoodsTog.onValueChanged.AddListener(PropGoodsTog);
    }
    /// <summary>
    /// The other three tabs are turned off before the gyro tab is turned on. If the gyro value
    /// changes, its handler then opens the gyro view with no other tab left on.
    /// </summary>
    private void OnEnable()
    {
        skinGoodsTog.isOn = false;
        designGoodsTog.isOn = false;
        propGoodsTog.isOn = false;
        gyroGoodsTog.isOn = true;
    }

    /// <summary>
    /// Each tab handler acts only when its tab turns on, so the previous tab's off change does
    /// nothing.
    /// </summary>
    private void PropGoodsTog(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            CloseAllCollectView();
            propGoodsTog.GetComponent<Toggle>().interactable = false;
            MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/CollectScene", "GlueCollectView"));
        }
    }

    private void DesignGoodsTog(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            CloseAllCollectView();
            designGoodsTog.GetComponent<Toggle>().interactable = false;
            MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/CollectScene", "DesignCollectView"));
        }
    }

    private void SkinGoodsTog(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            CloseAllCollectView();
            skinGoodsTog.GetComponent<Toggle>().interactable = false;
            MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/CollectScene", "SkinCollectView"));
        }
    }

    private void GyroGoodsTog(bool arg0)
    {
        if (arg0)
        {
            MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/UI/select_03");
            CloseAllCollectView();
            gyroGoodsTog.GetComponent<Toggle>().interactable = false;
            MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/CollectScene", "GyroCollectView"));
        }
    }
    /// <summary>
    /// Makes every tab clickable again before the caller locks the new one, then closes other views
    /// through UIManager, passing this object.
    /// </summary>
    private void CloseAllCollectView()
    {
        gyroGoodsTog.GetComponent<Toggle>().interactable = true;
        skinGoodsTog.GetComponent<Toggle>().interactable = true;
        designGoodsTog.GetComponent<Toggle>().interactable = true;
        propGoodsTog.GetComponent<Toggle>().interactable = true;
        MMOSingleton<UIManager>.Instance.CloseOtherView(gameObject);
    }
}
