/*
 * Renders one node of a horizontal liveness reward track. Its data is a p_liveness_state, plus a
 * config looked up by its id. UpdateUI needs both data and an index: even indices use the left
 * layout and odd ones the right, the goods widget moves under the matching parent, and the link,
 * background and level sprites follow the state. While enabled, the node listens for
 * LIVENESS_ITEM_UPDATE and reloads its own entry from LivenessDataMgr. Clicking the goods on a
 * finished node opens a gain panel built from the config's awards, with a callback that requests
 * receiving this node.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UILivenessItem : MonoBehaviour, IDataRenderer
{
    private LivenessConfig livenessConfig;

    private GameObject LeftItem;

    private GameObject RightItem;

    private GameObject GoodsItem;

    private Button GoodsBtn;

    private GUIChangeSpriteImage ItemBG;

    private GUIGoodsItem UIGoodsItem;

    private Image GetedIcon;

    private RectTransform LeftGoodsParent;

    private RectTransform RightGoodsParent;

    private GameObject LeftSelectedLink;

    private GameObject LeftLink;

    private GameObject RightSelectedLink;

    private GameObject RightLink;

    private GUIChangeSpriteImage LvLinkItem;

    private GUIChangeSpriteImage LvIconItem;

    private Text LvText;

    private p_liveness_state _data;

    /// <summary>
    /// -1 marks that no index is set yet, so UpdateUI draws nothing until both data and index have
    /// been assigned.
    /// </summary>
    private int _index = -1;

    private void Awake()
    {
        PropsProxy component = base.GetComponent<PropsProxy>();
        this.LeftItem = component.GetGameObject("LeftItem");
        this.RightItem = component.GetGameObject("RightItem");
        this.GoodsItem = component.GetGameObject("GoodsItem");
        this.GoodsBtn = component.Get<Button>("GoodsItem");
        Extensions.AddListener(this.GoodsBtn, new UnityAction(this.OnGoodsBtnClick));
        this.ItemBG = component.Get<GUIChangeSpriteImage>("ItemBG");
        this.UIGoodsItem = component.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        this.UIGoodsItem.ShowTip(true);
        this.GetedIcon = component.Get<Image>("GetedIcon");
        this.LeftGoodsParent = component.Get<RectTransform>("LeftGoodsParent");
        this.RightGoodsParent = component.Get<RectTransform>("RightGoodsParent");
        this.LeftSelectedLink = component.GetGameObject("LeftSelectedLink");
        this.LeftLink = component.GetGameObject("LeftLink");
        this.RightSelectedLink = component.GetGameObject("RightSelectedLink");
        this.RightLink = component.GetGameObject("RightLink");
        this.LvLinkItem = component.Get<GUIChangeSpriteImage>("LvLinkItem");
        this.LvIconItem = component.Get<GUIChangeSpriteImage>("LvIconItem");
        this.LvText = component.Get<Text>("LvText");
    }

    private void OnEnable()
    {
        GameDispatcher.AddEventListener<int>("LIVENESS_ITEM_UPDATE", new EventCallback<int>(this.OnLivenessItemUpdate));
    }

    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener<int>("LIVENESS_ITEM_UPDATE", new EventCallback<int>(this.OnLivenessItemUpdate));
    }

    private void OnLivenessItemUpdate(int id)
    {
        // Only a matching id reloads. The data is fetched again from the manager, since the event
        // carries just the id.
        if (this._data != null && this._data.id == id)
        {
            this._data = Singleton<LivenessDataMgr>.Instance.GetLiveness(id);
            this.UpdateUI();
        }
    }

    private void OnGoodsBtnClick()
    {
        // Only a finished node can be claimed; in any other state the click does nothing.
        if (_data.state == (int)MissionState.FINISHED)
        {
            var tmpCoins = ConditionUtil.ParseCondition(livenessConfig.awards);
            List<p_wilditem> awards = new List<p_wilditem>();
            for (int i = 0; i < tmpCoins.Count; i++)
            {
                p_wilditem item = new p_wilditem();
                // Each parsed entry becomes one award: the type comes from its first field, the
                // type id from the entry, and the count is looked up by that type across the whole
                // parsed list.
                item.type = byte.Parse(tmpCoins[i][0]);
                item.typeid = (ushort)ConditionUtil.GetCondtionTypeId(tmpCoins[i]);
                item.cnt = (uint)ConditionUtil.GetCondtionValue(tmpCoins, uint.Parse(tmpCoins[i][0]));
                awards.Add(item);
            }
            // The receive request is not sent here. It is sent from the callback handed to the
            // gain panel, using this node's id.
            BaseController<PackController>.Instance.ShowGoodsGainPanel(awards, () => { BaseController<MissionController>.Instance.RequestLivenessRecv(_data.id); }, "领取", "恭喜你获得");
        }
    }

    private void UpdateUI()
    {
        if (this._data != null && this._index != -1)
        {
            if (this._index % 2 == 0)
            {
                GameUtility.SetActiveSelf(this.LeftItem, true);
                GameUtility.SetActiveSelf(this.RightItem, false);
                // Reparenting and zeroing localPosition centres the goods widget on the side's
                // anchor, so one widget serves both layouts.
                GoodsItem.transform.parent = LeftGoodsParent;
                GoodsItem.transform.localPosition = Vector3.zero;
                if (_data.state == (int)MissionState.CURRENT)
                {
                    GameUtility.SetActiveSelf(this.LeftLink, true);
                    GameUtility.SetActiveSelf(this.LeftSelectedLink, false);
                }
                else
                {
                    GameUtility.SetActiveSelf(this.LeftLink, false);
                    GameUtility.SetActiveSelf(this.LeftSelectedLink, true);
                }
            }
            else
            {
                GameUtility.SetActiveSelf(this.LeftItem, false);
                GameUtility.SetActiveSelf(this.RightItem, true);
                GoodsItem.transform.parent = RightGoodsParent;
                GoodsItem.transform.localPosition = Vector3.zero;
                if (_data.state == (int)MissionState.CURRENT)
                {
                    GameUtility.SetActiveSelf(this.RightLink, true);
                    GameUtility.SetActiveSelf(this.RightSelectedLink, false);
                }
                else
                {
                    GameUtility.SetActiveSelf(this.RightLink, false);
                    GameUtility.SetActiveSelf(this.RightSelectedLink, true);
                }
            }
            // For the last configured node, all four link objects are hidden, overriding the
            // side-specific choice above.
            if (Singleton<LivenessDataMgr>.Instance.livenessConfigs.Count > 0 && this._data.id == Singleton<LivenessDataMgr>.Instance.livenessConfigs[Singleton<LivenessDataMgr>.Instance.livenessConfigs.Count - 1].id)
            {
                GameUtility.SetActiveSelf(this.LeftLink, false);
                GameUtility.SetActiveSelf(this.LeftSelectedLink, false);
                GameUtility.SetActiveSelf(this.RightLink, false);
                GameUtility.SetActiveSelf(this.RightSelectedLink, false);
            }
            // The background is highlighted only when FINISHED, while the level link and icon are
            // highlighted for every state except CURRENT.
            ItemBG.SetSprite(_data.state == (int)MissionState.FINISHED ? "selected" : "normal");
            ItemBG.SetNativeSize();
            LvLinkItem.SetSprite(_data.state != (int)MissionState.CURRENT ? "selected" : "normal");
            LvIconItem.SetSprite(_data.state != (int)MissionState.CURRENT ? "selected" : "normal");
            LvIconItem.SetNativeSize();
            // Without a config, only the layout and sprites above are drawn.
            if (livenessConfig != null)
            {
                LvText.text = livenessConfig.liveness.ToString();
                GameUtility.SetActiveSelf(GetedIcon.gameObject, _data.state == (int)MissionState.COMMIT);
                UIGoodsItem.SetIconEnable(_data.state != (int)MissionState.CURRENT);
                var items = ConditionUtil.ParseCondition(livenessConfig.awards);
                if (items != null && items.Count > 0)
                {
                    // The first award decides the icon. Frame and count are reset to 0 here, and
                    // the tip is turned off for a finished node.
                    GoodsData data = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(ConditionUtil.GetCondtionTypeId(items[0]));
                    this.UIGoodsItem.data = data;
                    this.UIGoodsItem.SetIcon(data.icon);
                    this.UIGoodsItem.SetFrame(0);
                    this.UIGoodsItem.SetNum(0);
                    UIGoodsItem.ShowTip(_data.state != (int)MissionState.FINISHED);
                }
            }
        }
    }

    public object data
    {
        get { return _data; }
        set
        {
            // A reference comparison skips the redraw when the same object is assigned again. A
            // new object must be a p_liveness_state, since its id is read next.
            if (_data != value)
            {
                this._data = value as p_liveness_state;
                livenessConfig = Singleton<LivenessDataMgr>.Instance.GetLivenessCofig(_data.id);
                UpdateUI();
            }
        }
    }

    public int index
    {
        get { return this._index; }
        set 
        { 
            // Redraws only when the index changes; UpdateUI draws once data and index are both
            // present.
            if(this._index != value)
            {
                this._index = value;
                this.UpdateUI();
            }
        }
    }

    public void SetSelected(bool value)
    {
    }
}
