/*
 * Renders one row of a personal battle settlement table from a battle role record. The row shows
 * the rank number and a top-three rank icon, the name, score, silver earned with any bonus, sex
 * and mutual-follow icons, and follow or unfollow buttons. It also shows kill-score achievement
 * icons and, on the local player's row only, guild activity and box rewards. While enabled, the
 * row listens for social state updates and redraws, so the follow buttons and friend icon track
 * follow changes. Awake runs UpdateUI with no data to clear the row; later redraws happen only
 * when non-null data is assigned or a social update arrives.
 */
#region

using UnityEngine;
using Game;
using System.Collections.Generic;
using UnityEngine.UI;
using Engine;

#endregion

public class UIPersonalSettleItem : MonoBehaviour, IDataRenderer
{

    private Text mRankID;

    private Text mPointText;

    private Text mName;

    private Text goldText;

    private GUIChangeSpriteImage mRankIcon;

    private GUIChangeSpriteImage mSexIcon;

    private Button mFocusBtn;

	private Button mCancelFocusButton;

    private UIHeadIcon mIcon;

    private Image mBg;

    private Image mFriendIcon;

    private GUIDataTable IconItem;

    private Button IconItemBtn;

    private Text ActiveText;

    private GameObject ActiveItem;

    private Text BoxText;

    private GameObject BoxItem;

    private GUIAltasIcon BoxIcon;

    private p_vmap_battle_role _data;
    private int _index;
    private bool _selected;

    /// <summary>
    /// The ranking drawn last time. The rank icon is refreshed only when the ranking differs, and
    /// clearing the row stores 0 so the next ranking always refreshes it.
    /// </summary>
    uint lastRankID;

    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();

        mRankID = proxy.Get<Text>("RankIDText");
        mName = proxy.Get<Text>("NameText");
        mPointText = proxy.Get<Text>("PointText");
        goldText = proxy.Get<Text>("GlodText");
        goldText.text = "";
        mRankIcon = proxy.Get<GUIChangeSpriteImage>("RankIcon");
        mSexIcon = proxy.Get<GUIChangeSpriteImage>("SexIcon");
        mFriendIcon = proxy.Get<Image>("FriendIcon");
        mBg = proxy.Get<Image>("BG");

        mFocusBtn = proxy.Get<Button>("FocusButton");
        mCancelFocusButton = proxy.Get<Button>("CancelFocusButton");
        // The follow button is null-checked here and in UpdateUI before use.
        if (mFocusBtn != null)
        {
            mFocusBtn.AddListener(OnFocusBtnClick);
        }
		mCancelFocusButton.AddListener(OnCancelFocusBtnClick);
        mIcon = proxy.GetGameObject("Icon").AddComponent<UIHeadIcon>();

        IconItem = proxy.Get<GUIDataTable>("IconItem");
        // Kill-score icons use UISettleIconItem renderers; a button on the same object dispatches
        // SHOW_SETTLE_INFO.
        IconItem.tableItemRenderer = typeof(UISettleIconItem);
        IconItemBtn = proxy.Get<Button>("IconItem");
        IconItemBtn.AddListener(OnIconItemBtnClick);

        ActiveItem = proxy.GetGameObject("ActiveItem");
        ActiveText = proxy.Get<Text>("ActiveText");

        BoxItem = proxy.GetGameObject("BoxItem");
        BoxIcon = proxy.GetGameObject("BoxIcon").AddComponent<GUIAltasIcon>();
        BoxIcon.assetbundleUrl = AssetBundleURL.GOODS_ICON_PATH; 
        BoxText = proxy.Get<Text>("BoxText");

