/*
 * Renders one chat list row from an m_chat_toc, which is either an m_chat_msg_toc player message
 * or any other item treated as an m_chat_broadcast_toc system line. Awake resolves every widget by
 * name through PropsProxy, adds head-icon, background and stage components at runtime, and wires
 * the clicks; it must finish before data is set. Assigning data stores the item and calls
 * UpdateUI. For a player message, UpdateUI shows the right-hand layout when the sender is the
 * local role and the left-hand one otherwise, adding a channel badge, bubble sprite and
 * theme-coloured text. For a broadcast it hides both layouts and fills only the system line.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIChatPanelListItemNew : MonoBehaviour, IDataRenderer
{
    /// <summary>
    /// Fields prefixed o belong to the left-hand layout for other senders; fields prefixed my
    /// belong to the layout used when the sender is the local role.
    /// </summary>
    private TextEx oText;
    private UIHeadIcon oIcon;
    private GUIChangeSpriteImage oSexIcon;
    private Text oNameText;
    private Button oHeadIcon;
    private Button myHeadIcon;
    private Button oBG;
    private Button myBG;
    private GUIAltasIcon oBGImg;
    private GUIAltasIcon myBGImg;
    private GameObject oVoiceItem;
    private GameObject myVoiceItem;
    private Text oVoiceTimeText;
    private Text myVoiceTimeText;

    private GameObject otherItem;
    private GameObject myItem;

    private GameObject oHlayoutItem;
    private GameObject MyHlayoutItem;

    private TextEx myText;
    private UIHeadIcon myIcon;
    private GUIChangeSpriteImage mySexIcon;
    private Text myNameText;

    private GameObject TimeItem;
    private Text TimeText;

    private UIStageSmallItem ostageSmallItem;
    private UIStageSmallItem mystageSmallItem;
    private Text PosText;
    private Text MyPosText;

    //频道按钮
    private GameObject SystemItem;
    /// <summary>
    /// The channel badges on each side and the system row; the side badges are shown only while the
    /// chat view's current channel is the all-channel view.
    /// </summary>
    private GUIChangeSpriteImage oChannelIcon;
    private GUIChangeSpriteImage myChannelIcon;
    private GUIChangeSpriteImage SysChannelIcon;
    private TextEx SysText;


    /// <summary>
    /// Typed as the base m_chat_toc, so handlers and UpdateUI test for m_chat_msg_toc before
    /// reading sender or voice fields.
    /// </summary>
    private m_chat_toc _data;
    private int _index;
    private void Awake()
    {
        PropsProxy props = GetComponent<PropsProxy>();
        oText = props.Get<TextEx>("TextEx");
        // The emoji shader refresh happens only when the text has a TextExEmoji child.
        TextExEmoji extEmoji = oText.GetComponentInChildren<TextExEmoji>();
        if (extEmoji != null)
        {
            Shaders.RefreshShader(extEmoji.material);
        }

        SystemItem = props.GetGameObject("SystemItem");
        SysChannelIcon = props.Get<GUIChangeSpriteImage>("SysChannelIcon");
        SysText = props.Get<TextEx>("SysText");

        oChannelIcon = props.Get<GUIChangeSpriteImage>("ChannelIcon");
        // UIHeadIcon is added at runtime, so the prefab object only needs to exist under the
        // "Icon" name.
        oIcon = props.GetGameObject("Icon").AddComponent<UIHeadIcon>();
        oSexIcon = props.Get<GUIChangeSpriteImage>("SexIcon");
        oNameText = props.Get<Text>("NameText");
        oVoiceItem = props.GetGameObject("VoiceItem");
        oVoiceTimeText = props.Get<Text>("VoiceTimeText");

        //正方
        myText = props.Get<TextEx>("MyTextEx");
        extEmoji = myText.GetComponentInChildren<TextExEmoji>();
        if (extEmoji != null)
        {
            Shaders.RefreshShader(extEmoji.material);
        }
        myChannelIcon = props.Get<GUIChangeSpriteImage>("MyChannelIcon");
        myIcon = props.GetGameObject("MyIcon").AddComponent<UIHeadIcon>();
        mySexIcon = props.Get<GUIChangeSpriteImage>("MySexIcon");
        myNameText = props.Get<Text>("MyNameText");
        myVoiceItem = props.GetGameObject("MyVoiceItem");
        myVoiceTimeText = props.Get<Text>("MyVoiceTimeText");

        otherItem = props.GetGameObject("OtherItem");
        myItem = props.GetGameObject("MyItem");

        oHlayoutItem = props.GetGameObject("HlayoutItem");
        MyHlayoutItem = props.GetGameObject("MyHlayoutItem");

        oHeadIcon = props.Get<Button>("HeadIcon");
        myHeadIcon = props.Get<Button>("MyHeadIcon");
        oBG = props.Get<Button>("BG");
        myBG = props.Get<Button>("MyBG");
        TimeItem = props.GetGameObject("TimeItem");
        TimeText = props.Get<Text>("TimeText");

        // Both sides share one handler per kind of button; each handler works from _data, not from
        // which button was pressed.
        oHeadIcon.AddListener(OnHeadIconClick);
        myHeadIcon.AddListener(OnHeadIconClick);
        oBG.onClick.AddListener(OnBGClick);
        myBG.onClick.AddListener(OnBGClick);

        PosText = props.Get<Text>("PosText");
        MyPosText = props.Get<Text>("MyPosText");

        // The backgrounds get a GUIAltasIcon bound to the chat-background bundle, and UpdateUI
        // chooses the sprite by name later.
        oBGImg = props.GetGameObject("BG").AddComponent<GUIAltasIcon>();
        oBGImg.assetbundleUrl = AssetBundleURL.UI_CHAT_BG;
        myBGImg = props.GetGameObject("MyBG").AddComponent<GUIAltasIcon>();
        myBGImg.assetbundleUrl = AssetBundleURL.UI_CHAT_BG;

        // The stage badge objects are optional; a missing one leaves its field null and the stage
        // step for that side is skipped.
        GameObject oStageSmallItemGo = props.GetGameObject("UIStageSmallItem");
        if (oStageSmallItemGo != null)
        {
            ostageSmallItem = props.GetGameObject("UIStageSmallItem").AddComponent<UIStageSmallItem>();
            ostageSmallItem.showStar = false;
        }

        GameObject myStageSmallItemGo = props.GetGameObject("MyUIStageSmallItem");
        if (myStageSmallItemGo != null)
        {
            mystageSmallItem = props.GetGameObject("MyUIStageSmallItem").AddComponent<UIStageSmallItem>();
            mystageSmallItem.showStar = false;
        }
    }
    /// <summary>
    /// A broadcast or your own message does nothing; any other sender's id is passed to
    /// RoleController to request role info.
    /// </summary>
    private void OnHeadIconClick()
    {
        if (_data is m_chat_msg_toc)
        {
            m_chat_msg_toc msg = _data as m_chat_msg_toc;
            if (msg.msg.sender.id != Global.Instance.role.id)
            {
                RoleController.Instance.RequestRoleInfo(msg.msg.sender.id);
            }
        }
        
    }
    /// <summary>
    /// Only player messages with at least one voice clip react; broadcasts are ignored.
    /// </summary>
    private void OnBGClick()
    {
        if (_data is m_chat_msg_toc)
        {
            m_chat_msg_toc msg = _data as m_chat_msg_toc;
            if (msg.msg.msg.voices.Count > 0)
            {
                ChatVoiceMgr.Instance.PlayVoiceInChannel(msg);
            }
        }
    }
    /// <summary>
    /// A null item leaves the row as it was. A player message hides the system row and fills one
    /// layout, and any other item is shown as a system line with both layouts hidden.
    /// </summary>
    void UpdateUI()
    {
        if (_data != null)
        {
            if (_data is m_chat_msg_toc)
            {
                // The time header is decided before the layout so a recycled row gets its header
                // state reset.
                CheckTime();
                if (SystemItem != null)
                {
                    GameUtility.SetActiveSelf(SystemItem, false);
                }
                m_chat_msg_toc msg = _data as m_chat_msg_toc;
                if (msg.msg.sender.id == Global.Instance.role.id)
                {
                    GameUtility.SetActiveSelf(myItem, true);
                    GameUtility.SetActiveSelf(otherItem, false);
                    SetChannelIcon(msg.id, myChannelIcon);
                    // The head icon is set only while its GameObject is active in the hierarchy;
                    // otherwise the call is skipped and the icon keeps whatever it last showed.
                    if (myIcon.gameObject.activeInHierarchy)
                    {
                        myIcon.SetHeadIcon(Global.Instance.GetMyHeadIconUrl(), Global.Instance.role.feature.border);
                    }
                    // The text colour starts as "ffffff". A chat_popup of zero skips the config
                    // lookup, and a missing config or empty theme_color keeps the default; only a
                    // config with a theme_color replaces it.
                    ushort feature_id = Global.Instance.role.feature.chat_popup;
                    string color = "ffffff";
                    if (feature_id != 0)
                    {
                        ConfigFeatureData config = Singleton<FeatureDataMgr>.Instance.GetFeatureConfigByID(feature_id);
                        if (config != null && !string.IsNullOrEmpty(config.theme_color))
                        {
                            color = config.theme_color;
                        }
                    }
                    // The bubble sprite name is built from chat_popup, e.g. 3 gives
                    // "chatbg_3_right", while the other side uses "_left".
                    myBGImg.SetIcon(string.Format("chatbg_{0}_right", Global.Instance.role.feature.chat_popup.ToString()));
                    if (mystageSmallItem != null)
                    {
                        // The badge is shown only when StageDataMgr.CheckOpen accepts the level,
                        // but SetStage runs either way.
                        GameUtility.SetActiveSelf(mystageSmallItem.gameObject, StageDataMgr.Instance.CheckOpen((int)Global.Instance.role.lv));
                        mystageSmallItem.SetStage((int)Global.Instance.role.stage_lv, (int)Global.Instance.role.stage_xp, false);
                    }
                    if (MyPosText != null)
                    {
                        MyPosText.text = string.Format("[{0}]", ConfigManager.Instance.GetCity(Global.Instance.role.city.ToString()));
                    }

                    // The message text is wrapped by TextExRichUtil.Color with the theme colour
                    // chosen above.
                    myText.text = TextExRichUtil.Color(msg.msg.msg.msg, color);
                    // Any vip_lv above zero colours the name with HtmlUtil.CHAT_VIP_COLOR; zero
                    // shows it plain.
                    if (msg.msg.sender.vip_lv > 0)
                    {
                        myNameText.text = HtmlUtil.Color(msg.msg.sender.name, HtmlUtil.CHAT_VIP_COLOR);
                    }
                    else
                    {
                        myNameText.text = msg.msg.sender.name;
                    }

                    if (mySexIcon != null)
                    {
                        // Sex 0 hides the icon, 1 picks one sprite, and every other value picks
                        // the second.
                        if (msg.msg.sender.sex == 0)
                        {
                            mySexIcon.enabled = false;
                        }
                        else if (msg.msg.sender.sex == 1)
                        {
                            mySexIcon.enabled = true;
                            mySexIcon.sprite = mySexIcon.GetSprite("tex_paihangbang_31");
                        }
                        else
                        {
                            mySexIcon.enabled = true;
                            mySexIcon.sprite = mySexIcon.GetSprite("tex_paihangbang_08");
                        }
                    }
                    // With voice, the first clip's time is shown with an apostrophe (time 5 gives
                    // "5'"), and the text stops being a raycast target so it does not intercept
                    // pointer events.
                    if (msg.msg.msg.voices.Count > 0)
                    {
                        GameUtility.SetActiveSelf(myVoiceItem, true);
                        myVoiceTimeText.text = string.Format("{0}'", msg.msg.msg.voices[0].time.ToString());
                        myText.raycastTarget = false;
                    }
                    else
                    {
                        GameUtility.SetActiveSelf(myVoiceItem, false);
                        myText.raycastTarget = true;
                    }
                }
                else
                {
                    GameUtility.SetActiveSelf(myItem, false);
                    GameUtility.SetActiveSelf(otherItem, true);
                    SetChannelIcon(msg.id, oChannelIcon);
                    if (oIcon.gameObject.activeInHierarchy)
                    {
                        // For the sender whose id equals ChatDataMgr.gm_roleid, the head URL
                        // lookup gets that id as its second argument instead of the sender's
                        // carrer value.
                        if (msg.msg.sender.id == ChatDataMgr.Instance.gm_roleid)
                        {
                            oIcon.SetHeadIcon(Global.Instance.GetHeadIconUrl(msg.msg.sender.head_url, ChatDataMgr.Instance.gm_roleid.ToString()), msg.msg.sender.feature.border);
                        }
                        else
                        {
                            oIcon.SetHeadIcon(Global.Instance.GetHeadIconUrl(msg.msg.sender.head_url, msg.msg.sender.carrer.ToString()), msg.msg.sender.feature.border);
                        }
                    }
                    // Same colour rule as the own side, but read from the sender's chat_popup
                    // carried in the message.
                    ushort feature_id = msg.msg.sender.feature.chat_popup;
                    string color = "ffffff";
                    if (feature_id != 0)
                    {
                        ConfigFeatureData config = Singleton<FeatureDataMgr>.Instance.GetFeatureConfigByID(feature_id);
                        if (config != null && !string.IsNullOrEmpty(config.theme_color))
                        {
                            color = config.theme_color;
                        }
                    }
                    oBGImg.SetIcon(string.Format("chatbg_{0}_left", msg.msg.sender.feature.chat_popup.ToString()));
                    if (ostageSmallItem != null)
                    {
                        GameUtility.SetActiveSelf(ostageSmallItem.gameObject, StageDataMgr.Instance.CheckOpen((int)msg.msg.sender.lv));
                        ostageSmallItem.SetStage((int)msg.msg.sender.stage_lv, (int)msg.msg.sender.stage_xp, false);
                    }
                    if (PosText != null)
                    {
                        PosText.text = string.Format("[{0}]", ConfigManager.Instance.GetCity(msg.msg.sender.city.ToString()));
                    }
                    oText.text = TextExRichUtil.Color(msg.msg.msg.msg, color);
                    if (msg.msg.sender.vip_lv > 0)
                    {
                        oNameText.text = HtmlUtil.Color(msg.msg.sender.name, HtmlUtil.CHAT_VIP_COLOR);
                    }
                    else
                    {
                        oNameText.text = msg.msg.sender.name;
                    }
                    if (oSexIcon != null)
                    {
                        if (msg.msg.sender.sex == 0)
                        {
                            oSexIcon.enabled = false;
                        }
                        else if (msg.msg.sender.sex == 1)
                        {
                            oSexIcon.enabled = true;
                            oSexIcon.sprite = oSexIcon.GetSprite("tex_paihangbang_31");
                        }
                        else
                        {
                            oSexIcon.enabled = true;
                            oSexIcon.sprite = oSexIcon.GetSprite("tex_paihangbang_08");
                        }
                    }
                    if (msg.msg.msg.voices.Count > 0)
                    {
                        GameUtility.SetActiveSelf(oVoiceItem, true);
                        oVoiceTimeText.text = string.Format("{0}'", msg.msg.msg.voices[0].time.ToString());
                        oText.raycastTarget = false;
                    }
                    else
                    {
                        GameUtility.SetActiveSelf(oVoiceItem, false);
                        oText.raycastTarget = true;
                    }
                }
            }
            else
            {
                // Any item that is not an m_chat_msg_toc is read as a broadcast. The time header
                // and both player layouts are hidden, and the system row shows its text with the
                // "xitong" sprite.
                m_chat_broadcast_toc msg = _data as m_chat_broadcast_toc;
                GameUtility.SetActiveSelf(SystemItem, true);
                GameUtility.SetActiveSelf(TimeItem, false);
                GameUtility.SetActiveSelf(myItem, false);
                GameUtility.SetActiveSelf(otherItem, false);
                SysChannelIcon.SetSprite("xitong");
                SysText.text = msg.msg;
            }
        }
    }

    /// <summary>
    /// The badge is shown only when UIChatViewII.currentChannel equals KCHAT_CHANNEL_ALL, and
    /// hidden otherwise. A null item is ignored.
    /// </summary>
    private void SetChannelIcon(uint id, GUIChangeSpriteImage item)
    {
        if (item != null)
        {
            if (UIChatViewII.currentChannel == ChatDataMgr.KCHAT_CHANNEL_ALL)
            {
                // Ids 1, 2 and 4 each select their own sprite, e.g. id 1 selects "shijie". Any
                // other id keeps the sprite the badge already had, but the badge is still shown.
                switch (id)
                {
                    case 2:
                        item.SetSprite("gonghui");
                        break;
                    case 1:
                        item.SetSprite("shijie");
                        break;
                    case 4:
                        item.SetSprite("siliao");
                        break;
                }
                GameUtility.SetActiveSelf(item.gameObject, true);
            }
            else 
            {
                GameUtility.SetActiveSelf(item.gameObject, false);
            }
        }
    }

    /// <summary>
    /// Does nothing for broadcasts or when the prefab has no TimeItem. For messages whose id is 4,
    /// the header appears only when ChatDataMgr.CheckTime approves, and all other messages hide it.
    /// </summary>
    void CheckTime()
    {
        if (_data is m_chat_msg_toc && TimeItem != null)
        {
            m_chat_msg_toc msg = _data as m_chat_msg_toc;
            if (msg.id == 4)
            {
                if (ChatDataMgr.Instance.CheckTime(msg))
                {
                    GameUtility.SetActiveSelf(TimeItem, true);
                    TimeText.text = TimeFormat.parseTimeToHS(msg.msg.time);
                }
                else
                {
                    GameUtility.SetActiveSelf(TimeItem, false);
                }
            }
            else
            {
                GameUtility.SetActiveSelf(TimeItem, false);
            }
        }
    }
    #region IDataRenderer
    /// <summary>
    /// The setter casts with as, so a value that is not an m_chat_toc becomes null and the row
    /// keeps its previous content.
    /// </summary>
    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value as m_chat_toc;
            UpdateUI();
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
            _index = value;
        }
    }

    /// <summary>
    /// Selection has no visual effect on this row.
    /// </summary>
    public void SetSelected(bool value)
    {
    }
    #endregion
}
