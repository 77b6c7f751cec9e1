/*
 * Sends shop and skin requests to the server and hands their replies to the ShopDataMgr singleton.
 * InitListeners maps each reply message name to its handler and also hooks the login event. On
 * login the skin-list flag is cleared, the unlocked skin list is requested, and the time shop's
 * goods are fetched. Purchase and skin-switch replies report errors through Errors.ErrorTips. The
 * time shop panel is loaded on its first request and reused after that.
 */
using UnityEngine;
using Game;

public class ShopController : BaseController<ShopController>
{
    /// <summary>
    /// Makes RequestMySkinList send at most one request until OnLoginSucc clears the flag again.
    /// </summary>
    protected bool initMySkinList = false;

    private UITimeLimitShopPanel timeShopPanel;
    protected override void InitListeners()
    {
        base.InitListeners();
        AddSocketListener("m_skin_list_toc", OnResponseSkinList);
        AddSocketListener("m_skin_del_toc", OnResponseDelSkin);
        AddSocketListener("m_skin_set_toc", OnResponseSetSkin);
        AddSocketListener("m_skin_switch_toc", OnResponseSwitchSkin);
        AddSocketListener("m_skin_buy_toc", OnResponseBuySkin);
        AddSocketListener("m_shop_buy_toc", OnResponseBuyGoods);
        AddSocketListener("m_shop_goods_toc", OnResponseShopGoods);
        GameDispatcher.AddEventListener("LOGIN_SUCC", OnLoginSucc);
    }

    private void OnLoginSucc()
    {
        initMySkinList = false;
        RequestMySkinList();

        RequestShopGoods(ShopDataMgr.Instance.TimeShopID);
    }

    /// <summary>
    /// 请求已解锁皮肤列表
    /// </summary>
    public void RequestMySkinList()
    {
        if (!initMySkinList)
        {
            initMySkinList = true;
            SendSocketMessage(new m_skin_list_tos());
        }
    }

    /// <summary>
    /// 收到已解锁皮肤列表
    /// </summary>
    /// <param name="hdr"></param>
    private void OnResponseSkinList(m_hdr hdr)
    {
        m_skin_list_toc toc = hdr as m_skin_list_toc;
        ShopDataMgr.Instance.SetMySkinsList(toc.skins);
    }

    /// <summary>
    /// 请求删除皮肤
    /// </summary>
    /// <remarks>如果删除的皮肤ID正在被使用，则会提示无法删除</remarks>
    private void RequestDelSkin()
    {
        m_skin_del_tos tos = new m_skin_del_tos();
        SendSocketMessage(tos);
    }

    /// <summary>
    /// 收到删除皮肤信息
    /// </summary>
    /// <param name="hdr"></param>
    private void OnResponseDelSkin(m_hdr hdr)
    {
        m_skin_del_toc toc = hdr as m_skin_del_toc;
        ShopDataMgr.Instance.DeleteMySkin(toc.id);
    }

    /// <summary>
    /// 皮肤信息更新
    /// </summary>
    /// <param name="hdr"></param>
    private void OnResponseSetSkin(m_hdr hdr)
    {
        m_skin_set_toc toc = hdr as m_skin_set_toc;
        // An owned skin means the reply extends its trial time. The added amount is the new
        // timeout minus the stored one; for example, 5000 and 3000 give 2000, which is added to
        // the current system time to build the tip.
        if (ShopDataMgr.Instance.HasSkin(toc.skin.id))
        {
            ConfigRoleSkin configSkin = SceneConfigMgr.Instance.GetRoleSkin(toc.skin.id);
            p_skin oldskin = ShopDataMgr.Instance.GetSkin(toc.skin.id);
            uint date = toc.skin.timeout - oldskin.timeout;
            TipsManager.Instance.Tip(string.Format("{0}体验时间增加{1}", configSkin.name, TimeFormat.GetLeftTimeZh((uint)Global.Instance.systemTime + date)));
        }
        else
        {
            BaseController<PackController>.Instance.ShowGetCarrerPanel(toc.skin, null, toc.skin.timeout, 0);
            //新增加了职业按钮信红点显示
            HotPointMgr.Instance.ActiveHotPoint(HotPointMgr.CARRER, "all");
        }
        // This must run after the tip above, because GetSkin still has to return the old timeout
        // when the difference is computed.
        ShopDataMgr.Instance.UpdateMySkin(toc.skin);
    }

