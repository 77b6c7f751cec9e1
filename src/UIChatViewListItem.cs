/*
 * Renders one chat row for a data grid. Assigning data casts it to m_chat_toc and redraws at once.
 * Channel messages get a channel icon and the sender name, coloured with the VIP colour when
 * vip_lv > 0 and a fixed colour otherwise. Any other data is treated as a broadcast and shown with
 * the system icon.
 */
using UnityEngine;

using UnityEngine.UI;
using Game;
using UnityEngine.Events;

public class UIChatViewListItem : MonoBehaviour, IDataRenderer
{
    private TextEx text;

    private GUIChangeSpriteImage ChannelIcon;

    private m_chat_toc _data;

    private int _index;

    /// <summary>
    /// raycastTarget is turned off so the row's text does not catch pointer events; the emoji
    /// child's material shader is refreshed only when that child exists.
    /// </summary>
    private void Awake()
    {
        PropsProxy _pp = this.GetComponent<PropsProxy>();
        text = _pp.Get<TextEx>("TextEx");
        text.raycastTarget = false;
        TextExEmoji emoji = text.GetComponentInChildren<TextExEmoji>();
        if (emoji != null)
        {
            Shaders.RefreshShader(emoji.material as Material);
        }

        ChannelIcon = _pp.Get<GUIChangeSpriteImage>("ChannelIcon");
    }

    /// <summary>
    /// Messages carrying voices get a "#0 " prefix before the text. World rows prepend "#" and the
    /// sender's sex value to the name. A private message sent by the local role is shown as
    /// addressed to receive_id's contact, or as bare text when that contact is unknown. Team rows
    /// set no icon, and unknown channel ids leave the text unchanged.
    /// </summary>
    private void UpdateUI()
    {
        m_chat_msg_toc data;
        string data2;
        p_chat_role contact;
        if (_data is m_chat_msg_toc)
        {
            data = _data as m_chat_msg_toc;
			data2 = data.msg.msg.msg;
            if (data.msg.msg.voices.Count > 0)
            {
                data2 = string.Format("#0 {0}", data2);
            }
            switch (data.id)
            {
                case ChatDataMgr.KCHAT_CHANNEL_GUILD:
                    this.ChannelIcon.SetSprite("gonghui");
                    this.text.text = string.Format("{0}:{1}", TextExRichUtil.Color(data.msg.sender.name, (data.msg.sender.vip_lv > 0)?HtmlUtil.TEXT_EX_VIP_COLOR_WORLD:"91F7A7"), data2);
                    break;
                case ChatDataMgr.KCHAT_CHANNEL_TEAM:
                    this.text.text = string.Format("{0}:{1}", TextExRichUtil.Color(data.msg.sender.name, (data.msg.sender.vip_lv > 0) ? HtmlUtil.TEXT_EX_VIP_COLOR_WORLD : "91F7A7"), data2);
                    break;
                case ChatDataMgr.KCHAT_CHANNEL_WORLD:
                    this.ChannelIcon.SetSprite("shijie");
                    this.text.text = string.Format("#{0}{1}:{2}", data.msg.sender.sex ,TextExRichUtil.Color(data.msg.sender.name, (data.msg.sender.vip_lv > 0) ? HtmlUtil.TEXT_EX_VIP_COLOR_WORLD : "91F7A7"), data2);
                    break;
                case ChatDataMgr.KCHAT_CHANNEL_PRIV:
                    this.ChannelIcon.SetSprite("siliao");

                    if (data.msg.sender.id == Global.Instance.role.id)
                    {
                        contact = ChatDataMgr.Instance.GetContact(data.msg.receive_id);
                        if (contact != null)
                        {
                            this.text.text = string.Format("对{0}说:{1}", TextExRichUtil.Color(contact.name, "91F7A7"), data2);
                        }
                        else
                        {
                            this.text.text = data2;
                        }
                    }
                    else
                    {
                        this.text.text = string.Format("{0}:{1}", TextExRichUtil.Color(data.msg.sender.name, (data.msg.sender.vip_lv > 0) ? HtmlUtil.TEXT_EX_VIP_COLOR_WORLD : "91F7A7"), data2);
                    }
                    break;
                default:
                    break;
            }
            return;
        }

        // Anything that is not m_chat_msg_toc reaches here and is shown as broadcast text.
        Game.m_chat_broadcast_toc broadcastMsg = _data as Game.m_chat_broadcast_toc;
        this.ChannelIcon.SetSprite("xitong");
        this.text.text = broadcastMsg.msg;
    }

    public object data
    {
        get
        {
            return _data;
        }
        // Assigning data redraws the row immediately through UpdateUI.
        set
        {
            _data = value as Game.m_chat_toc;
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

    public void SetSelected(bool value)
    {
    }
}