        // No data is set yet, so this takes the clearing branch.
        UpdateUI();

    }

    void OnIconItemBtnClick()
    {
        GameDispatcher.Dispatch("SHOW_SETTLE_INFO");
    }

    
    void OnEnable()
    {
        // Subscribing on enable and unsubscribing on disable means disabled rows ignore social
        // updates.
        GameDispatcher.AddEventListener("SOCIAL_STATE_UPDATE", OnSocialStateUpdate);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener("SOCIAL_STATE_UPDATE", OnSocialStateUpdate);
    }

    void OnFocusBtnClick()
    {
        // Follow and unfollow both pass 1 with this row's role id to the social controller. The
        // row redraws when SOCIAL_STATE_UPDATE is dispatched.
        BaseController<SocialController>.Instance.RequestSocialSet(_data.id, 1);
    }

    void OnCancelFocusBtnClick()
    {
        BaseController<SocialController>.Instance.RequestSocialDel(_data.id, 1);
    }

    void OnSocialStateUpdate()
    {
		if(_data != null)
		{
        	this.UpdateUI();
		}
    }

    public void UpdateUI()
    {
        if (_data != null)
        {
            mIcon.SetHeadIcon(Singleton<Global>.Instance.GetHeadIconUrl(_data.head_url, _data.carrer.ToString()), _data.border);

            // Rankings below 1 draw nothing and only log an error.
            if (_data.ranking >= 1)
            {
                if (mRankIcon != null && lastRankID != _data.ranking)
                {
                    // Ranks 1 to 3 show the sprite named after the rank, so rank 2 uses sprite
                    // "2"; lower ranks hide the icon.
                    if (_data.ranking > 3)
                    {
                        mRankIcon.gameObject.SetActive(false);
                    }
                    else
                    {
                        mRankIcon.gameObject.SetActive(true);
                        mRankIcon.sprite = mRankIcon.GetSprite(_data.ranking.ToString());
                        mRankIcon.SetNativeSize();
                    }
                }

                if (mBg != null)
                {
                    // Only even rankings show the background, so the rows alternate.
                    mBg.enabled = _data.ranking % 2 == 0;
                }
                lastRankID = _data.ranking;
                mRankID.text = _data.ranking.ToString();
                if (_data.vip_lv > 0)
                {
                    mName.text = HtmlUtil.Color(_data.name, HtmlUtil.VIP_COLOR);
                }
                else
                {
                    mName.text = _data.name;
                }

                mPointText.text = string.Format("{0}", _data.score);

                uint money = _data.silver;
                uint moneyBonus = _data.bonus_silver;
                // With zero silver, the local player's row shows a fixed label plus any green
                // bonus, while other players' rows hide the whole gold group.
                if (money == 0)
                {
                    if (_data.id == Singleton<Global>.Instance.role.id)
                    {
                        GameUtility.SetActiveSelf(this.goldText.transform.parent.gameObject, true);
                        if (moneyBonus > 0)
                        {
                            goldText.text = "达上限"+HtmlUtil.Color("+" + moneyBonus.ToString(),"#4CA559FF");
                        }
                        else
                        {
                            goldText.text = "达上限";
                        }
                       
                    }
                    else
                    {
                        GameUtility.SetActiveSelf(this.goldText.transform.parent.gameObject, false);
                    }
                }
                else
                {
                    GameUtility.SetActiveSelf(this.goldText.transform.parent.gameObject, true);
                    if (moneyBonus > 0)
                    {
                        // For example, silver 120 with bonus 30 shows 120 followed by a green
                        // "+30".
                        goldText.text = money + HtmlUtil.Color("+" + moneyBonus.ToString(), "#4CA559FF");
                    }
                    else
                    {
                        goldText.text = money.ToString();
                    }
                    

                }

                //性别图标
                byte sex = _data.sex;
                if (mSexIcon != null)
                {
                    // Sex 0 hides the icon; 1 and any other value pick two different sprites.
                    if (sex == 0)
                    {
                        mSexIcon.enabled = false;
                    }
                    else if (sex == 1)
                    {
                        mSexIcon.enabled = true;
                        mSexIcon.sprite = mSexIcon.GetSprite("tex_paihangbang_31");
                    }
                    else
                    {
                        mSexIcon.enabled = true;
                        mSexIcon.sprite = mSexIcon.GetSprite("tex_paihangbang_08");
                    }
                }

                if (mFriendIcon != null)
                {
                    mFriendIcon.enabled = Singleton<SocialDataMgr>.Instance.IsMutualAttention(_data.id);
                }

                if (mFocusBtn != null)
                {
                    // Only ids above 1000 that are not the local player get a follow control:
                    // follow when not yet followed, unfollow when already followed.
                    if (_data.id > 1000 && _data.id != Singleton<Global>.Instance.role.id)
                    {
                        if (!Singleton<SocialDataMgr>.Instance.IsAttention(_data.id))
                        {
                            GameUtility.SetActiveSelf(mFocusBtn.gameObject, true);
							GameUtility.SetActiveSelf(mCancelFocusButton.gameObject, false);
                        }
                        else
                        {
							GameUtility.SetActiveSelf(mCancelFocusButton.gameObject, true);
							GameUtility.SetActiveSelf(mFocusBtn.gameObject, false);
                        }
                    }
                    else
                    {
                        GameUtility.SetActiveSelf(mFocusBtn.gameObject, false);
						GameUtility.SetActiveSelf(mCancelFocusButton.gameObject, false);
                    }
                }

                // Every kill-score key with a positive count becomes an icon; with none, the table
                // is hidden.
                Dictionary<byte, byte>.Enumerator iter = _data.kill_score.GetEnumerator();
                var targetList = new List<object>();
                while (iter.MoveNext())
                {
					var data = iter.Current;
                    if (data.Value>0)
                    {
						targetList.Add(iter.Current.Key);
                    }
                }
                GameUtility.SetActiveSelf(IconItem.gameObject,(targetList.Count>0));
                IconItem.dataProvider = targetList.ToArray();

				// Guild activity and the box reward appear only on the local player's row, with
				// the box text set to "1" when a box exists.
				if(_data.id == Singleton<Global>.Instance.role.id)
				{
					if (_data.guild_ln > 0)
					{
						GameUtility.SetActiveSelf(ActiveItem, true);
						ActiveText.text = _data.guild_ln.ToString();
					}
					else
					{
						GameUtility.SetActiveSelf(ActiveItem, false);
					}
					if (_data.box > 0)
					{
						GameUtility.SetActiveSelf(BoxItem, true);
						BoxIcon.SetIcon(_data.box.ToString());
						BoxText.text = "1";
					}
					else
					{
						GameUtility.SetActiveSelf(BoxItem, false);
						BoxText.text = string.Empty;
					}
				}
				else
				{
					GameUtility.SetActiveSelf(ActiveItem, false);
					GameUtility.SetActiveSelf(BoxItem, false);
				}
            }
            else
            {
				GLogger.LogError("后端有itemData.row小于1的情况");
            }
        }
        else
        {
            // Null data clears the texts and hides the rank and friend icons, but leaves the other
            // controls as they were.
            if (mFriendIcon != null)
            {
                mFriendIcon.enabled = false;
            }
            mRankID.text = string.Empty;
            mName.text = string.Empty;

            mPointText.text = string.Empty;

            mRankIcon.gameObject.SetActive(false);

            lastRankID = 0;
        }
    }


    #region IDataRenderer

    public object data
    {
        get { return _data; }
        set
        {
            // Only a non-null result redraws, so assigning null or another type clears the stored
            // record but keeps the old display.
            _data = value as p_vmap_battle_role;
            if (_data != null)
            {
                UpdateUI();

            }
        }
    }

    public int index
    {
        get { return _index; }
        set
        {
            _index = value;
        }
    }

    public void SetSelected(bool value)
    {
        _selected = value;
    }

    #endregion
}