    /// <summary>
    /// 请求变身
    /// </summary>
    /// <param name="id">皮肤id</param>
    /// <param name="carrer">传自己皮肤职业</param>
    /// <param name="lv">传自己等级</param>
    public void RequestSwitchSkin(ushort id, byte carrer, byte lv)
    {
        m_skin_switch_tos tos = new m_skin_switch_tos();
        tos.id = id;
        tos.carrer = carrer;
        tos.lv = lv;
        SendSocketMessage(tos);
    }

    /// <summary>
    /// 收到变身的信息
    /// </summary>
    /// <param name="hdr"></param>
    private void OnResponseSwitchSkin(m_hdr hdr)
    {
        m_skin_switch_toc toc = hdr as m_skin_switch_toc;
        Errors.ErrorTips(toc.errno, toc.strerrno);
    }

    public void RequestBuyGoods(ushort shopid, int goodsid)
    {
        Game.m_shop_buy_tos toc = new m_shop_buy_tos();
        toc.id = shopid;
        // The goods index is narrowed to a byte, so only values from 0 to 255 are sent unchanged.
        toc.index = (byte)goodsid;

        SendSocketMessage(toc);
    }

    public void RequestShopGoods(int id)
    {
        m_shop_goods_tos toc = new m_shop_goods_tos();
        // The shop id is narrowed to ushort for the request message.
        toc.id = (ushort)id;

        SendSocketMessage(toc);
    }

    private void OnResponseShopGoods(m_hdr hdr)
    {
        m_shop_goods_toc toc = hdr as m_shop_goods_toc;

        ShopDataMgr.Instance.SetShopGoods(toc.id, toc.goods, toc.ends);
    }

    private void OnResponseBuyGoods(m_hdr hdr)
    {
        m_shop_buy_toc toc = hdr as m_shop_buy_toc;
        // The goods entry is marked bought only when ErrorTips returns false for this reply.
        if (!Errors.ErrorTips(toc.errno, toc.strerrno))
        {
            ShopDataMgr.Instance.UpdateShopGoodsBuyState(toc.id, toc.index);
        }
    }

    /// <summary>
    /// 购买皮肤
    /// </summary>
    /// <param name="skinid"></param>
    public void RequestBuySkin(ushort skinid)
    {
        m_skin_buy_tos tos = new m_skin_buy_tos();
        tos.id = skinid;

        SendSocketMessage(tos);
    }

    /// <summary>
    /// 收到购买皮肤信息
    /// </summary>
    /// <param name="hdr"></param>
    private void OnResponseBuySkin(m_hdr hdr)
    {
        m_skin_buy_toc toc = hdr as m_skin_buy_toc;
        Errors.ErrorTips(toc.errno, toc.strerrno);
    }

    public void ShowTimeShopPanel()
    {
        // The first call loads the panel asynchronously. Later calls reuse the cached component,
        // reopening it if it is closed, and then refresh its contents through Show.
        if (timeShopPanel == null)
        {
            Singleton<ViewLoaderMgr>.Instance.Load<UITimeLimitShopPanel>(AssetBundleURL.UI_TIME_LIMIT_SHOP_PANEL, OnTimeShopPanelLoaded, true);
        }
        else
        {
            if (!timeShopPanel.IsOpen())
            {
                timeShopPanel.ShowUI();
            }
            timeShopPanel.Show();
        }
    }

    private void OnTimeShopPanelLoaded(GameObject panelGO)
    {
        timeShopPanel = panelGO.GetComponent<UITimeLimitShopPanel>();
        // Parents the new panel under the dynamic UI layer and zeroes its offsets so its edges sit
        // on its anchors.
        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject, true);
        RectTransform rect = panelGO.GetComponent<RectTransform>();
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;

        timeShopPanel.ShowUI();
        timeShopPanel.Show();
    }
}
