/*
 * Shows up to five share-channel buttons and sends a link share through the SDK for the one
 * clicked. Show stores the url, scene, action and fight mode and sets each button's visibility
 * from its flag; each click handler passes a fixed channel string to ShareLink, which sends those
 * stored values with the account uid, role id and name, server id, and the SDK's share title,
 * description and icon URL. Awake must run before Show, since Show uses the buttons Awake looks
 * up.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShareChannelPanel : BaseUI
{
    private Button PYQBtn;
    private Button WXBtn;
    private Button QQBtn;
    private Button QQZoneBtn;
    private Button WeiboBtn;

    private string mUrl;
    public string shareScene;
    public string action;
    public string fightmode;

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        // The five buttons are looked up by name through the PropsProxy on the same object.
        PropsProxy proxy = this.GetComponent<PropsProxy>();
        PYQBtn = proxy.Get<Button>("PYQBtn");
        WXBtn = proxy.Get<Button>("WXBtn");
        QQBtn = proxy.Get<Button>("QQBtn");
        QQZoneBtn = proxy.Get<Button>("QQZoneBtn");
        WeiboBtn = proxy.Get<Button>("WeiboBtn");
        PYQBtn.AddListener(OnPYQBtnClick);
        WXBtn.AddListener(OnWXBtnClick);
        QQBtn.AddListener(OnQQBtnClick);
        QQZoneBtn.AddListener(OnQQZoneBtnClick);
        WeiboBtn.AddListener(OnWeiboBtnClick);
    }

    private void OnPYQBtnClick()
    {
        ShareLink("wechat_moments");
    }

    private void OnWXBtnClick()
    {
        ShareLink("wechat_friends");
    }

    private void OnQQBtnClick()
    {
        ShareLink("qq_friends");
    }

    private void OnQQZoneBtnClick()
    {
        ShareLink("qq_zone");
    }

    private void OnWeiboBtnClick()
    {
        ShareLink("sina_weibo");
    }


    private void ShareLink(string shareTo)
    {
        // Nothing is sent while mUrl is null or empty, so a click before Show, or with an empty
        // url, does nothing.
        if (!string.IsNullOrEmpty(mUrl))//后台可配置为空，如果后台未配置分享出去的链接为空传入SDK，可能会导致问题
            FNSdk.current.ShareLinkUseFN(SingletonMonoBehaviour<SDKCallBackManager>.Instance.httpLoginData.uid,
                        Singleton<Global>.Instance.role.id.ToString(),
                        Singleton<Global>.Instance.role.name,
                        Singleton<ServerListMgr>.Instance.currentSelectedServer.id.ToString(),
                        shareScene,
                        action,
                        fightmode,
                        mUrl,
                        FNSdk.current.GetShareTitle(),
                        FNSdk.current.GetShareDesc(),
                        FNSdk.current.GetShareIconUrl(),
                        shareTo);
    }

    public void Show(string url, bool wechat_moments = true, bool wechat_friends = true, bool qq_zone = true, bool qq_friends = true, bool sina_weibo = true, string shareScene = "game_home", string action = "", string fightmode = "")
    {
        this.shareScene = shareScene;
        this.action = action;
        this.fightmode = fightmode;
        mUrl = url;
        // The flag-to-button pairing does not follow parameter order: qq_friends drives QQBtn and
        // qq_zone drives QQZoneBtn, though qq_zone comes first in the signature.
        GameUtility.SetActiveSelf(PYQBtn.gameObject, wechat_moments);
        GameUtility.SetActiveSelf(WXBtn.gameObject, wechat_friends);
        GameUtility.SetActiveSelf(QQBtn.gameObject, qq_friends);
        GameUtility.SetActiveSelf(QQZoneBtn.gameObject, qq_zone);
        GameUtility.SetActiveSelf(WeiboBtn.gameObject, sina_weibo);
    }
}
