/*
 * Drives the socket login sequence once the server list arrives. It picks the first listed server,
 * connects, authenticates with the HTTP login ticket and device info, and then logs into the
 * existing role, creates one, or re-logs in after a drop. Two flags are shared across handlers:
 * isReConnecting chooses between login and relogin after auth succeeds, and mCanReConnect, cleared
 * by a server quit message, stops automatic reconnection. It also creates and shows the login
 * panel, SDK simulation panel, choose-server panel and login scene.
 */
using DG.Tweening;
using Game;
using System;
using UnityEngine;

public class LoginController : BaseController<LoginController>
{
    private UILoginPanel mLoginPanel;
    private GameObject mLoginScene;
    private UISDKLoginSimulatePanel mSDKLoginSimulatePanel;
    private bool isReConnecting;
    private bool mCanReConnect = true;
    /// <summary>
    /// Requests chain through these handlers: CONNECTED sends auth, auth success sends role list,
    /// login or relogin, and an empty role list leads to role creation followed by login.
    /// </summary>
    protected override void InitListeners()
    {
        base.InitListeners();

        socketMgr.AddEventListener(NetSocketManager.CONNECTED, OnConnected);
        socketMgr.AddEventListener(NetSocketManager.DISCONNECTED, OnDisConnect);
        GameDispatcher.AddEventListener("SEVER_LIST_RESPONSE", OnSeverListResponse);

        AddSocketListener("m_system_auth_toc", OnReponseUserAuth);
        AddSocketListener("m_system_role_add_toc", OnReponseCreateRole);
        AddSocketListener("m_system_role_list_toc", OnReponseRoleList);
        AddSocketListener("m_system_login_toc", OnReponseLoginRole);
        AddSocketListener("m_system_relogin_toc", OnResponseReLoginRole);
        AddSocketListener("m_system_quit_toc", OnSystemQuit);
        AddSocketListener("m_system_parameter_toc", OnRequestSystemParameter);
    }

    /// <summary>
    /// Copies the auth fields from the HTTP login reply. device is fixed to "android" whatever the
    /// running platform is.
    /// </summary>
    public void RequestUserAuth()
    {
        GameUI.ShowWaitLoading(LanguageMgr.Get("连接游戏中"));

        GLogger.Log("登录验证AuthKey");
        m_system_auth_tos authReq = new m_system_auth_tos();
        authReq.ticket = SingletonMonoBehaviour<SDKCallBackManager>.Instance.httpLoginData.ticket;
        authReq.account_name = "" + SingletonMonoBehaviour<SDKCallBackManager>.Instance.httpLoginData.suid;
        authReq.user_name = SingletonMonoBehaviour<SDKCallBackManager>.Instance.httpLoginData.username;
        authReq.timestamp = SingletonMonoBehaviour<SDKCallBackManager>.Instance.httpLoginData.timestamp;
        authReq.uid = SingletonMonoBehaviour<SDKCallBackManager>.Instance.httpLoginData.uid;
        authReq.channel = SingletonMonoBehaviour<SDKCallBackManager>.Instance.httpLoginData.channel;
        authReq.device = "android";
            p_device_info deviceInfo = new p_device_info();
        // The os name and version come from the text before the first slash, with " OS " replaced
        // by a dash and then split on dashes. For example, "Android OS 9 / API-28" gives "Android"
        // and "9 ". Any other shape leaves both values empty.
        string sysStr = SystemInfo.operatingSystem; string os = "", os_version = "";
        string[] tmpFieldArr = sysStr.Split('/');
        if (tmpFieldArr != null && tmpFieldArr.Length > 1)
        {
            string osStr = tmpFieldArr[0];
            osStr = osStr.Replace(" OS ", "-");
            string[] osArr = osStr.Split('-');
            if (osArr != null && osArr.Length == 2)
            {
                os = osArr[0]; os_version = osArr[1];
            }
        }
        deviceInfo.os = os;

        deviceInfo.screen = Screen.currentResolution.width + " * " + Screen.currentResolution.height;
        deviceInfo.mno = FNSdk.current.GetSimOperator();
        deviceInfo.nm = FNSdk.current.GetNetType();
        deviceInfo.os_version = os_version;
        deviceInfo.device_name = SystemInfo.deviceName;
        deviceInfo.device_type = FNSdk.current.GetModelType();
        deviceInfo.game_version = ApplicationManager.resourceVer;
        deviceInfo.did = SystemInfo.deviceUniqueIdentifier;
        authReq.device_info = deviceInfo;

        GLogger.Log("UserAuthKey:" + authReq.account_name + " , " + authReq.timestamp);
        SendSocketMessage(authReq);
    }
    /// <summary>
    /// Stores the server time whatever the result. On success, a role already held means this is
    /// auth on a new socket, and isReConnecting picks relogin over a full login. BeginConnect
    /// clears the role, so a fresh connect reaches the role list branch. On failure, an alert is
    /// shown whose OK button quits the app.
    /// </summary>
    public void OnReponseUserAuth(m_base hdr)
    {
        m_system_auth_toc authResp = hdr as m_system_auth_toc;

        Global.Instance.systemTime = authResp.time;

        if (authResp.errno == 0)
        {
            GLogger.Log("登录验证AuthKey成功");
            NetSocketManager.Instance.beginBTMessage = true;

            if (Global.Instance.role != null)
            {
                if (isReConnecting)
                {
                    RequestReLoginRole(Global.Instance.role.id);
                }
                else
                {
                    //这里需要登陆，保证服务器角色数据清空并处在非游戏对象内的Socket通道状态
                    RequestLoginRole(Global.Instance.role.id);
                }
            }
            else
            {
                //请求角色列表
                RequestRoleList();
            }
        }
        else
        {
            APMSender.Send(1200, Errors.GetError(authResp.errno, authResp.strerrno));
            GameUI.HideWaitLoading();
            GameUI.Alert("登录验证失败[" + Errors.GetError(authResp.errno, authResp.strerrno) + "]", "错误提示", UIAlert.OK, (flag, args) =>
            {
                if (flag == UIAlert.OK)
                {
                    Application.Quit();
                }
            }, "重新登录", "取消", null, true);
        }
    }

