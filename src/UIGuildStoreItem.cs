/*
 * Guild secret-store panel. Each enable requests secret info from GuildController and redraws on
 * GUILD_SECRET_INFO_UPDATE until the panel is disabled. The redraw fills the log grid and weekly
 * totals, then finds the player's own log entry by role id and shows it in a separate row with its
 * position. Without an entry, a placeholder row is shown. The OK button requests a roll, and the
 * info button shows tips text from the ETC config.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.EventSystems;

		
public class UIGuildStoreItem : MonoBehaviour
{
		private Text WeekMoneyText;
		private Text WeekLeftMoneyText;
		private Text SelfMoneyText;
		private GUIDataGridII GuildLogList;
		private UIGuildMoneyLogListItem MyMoneyLogtItem;
		private GameObject NoMyLogItem;
		private Button OKBtn;
		private Button InfoButton;

    void Awake()
    {
		PropsProxy prop;
		prop = GetComponent<PropsProxy>();
		WeekMoneyText = prop.Get<Text>("WeekMoneyText");
		WeekLeftMoneyText = prop.Get<Text>("WeekLeftMoneyText");
		SelfMoneyText = prop.Get<Text>("SelfMoneyText");
		GuildLogList = prop.Get<GUIDataGridII>("GuildLogList");
		GuildLogList.tableItemRenderer = typeof(UIGuildMoneyLogListItem);

		MyMoneyLogtItem = prop.GetGameObject("MyMoneyLogtItem").AddComponent<UIGuildMoneyLogListItem>();
		NoMyLogItem = prop.GetGameObject("NoMyLogItem");
		OKBtn = prop.Get<Button>("OKBtn");
		OKBtn.AddListener(OnOKBtnClick);

		InfoButton = prop.Get<Button> ("InfoButton");
		InfoButton.AddListener (OnInfoBtnClick);
	}

	void OnInfoBtnClick()
	{
		// Removes quotes and turns literal backslash-n sequences into real line breaks before
		// display.
		string content = Singleton<Global>.Instance.GetETC("guild_screct_tips").Replace("\"", "").Replace("\\n", "\n");
		SingletonMonoBehaviour<UIPanelMgr>.Instance.ShowInfoDescPanel (content, "玩法说明");
	}

    void OnEnable()
    {
		// The listener is added before the request, so an update dispatched in reply reaches
		// UpdateUI.
		GameDispatcher.AddEventListener("GUILD_SECRET_INFO_UPDATE", UpdateUI);
		BaseController<GuildController>.Instance.RequestGuildSecretInfo ();
    }
    void OnDisable()
    {
		GameDispatcher.RemoveEventListener("GUILD_SECRET_INFO_UPDATE", UpdateUI);
    }

    void UpdateUI()
    {
        if (Singleton<GuildDataMgr>.Instance.secretInfo != null)
        {
			// The whole grid is rebuilt from the current logs on every update.
			GuildLogList.dataProvider = Singleton<GuildDataMgr>.Instance.secretInfo.logs.ToArray();
            WeekMoneyText.text = string.Format("本周储金:{0}", Singleton<GuildDataMgr>.Instance.secretInfo.tol_weekly_money);
            WeekLeftMoneyText.text = string.Format("剩余奖金:{0}", Singleton<GuildDataMgr>.Instance.secretInfo.tol_lweekly_left_money);
            p_guild_secret myLog = GetMyLog(Singleton<GuildDataMgr>.Instance.secretInfo.logs);
            if (myLog == null)
            {
                GameUtility.SetActiveSelf(SelfMoneyText.gameObject, false);
                GameUtility.SetActiveSelf(OKBtn.gameObject, true);
                GameUtility.SetActiveSelf(MyMoneyLogtItem.gameObject, false);
                GameUtility.SetActiveSelf(NoMyLogItem, true);
            }
            else
            {
                GameUtility.SetActiveSelf(SelfMoneyText.gameObject, true);
                GameUtility.SetActiveSelf(OKBtn.gameObject, true);
                GameUtility.SetActiveSelf(MyMoneyLogtItem.gameObject, true);
                GameUtility.SetActiveSelf(NoMyLogItem, false);
                MyMoneyLogtItem.data = myLog;
                // Uses the entry's position in logs, found by the same role id test as GetMyLog.
                MyMoneyLogtItem.index = GetMyLogIndex(Singleton<GuildDataMgr>.Instance.secretInfo.logs);
                SelfMoneyText.text = string.Format("我的奖金:{0}", myLog.money);
            }
        }
    }

	Game.p_guild_secret GetMyLog(List<Game.p_guild_secret> list)
    {
        // Returns the first entry whose id equals the role id, or null when the player has none.
        for(int i=0;i<list.Count;i++)
        {
            if(list[i].id == Singleton<Global>.Instance.role.id)
            {
                return list[i];
            }
        }
        return null;
    }

	int GetMyLogIndex(List<Game.p_guild_secret> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].id == Singleton<Global>.Instance.role.id)
            {
                return i;
            }
        }
        // Returns 1 when nothing matches; UpdateUI calls this only after GetMyLog found an entry.
        return 1;
    }
    #region OnClick
	void OnOKBtnClick()
    {
        BaseController<GuildController>.Instance.RequestGuildSecretRoll();
    }
    #endregion
}
