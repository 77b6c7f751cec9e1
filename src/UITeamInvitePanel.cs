using UnityEngine;
using UnityEngine.UI;
using Game;
using System.Collections.Generic;

public class UITeamInvitePanel : BaseUI
{

    private Text NameText;

    private GUIChangeSpriteImage SexIcon;

    public UIHeadIcon mIcon;

    private Image  friendIcon;

    private UIStageSmallItem stageSmallItem;

    private Dropdown mSortDropDown;

    private Text Content;

    private Button RejectButton;

    private Button AcceptButton;

    private GameObject InviteItem;

    private GameObject RejectItem;

    private Button SendButton;

    private m_team_invite_notify_toc data;

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy proxy = base.GetComponent<PropsProxy>();
        mSortDropDown = proxy.Get<Dropdown>("SortDropDown");
        // Builds one dropdown option per inviteTip entry in the same order, so dropdown index i is
        // tip i. If inviteTip is empty, the dropdown has no options.
        List<Dropdown.OptionData> tmpList = new List<Dropdown.OptionData>();
        for (int i = 0; i < Singleton<TeamDataMgr>.Instance.inviteTip.Count; i++)
        {
            Dropdown.OptionData tmp = new Dropdown.OptionData();
            tmp.text = Singleton<TeamDataMgr>.Instance.inviteTip[i];
            tmpList.Add(tmp);
        }
        mSortDropDown.options = tmpList;
        // Makes the first reason the default choice.
        mSortDropDown.value = 0;
        NameText = proxy.Get<Text>("NameText");
        mIcon = proxy.GetGameObject("HeadIcon").AddComponent<UIHeadIcon>();
        SexIcon = proxy.Get<GUIChangeSpriteImage>("SexIcon");
        friendIcon = proxy.Get<Image>("friendIcon");
        stageSmallItem = proxy.GetGameObject("UIStageSmallItem").AddComponent<UIStageSmallItem>();
        Content = proxy.Get<Text>("Content");
        RejectButton = proxy.Get<Button>("RejectButton");
        AcceptButton = proxy.Get<Button>("AcceptButton");
        InviteItem = proxy.GetGameObject("InviteItem");
        RejectItem = proxy.GetGameObject("RejectItem");
        SendButton = proxy.Get<Button>("SendButton");
        RejectButton.AddListener(OnRejectButtonClick);
        AcceptButton.AddListener(OnAcceptButtonClick);
        SendButton.AddListener(OnSendButtonClick);
    }

    void OnDisable()
    {
        // Resets the countdown so the panel starts with a full 30 seconds the next time it is
        // enabled. Show also resets it.
        timeOut = 30.0f;
    }

    public void Show(m_team_invite_notify_toc vo)
    {
        timeOut = 30.0f;
        data = vo;
        NameText.text = data.invite.name;
        if (data.invite.vip_lv > 0)
        {//vip
            // For a VIP inviter, this replaces the plain name set just above with a colored one.
            NameText.text = HtmlUtil.Color(data.invite.name, HtmlUtil.VIP_COLOR);
        }
        // The icon URL is built from head_url together with the career converted to a string, and
        // the border comes from feature.border.
        mIcon.SetHeadIcon(Singleton<Global>.Instance.GetHeadIconUrl(data.invite.head_url, data.invite.carrer.ToString()), data.invite.feature.border);
        friendIcon.enabled = Singleton<SocialDataMgr>.Instance.IsMutualAttention(data.invite.id);
        // A sex of 0 hides the icon; 1 and any other value each select a different sprite.
        if (data.invite.sex == 0)//不显示
        {
            SexIcon.enabled = false;
        }
        else if (data.invite.sex == 1)//男
        {
            SexIcon.enabled = true;
            SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_31");
        }
        else//女
        {
            SexIcon.enabled = true;
            SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_08");
        }
        stageSmallItem.SetStage(data.invite.stage_lv, data.invite.stage_xp, false);
        // If map_id matches none of the three maps below, Content keeps whatever text it already
        // had.
        if (vo.map_id == SceneDataManager.TEAM_FIGHT_MAP)//团队排位
        {
            Content.text = string.Format("邀请您进行 <color='#C56809'>团队排位</color>");
        }
        else if (vo.map_id == SceneDataManager.PRIVATE_ROOM_MAP)//个人练习
        {
            Content.text = string.Format("邀请您进行 <color='#C56809'>个人练习模式</color>");
        }
        else if (vo.map_id == SceneDataManager.NORMAL_FIGHT_MAP)//结盟进入个人战
        {
            Content.text = string.Format("邀请您 <color='#C56809'> 结盟进入个人战</color>");
        }
        // Always opens on the invite view, undoing a Reject from an earlier invitation.
        GameUtility.SetActiveSelf(InviteItem, true);
        GameUtility.SetActiveSelf(RejectItem, false);
    }

    private void OnRejectButtonClick()
    {
        GameUtility.SetActiveSelf(InviteItem, false);
        GameUtility.SetActiveSelf(RejectItem, true);
    }

    private void OnAcceptButtonClick()
    {
        CloseUI(false);
        // Passes 0 as the answer code. Refusal reasons sent by Send start at 1, so 0 is kept apart
        // from them.
        BaseController<TeamController>.Instance.RequestTeamInvitRsp(data.team_id, data.invite.id, 0, data.map_id);
    }

    private void OnSendButtonClick()
    {
        CloseUI(false);
        // Sends the dropdown index plus one as the answer code; for example, picking the second
        // tip (value 1) sends 2.
        BaseController<TeamController>.Instance.RequestTeamInvitRsp(data.team_id, data.invite.id, (int)mSortDropDown.value + 1, data.map_id);
    }

    /// <summary>
    /// Seconds left before the panel closes by itself, counted down by frame time in Update. At 60
    /// frames per second that is about 1800 frames.
    /// </summary>
    float timeOut = 30.0f;
    void Update()
    {
        timeOut -= Time.deltaTime;
        if (timeOut < 0.0f)
        {
            CloseUI(false);
        }
    }

}