    public void RequestRoleList()
    {
        GLogger.Log("请求角色列表");
        m_system_role_list_tos req = new m_system_role_list_tos();
        SendSocketMessage(req);
    }
    /// <summary>
    /// An empty list leads to creating a role. Otherwise the first role logs in and any others are
    /// ignored.
    /// </summary>
    public void OnReponseRoleList(m_base hdr)
    {
        m_system_role_list_toc resp = hdr as m_system_role_list_toc;
        if (resp.roles.Count == 0)
        {
            RequestCreateRole();
        }
        else//这里没必要去选择角色，因为一个账号就一个角色
        {
            RequestLoginRole(resp.roles[0].id);
        }
    }
    
    public void RequestLoginRole(uint roleid)
    {
        GLogger.Log("角色登录：" + roleid);
        m_system_login_tos req = new m_system_login_tos();
        req.role_id = roleid;
        SendSocketMessage(req);
    }

    public void RequestReLoginRole(uint roleid)
    {
        GLogger.Log("重新登录角色：" + roleid);
        m_system_relogin_tos req = new m_system_relogin_tos();
        req.role_id = roleid;
        SendSocketMessage(req);
    }

    /// <summary>
    /// The wait indicator is hidden before the error check, so it closes on failure too. On success
    /// the returned role replaces the stored one, isReConnecting is cleared, and RECONNECT_SUCC
    /// then LOGIN_SUCC are dispatched. A role with no map but a match map shows match map loading.
    /// </summary>
    private void OnResponseReLoginRole(m_base hdr)
    {
        GameUI.HideWaitLoading();
        m_system_relogin_toc relogin_tos = hdr as m_system_relogin_toc;
        if (!Errors.ErrorTips(relogin_tos.errno, relogin_tos.strerrno))
        {
            GLogger.Log("重新登录角色返回");
            Global.Instance.role = relogin_tos.role;
            isReConnecting = false;
            GameDispatcher.Dispatch("RECONNECT_SUCC");
            GameDispatcher.Dispatch("LOGIN_SUCC");
            if (relogin_tos.role.map_id == 0 && relogin_tos.role.match_map_id != 0)
            {
                GameUI.ShowMatchMapLoading();
            }
        }
    }

