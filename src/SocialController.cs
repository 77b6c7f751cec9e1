/*
 * Sends the social module's requests to the server, handles the matching replies, and feeds the
 * results into SocialDataMgr or the game event bus. Each Request method builds an outgoing packet
 * and sends it. The reply handler registered for that packet's reply name checks the error code,
 * then updates cached lists or dispatches an event for the UI. A four-bit social mask drives the
 * social red dots. OnSocialChange turns the mask into hot points and then calls
 * RequestUpdateSocialHot, which reads the hot points back into a mask and reports it to the
 * server. Login applies the stored mask and loads the attention and black lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class SocialController : BaseController<SocialController>
{
    /// <summary>
    /// Set only when OPEN_SOCIAL_PANEL fires, so it is null before the panel is first opened.
    /// OnSocialChange treats null as a closed panel and lights every red dot whose bit is set.
    /// </summary>
    private UISocialPanel socialPanel;
    /// <summary>
    /// Each handler below casts the incoming header to one reply type, so it only works for the
    /// message name it is registered under here.
    /// </summary>
    protected override void InitListeners()
    {
        base.InitListeners();
        AddSocketListener("m_social_list_toc", OnReponseSocialList);
        AddSocketListener("m_social_set_toc", OnReponseSocialSet);
        AddSocketListener("m_social_del_toc", OnReponseSocialDel);
        AddSocketListener("m_social_hot_toc", OnReponseSocialHot);
        AddSocketListener("m_social_atlist_toc", OnReponseSocialAtList);  
        AddSocketListener("m_social_uplist_toc", OnReponseSocialUpList);
        AddSocketListener("m_role_view_toc", OnReponseRoleView);
        AddSocketListener("m_social_notename_toc", OnReponseSocialNoteName);
        AddSocketListener("m_role_ex_toc", OnReponseRoleEx);

        //派发模块相关
        GameDispatcher.AddEventListener("LOGIN_SUCC", OnLoginSucc);
        GameDispatcher.AddEventListener("OPEN_SOCIAL_PANEL", OnOpenSocialPanel);
    }

    /// <summary>
    /// ErrorTips returns true on an error reply, and then nothing is dispatched. On success, list
    /// items listening for PLAYER_NOTE_NAME_UPDATE update their own copy of the note name.
    /// </summary>
    private void OnReponseSocialNoteName(Game.m_hdr hdr)
    {
        var response = hdr as Game.m_social_notename_toc;
        if (Errors.ErrorTips(response.errno, response.strerrno))
        {
            return;
        }
        GameDispatcher.Dispatch<uint, string>("PLAYER_NOTE_NAME_UPDATE", response.id, response.notename);
    }
    /// <summary>
    /// Nothing changes locally here; the new note name shows only after the server's reply reaches
    /// OnReponseSocialNoteName.
    /// </summary>
    public void RequestSocialNoteName(uint roleId, string noteName)
    {
        Game.m_social_notename_tos pak = new Game.m_social_notename_tos();
        pak.id = roleId;
        pak.notename = noteName;
        SendSocketMessage(pak);
    }
    /// <summary>
    /// Caches the panel so OnSocialChange can check which tab is open.
    /// </summary>
    private void OnOpenSocialPanel()
    {
        socialPanel = SingletonMonoBehaviour<UIPanelMgr>.Instance.socialPanel;
        socialPanel.ShowUI();
    }
    #region 二维码
    /// <summary>
    /// Accepts the text that GetPlayerQRCode encodes. For example, "get_role_social,1024" requests
    /// a role view of id 1024. A different prefix or a string with no comma is ignored. A
    /// non-numeric id throws in uint.Parse, the exception is swallowed, and the scan does nothing.
    /// </summary>
    public void ScanQRCode(string value)
    {
        string[] strs = value.Split(',');
        if (strs.Length > 1)
        {
            if (strs[0] == "get_role_social")
            {
                try
                {
                    RequestRoleView(uint.Parse(strs[1]));
                }
                catch (System.Exception)
                {
                }
            }
        }
    }
    /// <summary>
    /// Encodes "get_role_social,&lt;own role id&gt;" as a 256 by 256 texture, which is the format
    /// ScanQRCode parses.
    /// </summary>
    public Texture2D GetPlayerQRCode()
    {
        string value = "get_role_social," + Global.Instance.role.id;
        return QrCodeCreateUtil.GetCreateQrCodeTexture(value, 256, 256);
    }
    /// <summary>
    /// When the device has no back camera, a tip is shown and the camera scan is not opened.
    /// </summary>
    public void GetScanQRCode()
    {
        if (!FNSdk.current.HasBackCamera())
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("当前设备没有摄像头，无法扫码");
            return;
        }
        FNSdk.current.OpenCameraScan();
    }
    #endregion
    /// <summary>
    /// The reply replaces both the attention and the black list as full snapshots.
    /// </summary>
    public void RequestSocialAtList()
    {
        Game.m_social_atlist_tos pak = new Game.m_social_atlist_tos();
        SendSocketMessage(pak);
    }
    /// <summary>
    /// SetAtList and SetBlList each clear their dictionary before refilling it, so entries missing
    /// from this reply are dropped.
    /// </summary>
    private void OnReponseSocialAtList(Game.m_hdr hdr)
    {
        var response = hdr as Game.m_social_atlist_toc;

        Singleton<SocialDataMgr>.Instance.SetAtList(response.atten_list);
        Singleton<SocialDataMgr>.Instance.SetBlList(response.bk_list);
    }
    /// <summary>
    /// Carries a single state change. A social value of 1 updates the attention list and any other
    /// value updates the black list. In both lists a state of 0 removes the role.
    /// </summary>
    private void OnReponseSocialUpList(Game.m_hdr hdr)
    {
        var response = hdr as Game.m_social_uplist_toc;

        if (response.social == 1)
        {
            Singleton<SocialDataMgr>.Instance.UpdateAtList(response.atten_state);
        }
        else
        {
            Singleton<SocialDataMgr>.Instance.UpdateBlList(response.atten_state);
        }
    }
    /// <summary>
    /// opsrc 99 tags the request, so the reply handler can tell replies to this request apart from
    /// other role view replies.
    /// </summary>
    public void RequestRoleView(uint roleid)
    {
        Game.m_role_view_tos pak = new Game.m_role_view_tos();
        pak.opsrc = 99;
        pak.role_id = roleid;
        SendSocketMessage(pak);
    }
    /// <summary>
    /// An error reply is dropped without a tip. Only replies that echo opsrc 99 raise
    /// SOCIAL_ROLE_VIEW.
    /// </summary>
    private void OnReponseRoleView(Game.m_hdr hdr)
    {
        var response = hdr as Game.m_role_view_toc;
        if (response.errno != 0)
        {
            return;
        }
        if (response.opsrc == 99)
        {
            GameDispatcher.Dispatch<Game.p_role_view>("SOCIAL_ROLE_VIEW", response.role);
        }
    }
    /// <summary>
    /// SORT_BOTH_ATT (99) is never sent as a sort id; it becomes sort_id 1 with both_attention set.
    /// Any other value is sent unchanged, so sort 3 gives sort_id 3 with both_attention false.
    /// </summary>
    public void RequestSocialList(byte group, uint page, byte sort = 1)
    {
        Game.m_social_list_tos pak = new Game.m_social_list_tos();
        pak.group = group;
        pak.page = page;
        if (sort == SocialDataMgr.SORT_BOTH_ATT)
        {
            pak.sort_id = 1;
            pak.both_attention = true;
        }
        else
        {
            pak.sort_id = sort;
            pak.both_attention = false;
        }
        SendSocketMessage(pak);
    }
    /// <summary>
    /// Page 1 rebuilds the group's list at the server's total size. Later pages only fill slots of
    /// a list that already exists, so page 1 of a group must arrive before its other pages.
    /// </summary>
    private void OnReponseSocialList(Game.m_hdr hdr)
    {
        var response = hdr as Game.m_social_list_toc;
        if (response.page == 1)
        {
            Singleton<SocialDataMgr>.Instance.SetSocialList(response);
        }
        else
        {
            Singleton<SocialDataMgr>.Instance.UpdateSocialList(response);
        }
    }
    /// <summary>
    /// Asking to follow your own id shows a tip and sends no packet.
    /// </summary>
    public void RequestSocialSet(uint id, byte group)
    {
        if (id == Singleton<Global>.Instance.role.id)
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("你无须关注自己");
            return;
        }

        Game.m_social_set_tos pak = new Game.m_social_set_tos();
        pak.id = id;
        pak.group = group;
        SendSocketMessage(pak);
    }
    /// <summary>
    /// For group 1, the list is reloaded from page 1 with the current sort, but only while group 1
    /// is the group on screen. The fans count of that role in the cached group 2 list is raised,
    /// and a tip is shown. Group 4 only shows a tip. Other groups do nothing.
    /// </summary>
    private void OnReponseSocialSet(Game.m_hdr hdr)
    {
        var response = hdr as Game.m_social_set_toc;
        if (Errors.ErrorTips(response.errno, response.strerrno))
        {
            return;
        }
        if (response.group == 1)
        {
            if (response.group == SocialDataMgr.currentGroup)
            {
                RequestSocialList(response.group, 1, SocialDataMgr.currentSortType);   
            }
            Singleton<SocialDataMgr>.Instance.UpdateLocalFans(response.id, true);
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("成功关注");
        }
        else if (response.group == 4)
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("成功拉黑名单");
        }
      
    }
    /// <summary>
    /// The reply removes the role from the cached list of the same group.
    /// </summary>
    public void RequestSocialDel(uint id, byte group)
    {
        Game.m_social_del_tos pak = new Game.m_social_del_tos();
        pak.id = id;
        pak.group = group;
        SendSocketMessage(pak);
    }
    /// <summary>
    /// The group-specific tips and the fans decrement run first. The removal from the cached list
    /// then runs for every group.
    /// </summary>
    private void OnReponseSocialDel(Game.m_hdr hdr)
    {
        var response = hdr as Game.m_social_del_toc;
        if (Errors.ErrorTips(response.errno, response.strerrno))
        {
            return;
        }
        if (response.group == 4)
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("成功移出黑名单");
        }
        if (response.group == 1)
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("成功取消关注");
            Singleton<SocialDataMgr>.Instance.UpdateLocalFans(response.id, false);
        }
        Singleton<SocialDataMgr>.Instance.UpdateSocialListDel(response.group, response.id);
    }
    /// <summary>
    /// Packs the four social hot points into one bit mask: SOCIAL_CAN_ADD 1, SOCIAL_FRIEND_MSG 2,
    /// SOCIAL_ATTENTION_ROLE 4, SOCIAL_NEAR_ROLE 8. For example, active SOCIAL_CAN_ADD and
    /// SOCIAL_NEAR_ROLE give 9. The mask is sent on every call.
    /// </summary>
    public void RequestUpdateSocialHot() 
    {
        Game.m_social_hot_tos pak = new Game.m_social_hot_tos();
        byte social = 0;
        if (Singleton<HotPointMgr>.Instance.HasActiveHot(HotPointMgr.SOCIAL_GROUP, (byte)HotPointType.SOCIAL_CAN_ADD))
        {
            social |= 1;
        }
        if (Singleton<HotPointMgr>.Instance.HasActiveHot(HotPointMgr.SOCIAL_GROUP, (byte)HotPointType.SOCIAL_FRIEND_MSG))
        {
            social |= 2;
        }
        if (Singleton<HotPointMgr>.Instance.HasActiveHot(HotPointMgr.SOCIAL_GROUP, (byte)HotPointType.SOCIAL_ATTENTION_ROLE))
        {
            social |= 4;
        }
        if (Singleton<HotPointMgr>.Instance.HasActiveHot(HotPointMgr.SOCIAL_GROUP, (byte)HotPointType.SOCIAL_NEAR_ROLE))
        {
            social |= 8;
        }
        pak.social = social;
        SendSocketMessage(pak);

        // OnSocialChange ends by calling this method again. This comparison re-enters it only when
        // the mask read from the hot points differs from the one stored on the role.
        if (Global.Instance.role.social != pak.social)
        {
            OnSocialChange(pak.social);
        }
    }
    /// <summary>
    /// Applies the server's mask as if it had changed locally, which also reports the resulting
    /// mask back.
    /// </summary>
    private void OnReponseSocialHot(Game.m_hdr hdr)
    {
        var response = hdr as Game.m_social_hot_toc;
        OnSocialChange(response.social);
    }

    /// <summary>
    /// Skipped when no role is loaded. Otherwise the saved mask restores the red dots, and then the
    /// attention and black lists are fetched.
    /// </summary>
    private void OnLoginSucc()
    {
        if (Global.Instance.role != null)
        {
            OnSocialChange(Global.Instance.role.social);
            RequestSocialAtList();
        }
    }
    #region 简易的玩家信息

    /// <summary>
    /// The reply replaces SocialDataMgr's whole role list instead of merging into it.
    /// </summary>
    public void RequestRoleEx(List<uint> roles)
    {
        Game.m_role_ex_tos pak = new Game.m_role_ex_tos();
        pak.roles = roles;
        SendSocketMessage(pak);
    }

    private void OnReponseRoleEx(Game.m_hdr hdr)
    {
        var response = hdr as Game.m_role_ex_toc;
        Singleton<SocialDataMgr>.Instance.SetRoleEx(response.roles);
    }
    #endregion
    #region 主菜单红点处理
    /// <summary>
    /// Stores the mask on the role, then handles each bit in turn. A set bit lights its hot point
    /// unless the panel is open on that bit's tab: bit 1 matches tab 0, bit 2 tab 1, bit 4 tab 3,
    /// bit 8 tab 2. A clear bit always turns its hot point off. For example, 5 lights
    /// SOCIAL_CAN_ADD and SOCIAL_ATTENTION_ROLE and clears the other two.
    /// </summary>
    public void OnSocialChange(byte social)
    {
        Global.Instance.role.social = social;
        if ((social & 1) == 1)
        {
            if (socialPanel == null || !socialPanel.IsOpen() || socialPanel.mTopBar.selectedIndex != 0)
            { 
                //这里红点会有风险
                Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.SOCIAL_GROUP, (byte)HotPointType.SOCIAL_CAN_ADD);
            }
            
        }
        else
        {
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.SOCIAL_GROUP, (byte)HotPointType.SOCIAL_CAN_ADD);
        }

        if ((social >> 2 & 1) == 1)
        {
            if (socialPanel == null || !socialPanel.IsOpen() || socialPanel.mTopBar.selectedIndex != 3)
            {
                //这里红点会有风险
                Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.SOCIAL_GROUP, (byte)HotPointType.SOCIAL_ATTENTION_ROLE);
            }
            
        }
        else
        {
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.SOCIAL_GROUP, (byte)HotPointType.SOCIAL_ATTENTION_ROLE);
        }
        if ((social >> 1 & 1) == 1)
        {
            
            if (socialPanel == null || !socialPanel.IsOpen() || socialPanel.mTopBar.selectedIndex != 1)
            {
                //这里红点会有风险
                Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.SOCIAL_GROUP, (byte)HotPointType.SOCIAL_FRIEND_MSG);
            }
        }
        else
        {
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.SOCIAL_GROUP, (byte)HotPointType.SOCIAL_FRIEND_MSG);
        }
        if ((social >> 3 & 1) == 1)
        {
            if (socialPanel == null || !socialPanel.IsOpen() || socialPanel.mTopBar.selectedIndex != 2)
            {
                //这里红点会有风险
                Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.SOCIAL_GROUP, (byte)HotPointType.SOCIAL_NEAR_ROLE);
            }
 
        }
        else
        {
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.SOCIAL_GROUP, (byte)HotPointType.SOCIAL_NEAR_ROLE);
        }

        // Runs after the four updates, so the group's "all" dot reflects the new state of the
        // whole group.
        if (Singleton<HotPointMgr>.Instance.HasGroupHot(HotPointMgr.SOCIAL_GROUP))
        {
            Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.SOCIAL_GROUP, "all");
        }
        else
        {
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.SOCIAL_GROUP, "all");
        }

        // Reports the mask rebuilt from the hot points, which can differ from the incoming one
        // when a tab suppressed a dot.
        RequestUpdateSocialHot();
    }
    #endregion
}
