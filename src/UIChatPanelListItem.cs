/*
 * Renders one chat message (an m_chat_msg_toc) as a list row, showing either a right-hand layout
 * when the sender id equals the local role id or a left-hand layout for anyone else. Awake looks
 * up every widget by name through PropsProxy, adds the head-icon, background and stage components
 * at runtime, and wires the click handlers. It must finish before data is assigned, because
 * UpdateUI uses those references. Each assignment through the IDataRenderer data property stores
 * the message and redraws at once. Clicks read the stored message: a head click fetches the
 * sender's role info and a background click plays the attached voice.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIChatPanelListItem : MonoBehaviour, IDataRenderer
{
    /// <summary>
    /// Fields prefixed o belong to the left-hand layout used for other senders, and fields prefixed
    /// my belong to the layout used when the sender is the local role.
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
    /// <summary>
    /// Holds null whenever the assigned data was not an m_chat_msg_toc, and UpdateUI then leaves
    /// the row unchanged.
    /// </summary>
    private m_chat_msg_toc _data;
    private int _index;
    private void Awake()
    {
        PropsProxy props = GetComponent<PropsProxy>();
        oText = props.Get<TextEx>("TextEx");
        // The emoji shader refresh happens only when the text has a TextExEmoji child; texts
        // without one skip it.
        TextExEmoji extEmoji = oText.GetComponentInChildren<TextExEmoji>();
        if (extEmoji != null)
        {
            Shaders.RefreshShader(extEmoji.material);
        }
        // UIHeadIcon is added at runtime, so the prefab object only needs to exist under the
        // "Icon" name, not to carry the component.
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

        // Both sides share one handler per kind of button, since each handler decides what to do
        // from _data and not from which button was pressed.
        oHeadIcon.AddListener(OnHeadIconClick);
        myHeadIcon.AddListener(OnHeadIconClick);
        oBG.onClick.AddListener(OnBGClick);
        myBG.onClick.AddListener(OnBGClick);

        PosText = props.Get<Text>("PosText");
        MyPosText = props.Get<Text>("MyPosText");

        // Each background gets a GUIAltasIcon bound to the chat-background bundle; UpdateUI later
        // picks the sprite by name with SetIcon.
        oBGImg = props.GetGameObject("BG").AddComponent<GUIAltasIcon>();
        oBGImg.assetbundleUrl = AssetBundleURL.UI_CHAT_BG;
        myBGImg = props.GetGameObject("MyBG").AddComponent<GUIAltasIcon>();
        myBGImg.assetbundleUrl = AssetBundleURL.UI_CHAT_BG;

        GameObject oStageSmallItemGo = props.GetGameObject("UIStageSmallItem");
        // The stage badge objects are optional in the prefab; when one is missing its field stays
        // null and UpdateUI skips the stage step for that side.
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
    /// Clicking your own head does nothing; any other sender's id is sent to RoleController to
    /// request that role's info.
    /// </summary>
    private void OnHeadIconClick()
    {
        if (_data.msg.sender.id != Global.Instance.role.id)
        {
            RoleController.Instance.RequestRoleInfo(_data.msg.sender.id);
        }
    }
    /// <summary>
    /// Only messages carrying at least one voice clip react, and the whole message is handed to
    /// ChatVoiceMgr, not just the clip.
    /// </summary>
    private void OnBGClick()
    {
        if (_data.msg.msg.voices.Count > 0)
        {
            ChatVoiceMgr.Instance.PlayVoiceInChannel(_data);
        }
    }
    /// <summary>
    /// Runs the time header first, then fills exactly one layout and deactivates the other, so a
    /// recycled row never shows both sides.
    /// </summary>
    void UpdateUI()
    {
        if (_data != null)
        {
            CheckTime();

            if (_data.msg.sender.id == Global.Instance.role.id)
            {
                GameUtility.SetActiveSelf(myItem, true);
                GameUtility.SetActiveSelf(otherItem, false);
                // The own-side row reads avatar, border, bubble, stage and city from the live
                // Global role, not from the message's sender fields.
                myIcon.SetHeadIcon(Global.Instance.GetMyHeadIconUrl(), Global.Instance.role.feature.border);

                // The bubble sprite name is built from the chat_popup value, e.g. 3 gives
                // "chatbg_3_right"; the other side uses the "_left" suffix.
                myBGImg.SetIcon(string.Format("chatbg_{0}_right", Global.Instance.role.feature.chat_popup.ToString()));
                if (mystageSmallItem != null)
                {
                    // The badge is shown only when StageDataMgr.CheckOpen accepts the level, but
                    // SetStage is still called while it is hidden.
                    GameUtility.SetActiveSelf(mystageSmallItem.gameObject, StageDataMgr.Instance.CheckOpen((int)Global.Instance.role.lv));
                    mystageSmallItem.SetStage((int)Global.Instance.role.stage_lv, (int)Global.Instance.role.stage_xp, false);
                }
                if (MyPosText != null)
                {
                    MyPosText.text = string.Format("[{0}]", ConfigManager.Instance.GetCity(Global.Instance.role.city.ToString()));
                }

                myText.text = _data.msg.msg.msg;
                // Any vip_lv above zero colours the name with HtmlUtil.VIP_COLOR; zero shows the
                // plain name.
                if (_data.msg.sender.vip_lv > 0)
                {
                    myNameText.text = HtmlUtil.Color(_data.msg.sender.name, HtmlUtil.VIP_COLOR);
                }
                else
                {
                    myNameText.text = _data.msg.sender.name;
                }

                if (mySexIcon != null)
                {
                    // Sex 0 hides the icon, 1 selects one sprite, and every other value selects
                    // the second sprite.
                    if (_data.msg.sender.sex == 0)
                    {
                        mySexIcon.enabled = false;
                    }
                    else if (_data.msg.sender.sex == 1)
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
                // With voice, the first clip's time is shown followed by an apostrophe (time 5
                // gives "5'"), and the text stops being a raycast target so it no longer
                // intercepts pointer events.
                if (_data.msg.msg.voices.Count > 0)
                {
                    GameUtility.SetActiveSelf(myVoiceItem, true);
                    myVoiceTimeText.text = string.Format("{0}'", _data.msg.msg.voices[0].time.ToString());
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
                // For the sender whose id equals ChatDataMgr.gm_roleid, the head URL lookup gets
                // that id as its second argument in place of the sender's carrer value.
                if (_data.msg.sender.id == ChatDataMgr.Instance.gm_roleid)
                {
                    oIcon.SetHeadIcon(Global.Instance.GetHeadIconUrl(_data.msg.sender.head_url, ChatDataMgr.Instance.gm_roleid.ToString()), _data.msg.sender.feature.border);
                }
                else
                {
                    oIcon.SetHeadIcon(Global.Instance.GetHeadIconUrl(_data.msg.sender.head_url, _data.msg.sender.carrer.ToString()), _data.msg.sender.feature.border);
                }
                oBGImg.SetIcon(string.Format("chatbg_{0}_left", _data.msg.sender.feature.chat_popup.ToString()));

                if (ostageSmallItem != null)
                {
                    GameUtility.SetActiveSelf(ostageSmallItem.gameObject, StageDataMgr.Instance.CheckOpen((int)_data.msg.sender.lv));
                    ostageSmallItem.SetStage((int)_data.msg.sender.stage_lv, (int)_data.msg.sender.stage_xp, false);
                }
                if (PosText != null)
                {
                    PosText.text = string.Format("[{0}]", ConfigManager.Instance.GetCity(_data.msg.sender.city.ToString()));
                }
                oText.text = _data.msg.msg.msg;
                if (_data.msg.sender.vip_lv > 0)
                {
                    oNameText.text = HtmlUtil.Color(_data.msg.sender.name, HtmlUtil.VIP_COLOR);
                }
                else
                {
                    oNameText.text = _data.msg.sender.name;
                }
                if (oSexIcon != null)
                {
                    if (_data.msg.sender.sex == 0)
                    {
                        oSexIcon.enabled = false;
                    }
                    else if (_data.msg.sender.sex == 1)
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
                if (_data.msg.msg.voices.Count > 0)
                {
                    GameUtility.SetActiveSelf(oVoiceItem, true);
                    oVoiceTimeText.text = string.Format("{0}'", _data.msg.msg.voices[0].time.ToString());
                    oText.raycastTarget = false;
                }
                else
                {
                    GameUtility.SetActiveSelf(oVoiceItem, false);
                    oText.raycastTarget = true;
                }
            }
        }
    }

    /// <summary>
    /// Only messages whose id is 4 can show a time header, and only when ChatDataMgr.CheckTime
    /// approves; every other message hides TimeItem so a reused row drops an old header.
    /// </summary>
    void CheckTime()
    {
        if (_data.id == 4)
        {
            if (ChatDataMgr.Instance.CheckTime(_data))
            {
                GameUtility.SetActiveSelf(TimeItem, true);
                TimeText.text = TimeFormat.parseTimeToHS(_data.msg.time);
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
    #region IDataRenderer
    /// <summary>
    /// The setter casts with as, so a value of another type becomes null and the row keeps its
    /// previous content; the getter returns that stored message.
    /// </summary>
    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value as m_chat_msg_toc;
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
