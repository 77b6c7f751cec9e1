/*
 * Carries role and career traffic between the server and local state. Each Request method builds a
 * tos message and sends it; the toc handler registered in InitListeners copies the reply into
 * Singleton<Global>.Instance.role or RoleDataMgr, then raises a GameDispatcher event such as
 * ROLE_DATA_UPDATE or CARRER_SET_UPDATE for the UI. The career list is fetched on LOGIN_SUCC, and
 * the set and switch handlers rely on it through GetPCarrer. Several handlers branch on the
 * reply's opsrc to decide whether a tip or panel appears. Two panels are loaded asynchronously
 * under GameUI.dynamicPanel, and the info background viewer is cached for reuse until
 * DestroyInfoBGViwerPanel.
 */
using System;
using Game;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class RoleController : BaseController<RoleController> {
	System.Action mFacadeCallBack;

    /// <summary>
    /// Cached viewer panel: null until the first asynchronous load completes, and null again after
    /// DestroyInfoBGViwerPanel, so the next show loads it afresh.
    /// </summary>
    private UIInfoBGViwerPanel infoBGViwerPanel;

    protected override void InitListeners() {
		base.InitListeners();

		// Each server message name is bound to a handler that casts the generic header to that
		// message's concrete toc type.
		AddSocketListener("m_role_stage_toc", new EventCallback<Game.m_hdr>(OnResponseRoleStage));
		AddSocketListener("m_role_lvxp_toc", new EventCallback<Game.m_hdr>(OnResponseRoleLvXp));
		AddSocketListener("m_role_coin_toc", new EventCallback<Game.m_hdr>(OnResponseCoin));
		AddSocketListener("m_role_view_toc", new EventCallback<Game.m_hdr>(OnRoleInfoView));
		AddSocketListener("m_role_sync_toc", new EventCallback<Game.m_hdr>(OnResponseRoleSync));
        AddSocketListener("m_carrer_list_toc", new EventCallback<Game.m_hdr>(this.OnResponseCarrerList));
        AddSocketListener("m_carrer_set_toc", new EventCallback<Game.m_hdr>(this.OnResponseCarrerSet));
		AddSocketListener("m_carrer_switch_toc", new EventCallback<Game.m_hdr>(OnResponseCarrerSwitch));
		AddSocketListener("m_role_vip_toc", new EventCallback<Game.m_hdr>(this.ResponseVIPInfo));
		AddSocketListener("m_role_guide_step_toc", new EventCallback<Game.m_hdr>(OnResponseGuideStep));
		AddSocketListener("m_role_cdkey_toc", new EventCallback<Game.m_hdr>(OnResponseRoleCDKey));

		GameDispatcher.AddEventListener("ENTER_GAME_SCENE", new EventCallback(OnEnterGameScene));
		// After login the career list is requested at once, so RoleDataMgr's list is filled before
		// set or switch replies look careers up in it.
		GameDispatcher.AddEventListener("LOGIN_SUCC", new EventCallback(OnEnterGame));
	}

    private void OnEnterGame()
    {
        RequestCarrerList();
    }

	void OnResponseRoleCDKey(Game.m_hdr hdr)
	{
		m_role_cdkey_toc data = hdr as m_role_cdkey_toc;
		// The result is only surfaced to the player; the return value of ErrorTips is not used
		// here.
		Errors.ErrorTips(data.errno, data.strerrno);
	}

	public void RequestRoleCDKey(string key)
	{
		m_role_cdkey_tos data = new m_role_cdkey_tos();
		data.cdkey = key;
		SendSocketMessage(data);
	}

    public void ShowChooseHeadIconPanel()
    {
        // Loading is asynchronous; the panel is attached and shown only in the callback.
        ViewLoaderMgr.Instance.Load<UIDIYSettingPanel>(AssetBundleURL.UI_DIY_SETTING_PANEL, OnChooseHeadIconPanelLoaded);
    }

    private void OnChooseHeadIconPanelLoaded(GameObject gmPanelGO)
    {
        UIDIYSettingPanel panel = gmPanelGO.GetComponent<UIDIYSettingPanel>();
        // The panel is parented under the shared dynamic UI root and its anchored position is
        // zeroed, so it sits exactly on its anchor.
        GameUtility.AddChild(GameUI.dynamicPanel, panel.gameObject, true);

        RectTransform rt = panel.GetComponent<RectTransform>();
        rt.anchoredPosition3D = new Vector3(0, 0, 0);

        panel.ShowUI();
    }

    public void ShowInfoBGViewerPanel(ConfigFeatureData featureData)
    {
        // The first call loads the panel and caches it inside the callback; later calls reuse the
        // cached instance. Both paths call ShowUI before SetViwerInfo.
        if(this.infoBGViwerPanel == null)
        {
            ViewLoaderMgr.Instance.Load<UIInfoBGViwerPanel>(AssetBundleURL.UI_INFOBG_VIEWER_PANEL, (GameObject gmPanelGO) => {
                this.infoBGViwerPanel = gmPanelGO.GetComponent<UIInfoBGViwerPanel>();
                GameUtility.AddChild(GameUI.dynamicPanel, this.infoBGViwerPanel.gameObject, true);

                RectTransform rt = this.infoBGViwerPanel.GetComponent<RectTransform>();
                rt.anchoredPosition3D = new Vector3(0, 0, 0);

                this.infoBGViwerPanel.ShowUI();

                this.infoBGViwerPanel.SetViwerInfo(featureData);
            });
        }
        else
        {
            this.infoBGViwerPanel.ShowUI();
            this.infoBGViwerPanel.SetViwerInfo(featureData);
        }
    }

    public void DestroyInfoBGViwerPanel()
    {
        if(this.infoBGViwerPanel != null)
        {
            GameUtility.Destroy(this.infoBGViwerPanel.gameObject);
            this.infoBGViwerPanel = null;
        }
    }

    public void OnResponseCarrerSet(Game.m_hdr hdr)
    {
        m_carrer_set_toc data = hdr as m_carrer_set_toc;

        // Everything below runs only when ErrorTips returns false for this reply's error code.
        if(Errors.ErrorTips(data.errno, data.strerrno) == false)
        {
            // The newness check must come before UpdateCarrerList, because afterwards the career
            // is in the loaded list and GetPCarrer no longer returns null. A newly gained career
            // lights the career hot point.
            if(Singleton<RoleDataMgr>.Instance.GetPCarrer(data.carrer.id) == null)
            {
                Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.CARRER, "all");
            }

            RoleDataMgr.Instance.UpdateCarrerList(data.carrer);
            // UpdateCarrerList puts the reply's object into the list, so if this is the active
            // career, role.pcarrer is fetched again to point at the new entry instead of the old
            // one.
            if(data.carrer.id == Singleton<Global>.Instance.role.carrer && Singleton<RoleDataMgr>.Instance.GetCarrerList() != null)
            {
                Singleton<Global>.Instance.role.pcarrer = Singleton<RoleDataMgr>.Instance.GetPCarrer(Singleton<Global>.Instance.role.carrer);
            }

            GameDispatcher.Dispatch("CARRER_SET_UPDATE");
            // The get-career panel is shown only for these five opsrc values; other sources just
            // update data.
            if(data.opsrc == 800 || data.opsrc == 2100 || data.opsrc == 2101 || data.opsrc == 700 || data.opsrc == 2000)
            {
                BaseController<PackController>.Instance.ShowGetCarrerPanel(null, data.carrer, 0, data.opsrc);
            }
        }
    }

    public void RequestCarrerSet(uint id)
    {
        m_carrer_set_tos data = new m_carrer_set_tos();
        // The message field holds a byte, so the uint id is cast down before sending.
        data.id = (byte)id;
        SendSocketMessage(data);
    }

    public void OnResponseCarrerList(Game.m_hdr hdr)
    {
        m_carrer_list_toc data = hdr as m_carrer_list_toc;
        // The reply's list object becomes RoleDataMgr's list itself, so later UpdateCarrerList
        // calls modify that same instance.
        Singleton<RoleDataMgr>.Instance.SetCarrerList(data.carrers);
    }

    public void RequestCarrerList()
    {
        m_carrer_list_tos data = new m_carrer_list_tos();
        SendSocketMessage(data);
    }

    public void OnResponseCarrerSwitch(Game.m_hdr hdr)
    {
        m_carrer_switch_toc data = hdr as m_carrer_switch_toc;

        // Success is judged by errno alone; a failed switch changes nothing and shows no tip.
        if(data.errno == 0)
        {
            Singleton<Global>.Instance.role.carrer = data.id;
            // pcarrer comes from the cached career list and is null if that list is not loaded or
            // lacks this id.
            Singleton<Global>.Instance.role.pcarrer = Singleton<RoleDataMgr>.Instance.GetPCarrer(data.id);

            GameDispatcher.Dispatch("CARRER_SWITCH_UPDATE");
        }
    }

    public void RequestCarrerSwitch(uint carrerId)
    {
        m_carrer_switch_tos data = new m_carrer_switch_tos();
        data.id = (byte)carrerId;

        SendSocketMessage(data);
    }

    public void ShowChooseCharacterPanel()
    {
        UIPanelMgr.Instance.chooseCharacterPanel.ShowUI();
    }

	/// <summary>
	/// 同步角色性别年龄、头像
	/// </summary>
	private void OnResponseRoleSync(Game.m_hdr hdr) {
		m_role_sync_toc data = hdr as m_role_sync_toc;
		
		if (!Errors.ErrorTips(data.errno, data.strerrno)) {
			GameDispatcher.Dispatch("ROLE_DATA_UPDATE");
		}
	}

	public void RequestSaveHeadIcon(string headIcon)
    {
        // The local role is updated first because RequestRoleSync reads every field it sends from
        // Global.role.
        Singleton<Global>.Instance.role.head_url = headIcon;
        RequestRoleSync();
    }

	/// <summary>
	/// 发送同步角色性别、年龄等
	/// </summary>
	public void RequestRoleSync() {
		m_role_sync_tos data = new m_role_sync_tos();

		// Identity fields come from the local role. Country starts at 0, and location data is
		// added only when a country code is known.
		data.head_url = Singleton<Global>.Instance.role.head_url;
		data.name = Singleton<Global>.Instance.role.name;
		data.sex = Singleton<Global>.Instance.role.sex;
		data.age = Singleton<Global>.Instance.role.age;
		data.country = 0;

		if(!string.IsNullOrEmpty(StatsManager.Instance.countryCode)) {
			// A code that is not a number from 0 to 255 leaves country at 0; for example "300" and
			// "abc" both give 0, and the province and city branches below then run.
			if(!byte.TryParse(StatsManager.Instance.countryCode, out data.country))
				data.country = 0;

			data.longitude = StatsManager.Instance.longitude;
			data.latitude = StatsManager.Instance.latitude;

			// Province and city are filled only when country ended up 0. The province name is
			// mapped through the config to a value that is turned into a string and parsed again
			// as a byte.
			if(data.country == 0 && !string.IsNullOrEmpty(StatsManager.Instance.province)) {
				if(!byte.TryParse(ConfigManager.Instance.GetProvince(StatsManager.Instance.province).ToString(), out data.provice))
					data.provice = 0;
			}

			// A numeric city code wins. Only when it is empty is the city name looked up in the
			// config, and anything that does not parse as a ushort becomes 0.
			if(data.country == 0 && !string.IsNullOrEmpty(StatsManager.Instance.cityCode)) {
				if(!ushort.TryParse(StatsManager.Instance.cityCode, out data.city))
					data.city = 0;
			} else if(data.country == 0 && !string.IsNullOrEmpty(StatsManager.Instance.city)) {
				if(!ushort.TryParse(ConfigManager.Instance.GetCityCode(StatsManager.Instance.city), out data.city))
					data.city = 0;
			}
		} 

		SendSocketMessage(data);
	}

	/// <summary>
	/// 请求玩家数据
	/// </summary>
	public void RequestRoleInfo(uint roleid) {
		m_role_view_tos data = new m_role_view_tos();
		data.role_id = roleid;
		SendSocketMessage(data);
	}

	private void OnRoleInfoView(Game.m_hdr hdr) {
		m_role_view_toc data = hdr as m_role_view_toc;
        // Only error-free replies whose opsrc is not 99 open the role info panel.
        if(data.errno == 0 && data.opsrc != 99)
        {
            UIPanelMgr.Instance.ShowRoleInfoPanel(data.role);
        }
	}

    public void ShowMyInfoPanel()
    {
        m_role_view_tos data = new m_role_view_tos();
        data.role_id = Singleton<Global>.Instance.role.id;

        // The value 100 differs from 99, the opsrc that OnRoleInfoView filters out.
        data.opsrc = 100;

        SendSocketMessage(data);
    }

	/// <summary>
	/// 角色币属性推送--> 更新相关的钻石、金币、声望
	/// </summary>
	private void OnResponseCoin(Game.m_hdr hdr) {
		m_role_coin_toc data = hdr as m_role_coin_toc;

		// tol_cnt is the new total, so it overwrites the stored value: type 3 goes to silver, 1 to
		// gold, 14 to egg, 20 to guildc and 21 to badgec. Any other type stores nothing but still
		// raises ROLE_COIN_CHANGE.
		if(data.type == 3)
		{
			Singleton<Global>.Instance.role.coin.silver = data.tol_cnt;
        }
		else if(data.type == 1)
		{
			Singleton<Global>.Instance.role.coin.gold = data.tol_cnt;
		}
        else if(data.type == 14)
        {
            Singleton<Global>.Instance.role.coin_ex.egg = data.tol_cnt;
        }
        else if(data.type == 20)
        {
            Singleton<Global>.Instance.role.coin_ex.guildc = data.tol_cnt;
        }
        else if(data.type == 21)
        {
            Singleton<Global>.Instance.role.coin_ex.badgec = data.tol_cnt;
        }

        // For the listed opsrc values the player sees the gained amount cnt with the coin name
        // from ConditionUtil. opsrc 101 gets a separate recharge tip, and all other values show no
        // tip.
        if (data.opsrc == 800 || data.opsrc == 1003
            || data.opsrc == 1302 || data.opsrc == 1101
            || data.opsrc == 1103
            || data.opsrc == 100 || data.opsrc == 102
            || data.opsrc == 2000 || data.opsrc == 202
            || data.opsrc == 2201)
        {
            TipsManager.Instance.Tip(string.Format("获得{0}x{1}", ConditionUtil.GetCoinName((uint)data.type), data.cnt));
        }
        else if(data.opsrc == 101)
        {
            TipsManager.Instance.Tip(string.Format("充值获得钻石：{0}", data.cnt));
        }
        
        GameDispatcher.Dispatch("ROLE_COIN_CHANGE");
	}
    
	/// <summary>
	/// 角色等级经验属性推送（升级推送）
	/// </summary>
	private void OnResponseRoleStage(Game.m_hdr hdr) {
		m_role_stage_toc data = hdr as m_role_stage_toc;
        // The old level and xp are read before they are overwritten, so the fight controllers can
        // compare the values before and after.
        int oldStageLv = Singleton<Global>.Instance.role.stage_lv;
        int oldStageXp = Singleton<Global>.Instance.role.stage_xp;
		
		Singleton<Global>.Instance.role.stage_lv = data.lv;
		Singleton<Global>.Instance.role.stage_xp = data.xp;
		
		GameDispatcher.Dispatch("ROLE_STAGE_UPDATE");
		// ROLE_STAGE_UPDATE is raised in every case. Only opsrc 302 also forwards the change, to
		// MapFightController on team fight maps and to RaceController otherwise.
		if (data.opsrc == 302) {
            if (Singleton<Global>.Instance.IsTeamFightMap())
            {
                BaseController<MapFightController>.Instance.RoleStageChange(oldStageLv, oldStageXp, data.lv, data.xp);
            }
            else
            {
                BaseController<RaceController>.Instance.OnRoleStageChange(oldStageLv, oldStageXp, data.lv, data.xp);
            }
		}
    }
    
	/// <summary>
	/// 角色积分成长推送
	/// </summary>
	private void OnResponseRoleLvXp(Game.m_hdr hdr) {
		m_role_lvxp_toc data = hdr as m_role_lvxp_toc;

		// Both branches store lv and xp. Only a changed level, up or down, raises ROLE_LV_CHANGE
		// and logs the level with the selected server's id through FNSdk.
		if(Singleton<Global>.Instance.role.lv != data.lv) {
			Singleton<Global>.Instance.role.lv = data.lv;
			Singleton<Global>.Instance.role.xp = data.xp;
			GameDispatcher.Dispatch("ROLE_LV_CHANGE");
		
			FNSdk.current.LogRoleLevel(data.lv.ToString(), ServerListMgr.Instance.currentSelectedServer.id.ToString());
		} else {
			Singleton<Global>.Instance.role.lv = data.lv;
			Singleton<Global>.Instance.role.xp = data.xp;
		}
    }

	private void OnResponseGuideStep(Game.m_hdr hdr) {
		// The reply's contents are not read; each reply advances the local guide step by exactly
		// one, whatever step was requested.
		Singleton<Global>.Instance.role.guide_step++;

		GameDispatcher.Dispatch("ROLE_GUIDE_STEP_CHANGE");
	}

	public void RequestGuideStep(uint step) {
		m_role_guide_step_tos request = new m_role_guide_step_tos();
		request.step = step;
		SendSocketMessage(request);
	}

	private void OnEnterGameScene() {
	}

    public void RequestVIPInfo()
    {
        m_role_vip_tos data = new m_role_vip_tos();
        SendSocketMessage(data);
    }

    private void ResponseVIPInfo(m_hdr hdr)
    {
        m_role_vip_toc data = hdr as m_role_vip_toc;
        bool isUnRegularVipToRegular = false;
        // The flag is taken before vip_lv is overwritten. Going from 0 to 2 raises BUY_VIP_SUCCESS
        // and then VIP_INFO_UPDATE, while going from 1 to 2 raises only VIP_INFO_UPDATE.
        if(Singleton<Global>.Instance.role.vip_lv == 0 && data.vip_lv > 0)
        {
            isUnRegularVipToRegular = true;
        }
        Singleton<Global>.Instance.role.vip_lv = data.vip_lv;
        Singleton<Global>.Instance.role.vip_begs = data.vip_begs;
        Singleton<Global>.Instance.role.vip_ends = data.vip_ends;

        if(isUnRegularVipToRegular)
        {
            GameDispatcher.Dispatch("BUY_VIP_SUCCESS");
        }

        GameDispatcher.Dispatch("VIP_INFO_UPDATE");
    }
}