    /// <summary>
    /// errno 9 shows an alert that quits the app. For any other code, ErrorTips returning true
    /// skips the success path. On success, system parameters are requested, all UI is closed, the
    /// role is stored, GameController.QuitGame runs, entry is logged with the current server and
    /// settings are initialized.
    /// </summary>
    private void OnReponseLoginRole(m_base hdr)
    {
        GLogger.Log("登录角色返回");
        m_system_login_toc resp = hdr as m_system_login_toc;
        if (resp.errno == 9)//客户端版本不匹配
        {
            Errors.ErrorAlert(resp.errno, resp.strerrno, (flag, args) =>
            {
                Application.Quit();
            });
        }
        else if (!Errors.ErrorTips(resp.errno, resp.strerrno))
        {
            RequestSystemParameter();

            Singleton<UIManager>.Instance.CloseAll();

            Global.Instance.role = resp.role;
            Global.Instance.nickName = resp.role.name;
            BaseController<GameController>.Instance.QuitGame();

            // Relies on ServerListMgr.currentSelectedServer having been set by OnSeverListResponse
            // before the connection was made.
            FNSdk.current.LogEnterGame(resp.role.id.ToString(), resp.role.name, resp.role.lv.ToString(), Singleton<ServerListMgr>.Instance.currentSelectedServer.id.ToString(), Singleton<ServerListMgr>.Instance.currentSelectedServer.name);
            //设置游戏设置文件
            GameSettings.InitSettings();
            
            // ENTER_GAME and the float bar fire only while Global.Instance.initGame is false, and
            // the flag is set here, so later logins skip them.
            if (!Global.Instance.initGame)
            {
                Global.Instance.initGame = true;
                GameDispatcher.Dispatch("ENTER_GAME");
                FNSdk.current.ShowFloatBar();
            }
            GameDispatcher.Dispatch("LOGIN_SUCC");
            // A role with a map enters that map without hiding the scene and without match mode. A
            // role with only a match map shows match map loading. A role with neither does nothing
            // further.
            if (resp.role.map_id != 0)
            {
                LoginWithStartGame(resp.role.map_id, true, false);
            } else if (resp.role.match_map_id != 0)
            {
                GameUI.ShowMatchMapLoading();
            }
        }
        // Runs on every path, including the version-mismatch alert and error tips.
        GameUI.HideWaitLoading();
    }

    /// <summary>
    /// Loads the name pool, then sends a random name without asking the player.
    /// </summary>
    public void RequestCreateRole()
    {
        GLogger.Log("创建角色");
        m_system_role_add_tos req = new m_system_role_add_tos();
        NameCreator.InitNames();
        req.role_name = NameCreator.RandomName(1);
        SendSocketMessage(req);
    }
    //创建角色返回
    private void OnReponseCreateRole(m_base hdr)
    {
        GLogger.Log("创建返回");
        m_system_role_add_toc resp = hdr as m_system_role_add_toc;

        // On success, creation is logged with the current server and the new role goes straight to
        // role login. On error, only the wait indicator is hidden.
        if (!Errors.ErrorTips(resp.errno, resp.strerrno))
        {
            FNSdk.current.LogCreateRole(resp.role.id.ToString(), resp.role.name, Singleton<ServerListMgr>.Instance.currentSelectedServer.id.ToString(), Singleton<ServerListMgr>.Instance.currentSelectedServer.name);
                RequestLoginRole(resp.role.id);
        }
        else
        {
            GameUI.HideWaitLoading();
        }
    }

    /// <summary>
    /// mCanReConnect is cleared first so that any later disconnect does not start a reconnect. The
    /// alert callback quits regardless of which flag it receives.
    /// </summary>
    private void OnSystemQuit(m_hdr hdr)
    {
        mCanReConnect = false;
        m_system_quit_toc resp = hdr as m_system_quit_toc;
        GameUI.Alert(Errors.GetError(resp.errno, resp.strerrno), "退出提示", UIAlert.OK, (flag, args) =>
        {
            Application.Quit();
        }, "退出游戏", "取消", null, true);
    }

