/*
 * Keeps one network socket as a singleton and drives it from OnUpdate, which it registers with
 * UpdateManager at construction. The connect result comes back on the socket's thread through
 * ConnectedCall and is moved to the main thread by Loom. There it either dispatches CONNECTED or
 * arms a retry. Each frame the manager checks the connection and sends heartbeats, then drains
 * received messages into event dispatch keyed by message name. It also counts down a 20-second
 * connect window while showing a loading UI, and retries failed attempts on a fixed interval.
 * Heartbeat replies end the ping measurement and update the global system time.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;
using ComponentAce.Compression.Libs.zlib;

public class NetSocketManager : EventDispatcher, IUpdate
{
    public static string CONNECTED = "connected";
    public static string CONNECTED_FAIL = "connectedFail";
    public static string DISCONNECTED = "disconnected";
    public static float HEART_BEAT_INTEVAL = -1;
    List<m_hdr> m_cacheMsgs = new List<m_hdr>();
    public bool socketConnected = false;
    public bool beginBTMessage = false;
    m_system_heartbeat_toc lastHeartBeat;
    float tryConnectCount;
    /// <summary>
    /// Reading this first folds the socket's current outgoing message into the cache.
    /// AddCacheMessage replaces any entry with the same name, so entries added only through it stay
    /// one per name.
    /// </summary>
    public List<m_hdr> cacheMsgs
    {
        get
        {
            if (mNetSocket != null && mNetSocket.currentSendMessage != null)
            {
                AddCacheMessage(mNetSocket.currentSendMessage);
            }
            return m_cacheMsgs;
        }
    }

    /// <summary>
    /// Clears the retry and heartbeat flags and disposes any previous socket before starting a new
    /// asynchronous connect. The outcome arrives later through ConnectedCall.
    /// </summary>
    protected void ConnectSocketInternal(bool useBGP = false)
    {
        mBeginTryConnect = false;
        beginBTMessage = false;
        if (mNetSocket != null)
        {
            mNetSocket.Dispose();
        }
        if (HEART_BEAT_INTEVAL == -1)
        {
            // -1 marks the interval as not yet read, so the config value is parsed only on the
            // first connect; float.Parse throws if it is not numeric.
            HEART_BEAT_INTEVAL = float.Parse(Global.Instance.GetETC("heartbeat_intvl"));
        }
        mNetSocket = new NetSocket();
        mNetSocket.connectedCall = this.ConnectedCall;
        if (useBGP)
        {
            APMSender.Send(1180, "BGP ip:" + bgpIp + " port:" + bgpPort);
            GLogger.Log("Use BGP IP");
            StatsManager.Instance.useBGP = true;
            mNetSocket.BeginConnect(bgpIp, bgpPort);
            return;
        }

        GLogger.Log("Use Normal IP " + ip);
        StatsManager.Instance.useBGP = false;
        mNetSocket.BeginConnect(ip, port);
    }

    public NetSocket CurrentSocket
    {
        get
        {
            return mNetSocket;
        }
    }

    public void Close()
    {
        if (mNetSocket != null)
        {
            mNetSocket.CloseRev();
        }
    }

    /// <summary>
    /// Runs on whatever thread the socket reports from, so it only stores the flag and defers all
    /// UI and state work to the main thread.
    /// </summary>
    private void ConnectedCall(bool succ)
    {
        socketConnected = succ;
        Loom.QueueOnMainThread(RunOnMainThread);
    }

    /// <summary>
    /// On success, setting the countdown to -1 stops OnUpdate's loading display. On failure, the
    /// socket is set to null, which OnUpdate's timeout test depends on. A retry is armed only while
    /// the countdown is still above 0.
    /// </summary>
    protected void RunOnMainThread()
    {
        if (mNetSocket != null && mNetSocket.IsConnected())
        {
            GLogger.Log("Socket连接成功！");
            GameUI.HideWaitLoading();
            mConnectStartTime = -1;
            Dispatch(CONNECTED);
        }
        else
        {
            if (mNetSocket != null)
            {
                string str = string.Format("Socket连接失败！ip {0} port {1}", mNetSocket.ip, mNetSocket.port);
                if(StatsManager.Instance.useBGP)
                {
                    APMSender.Send(1190, str);
                }
                else
                {
                    APMSender.Send(1160, str);
                }
                GLogger.LogError(str);
                mNetSocket.Dispose();
                mNetSocket = null;
            }
            if (mConnectStartTime > 0)
            {
                mConnectOnceTimeTick = 0;
                mBeginTryConnect = true;
            }
        }
    }

    public void Disconnect()
    {
        if (mNetSocket != null)
        {
            mNetSocket.DisConnect();
        }
    }

    public void SendMessage(m_hdr msg)
    {
        if (mNetSocket != null)
        {
            mNetSocket.Send(msg);
        }
    }

    void AddCacheMessage(m_hdr msg)
    {
        // Removing inside the foreach is tolerated only because the break leaves the loop before
        // the enumerator advances again.
        foreach (var item in m_cacheMsgs)
        {
            if (item.get_name() == msg.get_name())
            {
                m_cacheMsgs.Remove(item);
                break;
            }
        }
        m_cacheMsgs.Add(msg);
    }

    public void OnUpdate(float dt)
    {


        if (mNetSocket != null)
        {
            CheckSocketConnectState(dt);
            HandleSocketMessage();
        }

        // ConnectSocket sets the countdown to 20, and each frame subtracts dt, clamped at 0. The
        // failure alert fires only when the countdown reaches 0 and no socket object exists.
        // Otherwise it stays at 0 until a failed attempt clears the socket.
        if (mConnectStartTime >= 0)
        {
            mConnectStartTime -= dt;
            mConnectStartTime = Mathf.Max(0, mConnectStartTime);
            if (mConnectStartTime <= 0 && mNetSocket == null)
            {
                APMSender.Send(1170, "连接服务器失败,20秒都无法连接网络");
                mBeginTryConnect = false;
                mConnectStartTime = -1;
                Dispatch(CONNECTED_FAIL);
                GameUI.HideWaitLoading();
                string msg = LanguageMgr.Get("连接服务器失败，请检查网络是否正常连接?");
                string title = "连接失败";
                int option = UIAlert.OK | UIAlert.CANCEL;
                UIAlert.CloseHandler close = delegate(int flag, object args)
                {
                    if (flag == UIAlert.OK)
                    {
                        // Retrying restarts the full 20-second window in the same reconnect mode
                        // and also counts toward the BGP choice below.
                        tryConnectCount++;
                        Instance.ConnectSocket(mIsReConnect);
                    }
                    else
                    {
                        LoginController.Instance.ShowChooseServerPanel();
                    }
                };
                GameUI.Alert(msg, title, option, close, LanguageMgr.Get("继续尝试"), LanguageMgr.Get("重选服务器"));
                return;
            }
            if (mIsReConnect)
            {
                // In reconnect mode the remaining seconds are rounded up, so 12.3 seconds left
                // shows as 13s.
                GameUI.ShowWaitLoading(mConnectTitle + "（" + Mathf.Ceil(mConnectStartTime) + "s）");
            }
            else
            {
                GameUI.ShowWaitLoading(mConnectTitle);
            }
        }

        // With mConnectOnceTime at 3, a retry happens 3 seconds after a failure. tryConnectCount
        // becomes 1 for the first retry, which uses the normal address, and 2 or more switches to
        // the BGP address.
        if (mBeginTryConnect)
        {
            mConnectOnceTimeTick += dt;
            if (mConnectOnceTimeTick >= mConnectOnceTime)
            {
                tryConnectCount++;
                Instance.ConnectSocketInternal(tryConnectCount > 1);
            }
        }
    }

    /// <summary>
    /// Heartbeats start only after beginBTMessage is set elsewhere. A lost connection is reported
    /// once, because socketConnected is cleared. Resetting tryConnectCount makes the next retry
    /// sequence begin with the normal address again.
    /// </summary>
    protected void CheckSocketConnectState(float dt)
    {
        if (mNetSocket.IsConnected())
        {
            if (beginBTMessage)
            {
                mHeartBeatTimer += dt;
                if (mHeartBeatTimer >= HEART_BEAT_INTEVAL)
                {
                    mHeartBeatTimer = 0;
                    SendHeartBeat();
                }
            }
        }
        else
        {
            if (socketConnected)
            {
                socketConnected = false;
                beginBTMessage = false;
                tryConnectCount = 0;
                GLogger.LogError("Socket已经断开连接");
                Dispatch(DISCONNECTED);
            }
            mHeartBeatTimer = 0;
        }
    }

    protected void HandleSocketMessage()
    {
        // Drains every queued message in one frame. A null result counts as a decode failure: it
        // shows the alert, resets the socket and leaves the rest for later.
        while (mNetSocket.MessageCount > 0)
        {
            m_hdr msg = mNetSocket.RecvMessage();
            if (msg == null)
            {
                DocodeMessageError();
                mNetSocket.Reset();
                break;
            }
            // Messages with no listener are logged and dropped.
            if (HasEventListener(msg.get_name()))
            {
                Dispatch(msg.get_name(), msg);
            }
            else
            {
                GLogger.LogError("服务器消息返回，客户端没有监听,协议名称：" + msg.get_name());
            }
        }
    }

    void DocodeMessageError()
    {
        GameUI.HideWaitLoading();
        string msg = "协议解析出错，请选择其它服务器进行游戏";
        string title = "协议出错";
        int option = UIAlert.OK;
        UIAlert.CloseHandler close = delegate(int flag, object args)
        {
            LoginController.Instance.ShowChooseServerPanel();
        };
        GameUI.Alert(msg, title, option, close, "确定", "取消");
    }

    /// <summary>
    /// Same drain as HandleSocketMessage but callable outside the update loop, and it does nothing
    /// when no socket exists.
    /// </summary>
    public void HandleAllMsgs()
    {
        if (mNetSocket == null)
        {
            return;
        }
        GLogger.Log("mNetSocket.MessageCount:" + mNetSocket.MessageCount);
        while (mNetSocket.MessageCount > 0)
        {
            m_hdr msg = mNetSocket.RecvMessage();
            if (msg == null)
            {
                DocodeMessageError();
                mNetSocket.Reset();
                break;
            }

            if (HasEventListener(msg.get_name()))
            {
                Dispatch(msg.get_name(), msg);
            }
            else
            {
                GLogger.LogError("服务器消息返回，客户端没有监听,协议名称：" + msg.get_name());
            }
        }
    }

    /// <summary>
    /// Dispatches a message locally as if it had been received, without touching the socket;
    /// nothing happens if no listener exists.
    /// </summary>
    public void SendClient(m_hdr message)
    {
        if (HasEventListener(message.get_name()))
        {
            Dispatch(message.get_name(), message);
        }
    }

    /// <summary>
    /// Echoes the server time from the last reply, or 0 before any reply. It starts the ping with
    /// flag 0, which OnHeartBeat ends, and returns the pooled message right after sending.
    /// </summary>
    void SendHeartBeat()
    {
        var msg = ObjectPool.GetResetObject<m_system_heartbeat_tos>();
        if (lastHeartBeat != null)
        {
            msg.time = lastHeartBeat.time;
        }
        else
        {
            msg.time = 0;
        }
        Global.Instance.ping.Begin(0);
        SendMessage(msg);
        ObjectPool.DisposeObject(msg);
    }

    /// <summary>
    /// Resetting the timer makes the next heartbeat a full interval after this reply rather than
    /// after the last send.
    /// </summary>
    protected void OnHeartBeat(m_hdr hdr)
    {
        Global.Instance.ping.End(0);//结束ping的计算
        lastHeartBeat = hdr as m_system_heartbeat_toc;
        mHeartBeatTimer = 0;
        Global.Instance.systemTime = lastHeartBeat.time;
    }
    #region 单例
    static NetSocketManager mInstance;

    /// <summary>
    /// Private constructor: the only instance is created lazily by Instance, and it subscribes to
    /// heartbeat replies before any connect.
    /// </summary>
    NetSocketManager()
    {
        mHeartBeatTimer = 0;
        mConnectStartTime = -1;
        UpdateManager.Instance.AddUpdate(this);
        AddEventListener<m_hdr>("m_system_heartbeat_toc", OnHeartBeat);
    }

    public static NetSocketManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new NetSocketManager();
            }
            return mInstance;
        }
    }
    #endregion

    #region ip和端口
    string ip = "";
    int port = 12000;
    string bgpIp = "";
    int bgpPort = 12000;
    /// <summary>
    /// Also points the BGP address at the same host (bgpPort stays unchanged) unless SetBGPIPPort
    /// is called afterwards.
    /// </summary>
    public void SetIPPort(string ip, int port)
    {
        this.ip = ip;
        this.port = port;
        bgpIp = ip;
    }

    public void SetBGPIPPort(string bgpIP, int bgpPort)
    {
        this.bgpIp = bgpIP;
        this.bgpPort = bgpPort;
    }
    #endregion
    #region Socket

    NetSocket mNetSocket;
    double mHeartBeatTimer;
    float mConnectStartTime;
    float mConnectOnceTimeTick;
    /// <summary>
    /// Seconds to wait after a failed attempt before the next automatic retry.
    /// </summary>
    float mConnectOnceTime = 3;
    bool mBeginTryConnect = false;
    bool mIsReConnect;
    string mConnectTitle;

    /// <summary>
    /// Opens a 20-second connect window; the first attempt always uses the normal address.
    /// </summary>
    public void ConnectSocket(bool reConnect)
    {
        mIsReConnect = reConnect;
        if (reConnect)
        {
            mConnectTitle = LanguageMgr.Get("正在重连服务器......");
        }
        else
        {
            mConnectTitle = LanguageMgr.Get("正在连接服务器......");
        }
        mConnectStartTime = 20;
        ConnectSocketInternal(false);
    }

    #endregion
}
