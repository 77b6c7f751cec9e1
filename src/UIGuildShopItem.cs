/*
 * Guild shop panel showing a fixed number of slots from GuildDataMgr's shop list, the refresh cost
 * and the next automatic refresh time. The list is requested from the server only on the first
 * enable of each instance. Every enable redraws from cached data and listens for
 * GUILD_SHOP_LIST_UPDATE until the panel is disabled. Refreshing asks for confirmation before
 * calling GuildController.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using System;
using System.Collections.Generic;

 

public class UIGuildShopItem : MonoBehaviour
{
	private GUIDataGridII GuildShopList;
	private Button RefreshBtn;
	private Text RefreshText;
	private Text GuildGoldText;

    void Awake()
    {
		PropsProxy prop;
		prop = GetComponent<PropsProxy>();
		GuildShopList = prop.Get<GUIDataGridII>("GuildShopList");
		GuildShopList.tableItemRenderer = typeof(UIGuildShopListItem);
		RefreshBtn = prop.Get<Button>("RefreshBtn");
		RefreshBtn.AddListener(OnRefreshBtnClick);
		RefreshText = prop.Get<Text>("RefreshText");
		GuildGoldText = prop.Get<Text>("GuildGoldText");
	}

    bool firstRequest = true;

    void OnEnable()
    {
		GameDispatcher.AddEventListener("GUILD_SHOP_LIST_UPDATE", OnShopListUpdate);
        
        if (firstRequest == true)
        {
            BaseController<GuildController>.Instance.RequestGuildGoodsList();
            firstRequest = false;
        }

        OnShopListUpdate();
    }
    void OnDisable()
    {
		GameDispatcher.RemoveEventListener("GUILD_SHOP_LIST_UPDATE", OnShopListUpdate);
    }

	void OnShopListUpdate()
    {
        UInt32 maxCount = Singleton<GuildDataMgr>.Instance.GetGoodShopMax();
        List<p_shop_goods> data = Singleton<GuildDataMgr>.Instance.guildShopList;
        if (data != null)
        {
            List<p_shop_goods> list = new List<p_shop_goods>();
            // Pads to maxCount with nulls, which list items draw as locked slots. Example: max 8
            // with 5 goods gives 5 goods and 3 nulls; goods beyond maxCount are dropped.
            for (int i = 0; i < maxCount; i++)
            {
                if (data.Count > i)
                {
                    list.Add(data[i]);
                }
                else
                {
                    list.Add(null);
                }
            }

            GuildShopList.dataProvider = list.ToArray();
            GuildGoldText.text = Singleton<GuildDataMgr>.Instance.guildRefreshGold.ToString();

			string timeStr = Singleton<Global>.Instance.GetETC("guild_goods_refresh_time");
			// The config string loses brackets, quotes and backslashes, then is split on commas
			// into time-of-day strings parsed by Convert.ToDateTime.
			string[] times =  timeStr.Replace("[", "").Replace("]", "").Replace("\"", "").Replace("\\", "").Split(',');
			DateTime date1970 = new DateTime(1970,1,1,0,0,0);
			// Server time, in seconds since 1970, is converted to local time for comparison with
			// the listed times.
			date1970 = date1970.AddSeconds(Singleton<Global>.Instance.systemTime).ToLocalTime(); 
			// The first listed time is the fallback when every listed time today has passed.
			DateTime defaultTime = Convert.ToDateTime(times[0]);
			RefreshText.text = string.Format("下次自动刷新时间：{0}",defaultTime.ToString("HH:mm"));
			for(int i = 0; i < times.Length; i++)
			{
				DateTime t = Convert.ToDateTime(times[i]);
				// Picks the first listed time not earlier than now by hour and minute, so the list
				// must be in ascending order.
				if(date1970.Hour < t.Hour || (date1970.Hour == t.Hour && date1970.Minute <= t.Minute))
				{	
					RefreshText.text = string.Format("下次自动刷新时间：{0}",t.ToString("HH:mm"));
					break;
				}
			}
        }

    }
    #region OnClick
	void OnRefreshBtnClick()
    {
        GameUI.Alert(string.Format("刷新公会商店商品需要消耗钻石{0}", Singleton<GuildDataMgr>.Instance.guildRefreshGold), "协议出错", UIAlert.OK | UIAlert.CANCEL, delegate(int flag, object args)
        {
            if (flag == UIAlert.OK)
            {
                BaseController<GuildController>.Instance.RequestGuildRefresh();
            }
        }, "确定", "取消");
    }
    #endregion
}
