/*
 * Renders one mail row in the mail grid. Setting data stores a p_mail and redraws the sender,
 * subject, elapsed time, attachment icon and read state. SetSelected separately swaps the
 * background, the attachment sprite and the text colours. While enabled, the row listens for
 * MAIL_UPDATE and redraws itself when an update carries its own mail id.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIMailListItem : MonoBehaviour, IDataRenderer
{
    private GUIChangeSpriteImage mBg;
    private GUIChangeSpriteImage mGetIcon;
    private Image unreadPoint;
    private Text mNameText;
    private Text mTimeText;
    private Text mTitleText;
    private GUIChangeSpriteImage mAppendixIcon;
    private Image mReadIcon;

    private p_mail _data;
    private int _index;

    /// <summary>
    /// These colours are shared by all rows; SetSelected switches the three text fields between
    /// them.
    /// </summary>
    private static Color normalColor = ColorUtil.HexToColor("0x578BA4FF");
    private static Color selectedColor = ColorUtil.HexToColor("0xBD871EFF");

    void Awake()
    {
        var props = GetComponent<PropsProxy>();
        mBg = GetComponent<GUIChangeSpriteImage>();
        // mGetIcon comes from the child named Icon, and mReadIcon from the child named GetIcon.
        mGetIcon = props.Get<GUIChangeSpriteImage>("Icon");
        mNameText = props.Get<Text>("NameText");
        mTimeText = props.Get<Text>("TimeText");
        mTitleText = props.Get<Text>("TitleText");
        unreadPoint = props.Get<Image>("unreadPoint");
        mAppendixIcon = props.Get<GUIChangeSpriteImage>("AppendixIcon");
        mReadIcon = props.Get<Image>("GetIcon");
    }

    void OnEnable()
    {
        // The listener is added here and removed in OnDisable, so hidden or pooled rows ignore
        // updates.
        GameDispatcher.AddEventListener<p_mail>("MAIL_UPDATE", OnMailUpdate);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener<p_mail>("MAIL_UPDATE", OnMailUpdate);
    }

    void OnMailUpdate(p_mail value)
    {
        if (_data.id == value.id)
        {
            data = value;
            UpdateUI();
        }
    }

    private void UpdateUI()
    {
        mNameText.text = _data.sender_name;
        mTitleText.text = _data.subject;
        // Shows the seconds elapsed since sending, floored at 0 before the uint cast, so a send
        // time ahead of the local clock shows as zero.
        mTimeText.text = TimeFormat.parsePeriodSeconds((uint)Mathf.Max((float)(Global.Instance.systemTime - _data.send_time), 0f));

        if (_data.items.Count > 0)
        {
            // The attachment icon shows only when the mail has items and its state is not
            // MAIL_OPER_ASK_SEND.
            if (_data.state == (uint)EM_MAIL_OPER.MAIL_OPER_ASK_SEND)
            {
                mAppendixIcon.enabled = false;
            }
            else
            {
                mAppendixIcon.enabled = true;
            }
        }
        else
        {
            mAppendixIcon.enabled = false;
        }

        // A new mail shows the unread dot and the first envelope sprite, with the read mark
        // hidden; any other state shows the reverse.
        if (_data.state == (uint)EM_MAIL_OPER.MAIL_OPER_NEW)
        {
            unreadPoint.enabled = true;
            mGetIcon.SetSprite("tex_youjian_10");
            mGetIcon.SetNativeSize();
            mReadIcon.enabled = false;
        }
        else
        {
            unreadPoint.enabled = false;
            mGetIcon.SetSprite("tex_youjian_12");
            mGetIcon.SetNativeSize();
            mReadIcon.enabled = true;
        }
    }

    public object data
    {
        get { return _data; }
        set
        {
            // Any value that is not a p_mail is stored as null.
            _data = value as p_mail;
            UpdateUI();
        }
    }

    public int index
    {
        get { return _index; }
        set { _index = value; }
    }

    public void SetSelected(bool value)
    {
        if (value)
        {
            mBg.SetSprite("tex_common_unitbg0");
            mAppendixIcon.SetSprite("tex_youjian");
            mNameText.color = selectedColor;
            mTimeText.color = selectedColor;
            mTitleText.color = selectedColor;
        }
        else
        {
            mBg.SetSprite("tex_common_unitbg1");
            mAppendixIcon.SetSprite("tex_youjian_03");
            mNameText.color = normalColor;
            mTimeText.color = normalColor;
            mTitleText.color = normalColor;
        }
    }
}
