/*
 * Lists role skins, filtered by a career dropdown, an age tab bar and a toggle, and shows the
 * selected skin in a 3D viewer that the player rotates by dragging. Awake builds every widget
 * reference, so it has to run before OnEnable, which subscribes to two dispatcher events and
 * rebuilds the list. Selecting a row runs OnSelectedChangeHandler. It stores the current skin and
 * fills the shared goods and coins fields, and it shows either the coin price, the fragment cost
 * or the description. OnUnLockButton later reads those same fields to start a coin purchase or a
 * goods activation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using Game;
using DG.Tweening;

public class UIChooseSkinView : MonoBehaviour
{
	/// <summary>
	/// Grid of skins: UIChooseSkinItem renders each row, and every selection change is routed to
	/// OnSelectedChangeHandler.
	/// </summary>
	private GUIDataGridII skinList;
    private GUITabBar skinAgeBar;
	private Toggle filterNotHasToggle;
	private RawImage viewerImage;

	private Text actorName;
	private Button unlockButton;
	private UISkinFragmentBar skinFragmentBar;
	private Dropdown actorTypeDropDown;

	private GUIGoodsItem fragGoodsIcon;
	private GUIChangeSpriteImage eggIcon;
	private Text eggText;
	private Text getDescText;

	/// <summary>
	/// Reused buffer that GetRoleSkinsByCarrerLv refills. Each rebuild copies it into a new array
	/// for the grid.
	/// </summary>
	private List<ConfigRoleSkin> skins;
	private UIUnitViewer unitViewer;
	private List<ConfigCarrerData> carrerList;
	/// <summary>
	/// -1 means the first dropdown entry (no career filter). Any other value is an id taken from
	/// carrerList.
	/// </summary>
	private int carrerTypeID = -1;


	/// <summary>
	/// One-based age selector, set from the tab index plus one. It is also passed to GetLvModel
	/// when a skin has no id of its own.
	/// </summary>
	private int actorAgeType = 1;
	private ConfigRoleSkin currentSkin;
	/// <summary>
	/// Shop entry behind a coin-converted skin. It is null for every other skin.
	/// </summary>
	private Game.f_shop_goods goods;
	void Awake()
	{
		PropsProxy proxy = GetComponent<PropsProxy>();

		skinList = proxy.Get<GUIDataGridII>("SkinList");
		skinList.tableItemRenderer = typeof(UIChooseSkinItem);
		skinList.selectedChangeHandler = OnSelectedChangeHandler;

        skinAgeBar = proxy.Get<GUITabBar>("SkinAgeBar");
        skinAgeBar.buttonSelectedChange = OnSkinAgeChange;
		filterNotHasToggle = proxy.Get<Toggle>("FilterNotHas");
		filterNotHasToggle.onValueChanged.AddListener(OnFilterChange);
		// The image must accept raycasts, or the Dragger added to it never gets the drag events
		// that rotate the viewer.
		viewerImage = proxy.Get<RawImage>("ViwerImage");
		viewerImage.raycastTarget = true;
		Dragger dragger = viewerImage.gameObject.AddComponent<Dragger>();
		dragger.onDragUpdate = OnDragUpdate;

		actorName = proxy.Get<Text>("Title");
		unlockButton = proxy.Get<Button>("UnlocktButton");
		unlockButton.AddListener(OnUnLockButton);

		getDescText = proxy.Get<Text>("GetDesc");

		proxy.GetGameObject("SkinFragmentsBar").AddComponent<UISkinFragmentBar>();
		actorTypeDropDown = proxy.Get<Dropdown>("ActorTypeDropDown");
		actorTypeDropDown.onValueChanged.AddListener(OnDropDownChange);
		actorTypeDropDown.ClearOptions();

		// Option 0 is the catch-all entry and option i+1 is carrerList[i]. With three careers
		// there are four options, and picking option 2 selects carrerList[1].
		List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
		carrerList = Singleton<SceneConfigMgr>.Instance.GetCarrerConfigList();
		options.Add(new Dropdown.OptionData{ text = "全部数码兽" });
		for (int i = 0; i < carrerList.Count; ++i)
		{
			options.Add(new Dropdown.OptionData{ text = carrerList[i].name });
		}
		actorTypeDropDown.AddOptions(options);

		eggText = proxy.Get<Text>("EggText");
		eggIcon = proxy.Get<GUIChangeSpriteImage>("EggIcon");

		fragGoodsIcon = proxy.Get<Image>("SpecialFragIcon").gameObject.AddComponent<GUIGoodsItem>();
		fragGoodsIcon.ShowTip(false);

		// The buffer is created here so the first UpdateSkinList in OnEnable has a list to fill.
		skins = new List<ConfigRoleSkin>();
	}

	void OnEnable()
	{
		// Both events re-run the selection handler on the current skin, so ownership and unlock
		// controls refresh without rebuilding the list.
		GameDispatcher.AddEventListener("MYSKIN_LIST_CHANGE", OnMySkinListChange);
		GameDispatcher.AddEventListener("CARRER_SET_UPDATE", OnCarrerSetUpdate);

        // The career dropdown is shown only while this view is enabled; OnDisable hides it again.
        GameUtility.SetActiveSelf(actorTypeDropDown.gameObject, true);

        UpdateSkinList();
    }

    void OnDisable()
	{
		GameDispatcher.RemoveEventListener("MYSKIN_LIST_CHANGE", OnMySkinListChange);
		GameDispatcher.RemoveEventListener("CARRER_SET_UPDATE", OnCarrerSetUpdate);
		
		GameUtility.SetActiveSelf(actorTypeDropDown.gameObject, false);
    }

	void OnMySkinListChange()
	{
		OnSelectedChangeHandler(currentSkin);
	}
	void OnCarrerSetUpdate()
	{
		OnSelectedChangeHandler(currentSkin);
	}
	/// <summary>
	/// Relies on the fields set by OnSelectedChangeHandler. For coin skins, coins[0] is the
	/// currency attribute id and coins[1] is the amount, both parsed as uint. For goods skins,
	/// getArgs[0] is the goods type id and getArgs[1] is the required count.
	/// </summary>
	void OnUnLockButton()
	{
		if(currentSkin.convert == (int)ROLE_SKIN_CONVERT_TYPE.CONVERT_BY_CONIS)
		{
			if(coins != null)
			{
				// CheckHasCoin takes the amount first and the currency id second. When the player
				// can afford it, a confirm dialog appears whose OK path is OnBuyConfigureHandler.
				if(ConditionUtil.CheckHasCoin(uint.Parse(coins[1]),uint.Parse(coins[0])))
				{
					GameUI.Alert(String.Format("激活 {0} 将消耗 {1}*{2}？", HtmlUtil.Color(currentSkin.name, HtmlUtil.GREEN),
					                           ConditionUtil.GetCoinName(uint.Parse(coins[0])),HtmlUtil.Color(coins[1], HtmlUtil.YELLOW)), "购买确认", UIAlert.OK | UIAlert.CANCEL, OnBuyConfigureHandler, "确定", "取消");
				}
				else
				{
					// When the player cannot afford it, silver shows a tip and egg currency opens
					// the share panel. Any other currency does nothing.
					if(uint.Parse(coins[0]) == (uint)EAttrID.COIN_SILVER)
					{
						TipsManager.Instance.Tip("金币不足");
					}
					else if(uint.Parse(coins[0]) == (uint)EAttrID.COIN_EGG)
					{
						BaseController<ShareController>.Instance.ShowSharePanel();
					}
				}
			}
		}
		else if(currentSkin.convert == (int)ROLE_SKIN_CONVERT_TYPE.CONVERT_BY_GOODS)
		{
			GoodsData good = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(currentSkin.getArgs[0]);
			// The activation panel opens only when the pack holds at least the required count;
			// otherwise a tip shows the goods icon.
			if(Singleton<PackDataMgr>.Instance.HasGoodsNumByTypeID((uint)currentSkin.getArgs[0], currentSkin.getArgs[1]))
			{
				BaseController<GameController>.Instance.ShowActiveSkinPanel(currentSkin.id, currentSkin.show_img, currentSkin.name, good.icon, currentSkin.getArgs[1].ToString());
			}
			else
			{
				TipsManager.Instance.TipGoods(good.icon, "不足，不能激活。");
			}
		}
	}

	/// <summary>
	/// Only the OK flag sends a request. The skin's args string is parsed into integers, and the
	/// first two are narrowed to ushort and byte for RequestBuyGoods.
	/// </summary>
	void OnBuyConfigureHandler(int flag, object args)
	{
		if(flag == UIAlert.OK)
		{
			int[] goods = ConditionUtil.StringToIntArray(currentSkin.args);
			BaseController<ShopController>.Instance.RequestBuyGoods((ushort)goods[0], (byte)goods[1]);
		}

	}

	/// <summary>
	/// Maps the dropdown index back to a career: 0 clears the filter, and v reads carrerList[v -
	/// 1].
	/// </summary>
	void OnDropDownChange(int v)
	{
		if(v == 0)
		{
			carrerTypeID = -1;
		}
		else
		{
			carrerTypeID = (int)carrerList[v - 1].id;
		}
		UpdateSkinList();
	}

	void OnFilterChange(bool checked1)
	{
		UpdateSkinList();
	}
	
	/// <summary>
	/// Refills, sorts and republishes the list, then moves the selection back to the first row.
	/// Every filter change therefore resets the selection.
	/// </summary>
	private void UpdateSkinList()
	{
        Singleton<SceneConfigMgr>.Instance.GetRoleSkinsByCarrerLv(skins, carrerTypeID, actorAgeType, filterNotHasToggle.isOn);
        skins.Sort(CompareSkin);
		skinList.dataProvider = skins.ToArray();

		skinList.selectIndex = 0;
	}

	/// <summary>
	/// Orders skins by descending group. Groups 1, 3, 2 come out as 3, 2, 1. List.Sort is not
	/// stable, so skins in the same group may change relative order.
	/// </summary>
	int CompareSkin(ConfigRoleSkin skin1,ConfigRoleSkin skin2)
	{
		if(skin1.group > skin2.group)
		{
			return -1;
		}
		else if(skin1.group < skin2.group)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

    
    void OnSkinAgeChange()
    {
		// Tab index 0 becomes age type 1, index 1 becomes 2, and so on.
		actorAgeType = skinAgeBar.selectedIndex + 1;
        UpdateSkinList();
    }

	/// <summary>
	/// Two strings taken from the first parsed condition of the shop goods' coins: the currency id
	/// and the amount. The field is cleared whenever the skin has no coin price.
	/// </summary>
	String[] coins;
	/// <summary>
	/// Accepts any object and treats it as a skin; anything else leaves currentSkin null and
	/// changes nothing.
	/// </summary>
	void OnSelectedChangeHandler(object args)
	{
		currentSkin = args as ConfigRoleSkin;

		if(currentSkin != null)
		{
			if(!currentSkin.empty)
			{
				// A coin-converted skin with lookup arguments fetches its shop entry. Other skins
				// clear both goods and coins.
				if(currentSkin.getArgs != null && currentSkin.getArgs.Length > 0 && currentSkin.convert == (int)ROLE_SKIN_CONVERT_TYPE.CONVERT_BY_CONIS)
				{
					goods = Singleton<ShopDataMgr>.Instance.GetShopGoods(currentSkin.getArgs[0], currentSkin.getArgs[1]);
				}
				else
				{
					goods = null;
					coins = null;
				}
			}
			else
			{
				goods = null;
				coins = null;
				GameUtility.SetActiveSelf(unlockButton.gameObject, false);
				GameUtility.SetActiveSelf(fragGoodsIcon.gameObject, false);
				GameUtility.SetActiveSelf(eggIcon.gameObject, false);
				GameUtility.SetActiveSelf(viewerImage.gameObject, false);
			}
			actorName.text = currentSkin.name;
			getDescText.text = currentSkin.get_desc;
			// A real skin refreshes and shows the viewer and hides all unlock controls by default.
			// They reappear only when neither RoleDataMgr nor ShopDataMgr reports the skin as
			// owned.
			if(!currentSkin.empty)
			{
				UpdateViewer();
				GameUtility.SetActiveSelf(viewerImage.gameObject, true);
				GameUtility.SetActiveSelf(fragGoodsIcon.gameObject,false);
				GameUtility.SetActiveSelf(unlockButton.gameObject,false);
				GameUtility.SetActiveSelf(getDescText.gameObject, false);
				
				if(!Singleton<RoleDataMgr>.Instance.HasCarrerSkin(currentSkin.carrer, currentSkin.id, currentSkin.lv) && !Singleton<ShopDataMgr>.Instance.HasSkin(currentSkin.id))
				{

					// Coin price: the icon sprite is chosen by comparing the currency id string
					// with the silver, egg and gold attribute ids, and eggText shows the amount.
					// An unparsable price shows the description instead.
					if(goods != null)
					{
						List<String[]> list = ConditionUtil.ParseCondition(goods.coins);
						if(list != null && list.Count > 0)
						{
							coins = list[0];
							
							GameUtility.SetActiveSelf(unlockButton.gameObject, true);
							GameUtility.SetActiveSelf(eggIcon.gameObject, true);
							if(coins[0] == ((int)EAttrID.COIN_SILVER).ToString() )
							{
								eggIcon.SetSprite("tex_common_jinbi");
							}
							else if(coins[0] == ((int)EAttrID.COIN_EGG).ToString())
							{
								eggIcon.SetSprite("tex_common_dan");
							}
							else if(coins[0] == ((int)EAttrID.COIN_GOLD).ToString())
							{
								eggIcon.SetSprite("tex_common_zuan");
							}
							eggText.text = coins[1];
						}
						else
						{
							GameUtility.SetActiveSelf(getDescText.gameObject, true);
						}
					}
					else
					{
						// Goods unlock: the fragment icon replaces the coin icon.
						if(currentSkin.convert == (int)ROLE_SKIN_CONVERT_TYPE.CONVERT_BY_GOODS)
						{
							GoodsData good = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(currentSkin.getArgs[0]);
							GameUtility.SetActiveSelf(unlockButton.gameObject, true);
							GameUtility.SetActiveSelf(fragGoodsIcon.gameObject,true);
							GameUtility.SetActiveSelf(eggIcon.gameObject, false);
							fragGoodsIcon.SetIcon(good.icon);
							// Specific fragments show owned/required, such as "3/10". Common-use
							// fragments show only the required count.
							if(!Singleton<GoodsDataMgr>.Instance.IsCommonUseSkinFrag(currentSkin.getArgs[0]))
							{
								eggText.text = Singleton<PackDataMgr>.Instance.GetGoodsNumByTypeID((uint)currentSkin.getArgs[0]) + "/" + currentSkin.getArgs[1];
							}
							else
							{
								eggText.text = currentSkin.getArgs[1].ToString();
							}
						}
						else
						{
							// Skins with no price and no goods conversion fall back to the
							// description text.
							GameUtility.SetActiveSelf(getDescText.gameObject, true);
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Horizontal drag turns the model: a 10-pixel drag to the right lowers the angle by 10. Drags
    /// are ignored until the first UpdateViewer creates the viewer.
    /// </summary>
    void OnDragUpdate(Vector2 delta)
    {
        if (unitViewer != null)
        {
            unitViewer.angle -= delta.x;
        }
    }

	/// <summary>
	/// A skin with a non-zero id loads its own bundle; id 1203 gives "assetbundles/actor/1203".
	/// With id 0, the career config chooses the resource for the level model of the current age
	/// type.
	/// </summary>
	public string GetSkinResource()
	{
		if(currentSkin != null && currentSkin.id != 0)
		{
			return string.Format("assetbundles/actor/{0}",currentSkin.id);
		}
		ConfigCarrerData configCarrer = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig((uint)currentSkin.carrer);
		
		int first = Singleton<RoleDataMgr>.Instance.GetLvModel(actorAgeType);
		
		string res =  configCarrer.GetResource(first);
		
		return string.Format("assetbundles/actor/{0}",res);
	}

	/// <summary>
	/// Each call takes a fresh id from the shared static counter, so every data model is distinct.
	/// The viewer unit is created once and only updated on later calls.
	/// </summary>
	public void UpdateViewer()
	{
		UIViewerDataModel data = new UIViewerDataModel();
		data.id = UIUnitViewer.VIEW_PLAYER_ID++;
		data.resource = GetSkinResource();
		data.carrer = (uint)currentSkin.carrer;
		if (unitViewer == null)
		{
			unitViewer = UnitManager.ms_kSig.CreateUnit((uint)UNIT_TYPE.UI_UNIT_VIEWER, data.id, true) as UIUnitViewer;
			unitViewer.openReflection = true;
			unitViewer.InitDataModel(data);
		}
		else
		{
			unitViewer.UpdateDataModel(data);
		}
		
		// Camera distance and look-at offset are reapplied on every call before the camera
		// position is recomputed. The render texture is then fetched at 512x512 for the RawImage.
		unitViewer.cameraDistPlayer = 2.15f;
		unitViewer.cameraLookAtOffsetFactor = 0.32f;
		unitViewer.UpdateCameraViewPosition();
		viewerImage.texture = unitViewer.GetViewRenderTexture(512, 512);
	}
}