    /// <summary>
    /// Clears the reconnect state and the role so that auth leads to the role list. A server whose
    /// flag is not FLAG_NORMAL shows its tips and stops. OK on that alert quits the app, first
    /// calling ApplicationManager.OpenQQ when the flag is FLAG_NOT_OPEN.
    /// </summary>
    public void BeginConnect()
    {
        isReConnecting = false;
        Global.Instance.role = null;
        ServerData server = ServerListMgr.Instance.currentSelectedServer;
        if (server.flag != ServerData.FLAG_NORMAL)
        {
            GameUI.Alert(server.tips, "游戏提示", UIAlert.OK, (flag, args) =>
            {
                if (flag == UIAlert.OK)
                {
                    if (server.flag == ServerData.FLAG_NOT_OPEN)
                    {
                        ApplicationManager.OpenQQ();
                    }
                    Application.Quit();
                }
            }, "确定", "取消", null, true);
            return;
        }

        // Both the primary and BGP address pairs are set before connecting. ConnectSocket gets
        // false here and true from OnDisConnect.
        socketMgr.SetIPPort(server.ip, server.port);
        socketMgr.SetBGPIPPort(server.bgp_ip, server.bgp_port);
        socketMgr.ConnectSocket(false);
    }

    protected void OnConnected()
    {
        RequestUserAuth();
    }


    /// <summary>
    /// Counts the drop and calls HandleAllMsgs. Unless a quit message cleared mCanReConnect, it
    /// sets isReConnecting so the next successful auth sends relogin instead of login, then
    /// reconnects.
    /// </summary>
    protected void OnDisConnect()
    {
        Singleton<StatsManager>.Instance.disNetCount++;

        socketMgr.HandleAllMsgs();
        if (mCanReConnect)
        {
            isReConnecting = true;
            GameDispatcher.Dispatch("DISCONNECT");
            socketMgr.ConnectSocket(true);
        }
    }

    /// <summary>
    /// After InitServerList, index 0 is the history server if it was found, otherwise the highest
    /// id. That server is saved remotely, made current and connected to at once, with no player
    /// choice first.
    /// </summary>
    private void OnSeverListResponse()
    {
        GLogger.Log("设置图片上传数据：" + SingletonMonoBehaviour<SDKCallBackManager>.Instance.httpLoginData.oauth);
        FNSdk.current.SetOauthData(SingletonMonoBehaviour<SDKCallBackManager>.Instance.httpLoginData.oauth);

        ServerData selectServer = Singleton<ServerListMgr>.Instance.serverList[0];
        //选择了哪个服务器
        SingletonMonoBehaviour<HttpServerListRequest>.Instance.SaveSelectServer(selectServer.id);
        Singleton<ServerListMgr>.Instance.currentSelectedServer = selectServer;

        FNSdk.current.LogSelectServer("", "", selectServer.id.ToString());
        Instance.BeginConnect();

        // The choose-server panel refreshes its list only if it already exists.
        if (SingletonMonoBehaviour<UIPanelMgr>.Instance.chooseServerPanel != null)
        {
            SingletonMonoBehaviour<UIPanelMgr>.Instance.chooseServerPanel.InitServerList();
        }
    }
    
    /// <summary>
    /// When userFnSDK is off, the simulation panel is shown instead of calling SDKLogin.
    /// </summary>
    public void ShowSDKLogin()
    {
        if (!ApplicationManager.userFnSDK)
        {
            ShowSDKLoginSimulatePanel();
        }
        else
        {
            SingletonMonoBehaviour<SDKCallBackManager>.Instance.SDKLogin();
        }
    }

    /// <summary>
    /// Instantiates the simulation panel under UIRoot and hides it at once.
    /// ShowSDKLoginSimulatePanel does nothing until this has run.
    /// </summary>
    public void InitSDKLoginSimulateUI(GameObject assetUI)
    {
        GameObject asset = UnityEngine.Object.Instantiate(assetUI) as GameObject;

        RectTransform trans = asset.GetComponent<RectTransform>();
        GameUtility.AddChild(SingletonMonoBehaviour<UIRoot>.Instance.transform.gameObject, asset, true);

        mSDKLoginSimulatePanel = asset.AddComponent<UISDKLoginSimulatePanel>();
        mSDKLoginSimulatePanel.CloseUI(false);
    }

