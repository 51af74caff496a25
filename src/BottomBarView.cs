/*
 * Holds the bottom bar's five toggles, looked up by fixed hierarchy paths on awake. The
 * BottomBarControl created in OnViewAwake calls back into ButtonAddAction to attach handlers and
 * into ShowLightBg to mark the selected tab. The selected tab gets its light_bg shown and is made
 * non-interactable, while all the others are cleared. A RESET_BOTTOM_BAR_VIEW broadcast runs
 * HideAllTog, which turns every tab off, hides its highlight and makes it clickable again.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomBarView :ViewBase<IBottomBarView>, IBottomBarView
{
    private Toggle CollectTog;
    private Toggle illustratedTog;
    private Toggle BattleTog;
    private Toggle GenerateTog;
    private Toggle ShopTog;

    private GameObject CollectIconLightBg;
    private GameObject illustratedIconLightBg;
    private GameObject BattleIconLightBg;
    private GameObject GenerateIconLightBg;
    private GameObject ShopIconLightBg;

    public override void OnViewAwake()
    {
        base.OnViewAwake();

        SetViewControl(new BottomBarControl(this));

        // Each path must exist under this transform and carry a Toggle; otherwise Find returns
        // null and the chained call throws a NullReferenceException during awake.
        CollectTog = transform.Find("Groups/CollectTog").GetComponent<Toggle>();
        illustratedTog = transform.Find("Groups/illustratedTog").GetComponent<Toggle>();
        BattleTog = transform.Find("Groups/BattleTog").GetComponent<Toggle>();
        GenerateTog = transform.Find("Groups/GenerateTog").GetComponent<Toggle>();
        ShopTog = transform.Find("Groups/ShopTog").GetComponent<Toggle>();

        CollectIconLightBg = CollectTog.transform.Find("light_bg").gameObject;
        illustratedIconLightBg = illustratedTog.transform.Find("light_bg").gameObject;
        BattleIconLightBg = BattleTog.transform.Find("light_bg").gameObject;
        GenerateIconLightBg = GenerateTog.transform.Find("light_bg").gameObject;
        ShopIconLightBg = ShopTog.transform.Find("light_bg").gameObject;


        EventCenter.AddListener(EventCode.RESET_BOTTOM_BAR_VIEW, HideAllTog);
    }


    public override void OnViewDestroy()
    {
        base.OnViewDestroy();

        EventCenter.RemoveListener(EventCode.RESET_BOTTOM_BAR_VIEW, HideAllTog);

    }

    public void ShowLightBg(string value)
    {
        // Clearing every tab first keeps at most one highlighted, and an unknown name leaves all
        // tabs cleared and clickable.
        HideAllTog();

        switch (value)
        {
            case "CollectTog":
                ShowSingTog(CollectTog);
                break;
            case "illustratedTog":
                ShowSingTog(illustratedTog);
                break;
            case "BattleTog":
                ShowSingTog(BattleTog);
                break;
            case "GenerateTog":
                ShowSingTog(GenerateTog);
                break;
            case "ShopTog":
                ShowSingTog(ShopTog);
                break;
            default:
                break;
        }
    }


    private void ShowSingTog(Toggle tog)
    {
        tog.transform.Find("light_bg").gameObject.SetActive(true);
        // Disabling interaction stops the player from reselecting the current tab; HideTog
        // restores it.
        tog.interactable = false;
    }

    public void HideAllTog()
    {
        HideTog(BattleTog);
        HideTog(GenerateTog);
        HideTog(CollectTog);
        HideTog(ShopTog);
        HideTog( illustratedTog);
    }

    /// <summary>
    /// Setting isOn to false on a tab that was on raises onValueChanged(false), which the control's
    /// handlers ignore, so a reset never triggers a scene load.
    /// </summary>
    private void HideTog(Toggle tog)
    {
        tog.transform.Find("light_bg").gameObject.SetActive(false);
        tog.isOn = false;
        tog.interactable = true;
    }

    private void NotUseTog(Toggle tog)
    {
        tog.transform.Find("light_bg").gameObject.SetActive(false);
        tog.isOn = false;
        tog.interactable = false;
    }

    /// <summary>
    /// Only the five field names are recognised; any other name is ignored without error, and
    /// adding the same action twice registers it twice.
    /// </summary>
    public void ButtonAddAction(string name, UnityEngine.Events.UnityAction<bool> action)
    {
        switch (name)
        {
            case "CollectTog":
                CollectTog.onValueChanged.AddListener(action);
                break;
            case "illustratedTog":
                illustratedTog.onValueChanged.AddListener(action);
                break;
            case "BattleTog":
                BattleTog.onValueChanged.AddListener(action);
                break;
            case "GenerateTog":
                GenerateTog.onValueChanged.AddListener(action);
                break;
            case "ShopTog":
                ShopTog.onValueChanged.AddListener(action);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Called by the control's CloseView; the UI manager is given this view's game object to close.
    /// </summary>
    public void CloseView()
    {
        MMOSingleton<UIManager>.Instance.CloseView(this.gameObject);
    }
}
