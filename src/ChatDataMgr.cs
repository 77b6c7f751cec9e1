/*
 * Holds the client's chat state: capped per-channel lists, a combined recent list, per-contact
 * private threads, a contact list ordered by recent activity, per-channel cooldown items, and GM
 * messages saved per role on the device. It is a lazily created singleton. Its constructor loads
 * channel configs, builds one cooldown item per config, adds the GM contact and loads saved GM
 * messages before creating the empty lists. Each Add method appends a message, drops the oldest
 * entry once a cap is exceeded, and raises update events. ChatController feeds these methods from
 * socket messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Game;

/// <summary>
/// 聊天数据
/// </summary>
public class ChatDataMgr : BaseChatDataMgr
{
    #region MAP
    /// <summary>
    /// 地图聊天时间
    /// </summary>
	public static readonly int MAP_TALK_TIME = 6;
    /// <summary>
    /// 地图聊天cd时间
    /// </summary>
	public static readonly int MAP_TALK_CD_TIME = 10;
    #endregion
    /// <summary>
    /// 说话时间
    /// </summary>
	public static readonly float TALK_TIME = 8;
    /// <summary>
    /// 说话cd时间
    /// </summary>
	public static readonly int TALK_CD_TIME = 8;
	

    /// <summary>
    /// 获取归属频道的key
    /// </summary>
    public static int KCHAT_CHANNEL_ALL = 999;
    

    #region config
	/// <summary>
    /// 聊天配置
    /// </summary>
    private Dictionary<uint, ChatConfig> chatConfigs;

	/// <summary>
	/// 聊天CD配置
	/// </summary>
    private Dictionary<uint, ChatChannelCDItem> chatCDs;

    #endregion

	#region data

    /// <summary>
    /// 所有消息类型
    /// </summary>
    public List<Game.m_chat_toc> allMsg;
    /// <summary>
    /// 当前世界消息类型
    /// </summary>
    public List<m_chat_msg_toc> worldMsg;
    /// <summary>
    /// 当前公会消息类型
    /// </summary>
    public List<m_chat_msg_toc> guildMsg;
    /// <summary>
    /// 当前队伍类型
    /// </summary>
    public List<m_chat_msg_toc> teamMsg;
    /// <summary>
    /// 当前广播类型
    /// </summary>
    public List<m_chat_broadcast_toc> broadcastMsg;
    /// <summary>
    /// 私聊对象
    /// </summary>
    public Dictionary<uint, List<m_chat_msg_toc>> pirsMsg;
    /// <summary>
    /// GM 类型
    /// </summary>
    public List<m_chat_msg_toc> gmMsg;

	/// <summary>
    /// 联系人最近消息时间
    /// {key:联系人id, value:时间}
    /// </summary>
    private Dictionary<uint, double> contactsTime = new Dictionary<uint, double>();

    /// <summary>
    /// 联系人列表
    /// </summary>
    public List<p_chat_role> contacts = new List<p_chat_role>();
    /// <summary>
    /// 持续的时间
    /// </summary>
    public int takeSecond = 5;
    /// <summary>
    /// 世界消息缓存上限
    /// </summary>
    private uint worldMax = 30;
    /// <summary>
    /// 队伍消息缓存上限
    /// </summary>
    private uint teamMax = 30;
    /// <summary>
    /// 私聊消息缓存上限
    /// </summary>
    private uint pirsMax = 30;
    /// <summary>
    /// 所有消息缓存上限
    /// </summary>
    private uint allMax = 50;
    /// <summary>
    /// GM消息缓存上限
    /// </summary>
    private uint gmMax = 20;
    /// <summary>
    /// 广播消息缓存上限
    /// </summary>
    private uint broadcastMax = 15;
    /// <summary>
    /// GM的id
    /// </summary>
    public uint gm_roleid = 999;
    /// <summary>
    /// 最后发送的世界消息
    /// </summary>
    public string lastWorldText;
    /// <summary>
    /// 最后发送的公会消息
    /// </summary>
    public string lastGuildText;
    /// <summary>
    /// 最后私聊的角色id
    /// </summary>
    public uint lastPirsid;

	#endregion
	
	//实例
	private static ChatDataMgr instance;

    /// <summary>
    /// 构造方法
    /// </summary>
    private ChatDataMgr()
    {
        // A second construction only logs and leaves the object uninitialized. Instance creates
        // the one instance on first access.
        if (instance != null)
        {
            GLogger.LogError("ChatDataMgr is singleton");
            return;
        }

        gm_roleid = 999;
        // Configs must load first because InitChannelCD iterates them to build the cooldown items.
        InitConfig();
        InitChannelCD();
        CreateGMContact();
        // The GM file name includes the current role id, so the role must be known when the
        // singleton is first created.
        ImportGMData();
        //所有消息处置
        allMsg = new List<m_chat_toc>();
        //世界聊天处置
        worldMsg = new List<m_chat_msg_toc>();
        //公会聊天处置
        guildMsg = new List<m_chat_msg_toc>();
        //队伍聊天处置
        teamMsg = new List<m_chat_msg_toc>();
        //广播处置
        broadcastMsg = new List<m_chat_broadcast_toc>();
        pirsMsg = new Dictionary<uint, List<m_chat_msg_toc>>();

    }
    
    /// <summary>
    /// 清除数据
    /// </summary>
    public void CleanMsg()
    {
        // Empties every message list, then reloads GM messages from the device, so GM history
        // survives a clear. Contacts and cooldown items are kept.
        allMsg.Clear();
        //世界聊天处置
        worldMsg.Clear();

        //公会聊天处置
        guildMsg.Clear();

        //队伍聊天处置
        teamMsg.Clear();

        //广播处置
        broadcastMsg.Clear();

        pirsMsg.Clear();
        gmMsg.Clear();

        ImportGMData();

    }


    #region use init

    public static ChatDataMgr Instance
    {
        get
        {

            if (instance == null)
            {

                // Created on first access. All loading happens in the constructor.
                instance = new ChatDataMgr();

            }

            return instance;
        }
    }

    /// <summary>
    /// 初始化聊天配置
    /// </summary>
    private void InitConfig()
    {
        if (chatConfigs == null)
        {
            // Config keys index both chatConfigs and chatCDs.
            chatConfigs = XMLReader.ReadBinaryConfigs<uint, ChatConfig>("f_chat");
        }
    }

    /// <summary>
    /// 初始化 CD
    /// </summary>
    private void InitChannelCD()
    {
        if (chatCDs == null)
        {
            chatCDs = new Dictionary<uint, ChatChannelCDItem>();

            ChatChannelCDItem cdItem;
            foreach (var item in chatConfigs)
            {
                cdItem = new ChatChannelCDItem();

                // Each item is registered with the update loop so it counts down and sends its own
                // state-change events.
                Singleton<UpdateManager>.Instance.AddUpdate(cdItem);

                cdItem.SetData(item.Value.id, item.Value.cd);
                chatCDs[item.Key] = cdItem;
            }
        }
    }

    #endregion

    #region core

    /// <summary>
    /// 设置频道 输入状态
    /// </summary>
    public void SetChannelState(int channel, CHAT_INPUT_STATE state)
    {
        ChatChannelCDItem cdItem;
        // Channels without a config are ignored silently.
        if (chatCDs.TryGetValue((uint)channel, out cdItem))
        {
            cdItem.state = state;
        }

    }

    /// <summary>
    /// 获取频道 输入状态
    /// </summary>
    public ChatChannelCDItem GetChannelState(int channel)
    {
        ChatChannelCDItem cdItem;
        if (chatCDs.TryGetValue((uint)channel, out cdItem))
        {
            return cdItem;
        }

        // Returns null for a channel with no config, so callers must check the result.
        return null;

    }

    public void AddBroadcastMsg(m_chat_broadcast_toc vo)
    {
        broadcastMsg.Add(vo);

        // At most 15 broadcasts are kept; adding a 16th removes the oldest at index 0.
        if (broadcastMsg.Count > broadcastMax)
        {
            broadcastMsg.RemoveAt(0);
        }

        AddAllMsg(vo);
    }

    public void AddWorldMsg(m_chat_msg_toc vo)
    {
        // The player's own text is remembered as lastWorldText.
        if (vo.msg.sender.id == Singleton<Global>.Instance.role.id)
        {
            lastWorldText = vo.msg.msg.msg;
        }

        worldMsg.Add(vo);
        
        // The world list is capped at 30 entries, dropping the oldest first.
        if (worldMsg.Count > worldMax)
            worldMsg.RemoveAt(0);

        AddAllMsg(vo);

        // This event follows the CHAT_ALL_UPDATE that AddAllMsg raised.
        GameDispatcher.Dispatch("CHAT_CHANNEL_UPDATE", (int)vo.id);
    }

    public void AddGuildMsg(m_chat_msg_toc vo)
    {
        if (vo.msg.sender.id == Singleton<Global>.Instance.role.id)
        {
            lastGuildText = vo.msg.msg.msg;
        }

        guildMsg.Add(vo);
        
        if (guildMsg.Count > worldMax)
            guildMsg.RemoveAt(0);

        AddAllMsg(vo);

        // When the guild tab is not the one on screen, the guild group's "all" unread marker is
        // lit.
        if (UIChatViewII.currentChannel != BaseChatDataMgr.KCHAT_CHANNEL_GUILD)
        {
            Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.CHAT_GUILD_GROUP, "all");
        }

        GameDispatcher.Dispatch("CHAT_CHANNEL_UPDATE", (int)vo.id);

    }

    public void AddGMMsg(m_chat_msg_toc vo)
    {
        

        // Only messages from someone else who is not the selected role light an unread marker and
        // set lastPirsid.
        if (vo.msg.sender.id != Singleton<Global>.Instance.role.id && ChatController.Instance.currentRole != vo.msg.sender.id)
        {
            Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.CHAT_PRIV_GROUP,vo.msg.sender.id);

            if (Singleton<HotPointMgr>.Instance.HasGroupHot(HotPointMgr.CHAT_PRIV_GROUP))
            {
                Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.CHAT_PRIV_GROUP, "all");
            }
            else
            {
                Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.CHAT_PRIV_GROUP, "all");
            }

            lastPirsid = vo.msg.sender.id;

        }
           

        gmMsg.Add(vo);
        // Sorting by send time ascending lets the cap drop the earliest message even when an older
        // one arrives late. With 20 stored, a 21st add removes whichever has the smallest time.
        gmMsg.Sort(gmCompare);
        if (gmMsg.Count > gmMax)
            gmMsg.RemoveAt(0);

        // The whole GM list is rewritten to disk on every add.
        ExportGMData();

        GameDispatcher.Dispatch<int>("CHAT_CHANNEL_UPDATE", BaseChatDataMgr.KCHAT_CHANNEL_GM);

        

    }

    /// <summary>
    /// Orders messages by msg.time ascending, and equal times compare equal.
    /// </summary>
    static int gmCompare(m_chat_msg_toc mailA, m_chat_msg_toc mailB)
    {
        if (mailA.msg.time > mailB.msg.time)
            return 1;
        else if (mailA.msg.time < mailB.msg.time)
            return -1;
        else
            return 0;
    }

    public void AddPirsMsg(m_chat_msg_toc vo, uint role_id = 0)
    {
        if (vo.msg.sender.id != Singleton<Global>.Instance.role.id)
        {
            // Incoming senders are added or refreshed as contacts, which moves them up the sorted
            // list.
            AddContact(vo.msg.sender);

            if (ChatController.Instance.currentRole != vo.msg.sender.id)
            {

                Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.CHAT_PRIV_GROUP, vo.msg.sender.id);

                if (Singleton<HotPointMgr>.Instance.HasGroupHot(HotPointMgr.CHAT_PRIV_GROUP))
                {
                    Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.CHAT_PRIV_GROUP, "all");
                }
                else
                {
                    Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.CHAT_PRIV_GROUP, "all");
                }


                lastPirsid = vo.msg.sender.id;
            }

          

        }

        List<m_chat_msg_toc> list;
        // The thread key comes from GetContactId.
        uint contactId = GetContactId(vo);
        if (pirsMsg.TryGetValue(contactId, out list))
        {
            // An existing thread keeps at most 30 messages. A new thread is created holding its
            // first message.
            pirsMsg[contactId].Add(vo);

            if (pirsMsg[contactId].Count > pirsMax)
            {
                pirsMsg[contactId].RemoveAt(0);
            }

        }
        else
        {
            pirsMsg[contactId] = new List<m_chat_msg_toc>();
            pirsMsg[contactId].Add(vo);
        }

        AddAllMsg(vo);
        GameDispatcher.Dispatch("CHAT_CHANNEL_UPDATE", (int)vo.id);
    }

    /// <summary>
    /// The team list is capped at 30 entries and raises a channel update with the message's channel
    /// id.
    /// </summary>
    public void AddTeamMsg(m_chat_msg_toc vo, uint role_id = 0)
    {
        teamMsg.Add(vo);
        
        if (teamMsg.Count > teamMax)
            teamMsg.RemoveAt(0);

        GameDispatcher.Dispatch("CHAT_CHANNEL_UPDATE", (int)vo.id);
    }


    /// <summary>
    /// 获取聊天消息所属于的 id
    /// </summary>
    /// <param name="vo"></param>
    /// <returns></returns>
    private uint GetContactId(m_chat_msg_toc vo)
    {
        // A nonzero receiver id wins, so a message with a receiver is filed under that receiver.
        // Otherwise the sender's id is used.
        if (vo.msg.receive_id != 0)
        {
            return vo.msg.receive_id;
        }
        else
        {
            return vo.msg.sender.id;
        }
    }

    /// <summary>
    /// 获取消息存储列表
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public List<m_chat_msg_toc> GetContactList(uint id)
    {
        // An unknown id gets a new empty thread stored in pirsMsg, so this lookup also adds
        // entries.
        List<m_chat_msg_toc> list;
        if (!pirsMsg.TryGetValue(id, out list))
        {
            list = new List<m_chat_msg_toc>();
            pirsMsg[id] = list;
        }

        return list;

    }


    public void AddAllMsg(m_chat_toc vo)
    {
        allMsg.Add(vo);

        // The combined list keeps 50 entries, and every add raises CHAT_ALL_UPDATE.
        if (allMsg.Count > allMax)
        {
            allMsg.RemoveAt(0);
        }

        GameDispatcher.Dispatch("CHAT_ALL_UPDATE");

    }

    /// <summary>
    /// 添加聊天历史消息
    /// </summary>
    /// <returns></returns>
    public void AddHistoryMsg(byte id, List<p_chat_info>  msgs)
    {
        // Each entry is wrapped with the given channel id and added to both the world and combined
        // lists under the same caps. No per-message events fire and lastWorldText is not updated;
        // one CHAT_HISTORY_UPDATE follows. For example, 40 entries leave the last 30 in worldMsg.
        m_chat_msg_toc tmp;
        for (int i = 0; i < msgs.Count; i++) 
        {
            tmp = new m_chat_msg_toc();
            tmp.id = id;
            tmp.msg = msgs[i];
            worldMsg.Add(tmp);

            if (worldMsg.Count > worldMax)
                worldMsg.RemoveAt(0);

            allMsg.Add(tmp);
              

            if (allMsg.Count > allMax)
            {
                allMsg.RemoveAt(0);
            }
        }
        
        GameDispatcher.Dispatch("CHAT_HISTORY_UPDATE");
    }

    #endregion

    #region 联系人


    /// <summary>
    /// 创建 GM 聊天 联系人
    /// </summary>
    /// <returns></returns>
    public void CreateGMContact()
    {
        // The GM contact is added with no contactsTime entry. ContactCompare treats a missing time
        // as MaxValue, which keeps it at the front.
        p_chat_role data = new p_chat_role();
        data.id = gm_roleid;
        data.name = "客服";
        data.head_url = "";
        data.carrer = 10;
        contacts.Add(data);
    }

	/// <summary>
    /// 创建联系人
    /// </summary>
    /// <returns></returns>
    public p_chat_role CreateContact(p_role_view role)
    {

        // An existing contact is updated in place and returned. Otherwise a new object is returned
        // without being added to contacts.
        for (int i = 0; i < contacts.Count; i++)
        {
            if (contacts[i].id == role.id)
            {
                contacts[i].id = role.id;
                contacts[i].name = role.name;
                contacts[i].head_url = role.head_url;
                contacts[i].carrer = role.carrer;
                return contacts[i];
            }
        }
        
		return new p_chat_role() { id = role.id, name = role.name, head_url = role.head_url, carrer = role.carrer };
    }

    /// <summary>
    /// 添加联系人
    /// </summary>
    /// <param name="contact"></param>
    public void AddContact(p_chat_role contact)
    {
        // A matching id replaces the stored object, stamps the current time and re-sorts the list.
        for (int i = 0; i < contacts.Count; i++)
        {
            if (contacts[i].id == contact.id)
            {
                contacts[i] = contact;
                contactsTime[contact.id] = Singleton<Global>.Instance.systemTime;
                contacts.Sort(ContactCompare);

                GameDispatcher.Dispatch("CHAT_CONTACT_UPDATE");
                return;
            }
        }

        contacts.Add(contact);
        if (contact.id == gm_roleid )
        {
            // The GM id gets MaxValue so it always sorts to the front.
            contactsTime[contact.id] = double.MaxValue;
        }
        else
        {
            contactsTime[contact.id] = Singleton<Global>.Instance.systemTime;
        }
        contacts.Sort(ContactCompare);

        GameDispatcher.Dispatch("CHAT_CONTACT_UPDATE");
    }

    /// <summary>
    /// Sorts newest first: the larger time returns -1. Ids without a recorded time count as
    /// MaxValue.
    /// </summary>
    private int ContactCompare(p_chat_role contactA, p_chat_role contactB)
    {
        double idxA;
        if (!contactsTime.TryGetValue(contactA.id, out idxA))
        {
            idxA = double.MaxValue;
        }

        double idxB;
        if (!contactsTime.TryGetValue(contactB.id, out idxB))
        {
            idxB = double.MaxValue;
        }

        if (idxA > idxB)
        {
            return -1;
        }
        else if (idxA < idxB)
        {
            return 1;
        }
        else
            return 0;
    }


    /// <summary>
    /// 删除联系人
    /// </summary>
    /// <param name="id"></param>
    public void RemoveContact(uint id)
    {
        // Removes only the first match. Its contactsTime entry and message thread are kept.
        for (int i = 0; i < contacts.Count; i++)
        {
            if (contacts[i].id == id)
            {
                contacts.RemoveAt(i);

                GameDispatcher.Dispatch("CHAT_CONTACT_UPDATE");

                return;
            }
        }
    }


    /// <summary>
    /// 获取联系人
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public p_chat_role GetContact(uint id)
    {

        // Linear search by id, returning null when the id is absent.
        for (int i = 0; i < contacts.Count; i++)
        {
            if (contacts[i].id == id)
            {
                return contacts[i];
            }
        }

        return null;

    }

    //保存联系人
    public void SaveContact()
    {
    }


    //初始化联系人
    public void InitContacts()
    {
    }

    /// <summary>
    /// 与同一联系人的上一条消息间隔超过十分钟时返回 true，用于显示时间
    /// </summary>
    /// <param name="vo"></param>
    /// <returns></returns>
    public bool CheckTime(m_chat_msg_toc vo)
    {

        // Finds vo in its contact's thread and compares it with the message just before it.
        uint contactId = GetContactId(vo);

        List<m_chat_msg_toc> list = GetContactList(contactId);

        int idx = list.IndexOf(vo);

        if (idx < 1)
        {
            return false;
        }

        m_chat_msg_toc pVo = list[idx - 1];

        // The gap must exceed 600 seconds. With the previous message at 1000, a time of 1601
        // returns true and 1600 returns false.
        if (pVo.msg.time + 10 * 60 < vo.msg.time)
        {
            return true;
        }

        return false;
       
    }
    #endregion

    /// <summary>
    /// 清除队伍消息
    /// </summary>
    public void CleanTeamMsg()
    {
        teamMsg.Clear();
    }

    /// <summary>
    /// 保存GM消息到本地
    /// </summary>
    public void ExportGMData()
    {
        ByteArray ba = ByteArray.Creator();
        // The file holds an unsigned 16-bit count followed by each message's own serialization.
        ba.WriteUShort((ushort)gmMsg.Count);
        int i;
        for (i = 0; i < gmMsg.Count; i++)
        {
            gmMsg[i].write(ba);
        }
        string dir = Application.persistentDataPath + "/chat/";
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        // The file is "gm" plus the current role id, so each role keeps its own GM history.
        string path = Application.persistentDataPath + "/chat/gm"+Singleton<Global>.Instance.role.id;
        FileTools.Save(path, ba.Buff);
    }

    /// <summary>
    /// 从本地获取GM数据
    /// </summary>
    private void ImportGMData()
    {
        string dir = Application.persistentDataPath + "/chat/";
        // A missing directory, or a missing file for this role, yields an empty list.
        if(!Directory.Exists(dir))
        {
            gmMsg = new List<m_chat_msg_toc>();
            return;
        }

        string path = Application.persistentDataPath + "/chat/gm" + Singleton<Global>.Instance.role.id;
        if (FileTools.IsExistFile(path))
        {
            byte[] buff = FileTools.FileToBytes(path);
            // XMLReader parses the saved bytes back into messages.
            gmMsg = XMLReader.ReadBinaryConfigs<m_chat_msg_toc>(buff,"");
        }
        else
        {
            gmMsg = new List<m_chat_msg_toc>();
        }
    }
    /// <summary>
    /// Returns true when any stored GM message has exactly this send time; the time is the only
    /// match key.
    /// </summary>
    public bool HasGMMsg(uint time )
    {
        for (int i = 0; i < gmMsg.Count; i++)
        {
            if (time == gmMsg[i].msg.time)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Turns a mail into a GM-channel message from the GM contact to the player, with subject and
    /// content on separate lines. AddGMMsg then sorts, caps and saves it.
    /// </summary>
    public void AddGMMsgFormMail(p_mail mail)
    {
        m_chat_msg_toc vo = new m_chat_msg_toc();
        vo.id = BaseChatDataMgr.KCHAT_CHANNEL_GM;
        vo.msg.receive_id = Singleton<Global>.Instance.role.id;
        vo.msg.time = mail.send_time;
        p_chat_role chatRole = new p_chat_role();
        chatRole.id = gm_roleid;
        chatRole.name = "客服";
        chatRole.head_url = "";
        chatRole.carrer = 10;
        vo.msg.sender = chatRole;
        vo.msg.msg.msg =  mail.subject + "\n" + mail.content;

        AddGMMsg(vo);
    }
}