    public void ShowHideLoginBG(bool state)
    {
        GameUtility.SetActiveSelf(SingletonMonoBehaviour<UIRoot>.Instance.bg, state);
    }

    /// <summary>
    /// UILoginPanel is added to the root's login panel object only on the first call and reused
    /// after that. Nothing happens while UIRoot has no instance.
    /// </summary>
    public void ShowLoginPanel()
    {
        if (SingletonMonoBehaviour<UIRoot>.Instance != null)
        {
            if (mLoginPanel == null)
            {
                mLoginPanel = SingletonMonoBehaviour<UIRoot>.Instance.loginPanel.AddComponent<UILoginPanel>();
            }
            mLoginPanel.ShowUI();
            GameDispatcher.Dispatch("LOGIN_PANEL_SHOWED");
        }
    }

    /// <summary>
    /// The scene is kept across scene loads and its shaders are refreshed. The Animator on its ani
    /// child gets trigger 1 without realtime role shadows and 2 with them.
    /// </summary>
    public void InitLoginScene(GameObject sceneAsset)
    {
        mLoginScene = UnityEngine.Object.Instantiate(sceneAsset) as GameObject;
        GameObject.DontDestroyOnLoad(mLoginScene);
        Shaders.RefreshShader(mLoginScene);
        Transform modelRoot = mLoginScene.transform.FindChild("ani");
        if(!GameSettings.real_role_realtime_shadow)
        {
            modelRoot.GetComponent<Animator>().SetInteger("trigger", 1);
        }else
        {
            modelRoot.GetComponent<Animator>().SetInteger("trigger", 2);
        }
    }

    public GameObject loginScene
    {
        get
        {
            return mLoginScene;
        }
    }

    public UILoginPanel loginPanel
    {
        get
        {
            return mLoginPanel;
        }
    }

    public void CloseLoginPanel()
    {
        if (mLoginPanel != null)
        {
            mLoginPanel.CloseUI(false);
        }
    }

    public void ShowChooseServerPanel()
    {
        OpenSettingsPanel();
    }

    #region 服务器列表界面
    /// <summary>
    /// Shows the choose-server panel and tweens it open.
    /// </summary>
    void OpenSettingsPanel()
        {
            SingletonMonoBehaviour<UIPanelMgr>.Instance.chooseServerPanel.ShowUI();
            Singleton<UIManager>.Instance.TweenOpen(SingletonMonoBehaviour<UIPanelMgr>.Instance.chooseServerPanel.gameObject);
        }
        #endregion

    #region SDK登录模拟界面
    public void ShowSDKLoginSimulatePanel()
    {
        if (mSDKLoginSimulatePanel != null)
        {
            mSDKLoginSimulatePanel.ShowUI();
            // Index 1 places the panel second among its siblings, which sets its draw order
            // relative to them.
            mSDKLoginSimulatePanel.transform.SetSiblingIndex(1);
        }
    }

    #endregion

    /// <summary>
    /// By default the scene is hidden and match mode is on. The login path passes false for
    /// matchMap.
    /// </summary>
    public void LoginWithStartGame(uint mapId, bool hideScene = true, bool matchMap = true)
    {
        BaseController<SceneController>.Instance.RequestEnterGame(mapId, hideScene, matchMap);
    }

    public void RequestSystemParameter()
    {
        m_system_parameter_tos request = new m_system_parameter_tos();
        SendSocketMessage(request);
    }

    /// <summary>
    /// On success, copies is_debug into ApplicationManager.isDebug and dispatches
    /// DEBUG_MODE_CHANGE. Errors show an alert with no callback.
    /// </summary>
    private void OnRequestSystemParameter(m_hdr hdr)
    {
        m_system_parameter_toc response = (m_system_parameter_toc)hdr;
        if (response.errno == 0)
        {
            ApplicationManager.isDebug = response.is_debug;

            GameDispatcher.Dispatch("DEBUG_MODE_CHANGE");
        }
        else
        {
            Errors.ErrorAlert(response.errno, response.strerrno, null);
        }
    }
}
