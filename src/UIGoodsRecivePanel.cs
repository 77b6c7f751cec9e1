/*
 * Pop-up showing a received item's title, name, icon and button label, set through
 * SetReciveGoodsInfo, that runs the stored callback when OK is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using System;

public class UIGoodsRecivePanel : BaseUI {
    protected Text mainTitle;
    protected Text goodsName;
    protected Button okButton;
    protected GUIIcon goodsIcon;
    protected Text okButtonText;
    protected Action mCallBack;

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy pp = gameObject.GetComponent<PropsProxy>();
        mainTitle = pp.Get<Text>("mainTitle");
        goodsName = pp.Get<Text>("goodsName");
        goodsIcon = pp.GetGameObject("icon").AddComponent<GUIIcon>();
        okButton = pp.Get<Button>("OKButton");
        okButtonText = okButton.gameObject.GetComponentInChildren<Text>();
        okButton.onClick.AddListener(OnOkHandler);        
    }

    public void SetReciveGoodsInfo(string _mainTitle, string _goodsName, string label, string iconUrl, Action callBack) {
        mainTitle.text = _mainTitle;
        goodsName.text = _goodsName;
        okButtonText.text = label;
        goodsIcon.Load(iconUrl);
        // Replaces any earlier callback; null is allowed.
        mCallBack = callBack;
    }
     
    /// <summary>
    /// Closes before invoking the callback; with a null callback it only closes.
    /// </summary>
    void OnOkHandler()
    {
        CloseUI();
        if (mCallBack != null)
            mCallBack();
    }

}
