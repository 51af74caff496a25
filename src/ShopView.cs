/*
 * A Unity view for the shop. In awake it creates a ShopControl as its controller, finds its
 * buttons, and hides the item template. It carries out the IShopView calls that controller makes.
 * Grids are clones of the template placed under the scroll content. Each Set*GridInfo method fills
 * a grid's icon, name, rarity color and gold price, and replaces its buy and info listeners with
 * the controller's callbacks. The three Show*ItemInfo methods fill one shared dialog panel with a
 * raw texture, a sprite or a 3D skin model, destroying any earlier model first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core.Enums;
using DG.Tweening.Core.Utils;
using UnityEngine.Events;
using LitJson;

public class ShopView : ViewBase<IShopView>, IShopView
{
    Button ReturnBtn;
    Button RefreshBtn;
    GameObject ItemGo;
    Transform ItemGoParent;
    public GameObject DialogPanel;

    public RawImage PropRawImage;
    public Image PropImage;
    public Text PropNameText;
    public Text IntroduceText;

    public Text CurrentTimeText;

    public override void OnViewAwake()
    {
        base.OnViewAwake();

        SetViewControl(new ShopControl(this));


        ReturnBtn = transform.Find("ReturnBtn").GetComponent<Button>();
        RefreshBtn = transform.Find("ScrollGroup/Timer/Button").GetComponent<Button>();
        ItemGoParent = transform.Find("ScrollGroup/Mask/Content");
        ItemGo = ItemGoParent.Find("Item").gameObject;
        // The template stays hidden; CreateGrid activates each clone instead.
        ItemGo.SetActive(false);
    }

    public override void OnViewEnable()
    {
        base.OnViewEnable();
        // The item dialog starts hidden each time the view is shown.
        DialogPanel.SetActive(false);
        StopAllCoroutines();
    }
    public override void OnViewDisable()
    {
        base.OnViewDisable();
    }
    public override void OnViewDestroy()
    {
        base.OnViewDestroy();
    }
    public void ButtonAddAction(string name, UnityAction action)
    {
        // A name other than the two cases is ignored, and no listener is added.
        switch (name)
        {
            case "ReturnBtn":
                ReturnBtn.onClick.AddListener(action);
                break;
            case "RefreshBtn":
                RefreshBtn.onClick.AddListener(action);
                break;
        }
    }

    public void SetDesignGridInfo(GameObject gridGo, GyroDesignBaseInfo info, UnityAction buyAction, UnityAction showInfoAction)
    {
        RawImage icon = gridGo.transform.Find("IconBtn/icon").GetComponent<RawImage>();
        // Designs show the raw texture and hide the sprite image. Glue does the opposite, and
        // skins hide both in favor of a model.
        icon.enabled = true;
        Text nameText = gridGo.transform.Find("name").GetComponent<Text>();
        Button buyBtn = gridGo.transform.Find("buyBtn").GetComponent<Button>();
        Image currencyIcon = gridGo.transform.Find("buyBtn/coin").GetComponent<Image>();
        Text priceText = gridGo.transform.Find("buyBtn/Text").GetComponent<Text>();
        Button infoBtn = gridGo.transform.Find("IconBtn").GetComponent<Button>();

        gridGo.transform.Find("IconBtn/image").GetComponent<Image>().enabled = false;
        
        //设置物品图片及品级
        icon.texture = CommonTool.GetDesginIcon(info.ID);
        nameText.text = info.Name;
        nameText.color = CommonTool.GetColorByRarity(info.RarityType);

        //设置购买货币类型
        currencyIcon.sprite = Singleton<ResManager>.Instance.GetRes<Sprite>("Sprite/Common", "Gold");

        //设置购买价格
        priceText.text = "X" + info.GoldPrice.ToString();

        //购买按钮添加监听
        buyBtn.onClick.RemoveAllListeners();
        // Earlier listeners were removed just above, so a grid that is set up again runs only the
        // newest callbacks.
        buyBtn.onClick.AddListener(buyAction);

        //点击展示按钮添加监听
        infoBtn.onClick.RemoveAllListeners();
        infoBtn.onClick.AddListener(showInfoAction);
    }

    public void ShowDesignItemInfo(Texture icon,string propName, string Introduce, AllEnum.RarityType type)
    {
        // A single child under the raw image is a model left by ShowSkinItemInfo. It is destroyed
        // so models do not pile up.
        if(PropRawImage.transform.childCount == 1)
        {
            Destroy(PropRawImage.transform.GetChild(0).gameObject);
        }

        DialogPanel.SetActive(true);
        PropImage.enabled = false;
        PropRawImage.enabled = true;

        PropRawImage.texture = icon;
        PropNameText.text = propName;
        PropNameText.color = CommonTool.GetColorByRarity(type);
        IntroduceText.text = Introduce;

        // The close listener of the last open is replaced by this one; it only hides the panel.
        DialogPanel.transform.GetComponent<Button>().onClick.RemoveAllListeners();
        DialogPanel.transform.GetComponent<Button>().onClick.AddListener(delegate () 
        {
            DialogPanel.SetActive(false);
        });
    }

    public void SetSkinGridInfo(GameObject gridGo, GyroSkinBaseInfo info, UnityAction buyAction, UnityAction showInfoAction)
    {    
        //初始化UI
        RawImage icon = gridGo.transform.Find("IconBtn/icon").GetComponent<RawImage>();
        // The raw image is hidden, but its transform still serves as the parent of the skin model.
        icon.enabled = false;
        Text nameText = gridGo.transform.Find("name").GetComponent<Text>();
        Button buyBtn = gridGo.transform.Find("buyBtn").GetComponent<Button>();
        Image currencyIcon = gridGo.transform.Find("buyBtn/coin").GetComponent<Image>();
        Text priceText = gridGo.transform.Find("buyBtn/Text").GetComponent<Text>();
        Button infoBtn = gridGo.transform.Find("IconBtn").GetComponent<Button>();

        gridGo.transform.Find("IconBtn/image").GetComponent<Image>().enabled = false;

        //设置物品显示的皮肤和颜色
        Transform t = icon.transform;
        GameObject gradeModel = CommonTool.GetSkinGradeModel(info.RarityType);
        KUnityTools.ChangeGameObjectLayer(gradeModel,5);
        gradeModel.transform.SetParent(t);
        gradeModel.transform.localPosition = new Vector3(0, 0, -10);
        // This multiplies the icon transform's own scale, not the model's, on each call. Each grid
        // is a fresh clone, so it happens once per grid.
        t.localScale *= 4f;
        gradeModel.GetComponent<Renderer>().material = CommonTool.GetSkinMat(info.ResName);

        //设置物品名称及品级颜色

        nameText.text = info.Name;
        nameText.color = CommonTool.GetColorByRarity(info.RarityType);

        //设置物品购买货币类型图片
        currencyIcon.sprite = Singleton<ResManager>.Instance.GetRes<Sprite>("Sprite/Common", "Gold");

        //设置购买价格
        priceText.text = "X" + info.GoldPrice.ToString();

        //购买按钮添加监听
        buyBtn.onClick.RemoveAllListeners();
        buyBtn.onClick.AddListener(buyAction);

        //点击展示按钮添加监听
        infoBtn.onClick.RemoveAllListeners();
        infoBtn.onClick.AddListener(showInfoAction);
    }

    public void ShowSkinItemInfo(GameObject gridGo, GyroSkinBaseInfo info)
    {
        if(PropRawImage.transform.childCount == 1)
        {
            Destroy(PropRawImage.transform.GetChild(0).gameObject);
        }

        DialogPanel.SetActive(true);
        PropNameText.text = info.Name;
        PropNameText.color = CommonTool.GetColorByRarity(info.RarityType);
        IntroduceText.text = info.Introduce ;

        DialogPanel.transform.GetComponent<Button>().onClick.RemoveAllListeners();
        DialogPanel.transform.GetComponent<Button>().onClick.AddListener(delegate () {
            DialogPanel.SetActive(false);
        });

        Transform t = PropRawImage.transform;
        // Both images are turned off, so only the model under the raw image's transform shows.
        t.GetComponent<RawImage>().enabled = false;
        PropImage.enabled = false;
        GameObject gradeModel = CommonTool.GetSkinGradeModel(info.RarityType);
        KUnityTools.ChangeGameObjectLayer(gradeModel,5);
        gradeModel.transform.SetParent(t);
        gradeModel.transform.localPosition = new Vector3(0f, 0f, -10f);
        // Here the model's own scale is multiplied, unlike the grid version, which scales the icon
        // transform.
        gradeModel.transform.localScale *= 4f;
        gradeModel.GetComponent<Renderer>().material = CommonTool.GetSkinMat(info.ResName);
    }

    public void SetGlueGridInfo(GameObject gridGo, GlueBaseInfo info, UnityAction buyAction, UnityAction showInfoAction)
    {
        RawImage icon = gridGo.transform.Find("IconBtn/icon").GetComponent<RawImage>();
        icon.enabled = false;
        Text nameText = gridGo.transform.Find("name").GetComponent<Text>();
        Button buyBtn = gridGo.transform.Find("buyBtn").GetComponent<Button>();
        Image currencyIcon = gridGo.transform.Find("buyBtn/coin").GetComponent<Image>();
        Text priceText = gridGo.transform.Find("buyBtn/Text").GetComponent<Text>();
        Button infoBtn = gridGo.transform.Find("IconBtn").GetComponent<Button>();

        Image iconImage = gridGo.transform.Find("IconBtn/image").GetComponent<Image>();
        iconImage.enabled = true;

        //设置物品图片及品级
        iconImage.sprite = CommonTool.GetGlueIcon(info.ID);
        nameText.text = info.Name;
        nameText.color = CommonTool.GetColorByRarity(info.RarityType);

        //设置购买货币类型
        currencyIcon.sprite = Singleton<ResManager>.Instance.GetRes<Sprite>("Sprite/Common", "Gold");

        //设置购买价格
        priceText.text = "X" + info.GoldPrice.ToString();

        //购买按钮添加监听
        buyBtn.onClick.RemoveAllListeners();
        buyBtn.onClick.AddListener(buyAction);

        //点击展示按钮添加监听
        infoBtn.onClick.RemoveAllListeners();
        infoBtn.onClick.AddListener(showInfoAction);
    }

    public void ShowGlueItemInfo(GameObject gridGo, GlueBaseInfo info)
    {
        if(PropRawImage.transform.childCount == 1)
        {
            Destroy(PropRawImage.transform.GetChild(0).gameObject);
        }

        DialogPanel.SetActive(true);
        // Glue uses the sprite image, so the raw image is hidden, along with any texture left from
        // a design.
        PropRawImage.enabled = false;
        PropImage.enabled = true;

        PropImage.sprite = CommonTool.GetGlueIcon(info.ID);
        PropNameText.text = info.Name;
        PropNameText.color = CommonTool.GetColorByRarity(info.RarityType);
        IntroduceText.text = info.Introduce;

        DialogPanel.transform.GetComponent<Button>().onClick.RemoveAllListeners();
        DialogPanel.transform.GetComponent<Button>().onClick.AddListener(delegate () {
            DialogPanel.SetActive(false);
        });
    }

    //创建一个Grid
    public GameObject CreateGrid()
    {
        GameObject grid = Instantiate(ItemGo);
        // SetParent keeps world position by default, so the local scale is reset to one afterward
        // to undo any scale change from reparenting.
        grid.transform.SetParent(ItemGoParent.transform);
        grid.transform.localScale = Vector3.one;

        grid.SetActive(true);

        return grid;
    }

    public void ShowTime(string time)
    {
        // The controller calls this about once a second from CountDown, passing the remaining time
        // as text.
        CurrentTimeText.text = "刷新倒计时: " + time;
    }

}
