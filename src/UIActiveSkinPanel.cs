/*
 * Popup that asks to activate a skin. Awake finds its child widgets by name through PropsProxy and
 * wires both buttons. SetActiveSkinInfo fills the title, image, cost icon and cost text, and
 * remembers the skin id. OK closes the popup and requests the purchase of that id; Cancel only
 * closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIActiveSkinPanel : BaseUI {
    //label
    protected Text skinName;
    protected GUIGoodsItem goodsIcon;

    private Text needFragText;

    //buttons
    protected Button okButton;
    protected Button cancelButton;

    //look skin
    protected GUIIcon skinIcon;

    protected int currentSkinID;

    void Awake() {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy proxy = gameObject.GetComponent<PropsProxy>();
        skinName = proxy.Get<Text>("Title");
        skinIcon = proxy.Get<Image>("SkinImage").gameObject.AddComponent<GUIIcon>();
        goodsIcon = proxy.GetGameObject("SpecialFragIcon").AddComponent<GUIGoodsItem>();
        needFragText = proxy.Get<Text>("EggText");
        okButton = proxy.Get<Button>("OKButton");
        okButton.onClick.AddListener(OnOkHandler);
        cancelButton = proxy.Get<Button>("CancelButton");
        cancelButton.onClick.AddListener(OnCancelHandler);
    }

    public void SetActiveSkinInfo(int skinid, string showimg, string skinname, string needGoodsIcon, string needGoodsNum) {
        currentSkinID = skinid;
        skinIcon.Load(AssetBundleURL.GetSkinIcon(showimg));
        this.skinName.text = "激活" + skinname;
        goodsIcon.SetIcon(needGoodsIcon);
        needFragText.text = needGoodsNum;
    }

    void OnOkHandler() {
        CloseUI(false);
        // The id is narrowed to ushort, so ids above 65535 wrap.
        BaseController<ShopController>.Instance.RequestBuySkin((ushort)currentSkinID);
    }

    void OnCancelHandler() {
        CloseUI(false);
    }
}
