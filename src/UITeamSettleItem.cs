using UnityEngine;
using UnityEngine.UI;
using Game;
using System.Collections.Generic;

public class UITeamSettleItem : MonoBehaviour, IDataRenderer
{
    private uint lastRankID;

    private Text KillText;

    private Text ScoringText;

    private Text NameText;

    private Text LvText; //level

    private GUIChangeSpriteImage mSexIcon;

    private Button mFocusBtn;

    private UIHeadIcon mIcon;

    private GUIChangeSpriteImage mBg;

    private Image mFriendIcon;

    private GUIDataTable IconItem;

    private Button IconItemBtn;

    private p_vmap_battle_role _data;

    private int _index;

    private bool _selected;

    void Awake()
    {
        PropsProxy proxy = base.GetComponent<PropsProxy>();
        NameText = proxy.Get<Text>("NameText");
        // KillText is bound to the object named "PointText" and shows the kills/killed pair.
        KillText = proxy.Get<Text>("PointText");
        LvText = proxy.Get<Text>("LvText");
        ScoringText = proxy.Get<Text>("ScoreText");
        mSexIcon = proxy.Get<GUIChangeSpriteImage>("SexIcon");
        mFriendIcon = proxy.Get<Image>("FriendIcon");
        mBg = proxy.Get<GUIChangeSpriteImage>("BG");
        mFocusBtn = proxy.Get<Button>("FocusButton");
        mFocusBtn.AddListener(OnFocusBtnClick);
        mIcon = proxy.GetGameObject("Icon").AddComponent<UIHeadIcon>();
        IconItem = proxy.Get<GUIDataTable>("IconItem");
        // Each entry in the icon strip is drawn as a UISettleIconItem.
        IconItem.tableItemRenderer = typeof(UISettleIconItem);
        IconItemBtn = proxy.Get<Button>("IconItem");
        IconItemBtn.AddListener(OnIconItemBtnClick);
    }

    private void OnIconItemBtnClick()
    {
        GameDispatcher.Dispatch("SHOW_SETTLE_INFO");
    }

    void OnEnable()
    {
        // Subscribes on enable and unsubscribes on disable, so only visible rows refresh on social
        // changes.
        GameDispatcher.AddEventListener("SOCIAL_STATE_UPDATE", OnSocialStateUpdate);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener("SOCIAL_STATE_UPDATE", OnSocialStateUpdate);
    }

    private void OnFocusBtnClick()
    {
        // Sends a follow request for this row's role ID. The button changes only after
        // SOCIAL_STATE_UPDATE arrives and UpdateUI reads IsAttention again.
        BaseController<SocialController>.Instance.RequestSocialSet(_data.id, 1);
    }

    private void OnCancelFocusBtnClick()
    {
        BaseController<SocialController>.Instance.RequestSocialDel(_data.id, 1);
    }

    private void OnSocialStateUpdate()
    {
        // The event can arrive before the grid has assigned data, and UpdateUI reads _data without
        // checking it.
        if (_data != null)
            UpdateUI();
    }

    private void UpdateUI()
    {
        // The background is optional; a row without "BG" skips this part.
        if (mBg != null)
        {
            if (_data.id == Singleton<Global>.Instance.role.id)//自己
            {
                // The player's own row always uses the "self" sprite and stays visible whatever
                // its index.
                mBg.SetSprite("self");
                mBg.enabled = true;
            }
            else
            {
                if (MapFightController.IsMyCamp(_data.id))
                {
                    mBg.SetSprite("blue");
                }
                else
                {
                    mBg.SetSprite("red");
                }
                // Other rows show their camp color only on even indexes, giving a striped list:
                // indexes 0 and 2 show it, while 1 and 3 hide it.
                if (index % 2 == 0)
                {
                    mBg.enabled = true;
                }
                else
                {
                    mBg.enabled = false;
                }
            }
        }
        if (_data.vip_lv > 0)
        {//vip
            NameText.text = HtmlUtil.Color(_data.name, HtmlUtil.VIP_COLOR);
        }
        else
        {
            NameText.text = _data.name;
        }
        LvText.text = _data.lv.ToString();
        // For example, 5 kills and 2 deaths show as "5/2".
        KillText.text = string.Format("{0}/{1}", _data.kill, _data.killed);
        mFriendIcon.enabled = Singleton<SocialDataMgr>.Instance.IsMutualAttention(_data.id);
        // Only the career is used for the icon lookup here, and the border is fixed at 0.
        mIcon.SetHeadIcon(Singleton<Global>.Instance.GetHeadIconUrl("", _data.carrer.ToString()), 0);
        // The "0.0" format always shows exactly one decimal, so 7 shows as "7.0" and 12.34 shows
        // as "12.3".
        ScoringText.text = _data.score.ToString("0.0"); //积分 保留一位小数
        if (_data.sex == 0)//不显示
        {
            mSexIcon.enabled = false;
        }
        else if (_data.sex == 1)//男
        {
            mSexIcon.enabled = true;
            mSexIcon.sprite = mSexIcon.GetSprite("tex_paihangbang_31");
        }
        else//女
        {
            mSexIcon.enabled = true;
            mSexIcon.sprite = mSexIcon.GetSprite("tex_paihangbang_08");
        }
        // The follow button is shown only for other players the local player does not yet follow.
        if (Singleton<Global>.Instance.role.id != _data.id)
        {
            if (!Singleton<SocialDataMgr>.Instance.IsAttention(_data.id))
            {
                GameUtility.SetActiveSelf(mFocusBtn.gameObject, true);
            }
            else
            {
                GameUtility.SetActiveSelf(mFocusBtn.gameObject, false);
            }
        }
        else
        {
            GameUtility.SetActiveSelf(mFocusBtn.gameObject, false);
        }
        // Collects the keys of kill_score whose counts are above zero, boxed as objects for the
        // grid. For example, {1:2, 3:0, 4:1} gives keys 1 and 4, and with no positive counts the
        // strip is hidden.
        Dictionary<byte, byte>.Enumerator ie = _data.kill_score.GetEnumerator();
        List<object> tmp = new List<object>();
        while (ie.MoveNext())
        {
            if (ie.Current.Value > 0)
            {
                tmp.Add(ie.Current.Key);
            }
        }
        GameUtility.SetActiveSelf(IconItem.gameObject, tmp.Count > 0);
        IconItem.dataProvider = tmp.ToArray();
    }

    public object data
    {
        get { return _data; }
        set
        {
            // A value that is not a p_vmap_battle_role becomes null, which leaves the row showing
            // what it showed before.
            _data = value as p_vmap_battle_role;
            if (_data != null)
            {
                UpdateUI();
            }
        }
    }

    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            // Refreshes because the striping depends on index. Both setters refresh, so the grid
            // may assign data and index in either order.
            _index = value;
            if (_data != null)
                UpdateUI();
        }
    }

    public void SetSelected(bool value)
    {
      
        _selected = value;
    }
}
