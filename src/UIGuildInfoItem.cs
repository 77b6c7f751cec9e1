/*
 * Fills a guild summary card from one of two sources: a p_guild_simple passed to SetData or a
 * p_guild passed to SetDetailData. Each setter stores its guild and looks up the level config from
 * GuildDataMgr only when that guild's state is 0. It then calls UpdateUI. UpdateUI shows the empty
 * placeholder when neither guild is set. Otherwise it draws the simple guild when one is present,
 * and the detailed guild only when the simple one is null. The detail path takes the leader's
 * fields from GuildDataMgr instead of from the guild it was given.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIGuildInfoItem : MonoBehaviour
{
	GameObject NoGuildInfoItem;
	GameObject HasGuildInfoItem;

	UIHeadIcon LeaderHeadIcon;
	GUIChangeSpriteImage LeaderSexIcon;
	Text LeaderNameText;
	Text InfoText;
	Text IDText;
	Text ActiveText;
	Text TimeText;
	Text NumText;

    UIGuildHeadIcon GuildHeadItem;
    Text GuildNameText;
    Text BuffText;

	GUIAltasIcon TitleBG;

	/// <summary>
	/// Looks up child widgets by name through PropsProxy. GuildHeadItem and TitleBG are optional
	/// and stay null when their objects are absent, and UpdateUI checks for null before using them.
	/// </summary>
	void Awake ()
	{
		PropsProxy proxy = GetComponent<PropsProxy>();

		NoGuildInfoItem = proxy.GetGameObject("NoGuildInfoItem");
		HasGuildInfoItem = proxy.GetGameObject("HasGuildInfoItem");
		LeaderHeadIcon = proxy.GetGameObject("LeaderHeadIcon").AddComponent<UIHeadIcon>();
		LeaderSexIcon = proxy.Get<GUIChangeSpriteImage>("LeaderSexIcon");
		LeaderNameText = proxy.Get<Text>("LeaderNameText");
		InfoText = proxy.Get<Text>("InfoText");
		IDText = proxy.Get<Text>("IDText");
		ActiveText = proxy.Get<Text>("ActiveText");
		TimeText = proxy.Get<Text>("TimeText");
		NumText = proxy.Get<Text>("NumText");

        GameObject guildHeadItemGo = proxy.GetGameObject("GuildHeadItem");
        if (guildHeadItemGo != null)
        { 
            GuildHeadItem = guildHeadItemGo.AddComponent<UIGuildHeadIcon>();
        }

		GameObject titleBGGo = proxy.GetGameObject ("TitleBG");
		if (titleBGGo != null) {
			TitleBG = proxy.GetGameObject ("TitleBG").AddComponent<GUIAltasIcon> (); 
			// TitleBG draws from the guild title icon bundle, so the names UpdateUI passes to
			// SetIcon are looked up in that bundle.
			TitleBG.assetbundleUrl = AssetBundleURL.GUILD_TITLE_ICON_PATH;
		}

        GuildNameText = proxy.Get<Text>("GuildNameText");
        BuffText = proxy.Get<Text>("BuffText");
    }

	void UpdateUI ()
	{
		// Both guild fields are null before any setter has run, or after SetData(null) when no
		// detailed guild was ever set; in that case the placeholder is the only part shown.
		if (currentGuild == null && currentDetailGuild == null)
		{
			GameUtility.SetActiveSelf(NoGuildInfoItem, true);
			GameUtility.SetActiveSelf(HasGuildInfoItem, false);
			return;
		}
		else
		{
			GameUtility.SetActiveSelf(NoGuildInfoItem, false);
			GameUtility.SetActiveSelf(HasGuildInfoItem, true);
		}

		// The simple guild takes priority whenever it is set, even if a detailed guild was set
		// earlier, because neither setter clears the other field.
		if (currentGuild != null)
        {
            LeaderNameText.text = currentGuild.leader.name;
            // A positive vip_lv wraps the plain name in VIP colour markup, replacing the
            // assignment above.
            if (currentGuild.leader.vip_lv > 0)
            {
                LeaderNameText.text = HtmlUtil.Color(currentGuild.leader.name, HtmlUtil.VIP_COLOR);
            }
			LeaderHeadIcon.SetHeadIcon(Global.Instance.GetHeadIconUrl (currentGuild.leader.head_url, currentGuild.leader.carrer.ToString ()), currentGuild.leader.feature.border);
			// Sex 0 hides the icon, 1 selects one sprite, and every other value selects the second
			// sprite.
			if (currentGuild.leader.sex == 0)
			{
				LeaderSexIcon.enabled = false;
			}
			else if (currentGuild.leader.sex == 1)
			{
				LeaderSexIcon.enabled = true;
				LeaderSexIcon.sprite = LeaderSexIcon.GetSprite("tex_paihangbang_31");
			}
			else
			{
				LeaderSexIcon.enabled = true;
				LeaderSexIcon.sprite = LeaderSexIcon.GetSprite("tex_paihangbang_08");
			}
			InfoText.text = currentGuild.announce;
			IDText.text = string.Format("公会ID：{0}", currentGuild.id);

			// config is non-null only for state 0, which matches this branch; for example, state 0
			// with config.lv 3 asks for icon "3". Any other state uses icon "1" and never reads
			// config.
			if (TitleBG != null)
			{
				if (currentGuild.state == 0)
				{
					TitleBG.SetIcon(config.lv.ToString());
				}
				else
				{
					TitleBG.SetIcon ("1");
				}
			}

			ActiveText.text = string.Format("月活跃：{0}", currentGuild.monthly_ln);
			if (TimeText != null)
			{
				TimeText.text = string.Format("剩余时间：{0}", TimeFormat.GetLeftTimeZh(currentGuild.call_timeout));
			}
		}
		else
		{
			// The leader comes from GuildDataMgr, so if the manager has no leader nothing under
			// HasGuildInfoItem is refreshed, although the has-guild container was already switched
			// on above.
			p_guild_mb leader = Singleton<GuildDataMgr>.Instance.GetGuildLeader();
			if (leader != null)
			{
                // When the guild head widget exists, the card shows the guild's crest, border,
                // board and name, and the leader's head icon below is left unset.
                if (GuildHeadItem != null)
                {
                    GuildHeadItem.SetHeadIcon(currentDetailGuild.icon.crest, currentDetailGuild.icon.border, currentDetailGuild.icon.board);
                    GuildNameText.text = currentDetailGuild.name;
                }

                LeaderNameText.text = leader.name;
                if (leader.vip_lv > 0)
                {
                    LeaderNameText.text = HtmlUtil.Color(leader.name, HtmlUtil.VIP_COLOR);
                }
                if (GuildHeadItem == null)
                {
                    LeaderHeadIcon.SetHeadIcon(Global.Instance.GetHeadIconUrl(leader.head_url, leader.carrer.ToString()), leader.feature.border);
                }
                
                if (leader.sex == 0)
				{
					LeaderSexIcon.enabled = false;
				}
				else if (leader.sex == 1)
				{
					LeaderSexIcon.enabled = true;
					LeaderSexIcon.sprite = LeaderSexIcon.GetSprite("tex_paihangbang_31");
				}
				else
				{
					LeaderSexIcon.enabled = true;
					LeaderSexIcon.sprite = LeaderSexIcon.GetSprite("tex_paihangbang_08");
				}
				InfoText.text = currentDetailGuild.announce;
				IDText.text = string.Format("公会ID：{0}", currentDetailGuild.id);
				if (TitleBG != null)
				{
					if (currentDetailGuild.state == 0)
					{
						TitleBG.SetIcon(config.lv.ToString());
					}
					else
					{
						TitleBG.SetIcon ("1");
					}
				}
				ActiveText.text = string.Format("月活跃：{0}", currentDetailGuild.monthly_ln);
				if (TimeText != null)
				{
					TimeText.text = string.Format("剩余时间：{0}", TimeFormat.GetLeftTimeZh(currentDetailGuild.call_timeout));
				}
				if (NumText != null)
				{
					// Shows the current member count against GuildDataMgr.callCnt; for example, 4
					// members with a callCnt of 10 reads 4/10.
					NumText.text = string.Format("目标人数：{0}/{1}", currentDetailGuild.mbs.Count, Singleton<GuildDataMgr>.Instance.callCnt);
				}
                if (BuffText != null)
                {
                    // The bonus text is fixed and does not come from the guild data.
                    BuffText.text = "公会加成：50%";
                }
			}
		}

	}

	/// <summary>
	/// Level config for the guild being shown; it is null unless that guild's state is 0.
	/// </summary>
	ConfigGuildLv config;
	p_guild_simple currentGuild;
	/// <summary>
	/// Accepts null. With no detailed guild set, a null here leads UpdateUI to show the
	/// placeholder.
	/// </summary>
	public void SetData (p_guild_simple guild)
	{
		currentGuild = guild;
		if (currentGuild != null && currentGuild.state == 0)
		{
			config = Singleton<GuildDataMgr>.Instance.GetLvConfigs(currentGuild.lv);
		}
		else
		{
			config = null;
		}
		UpdateUI();
	}

	p_guild currentDetailGuild;
	/// <summary>
	/// guild must be non-null, because its state is read before UpdateUI runs.
	/// </summary>
	public void SetDetailData (p_guild guild)
	{
		currentDetailGuild = guild;
		if (currentDetailGuild.state == 0)
		{
			config = Singleton<GuildDataMgr>.Instance.GetLvConfigs(currentDetailGuild.lv);
		}
		else
		{
			config = null;
		}
		UpdateUI();
	}
}
