/*
 * Runs the item bag on the client. It sends list, delete, use and sell requests, handles the
 * matching server replies, and passes item data on to PackDataMgr. Four panels load
 * asynchronously: while a panel is not yet loaded, the Show call's arguments are stored in fields
 * and replayed by the load callback. The full item list is requested when LOGIN_SUCC is
 * dispatched.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Game;

public class PackController:BaseController<PackController>
{
	private UIPackPanel packPanel;
	private UINumChoosePanel numChoosePanel;	
	private UIGoodsGainPanel goodGainPanel;
	private UIGetCarrerPanel getCarrerPanel;
	
	/// <summary>
	/// Each reply message name is routed to one handler.
	/// </summary>
	protected override void InitListeners()
	{
		base.InitListeners();
		AddSocketListener("m_item_list_toc",OnReponseItemList);
		AddSocketListener("m_item_set_toc",OnReponseItemSet);
		AddSocketListener("m_item_del_toc",OnReponseItemDel);
		AddSocketListener("m_item_use_toc",OnReponseItemUse);
		AddSocketListener("m_item_sell_toc",OnReponseItemSell);
		GameDispatcher.AddEventListener("SHOW_PACK_PANEL", ShowPackPanel);
		GameDispatcher.AddEventListener("LOGIN_SUCC", OnEnterGame);
	}

	
	/// <summary>
	/// The first call only starts loading. OnPanelLoaded attaches and sizes the panel but does not
	/// call ShowUI itself.
	/// </summary>
	public void ShowPackPanel()
	{
		if (packPanel == null) {
			ViewLoaderMgr.Instance.Load<UIPackPanel>(AssetBundleURL.UI_PACK_PANEL_PATH,OnPanelLoaded);
			return;
		}
		if(!packPanel.IsOpen())
			packPanel.ShowUI();
	}	
	private void OnPanelLoaded(GameObject panelGO)
	{
		packPanel = panelGO.GetComponent<UIPackPanel>();
		GameUtility.AddChild(GameUI.dynamicPanel,packPanel.gameObject);
		RectTransform panelRect = panelGO.GetComponent<RectTransform>();
		// Zero offsets pin the panel's edges to its anchors.
		panelRect.offsetMax = Vector2.zero;
		panelRect.offsetMin = Vector2.zero;	
	}
	
	/// <summary>
	/// These hold ShowNumChoosePanel's arguments until loading ends. Each call made before then
	/// overwrites them and starts another Load, so the last call's values are shown.
	/// </summary>
	uint _tempMax;
	Action<object,int> _tempAction;
	object _tempData;
	int _tempNum;
	string _tempTitle;
	string _tempLabel;
	
	public void ShowNumChoosePanel(uint max,Action<object,int> handler,object data = null,int num = 1,string title = "请选择使用数量",string btnLable = "使用")
	{
		if (numChoosePanel == null) {
			_tempMax = max;
			_tempAction = handler;
			_tempData = data;
			_tempNum = num;
			_tempTitle = title;
			_tempLabel = btnLable;
			ViewLoaderMgr.Instance.Load<UINumChoosePanel>(AssetBundleURL.UI_NUM_CHOOSE_PANEL_PATH,OnNumChoosePanelLoaded);
			return;
		}
		// An already open panel ignores the call and its new arguments.
		if(!numChoosePanel.IsOpen()){
			numChoosePanel.ShowUI();
			numChoosePanel.Show(max,handler,data,num,title,btnLable);
		}
	}
	
	private void OnNumChoosePanelLoaded(GameObject panelGO)
	{
		numChoosePanel = panelGO.GetComponent<UINumChoosePanel>();
		GameUtility.AddChild(GameUI.dynamicPanel,numChoosePanel.gameObject);
		RectTransform panelRect = panelGO.GetComponent<RectTransform>();
		numChoosePanel.Show(_tempMax,_tempAction,_tempData,_tempNum,_tempTitle,_tempLabel);
	}	

	List<p_wilditem> _tempItems;
	Action _tempGetGoodsAction;
	string _tempGetGoodsTitle;
	string _tempGetGoodsLabel;
	/// <summary>
	/// Uses the same store-and-replay scheme as ShowNumChoosePanel, with its own fields.
	/// </summary>
	public void ShowGoodsGainPanel(List<p_wilditem> items,Action callBack = null,string btnText = "确定",string title = "恭喜你获得")
	{
		if (goodGainPanel == null) {
			_tempItems = items;
			_tempGetGoodsAction = callBack;
			_tempGetGoodsTitle = title;
			_tempGetGoodsLabel = btnText;
			ViewLoaderMgr.Instance.Load<UIGoodsGainPanel>(AssetBundleURL.UI_GOODS_GAIN_PANEL_PATH,OnGoodsGainPanelLoaded);
			return;
		}
		if(!goodGainPanel.IsOpen())
		{
			goodGainPanel.ShowUI();
			goodGainPanel.Show(items,callBack,btnText,title);
		}
	}

	private void OnGoodsGainPanelLoaded(GameObject panelGO)
	{
		goodGainPanel = panelGO.GetComponent<UIGoodsGainPanel>();
		GameUtility.AddChild(GameUI.dynamicPanel,goodGainPanel.gameObject);
		RectTransform panelRect = panelGO.GetComponent<RectTransform>();
		// The label comes before the title, the same order as the direct Show call above.
		goodGainPanel.Show(_tempItems,_tempGetGoodsAction,_tempGetGoodsLabel,_tempGetGoodsTitle);
	}

	p_skin _tempSkin;
	p_carrer _tempCarrer;
	uint _tempTime;
	uint _opsrc;
	public void ShowGetCarrerPanel(p_skin skin,p_carrer carrer,uint time = 0,uint opsrc = 0)
	{
		if (getCarrerPanel == null) {
			_tempSkin = skin;
			_tempCarrer = carrer;
			_tempTime = time;
			_opsrc = opsrc;
			ViewLoaderMgr.Instance.Load<UIGetCarrerPanel>(AssetBundleURL.UI_GET_CARRER_PANEL_PATH,OnGetCarrerPanelLoaded);
			return;
		}
		if(!getCarrerPanel.IsOpen())
		{
			getCarrerPanel.ShowUI();
			getCarrerPanel.Show(skin, carrer, time,opsrc);
		}
	}
	
	private void OnGetCarrerPanelLoaded(GameObject panelGO)
	{
		getCarrerPanel = panelGO.GetComponent<UIGetCarrerPanel>();
		GameUtility.AddChild(GameUI.dynamicPanel,panelGO);
		RectTransform panelRect = panelGO.GetComponent<RectTransform>();
		// This panel is scaled to the screen instead of having its offsets zeroed.
		Singleton<UIManager>.Instance.ScaleWithScreen(panelRect);
		getCarrerPanel.Show(_tempSkin,_tempCarrer,_tempTime,_opsrc);
	}

	void OnEnterGame()
	{
		RequestItemList();
	}
	
	public void RequestItemList()
	{
		m_item_list_tos protocol = new m_item_list_tos();
		SendSocketMessage(protocol);
	}
	
	void OnReponseItemList(m_hdr hdr)
	{
		m_item_list_toc response = hdr as m_item_list_toc;
		Singleton<PackDataMgr>.Instance.SetGoodsList(response.items);		
	}

	void OnReponseItemSet(m_hdr hdr)
	{
		m_item_set_toc response = hdr as m_item_set_toc;
		// ShowOpsrc must run before UpdateGoods, because it compares the new counts against the
		// ones still stored.
		ShowOpsrc(response.opsrc, response.items);
		Singleton<PackDataMgr>.Instance.UpdateGoods(response.items);
	}

	/// <summary>
	/// Only the listed source codes produce a tip; any other code stays silent. The gain is the new
	/// count minus the stored one, so stored 5 and new 8 shows x3. Both are uint, so a smaller new
	/// count wraps around instead of going negative.
	/// </summary>
	void ShowOpsrc(uint opsrc, List<p_item> items)
	{		
		string tips = "";


		switch(opsrc)
		{
		case 800:
		case 1302:
		case 1103:
		case 100:
		case 102:
		case 300:
		case 1101:
		case 2000:
		case 202:
		case 2203:
		case 900:
			GoodsData data;
			p_item item;
			uint subCnt;
			for (int i = 0; i < items.Count; i++)
			{
				item = items[i];
				//根据itemId查找以前有没有物品
				p_item existItem = Singleton<PackDataMgr>.Instance.GetGoodsById(item.id);
				if (existItem != null)
				{
					subCnt = item.cnt - existItem.cnt;
				}
				else
				{
					subCnt = item.cnt;
				}
				data = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(item.typeid);
				// Entries are joined with no separator.
				tips += string.Format("{0}x{1}", data.name, subCnt);
			}
			SingletonMonoBehaviour<TipsManager>.Instance.Tip(string.Format("获得{0}", tips));
			break;

		}
	}

	public void RequestItemDel(uint id)
	{
		m_item_del_tos protocol = new m_item_del_tos();
		// The id is narrowed to 16 bits, so 65536 becomes 0.
		protocol.id = (ushort)id;
		SendSocketMessage(protocol);
	}
	void OnReponseItemDel(m_hdr hdr)
	{
		m_item_del_toc response = hdr as m_item_del_toc;
		Errors.ErrorTips(response.errno, response.strerrno);
	}

	/// <summary>
	/// If the item config names a game_event, that event is dispatched locally and no server
	/// request is sent; id and cnt are not used in that case.
	/// </summary>
	public void UseItem(uint id, uint typeid, uint cnt = 1)
	{
		GoodsData goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById((int)typeid);

		if (string.IsNullOrEmpty(goodsData.game_event))
		{
			RequestItemUse(id, cnt);
		}
		else
		{
			GameDispatcher.Dispatch(goodsData.game_event);
		}
	}

	public void RequestItemUse(uint id, uint cnt = 1)
	{
		m_item_use_tos protocol = new m_item_use_tos();
		protocol.id = (ushort)id;
		protocol.cnt = cnt;
		SendSocketMessage(protocol);
	}
	void OnReponseItemUse(m_hdr hdr)
	{
		m_item_use_toc response = hdr as m_item_use_toc;
		// Proceeds only when ErrorTips returns false. The reply id is looked up as a config id:
		// group 2 opens the gain panel with the returned items, group 3 shows nothing, and any
		// other group shows a tip.
		if (!Errors.ErrorTips(response.errno, response.strerrno)) {
			GoodsData goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById((int)response.id);
			if (goodsData.group == 2){
				ShowGoodsGainPanel(response.items);
			}            
			else if(goodsData.group == 3)
			{
				return;
			}
			else
			{
				SingletonMonoBehaviour<TipsManager>.Instance.Tip(string.Format("使用{0}成功", goodsData.name));
			}
		}
	}

	public void RequestItemSell(uint id,uint cnt = 1)
	{
		m_item_sell_tos tos = new m_item_sell_tos();
		// A single item is wrapped in the list form that RequestItemsSell also sends, with the
		// same 16-bit narrowing.
		tos.items.Add(new p_widecoin{id = (ushort)id, cnt = cnt});
		SendSocketMessage(tos);
	}
	
	public void RequestItemsSell(List<p_widecoin> items)
	{
		m_item_sell_tos tos = new m_item_sell_tos();
		tos.items.AddRange(items);
		SendSocketMessage(tos);
	}


	void OnReponseItemSell(m_hdr hdr)
	{
		m_item_sell_toc response = hdr as m_item_sell_toc;
		if(!Errors.ErrorTips(response.errno, response.strerrno))
		{
			SingletonMonoBehaviour<TipsManager>.Instance.Tip("出售物品成功");
		}
	}
}
