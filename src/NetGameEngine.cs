/*
 * Drives a networked card game client in Unity, from startup configuration through login, lobby
 * data loading and entering matches. Start fetches a service list over HTTP, picks a server, and
 * then downloads CSV configs one request at a time through a queue. Login traffic goes over
 * iLoginConnection and lobby traffic over iSocketConnection, and both report back through
 * OnConnected, OnRecieve and their failure callbacks. Received packets are queued, and Update runs
 * one per frame; when its opcode equals iServerCallBackId, ServerCallBack runs, which is how the
 * OnStartNetLoad steps chain one request after another. iConnState holds pending-connection bit
 * flags that Update polls, and the same Update loop sends heartbeats, watches resource loading and
 * handles disconnects.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Framework.Ngui.Helper;
using Framework.Utils;


/// <summary>
/// Each GameConnection it creates gets this instance as its owner, and incoming packets and connect
/// events come back through OnRecieve and OnConnected.
/// </summary>
public class NetGameEngine : BaseGameEngine, INetEngine
{
	/// <summary>
	/// Used both as the total for local config loads (iLocalLoadCount) and as a base index into
	/// iGameUIs: slot NET_CONFIG_COUNT holds the match UI and slot NET_CONFIG_COUNT + 2 (20) holds
	/// the load screen.
	/// </summary>
	public const int NET_CONFIG_COUNT = 18;

    /// <summary>
    /// Payment base address; SetServerConfig replaces it with the chosen server's billAddress
    /// whenever that is non-empty.
    /// </summary>
    public static string httpAddress = "http://203.0.113.10:8080/pay/";

    public static string CustomerSupportAddress = "http://support.example/";

    /// <summary>
    /// Bit 0x10 of iConnState is set while a game-server socket is being opened (ReConnection,
    /// ReMatch). OnServerConnected clears it, and Update polls the socket while it is set. Bit 0x20
    /// plays the same role for the login connection.
    /// </summary>
    private const int CONN_STATE_LOGINING = 0x10;

    private const int CONN_STATE_LOGIN = 0x00;

    private const int CONN_STATE_SERVERING = 0x11;

    private const int CONN_STATE_SERVER = 0x01;

    /// <summary>
    /// Lobby game-server connection. It is created only by ReConnection or ReMatch, and is set back
    /// to null by Disconnect, by OnEnterSucced once a match engine has connected, and by a failed
    /// connect timeout. Most send methods use it directly, so it must exist before they are called.
    /// </summary>
    private AConnection iSocketConnection;

    //只用于联网验证
    private AConnection iLoginConnection;

    /// <summary>
    /// State of the selected server from the service list. StartRequestFinished continues to
    /// StartConfig only when it is 0, and it is forced to -1 when no server list arrives or when a
    /// failed login connection resets the game.
    /// </summary>
    private int iServiceState;

    /// <summary>
    /// Copied from the selected ServerInfo by SetServerConfig.
    /// </summary>
    public long ServiceProhibitTime;

    public int ServiceState
    {
        get { return iServiceState; }
        set { iServiceState = value; }
    }

    /// <summary>
    /// Only set when the server entry carries a version limit, and NewVersionPath is only updated
    /// in that same case.
    /// </summary>
    private string iServiceVersionLimit;

    public string ServiceVersionLimit
    {
        get { return iServiceVersionLimit; }
        set { iServiceVersionLimit = value; }
    }

    public string NewVersionPath;

    /// <summary>
    /// Raised by the socket's OnDisconnect callback and consumed on the next Update, so the
    /// disconnect popup logic runs from the frame loop rather than from inside the connection.
    /// </summary>
    private bool iIsDisconnect = false;

    /// <summary>
    /// While true, Update polls resourceManager every frame and calls OnStartNetFinal once
    /// IsResLoaded reports 1.
    /// </summary>
    private bool iIsWaitResLoaded = false;

    /// <summary>
    /// Opcode of the reply that should trigger ServerCallBack; -1 means no callback is armed.
    /// </summary>
    private int iServerCallBackId = -1;

    /// <summary>
    /// 0 is normal. 2 is set by ShowConnectFailed or SetLoginState and makes the next Update drop
    /// the socket, mark the service state -1 and Reset back to the cover.
    /// </summary>
    public int iIsShowDisconnect = 0;

	/// <summary>
	/// FIFO of parsed server packets filled by OnRecieve and drained one per frame by Update.
	/// </summary>
	private List<BaseServerPacket> iServerPackgeArray;

	/// <summary>
	/// Created lazily the first time any connection is opened and then reused for every later
	/// connection.
	/// </summary>
	private BasePacketFactroy iPacketsFactory;

	/// <summary>
	/// Used as the full address of the service-list request in Start and as the prefix for every
	/// CSV config path in LoadConfig. SetServerConfig replaces it with the server's configAddress.
	/// </summary>
	private string iConfigHttp = "http://api2.game.example/initGame.php";

	public string ConfigHttp
	{
		get { return iConfigHttp; }
		set { iConfigHttp = value; }
	}

    private string iGameSIP;

    public string GameSIP
    {
        get { return iGameSIP; }
        set { iGameSIP = value; }
    }

    private int iGameSPort;

    public int GameSPort
    {
        get { return iGameSPort; }
        set { iGameSPort = value; }
    }

    private string iLoginIP;

    public string LoginIP
    {
        get { return iLoginIP; }
        set { iLoginIP = value; }
    }

    private int iLoginPort;

    public int LoginPort
    {
        get { return iLoginPort; }
        set { iLoginPort = value; }
    }

    /// <summary>
    /// Bit field: the low nibble holds the state requested through SetConnectState, 0x10 marks a
    /// pending game-server connection and 0x20 a pending login connection. The mask 0x7fffff0f
    /// clears both pending flags (and the sign bit) at once.
    /// </summary>
    private int iConnState;


	/// <summary>
	/// Replaces the whole player record. uId gets a random placeholder in 1..99,999,999, because
	/// Random.Range with ints excludes its upper bound.
	/// </summary>
	public void ClearPlayerData()
	{
		firstMain = 0;
		playerData = new GamePlayer();
		playerData.uId = UnityEngine.Random.Range(1, 100000000);

		InitPlayerData();
	}

    /// <summary>
    /// Swaps every list and table for an empty one, so that replies to the lobby load requests fill
    /// fresh collections. CoverStart calls it before asking for user data. playerStep has four
    /// ints: index 0 holds the stage read by OnStartNetLoad1 and OnGuildEnd, and SetGuildUI writes
    /// groups 1 to 3.
    /// </summary>
    private void InitPlayerData()
    {
		playerData.isReady = false;
		playerData.friendsApplyData = new List<GameFriendApply>();
		playerData.friendsMessage = new List<GameFriendMessage>();
		playerData.friendsData = new Dictionary<long, GameFriend>();
		playerData.friendCard = new GameFriendCard();
		playerData.townhallSysBroadcast = new List<Broadcast>();
		playerData.townhallSysInfo = new List<Mail>();
		playerData.townhallSysNotice = new List<Mail>();
		playerData.townhallSysPrize = new List<Mail>();
		playerData.cardBacks = new List<int>();
		playerData.storys = new List<BaseGameInstance>();
		playerData.playerStep = new int[4];
		playerData.recentRival = new List<GameStranger>();
		playerData.questData = new List<int>();
		playerData.eventData = new List<GameEventData>();
		playerData.playResouce = new int[0];
}

    private BaseMatchEngine iMatchEngine = null;

    /// <summary>
    /// Unity entry point. It registers this object as the static controller, prepares the packet
    /// queue and music, sets the local load total, creates blank player data, and starts the
    /// service-list request whose completion drives everything else.
    /// </summary>
    private void Start()
    {
        //禁用系统休眠
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Static calls such as BaseGameEngine.GetController() and ShowPop resolve to this instance
        // from here on, and Reset relies on that.
        BaseGameEngine.mController = this;
        iResvState = 0;

        Init();

        // The queue must exist before any connection is opened, because OnRecieve adds to it.
        iServerPackgeArray = new List<BaseServerPacket>();
        MusicController _music = GetComponent<MusicController>();
        MusicController.Init(_music);

        iConnState = 0;
        iIsDisconnect = false;

        //设置当前资源总数
        iLocalLoadState = 0;
        iLocalLoadCount = NET_CONFIG_COUNT;

        loadingUI = OnLoadingUIActive;
        ClearPlayerData();
        resourceManager.Init();
        iIsWaitResLoaded = false;

        // The service list is requested as a POST through a coroutine, and StartRequestFinished
        // runs when it arrives or when the local fallback is used.
        StartRequest(iConfigHttp, StartRequestFinished, true);
    }

    private EventDelegate.Callback ServerCallBack;

    public EventDelegate.Callback loadingUI;

    public bool isWaitLoading;

    /// <summary>
    /// Shows the load screen with its cancel button hidden. Index 20 is the same slot that
    /// LoadScreenSet reaches as NET_CONFIG_COUNT + 2.
    /// </summary>
    public void OnLoadingUIActive()
    {

        LoadUI _loadUi = iGameUIs[20].GetComponent<LoadUI>();

        if (_loadUi != null)
        {
            NGUITools.SetActive(_loadUi.btnCancel, false);
            NGUITools.SetActive(_loadUi.gameObject, true);
        }
	}

    /// <summary>
    /// Passed by reference to GetPacket on every receive so the factory can keep its parsing state
    /// between calls; Start resets it to 0.
    /// </summary>
    private int iResvState = 0;

	
	/// <summary>
	/// Called by the connection with raw bytes. GetPacket may return null, in which case nothing is
	/// queued. Packets are only stored here; Update executes them.
	/// </summary>
	public void OnRecieve(byte[] bytebuff, int offset, int len)
	{
		BaseServerPacket pack = null;
		pack = iPacketsFactory.GetPacket(bytebuff, offset, len, ref iResvState);
		if (pack != null)
		{
			iServerPackgeArray.Add(pack);
		}
	}

    /// <summary>
    /// Progress fraction = (net done + local done) / (net total + local total). For example, after
    /// OnEnterSucced in a PvP load, (1 + 0) / (2 + 3) = 0.2.
    /// </summary>
    private void LoadScreenSet()
    {
        BaseContainerUI _load = iGameUIs[NetGameEngine.NET_CONFIG_COUNT + 2].GetComponent<BaseContainerUI>();
        if (_load != null)
        {
            float _state = ((float)iNetLoadState + (float)iLocalLoadState) / (iNetLoadCount + iLocalLoadCount);
            _load.SetLoadState(_state);
        }
    }

    /// <summary>
    /// Hides the shared load screen at slot 20 that OnLoadingUIActive shows.
    /// </summary>
    public void OnCancelLoading()
    {
        LoadUI _loadUi = iGameUIs[20].GetComponent<LoadUI>();
        if (_loadUi != null)
        {
            NGUITools.SetActive(_loadUi.gameObject, false);
        }
    }

    /// <summary>
    /// Per-frame order: match engine update, at most one server packet, local callback, resource
    /// wait, then exactly one of heartbeat, game-connect polling or login-connect polling, and
    /// finally the deferred disconnect and reset flags.
    /// </summary>
    void Update()
    {
        if (iMatchEngine != null)
        {
            iMatchEngine.Updata();
        }

        //处理服务端消息
        if (iServerPackgeArray.Count > 0)
        {
            // Only one packet is handled per frame, so a burst of replies takes several frames to
            // process.
            BaseServerPacket _pack = iServerPackgeArray[0];
            iServerPackgeArray.RemoveAt(0);
            _pack.RunImpl(this);

            // The opcode is checked after RunImpl so the callback sees data already applied by
            // that packet. The callback can re-arm itself with a new id and callback for the next
            // step of a chain.
            int _state = _pack.GetOpCode();
            if (ServerCallBack != null && _state == iServerCallBackId)
            {
                ServerCallBack();
            }
        }

        // Invoked every frame for as long as it stays set.
        if (LocalCallBack != null)
        {
            LocalCallBack.Invoke();
        }

        //处理资源加载
        if (iIsWaitResLoaded)
        {
            // A result of 1 means all packages are loaded. Any other value keeps asking
            // resourceManager to continue loading on each frame.
            if (resourceManager.IsResLoaded() == 1)
            {
                iIsWaitResLoaded = false;
                OnStartNetFinal();
            }
            else
            {
                resourceManager.LoadPackges();
            }
        }

        //处理断线检测（心跳包）
        if (iAuthed != 0 && iSocketConnection != null)
        {
            iHeartbeatTimer -= Time.deltaTime;
            iCheckTimer -= Time.deltaTime;
            // Every 30 s a keepalive is sent and the shared no-response counter goes up. If
            // nothing lowers the counter, the fourth keepalive (at about 120 s) takes it to 4 and
            // triggers OnNetDisconnect.
            if (iHeartbeatTimer <= 0)
            {
                BaseClientPacket _packet = new CS_KEEPALIVE();
                iSocketConnection.SendPacket(_packet);
                iHeartbeatTimer = 30f;
                BaseGameEngine.mNoResponseCount++;
                if (BaseGameEngine.mNoResponseCount > 3)
                {
                    OnNetDisconnect();
                }
            }
            if (iCheckTimer <= 0)
            {
                iSocketConnection.TimedSocketCheck();
                iCheckTimer = 5f;
            }
        }
        //服务器连接状态检测
        else if ((iConnState & CONN_STATE_LOGINING) == CONN_STATE_LOGINING && iSocketConnection != null)
        {
            if (iSocketConnection.GetConnState() == AConnection.ConnState.CONNECTED)
            {
                OnServerConnected();
            }
            else
            {
                iCheckTimer += Time.deltaTime;
                if (iCheckTimer >= 25f)
                {
                    if (iSocketConnection.TimedConnCheck())
                    {
                        OnServerConnected();
                    }
                    else
                    {
                        // On timeout the connection is closed and dropped, both pending flags are
                        // cleared, and a blocking prohibit message is shown, so the next
                        // ReConnection starts from scratch.
                        BaseGameEngine.ClosePop();
                        iSocketConnection.Closed();
                        iSocketConnection = null;
                        iConnState &= 0x7fffff0f;
                        BaseGameEngine.ShowProhibit(Localization.Get("S000018"), string.Empty, true, true);
                    }
                }
            }
        }
        //登陆和角色创建连接状态检测
        else if ((iConnState & 0x20) == 0x20 && iLoginConnection != null)
        {
            if (iLoginConnection.GetConnState() == AConnection.ConnState.CONNECTED)
            {
                OnLoginConnected();
            }
            else
            {
                iCheckTimer += Time.deltaTime;
                if (iCheckTimer >= 25f)
                {
                    if (iLoginConnection.TimedConnCheck())
                    {
                        OnLoginConnected();
                    }
                    else
                    {
                        BaseGameEngine.ClosePop();
                        iLoginConnection.Closed();
                        iLoginConnection = null;
                        iConnState &= 0x7fffff0f;
                        BaseGameEngine.ShowProhibit(Localization.Get("S000018"), string.Empty, true, true);
                    }
                }
            }
        }

        // This is where OnSocketDisconnect's flag is turned into the actual disconnect handling.
        if (iIsDisconnect)
        {
            iIsDisconnect = false;
            OnNetDisconnect();
        }

        // The value 2 comes from a failed login connection or SetLoginState. It drops the lobby
        // socket without closing it, marks the service unavailable and returns to the cover.
        if (iIsShowDisconnect == 2)
        {
            iSocketConnection = null;
            ServiceState = -1;
            iIsShowDisconnect = 0;
            Reset();
        }
    }

    /// <summary>
    /// Parallel queues of paths and callbacks; entries at the same index belong together.
    /// LoadConfig adds to them while a coroutine request is in flight, and CoroutineGetConfigReader
    /// removes from them.
    /// </summary>
    private List<string> iStartConfigPath;

    private List<GameLoader.LoadConfigCallBack> iStartConfigCallBack;

    /// <summary>
    /// True from the first statement of CoroutineGetConfigReader until just after its callback has
    /// run; while it is true, LoadConfig queues requests instead of starting them.
    /// </summary>
    private bool iOnHttped = false;

    private bool iIsKeySet = false;

    private int iStepSet;

    /// <summary>
    /// Downloads all config tables strictly one after another. The first LoadConfig starts a
    /// coroutine, and because StartCoroutine runs the coroutine body up to its first yield,
    /// iOnHttped becomes true at once. Every later LoadConfig here is therefore queued and started
    /// only when the previous one finishes. Creating new lists discards anything queued earlier.
    /// </summary>
    private void StartConfig()
    {
        iStartConfigPath = new List<string>();
        iStartConfigCallBack = new List<GameLoader.LoadConfigCallBack>();

        //  资源管理文件

        iOnHttped = false;

        LoadConfig("Android/Updatas", resourceManager.LoadMustConfig, false);

        LoadConfig("Android/Resources", resourceManager.LoadExtraConfig, false);

        LoadConfig("Csv/Cards", GameLoader.Instance().LoadResGameCards, false);

        LoadConfig("Csv/Skills", GameLoader.Instance().LoadResGameSkills, false);

        // The token and illusion tables are handed to GameLoader directly and do not go through
        // the request queue.
        GameLoader.Instance().LoadResTokens("Csv/Tokens");

        LoadConfig("Csv/Vip", GameLoader.Instance().LoadVIP, false);

        LoadConfig("Csv/UIEffects", GameLoader.Instance().LoadResUIEffect, false);

        LoadConfig("Csv/Compose", GameLoader.Instance().LoadResGameFormats, false);

        LoadConfig("Csv/Decompose", GameLoader.Instance().LoadDeomposeFormat, false);

        LoadConfig("Csv/Heroes", GameLoader.Instance().LoadResHero, false);

        LoadConfig("Csv/CardExDesc", GameLoader.Instance().LoadResCardExDesc, false);

        LoadConfig("Csv/Storys", GameLoader.Instance().LoadGameStroys, false);

        LoadConfig("Csv/Plot", GameLoader.Instance().LoadGamePlot, false);

        LoadConfig("Csv/Shop", GameLoader.Instance().LoadResShop, false);

        LoadConfig("Csv/LoginInfo", GameLoader.Instance().LoadLoginInfo, false);

        LoadConfig("Csv/Events", GameLoader.Instance().LoadEvents, false);

        LoadConfig("Csv/LevelSet", GameLoader.Instance().LoadLevelSet, false);

        LoadConfig("Csv/Heads", GameLoader.Instance().LoadAvatarSet, false);

        LoadConfig("Csv/Tips", GameLoader.Instance().LoadResTips, false);

        LoadConfig("Csv/Localization", GameLoader.Instance().ReLoadLocalFile, false);

        GameLoader.Instance().LoadIllusionSet("Csv/IlluSet");
    }

    #region NETCONFIG

    /// <summary>
    /// Restarts the config download with the local counter at 1 instead of the 0 set in Start.
    /// </summary>
    public void ResetConfig()
    {
        iLocalLoadState = 1;
        iLocalLoadCount = NET_CONFIG_COUNT;

        StartConfig();
    }



    /// <summary>
    /// The same string serves as the request URL and as the Resources path used if the request
    /// fails. The coroutine form posts the device fields because is_post is passed as true.
    /// </summary>
    private void StartRequest(string path, GameLoader.LoadConfigCallBack call_back , bool aIsCoroutine = true)
    {
        if (aIsCoroutine)
        {
            StartCoroutine(CoroutineGetConfigReader(path, call_back, path , true));
        }
        else
        {
            GetConfigReader(path, call_back, path);
        }
    }

    /// <summary>
    /// The order matters: the service list must be loaded before a server can be selected, and the
    /// selected server's state decides whether configs are downloaded at all. If the state is not
    /// 0, the cover is shown but StartConfig is not called.
    /// </summary>
    private void StartRequestFinished(ByteReader reader)
    {
        GameLoader.Instance().LoadService(reader);

        AutoSelectedServer();

        ActiveUI(BaseGameEngine.UI_SET.UI_COVER, true);

        if (ServiceState == 0)
        {
            StartConfig();
        }
    }

    /// <summary>
    /// Picks the first server whose state is 0 and otherwise falls back to entry 0. For states [2,
    /// 0, 0], index 1 is chosen. A null or empty list only sets ServiceState to -1 and leaves
    /// CurrentServerInfo unchanged.
    /// </summary>
    private void AutoSelectedServer()
    {
        ServerInfo[] _serverInfoArray = GameLoader.Instance().GetServiceInfo();
        if (_serverInfoArray != null && _serverInfoArray.Length > 0)
        {
            for (int i = 0; i < _serverInfoArray.Length; i++)
            {
                if (_serverInfoArray[i].state == 0)
                {
                    SetServerConfig(_serverInfoArray[i]);
                    return;
                }
            }
            SetServerConfig(_serverInfoArray[0]);
        }
        else
        {
            ServiceState = -1;
        }
    }


    /// <summary>
    /// Null is ignored. Each address replaces the current value only when non-empty, so missing
    /// fields keep the defaults.
    /// </summary>
    public override void SetServerConfig(ServerInfo aSI)
    {
        if (aSI != null)
        {
            ServiceState = aSI.state;
            ServiceProhibitTime = aSI.prohibitTime;
            if (!string.IsNullOrEmpty(aSI.configAddress))
            {
                ConfigHttp = aSI.configAddress;
            }

            if (!string.IsNullOrEmpty(aSI.resourceAddress))
            {
                resourceManager.ResourceHttp = aSI.resourceAddress;
            }

            if (!string.IsNullOrEmpty(aSI.loginAddress))
            {
                // loginAddress is read as host:port. Without a colon only LoginIP changes. If the
                // text after the colon is not a number, int.TryParse writes 0 into _port and
                // LoginPort becomes 0. Any further colon-separated parts are ignored.
                string[] _arrary = aSI.loginAddress.Split(':');
                if (_arrary.Length > 0)
                {
                    LoginIP = _arrary[0];
                }
                if (_arrary.Length > 1)
                {
                    int _port = 8083;
                    int.TryParse(_arrary[1], out _port);
                    LoginPort = _port;
                }
            }
            if (!string.IsNullOrEmpty(aSI.versionLimit))
            {
                ServiceVersionLimit = aSI.versionLimit;

                if (!string.IsNullOrEmpty(aSI.newVewsionAddress))
                {
                    NewVersionPath = aSI.newVewsionAddress;
                }
            }

            if (!string.IsNullOrEmpty(aSI.billAddress))
            {
                httpAddress = aSI.billAddress;
            }

            CurrentServerInfo = aSI;
        }

    }

    /// <summary>
    /// A value of 2 makes the next Update reset to the cover.
    /// </summary>
    public override void SetLoginState(int state)
    {
        iIsShowDisconnect = state;
    }

    /// <summary>
    /// Only stores the endpoint and session. The actual connection is built from them the next time
    /// ReConnection or ReMatch finds iSocketConnection null.
    /// </summary>
    public override void SetGameServer(string host, int port, string session)
    {
        if (iGameSIP == null || !iGameSIP.Equals(host) || iGameSPort != port || !this.session.Equals(session))
        {
            iGameSIP = host;
            iGameSPort = port;
            this.session = session;
        }
    }

    /// <summary>
    /// Compares only the low nibble. On a change it writes the new value while keeping the pending
    /// flags, then calls ReConnection, which opens a socket only if none exists. For example, 0x00
    /// with state 1 becomes 0x01, and then 0x11 once ReConnection marks the socket pending. A
    /// second call with 1 does nothing until Disconnect zeroes iConnState.
    /// </summary>
    private void SetConnectState(int state)
    {
        if ((iConnState & 0x0f) != state)
        {
            iConnState = ((iConnState & 0x7ffffff0) | state);
            ReConnection();
        }
    }

    /// <summary>
    /// The URL is iConfigHttp + path + ".csv", and path alone is the Resources fallback. A queued
    /// request is later started with is_post false and as a coroutine, whatever was passed here.
    /// </summary>
    public override void LoadConfig(string path, GameLoader.LoadConfigCallBack call_back, bool is_post = false, bool aIsCoroutine = true)
    {
        if (iOnHttped)
        {
            iStartConfigPath.Add(path);
            iStartConfigCallBack.Add(call_back);
        }
        else if (aIsCoroutine)
        {
            StartCoroutine(CoroutineGetConfigReader(iConfigHttp + path + ".csv", call_back, path, is_post));
        }
        else
        {
            GetConfigReader(iConfigHttp + path + ".csv", call_back, path);
        }
    }

    /// <summary>
    /// Up to the yield this runs synchronously inside StartCoroutine, which is what makes the
    /// queueing in LoadConfig work. The POST form with version, model and platform is built only
    /// when is_post is true.
    /// </summary>
    private IEnumerator CoroutineGetConfigReader(string url, GameLoader.LoadConfigCallBack call_back, string path , bool is_post)
    {
        iOnHttped = true;
        WWWForm form = new WWWForm();
        if (is_post)
        {
            form.AddField("version", "1.0.7");
            form.AddField("model", SystemInfo.deviceModel);
            form.AddField("platform", Application.platform.ToString());
        }
        WWW _www = null;
        if (is_post)
        {
            _www = new WWW(url, form);
        }
        else
        {
            _www = new WWW(url);
        }


        yield return _www;

        // On an HTTP error the response headers are logged and the bundled TextAsset at path is
        // used instead. If that is missing, the callback gets null. If path is empty, no callback
        // runs at all.
        if (_www.error != null)
        {
            Debug.Log("http error is :" + _www.error);
            if(_www.responseHeaders.Keys != null)
            {
                foreach (string key in _www.responseHeaders.Keys)
                {
                    Debug.Log(key + ": " + _www.responseHeaders[key]);
                }
            }
            
            if (!string.IsNullOrEmpty(path))
            {
                TextAsset _txtData = Resources.Load(path) as TextAsset;
                if (_txtData != null)
                {
                    call_back(new ByteReader(_txtData));
                }
                else
                {
                    call_back(null);
                }
            }
        }
        else
        {
            Debug.Log("HTTP Recivied: " + _www.bytesDownloaded);
            call_back(new ByteReader(_www.bytes));
        }
        // The callback has already run while iOnHttped was still true, so any LoadConfig it made
        // was queued. Clearing the flag first lets the LoadConfig below start the next request;
        // that request's coroutine sets the flag again before the entry is removed.
        iOnHttped = false;
        if (iStartConfigPath != null && iStartConfigPath.Count > 0)
        {
            LoadConfig(iStartConfigPath[0], iStartConfigCallBack[0] , false);
            iStartConfigPath.RemoveAt(0);
            iStartConfigCallBack.RemoveAt(0);
        }
    }

    /// <summary>
    /// Synchronous variant: it always posts version and model but not platform, reads the WWW
    /// result without waiting for it, and neither touches iOnHttped nor drains the queue.
    /// </summary>
    private void GetConfigReader(string url, GameLoader.LoadConfigCallBack call_back, string path)
    {
        WWWForm _form = new WWWForm();
        _form.AddField("version", "1.0.7");
        _form.AddField("model", SystemInfo.deviceModel);
        WWW _www = new WWW(url, _form);
        if (_www.error != null)
        {
            Debug.Log("http error is :" + _www.error);
            if (!string.IsNullOrEmpty(path))
            {
                TextAsset _txtData = Resources.Load(path) as TextAsset;
                if (_txtData != null)
                {
                    call_back(new ByteReader(_txtData));
                }
                else
                {
                    call_back(null);
                }
            }
        }
        else
        {
            call_back(new ByteReader(_www.bytes));
        }
    }

    #endregion


    /// <summary>
    /// Asks the server for an interrupted match. When the reply with that opcode has been
    /// processed, CheckContinueMatch decides whether to offer resuming it.
    /// </summary>
    public override void CoverStartContinueMatch()
    {
        SetConnectState(0x01);

        CS_READBREAKMATCH _packet = new CS_READBREAKMATCH();
        iSocketConnection.SendPacket(_packet);

        iServerCallBackId = 1054;
        ServerCallBack = CheckContinueMatch;
    }

    /// <summary>
    /// ServerCallBack stays armed here until CoverStart or GiveUpBreakMatch replaces it.
    /// </summary>
    private void CheckContinueMatch()
    {
        //  休闲对战

        if (playerData.breakMatch != 0)
        {
            BaseGameEngine.ShowPop(Localization.Get("S000022"), 2, Localization.Get("OK"), ContinueBreakMatch, Localization.Get("CANCEL"), GiveUpBreakMatch);
        }
        else
        {
            CoverStart();
        }
    }

    /// <summary>
    /// Tells the server to drop the interrupted match, then runs the normal lobby load once the
    /// matching reply arrives.
    /// </summary>
    void GiveUpBreakMatch()
    {
        SetConnectState(0x01);

        CS_GIVEUPBREAKMATCH _packet = new CS_GIVEUPBREAKMATCH();
        iSocketConnection.SendPacket(_packet);

        iServerCallBackId = 1055;
        ServerCallBack = CoverStart;
    }

    /// <summary>
    /// The interrupted match is resumed later: breakMatch stays non-zero, so OnStartNetFinal sends
    /// CS_CONTINUEBREAKMATCH after the lobby load.
    /// </summary>
    void ContinueBreakMatch()
    {
        CoverStart();
    }

    /// <summary>
    /// Starts the lobby load chain. It clears the player collections, makes sure the socket exists,
    /// sets the main menu as the next UI, resets net progress to 0 of NETLOAD_FINAL_COUNT, and asks
    /// for user data, whose reply runs OnStartNetLoad1.
    /// </summary>
    public override void CoverStart()
    {
        InitPlayerData();

        SetConnectState(0x01);

        iNextUI = BaseGameEngine.UI_SET.UI_MAINMENU;

        CS_READUSER _packet = new CS_READUSER();
        iSocketConnection.SendPacket(_packet);

        iServerCallBackId = 1003;

        iNetLoadState = 0;
        iNetLoadCount = BaseGameEngine.NETLOAD_FINAL_COUNT;
        ServerCallBack = OnStartNetLoad1;
    }

    /// <summary>
    /// 只是更新UserInfo
    /// </summary>
    public void ReLoadUserInfo()
    {
        CS_READUSER _packet = new CS_READUSER();
        iSocketConnection.SendPacket(_packet);
    }
    
	/// <summary>
	/// Fire-and-forget deck save; no reply is awaited.
	/// </summary>
	public override void OnSaveDeck(int dId, string name, int hId, List<int> cards, int valid)
	{
		CS_SAVEUSERDECK _packet = new CS_SAVEUSERDECK(dId, name, hId, cards, valid);
		iSocketConnection.SendPacket(_packet);
	}

    //保存牌组方式二
    public override void OnSaveDeck(int aId)
    {

        if (playerData != null)
        {
            if (playerData.decks != null)
            {
                if (playerData.decks.Count > 0)
                {
                    for (int i = 0; i < playerData.decks.Count; i++)
                    {
                        if (playerData.decks[i] != null && playerData.decks[i].id == aId)
                        {
                            int _valid = 0;
                            if (playerData.decks[i].cards.Count != 40)
                            {
                                _valid = 3;
                            }
                            playerData.decks[i].validState = _valid;
                            OnSaveDeck(playerData.decks[i].id, playerData.decks[i].name, playerData.decks[i].hero, playerData.decks[i].cards, playerData.decks[i].validState);
                            break;
                        }
                    }
                }
            }
        }

        return;
    }

    /// <summary>
    /// Used for match type 0 by OnMatchPrepare.
    /// </summary>
    private void OnPvpEnter(int dId, int sId)
    {
        //player data decks
        CS_PVP _packet = new CS_PVP(dId, sId);
        iSocketConnection.SendPacket(_packet);
    }


    //加载一阶段确定数据加载
    public void OnStartNetLoad1()
    {
        if (!playerData.isReady)
        {
            return;
        }
        iNetLoadState++;

        if ((playerData.playerStep[0] & 0x0f) <= 1)
        {
            ServerCallBack = null;
            iServerCallBackId = -1;
            CheckGuildNext();
        }
        else
        {
            GameLoader.Instance().RefreshLoginInfo(playerData.loginType);

            CS_READUSERCARDS _packet = new CS_READUSERCARDS();
            iSocketConnection.SendPacket(_packet);


            ServerCallBack = OnStartNetLoad2;
            iServerCallBackId = 1004;
        }
    }

    /// <summary>
    /// Each following step follows the same pattern: count one net step, send the next read
    /// request, and arm the callback for that reply's opcode, so the requests run strictly in
    /// sequence.
    /// </summary>
    private void OnStartNetLoad2()
    {
        iNetLoadState++;

        CS_READUSERDECKS _packet = new CS_READUSERDECKS();
        iSocketConnection.SendPacket(_packet);

        ServerCallBack = OnStartNetLoad3;
        iServerCallBackId = 1005;
    }

    /// <summary>
    /// Continues the chain with the friend list.
    /// </summary>
    private void OnStartNetLoad3()
    {
        iNetLoadState++;

        CS_READFRIENDS _packet = new CS_READFRIENDS();
        iSocketConnection.SendPacket(_packet);

        ServerCallBack = OnStartNetLoad3_1;
        iServerCallBackId = 1022;
    }


    /// <summary>
    /// Friend messages are read after the friend list.
    /// </summary>
    private void OnStartNetLoad3_1()
    {
        iNetLoadState++;

        CS_READFRIENDMESSAGE _packet = new CS_READFRIENDMESSAGE();
        iSocketConnection.SendPacket(_packet);

        ServerCallBack = OnStartNetLoad3_2;
        iServerCallBackId = 1038;
    }


    /// <summary>
    /// Friend applications come last among the social data.
    /// </summary>
    private void OnStartNetLoad3_2()
    {
        iNetLoadState++;

        CS_READFRIENDAPPLY _packet = new CS_READFRIENDAPPLY();
        iSocketConnection.SendPacket(_packet);

        ServerCallBack = OnStartNetLoad4;
        iServerCallBackId = 1019;
    }

    //加载二阶段市政厅加载
    private void OnStartNetLoad4()
    {
        iNetLoadState++;

        CS_READTOWNHALL _packet = new CS_READTOWNHALL();
        iSocketConnection.SendPacket(_packet);

        ServerCallBack = OnStartNetLoad5;
        iServerCallBackId = 1046;
    }

    /// <summary>
    /// Mission data is requested here, and the billing controller is set up with the current uId,
    /// which by now comes from the user record rather than the random placeholder.
    /// </summary>
    private void OnStartNetLoad5()
    {
        iNetLoadState++;
        CS_LOADMISSION _packet = new CS_LOADMISSION(15);
        iSocketConnection.SendPacket(_packet);

        billController.Init(playerData.uId);

        ServerCallBack = OnStartNetLoad6;
        iServerCallBackId = 1008;
    }

    /// <summary>
    /// Special missions follow the regular missions.
    /// </summary>
    private void OnStartNetLoad6()
    {
        iNetLoadState++;

        CS_LOADSPECIALMISSION _packet = new CS_LOADSPECIALMISSION();
        iSocketConnection.SendPacket(_packet);

        ServerCallBack = OnStartNetLoad7;
        iServerCallBackId = 1068;
    }

    /// <summary>
    /// Events are read before quests.
    /// </summary>
    private void OnStartNetLoad7()
    {
        iNetLoadState++;
        CS_READEVENTS _packet = new CS_READEVENTS();
        iSocketConnection.SendPacket(_packet);

        ServerCallBack = OnStartNetLoad7_1;
        iServerCallBackId = 1058;
    }

    /// <summary>
    /// Last data request; its reply hands over to the resource update check.
    /// </summary>
    private void OnStartNetLoad7_1()
    {
        iNetLoadState++;
        CS_READQUEST _packet = new CS_READQUEST();
        iSocketConnection.SendPacket(_packet);

        ServerCallBack = OnStartUpdateCheck;
        iServerCallBackId = 1071;
    }


    //加载三阶段最终版逻辑完成
    private void OnStartUpdateCheck()
    {
        ServerCallBack = null;
        iServerCallBackId = -1;

        resourceManager.StartMUpdate(OnStartNetResCheck);
    }
    /// <summary>
    /// Acts on IsResLoaded: 1 finishes at once, 0 lets Update keep loading until it reports 1, and
    /// any other value opens the update chooser. The chooser gets OnStartNetFinal for both
    /// outcomes, with its two flags depending on whether the cover, the login screen or another
    /// screen is current.
    /// </summary>
    private void OnStartNetResCheck()
    {
        BaseGameEngine.GetController().OnCancelLoading();
        int _loadState = resourceManager.IsResLoaded();
        if (_loadState == 1)
        {
            OnStartNetFinal();
        }
        else if (_loadState == 0)
        {
            iIsWaitResLoaded = true;
        }
        else
        {
            ServerCallBack = null;
            iServerCallBackId = -1;
            //cover
            if (iCurrentUI == UI_SET.UI_NULL)
            {
                resourceManager.ChooseUpdate(OnStartNetFinal, OnStartNetFinal, this.uiLayer, false, false);
            }
            //login
            else if (iCurrentUI == UI_SET.UI_NEWGAME)
            {
                resourceManager.ChooseUpdate(OnStartNetFinal, OnStartNetFinal, this.uiLayer, true, false);
            }
            //other
            else
            {
                resourceManager.ChooseUpdate(OnStartNetFinal, OnStartNetFinal, this.uiLayer, true, true);
            }
        }
    }

    /// <summary>
    /// Counts the last net step, then proceeds only when net plus local progress reach their
    /// totals. If the totals were 11 and 18, for example, the two counters must add up to at least
    /// 29. Below that, nothing happens.
    /// </summary>
    private void OnStartNetFinal()
    {
        iNetLoadState++;

        ServerCallBack = null;
        iServerCallBackId = -1;

        if (iNetLoadState + iLocalLoadState >= iNetLoadCount + iLocalLoadCount)
        {
            // An interrupted match is resumed before the lobby is entered, and OnReEnterGame
            // handles the reply.
            if (playerData.breakMatch != 0)
            {
                CS_CONTINUEBREAKMATCH _packet = new CS_CONTINUEBREAKMATCH();
                iSocketConnection.SendPacket(_packet);

                ServerCallBack = OnReEnterGame;
                iServerCallBackId = 1056;
            }
            else
            {
                // When the cover is loaded, it is told that loading has finished; otherwise
                // CoverEnd is called directly.
                if (iGameUIs[0] != null)
                {
                    CoverUI _cover = iGameUIs[0].GetComponent<CoverUI>();
                    _cover.LoadingCompleted();
                }
                else
                {

                    CoverEnd();
                }
            }
        }

    }

    /// <summary>
    /// If the server still reports an interrupted match, the load screen replaces the match-prepare
    /// screen. Otherwise the same completion as in OnStartNetFinal runs.
    /// </summary>
    private void OnReEnterGame()
    {
        if (playerData.breakMatch != 0)
        {
            ActiveUI(UI_SET.UI_LOAD, true, false);
            DeActiveUI(UI_SET.UI_PVPPREPARE, false);

        }
        else
        {

            if (iGameUIs[0] != null)
            {
                CoverUI _cover = iGameUIs[0].GetComponent<CoverUI>();
                _cover.LoadingCompleted();
            }
            else
            {

                CoverEnd();
            }
        }
    }

    /// <summary>
    /// Shows the localized text for key "ERR" + code, followed by the code; error 12, for example,
    /// uses key ERR12 and appends "(code:12)". Depending on the current screen, it then re-enables
    /// the guide start button or passes the code to the match-prepare UI.
    /// </summary>
    public override void OnNetError(int error)
    {
        BaseGameEngine.ShowPop(Localization.Get("ERR" + error) + "\n(code:" + error + ")", 1, Localization.Get("OK"));

        if (iCurrentUI == UI_SET.UI_GUILD)
        {
            NewGuildUI _guild = iGameUIs[(int)iCurrentUI].GetComponent<NewGuildUI>();
            NGUITools.SetActive(_guild.btnStart, true);
        }
        else if(iCurrentUI == UI_SET.UI_PVPPREPARE)
        {
            MatchPrepareUI _guild = iGameUIs[(int)iCurrentUI].GetComponent<MatchPrepareUI>();
            if(_guild != null)
            {
                _guild.StartBattleFailed(error);
            }
        }
        else if (iCurrentUI == UI_SET.UI_PVPPREPAREFREE)
        {
            MatchPrepareFreeUI _guild = iGameUIs[(int)iCurrentUI].GetComponent<MatchPrepareFreeUI>();
            if (_guild != null)
            {
                _guild.StartBattleFailed(error);
            }
        }
    }

    #region 网络事件


    /// <summary>
    /// Only raises the flag; Update calls OnNetDisconnect on the next frame.
    /// </summary>
    protected void OnSocketDisconnect()
    {
        iIsDisconnect = true;
    }

    /// <summary>
    /// A failure of the login connection while no reset is pending schedules one (state 2) for
    /// Update. In every other case the login connection reference is dropped and the state returns
    /// to 0.
    /// </summary>
    public void ShowConnectFailed(AConnection conn)
    {
        if (conn == iLoginConnection && iIsShowDisconnect == 0)
        {
            iIsShowDisconnect = 2;
        }
        else
        {
            iLoginConnection = null;
            iIsShowDisconnect = 0;
        }
    }

    /// <summary>
    /// Ignored while the socket still reports CONNECTED. On the null, cover, login and match
    /// screens nothing is shown. Elsewhere a popup appears, and confirming it starts an automatic
    /// device login.
    /// </summary>
    public void OnNetDisconnect()
    {
        // The cast requires iSocketConnection to be an ASocketConnection.
        if (iSocketConnection != null && ((ASocketConnection)iSocketConnection).connState == AConnection.ConnState.CONNECTED)
        {
            return;
        }
        if (!iCurrentUI.Equals(UI_SET.UI_NULL) && !iCurrentUI.Equals(UI_SET.UI_COVER) && !iCurrentUI.Equals(UI_SET.UI_NEWGAME) && !iCurrentUI.Equals(UI_SET.UI_MATCH))
        {
            string desc = Localization.Get("Disconnect");
            int state = 1;
            string tips = Localization.Get("OK");
            BaseGameEngine.ShowPop(desc, state, tips, () => {
                BaseGameEngine.ShowPop(Localization.Get("S000023"));
                AccountManager.DefaultImeiLogin(true);
            });
        }
    }

    #endregion


    /// <summary>
    /// Opens the login connection only if none exists; without network it shows the prohibit
    /// message and returns. Flag 0x20 makes Update poll the connection, and the callbacks route
    /// drops and failures back to this engine.
    /// </summary>
    private void ReLoginConn()
    {
        OnCancelLoading();
        if (iLoginConnection == null)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                BaseGameEngine.ClosePop();
                BaseGameEngine.ShowProhibit(Localization.Get("S000018"), string.Empty, true, true);
                return;
            }

            iCheckTimer = 0f;
            iConnState |= 0x20;
            iLoginConnection = new GameConnection(iLoginIP, iLoginPort, this);
            iIsDisconnect = false;
            iIsShowDisconnect = 0;
            ((GameConnection)iLoginConnection).OnDisconnect = OnSocketDisconnect;
            ((GameConnection)iLoginConnection).OnConnectFailed = ShowConnectFailed;
            if (iPacketsFactory == null)
            {
                iPacketsFactory = new GameProtoPacketFatory();
            }
        }
    }

    /// <summary>
    /// The device id is saved under "UUID" in PlayerPrefs on first use and reused afterwards, so
    /// registration and login send the same id.
    /// </summary>
    public override void OnRegist(string name, string pass, int tp_service)
    {
        ReLoginConn();

        string _uuid = PlayerPrefs.GetString("UUID");
        if (string.IsNullOrEmpty(_uuid))
        {
            _uuid = UnityEngine.SystemInfo.deviceUniqueIdentifier;
            PlayerPrefs.SetString("UUID", _uuid);
        }

        string modelName = UnityEngine.SystemInfo.deviceModel;
        CH_REGIST _packet = new CH_REGIST(name, pass, _uuid, modelName, tp_service, 1);
        iLoginConnection.SendPacket(_packet);
    }

    /// <summary>
    /// Visitor login sends the given id and device model instead of the stored UUID.
    /// </summary>
    public override void OnImeiLogin(string id, int tp_service)
    {
        ReLoginConn();

        string _modelName = UnityEngine.SystemInfo.deviceModel;
        CH_VISITORLOGIN _packet = new CH_VISITORLOGIN(id, _modelName, tp_service, 1);
        iLoginConnection.SendPacket(_packet);
    }

    /// <summary>
    /// Visitor registration, sent over the login connection like the other account requests.
    /// </summary>
    public override void OnFastRegist(string aID, int tp_service)
    {
        ReLoginConn();

        string _modelName = UnityEngine.SystemInfo.deviceModel;
        CH_VISITORREGISTER _packet = new CH_VISITORREGISTER(aID, _modelName, tp_service, 1);
        iLoginConnection.SendPacket(_packet);

    }

    /// <summary>
    /// Same UUID handling as OnRegist, but with a login packet.
    /// </summary>
    public override void OnLogin(string name, string pass, int tp_service)
    {
        ReLoginConn();

        string _uuid = PlayerPrefs.GetString("UUID");
        if (string.IsNullOrEmpty(_uuid))
        {
            _uuid = UnityEngine.SystemInfo.deviceUniqueIdentifier;
            PlayerPrefs.SetString("UUID", _uuid);
        }

        string modelName = UnityEngine.SystemInfo.deviceModel;
        CH_LOGIN _packet = new CH_LOGIN(name, pass, _uuid, modelName, tp_service, 1);
        iLoginConnection.SendPacket(_packet);
    }

    /// <summary>
    /// Asks for confirmation; Logout runs only when OK is chosen.
    /// </summary>
    public override void OnLogout()
    {
        BaseGameEngine.ShowPop(Localization.Get("S000015"), 2, Localization.Get("OK")
            , () => {
                Logout();
            }
            , Localization.Get("CANCEL"));
    }

    /// <summary>
    /// Closes the lobby socket and any match engine together with its UI, then clears the auth
    /// flags and iConnState so the next SetConnectState or ReConnection starts over. The login
    /// connection is not touched.
    /// </summary>
    public override void Disconnect()
    {
        if (iSocketConnection != null)
        {
            iSocketConnection.Closed();
            iSocketConnection = null;
        }
		if (iMatchEngine != null) {
			DeActiveUI(UI_SET.UI_MATCH, true);
			CloseMatchEngine();
		}

		iAuthed = 0;
		iAuthConned = 0;
		iConnState = 0;
		ClearPlayerData();
    }

    /// <summary>
    /// After disconnecting, the bars are hidden and the login screen is shown.
    /// </summary>
    public override void Logout()
    {
        Disconnect();

        DeActiveUI(UI_SET.UI_INFOBAR, false);
        DeActiveUI(UI_SET.UI_SYSBAR, false);
        DeActiveUI(UI_SET.UI_SYSTEM, false);
        ActiveUI(UI_SET.UI_NEWGAME, true, 0);
    }

    /// <summary>
    /// Goes through the static controller, which Start set to this instance. Every UI except the
    /// cover is closed before the cover is activated again.
    /// </summary>
    public override void Reset()
    {
        BaseGameEngine.GetController().Disconnect();
        BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_INFOBAR, false);
        BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_SYSBAR, false);
        BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_SYSTEM, false);
        BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_POP, false);

        BaseGameEngine.GetController().CloseAllUI(BaseGameEngine.UI_SET.UI_COVER);
        BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_COVER, true);
    }

    public override void AccountBind(string aName,string aPassword,string aBindName,string aBindPassword,int aBindPlatform)
    {
		CS_ACCOUNTBIND _packet = new CS_ACCOUNTBIND(aName, aPassword, aBindName, aBindPassword, aBindPlatform);
		iSocketConnection.SendPacket(_packet);
	}

    public override void AccountRelease(string aReleaseName, string aReleasePassword)
    {
        CS_ACCOUNTRELEASE _packet = new CS_ACCOUNTRELEASE(aReleaseName,aReleasePassword);
        iSocketConnection.SendPacket(_packet);
    }

    /// <summary>
    /// The current UI id is sent along with the request.
    /// </summary>
    public override void OnPlayerSendState(long tUid, int req)
    {
        CS_PLAYER2PLAYER _packet = new CS_PLAYER2PLAYER(tUid, req, (int)iCurrentUI);
        iSocketConnection.SendPacket(_packet);
    }

    public override void OnNewUser(string nick, int avatar, int hero)
    {
        CS_NEWUSER _newUser = new CS_NEWUSER(hero, avatar, nick);
        iSocketConnection.SendPacket(_newUser);
    }

    public override void OnGTrack(string track_info)
    {
        CS_TRACKING _tracking = new CS_TRACKING(track_info);
        iSocketConnection.SendPacket(_tracking);
    }

    public override void OnTrack(string track_info)
    {
        CS_TRACKEVENT _tracking = new CS_TRACKEVENT(track_info);
        iSocketConnection.SendPacket(_tracking);
    }

    /// <summary>
    /// 保存所有步骤
    /// </summary>
    public override void OnSaveStep()
    {
        ReConnection();

        CS_SAVESTEP _savestep = new CS_SAVESTEP();
        iSocketConnection.SendPacket(_savestep);
    }

    //APK资源下载完成发本协议
    public override void OnDownloadPackageFinished()
    {
        CS_DOWNLOADPACKAGE _packet = new CS_DOWNLOADPACKAGE();
        iSocketConnection.SendPacket(_packet);
        EventTracking.Event(EventTracking.GameEvent.DownloadFinished);
    }

    /// <summary>
    /// Rebuilds a match engine for an interrupted match: types 5, 6 and 7 use NetMatchPEngine, and
    /// every other type uses NetMatchEEngine with the default script.
    /// </summary>
    public override void OnReEnterEnd(string ip, int port, string session)
    {
        lastMatch.winState = 0;

        matchSession = session;
        if (lastMatch.matchType == 5 || lastMatch.matchType == 7 || lastMatch.matchType == 6)
        {
            iMatchEngine = new NetMatchPEngine(ip, port);
        }
        else
        {
            iMatchEngine = new NetMatchEEngine(ip, port, "lPvp000");
        }

        iMatchEngine.ReEnterMatch();
    }

    /// <summary>
    /// Sets PvP load progress to 2 net and 3 local steps. OnEnterSucced adds 1 net step (1/5 = 0.2)
    /// and OnDuelStart adds 1 net and 3 local steps (5/5 = 1.0).
    /// </summary>
    public override void OnPvpPreEnd(string ip, int port, string session)
    {
        iNetLoadState = 0;
        iNetLoadCount = 2;

        iLocalLoadState = 0;
        iLocalLoadCount = 3;


        ActiveUI(UI_SET.UI_LOAD, true, false);
        DeActiveUI(UI_SET.UI_PVPPREPARE, false);

        BaseContainerUI _load = iGameUIs[NetGameEngine.NET_CONFIG_COUNT + 2].GetComponent<BaseContainerUI>();
        if (_load != null)
        {
            // The second argument is 0x10 plus the match type, for example 16 for type 0.
            _load.InitUI(false, (NetGameEngine.CONN_STATE_LOGINING + lastMatch.matchType));
        }

        matchSession = session;
        iMatchEngine = new NetMatchPEngine(ip, port);
        iMatchEngine.EnterMatch();


        EventTracking.Event(EventTracking.GameEvent.MatchPVP);
    }

    /// <summary>
    /// Once the match engine has connected, the match UI at slot NET_CONFIG_COUNT is attached, and
    /// the lobby socket is closed and cleared; ExitMatch reopens it later through ReConnection.
    /// </summary>
    public override void OnEnterSucced()
    {
        iNetLoadState++;
        LoadScreenSet();

        ActiveUI(UI_SET.UI_MATCH, true, iMatchEngine, mainCam);

        iMatchEngine.SetUI(iGameUIs[NetGameEngine.NET_CONFIG_COUNT].GetComponent<MatchUIMain>());

        if (iSocketConnection != null)
        {
            iSocketConnection.Closed();
            iSocketConnection = null;

            SetConConnect(null);
        }
    }
    /// <summary>
    /// Does not reset the progress counters, unlike OnPvpPreEnd. The match script is the story's
    /// lscrName when present and the default otherwise.
    /// </summary>
    public override void OnStoryPreEnd(string ip, int port, string session)
    {
        ActiveUI(UI_SET.UI_LOAD, true, false);
        DeActiveUI(UI_SET.UI_PVPPREPARE, false);

        BaseContainerUI _load = iGameUIs[NetGameEngine.NET_CONFIG_COUNT + 2].GetComponent<BaseContainerUI>();
        if (_load != null)
        {
            _load.InitUI(false, (NetGameEngine.CONN_STATE_LOGINING + lastMatch.matchType));
        }

        matchSession = session;
        CloseMatchEngine();
        if (iMatchEngine != null)
        {
            iMatchEngine.CloseEngine();
        }

        string _scrName = "lPvp000";
        GameInstanceItem _instance = GameLoader.Instance().GetStoryInstance(lastMatch.matchId) as GameInstanceItem;
        if (!string.IsNullOrEmpty(_instance.lscrName))
        {
            _scrName = _instance.lscrName;
        }

        iMatchEngine = new NetMatchEEngine(ip, port, _scrName);
        iMatchEngine.EnterMatch();


        EventTracking.Event(EventTracking.GameEvent.MatchPVE, _instance.id);
    }

    /// <summary>
    /// Disarms any pending load callback, because the match flow continues through the override
    /// methods below.
    /// </summary>
    private void OnStoryPrepare(int hero, int skill, int story, long fr_id = 0)
    {
        CS_STORYMATCH _packet = new CS_STORYMATCH(hero, skill, story, fr_id);
        iSocketConnection.SendPacket(_packet);

        ServerCallBack = null;
        iServerCallBackId = -1;
    }

    /// <summary>
    /// At guide stage 0 or 1, the script comes from the six guide names indexed by playerStep[1],
    /// so that value must be 0 to 5. Otherwise the story instance supplies the script, and the
    /// index is id - 90000 + 50; for example, id 90003 gives 53. That index is also reported to
    /// tracking.
    /// </summary>
    public override void OnGuildEnd(string ip, int port, string session)
    {

        ActiveUI(UI_SET.UI_LOAD, true, false);

        matchSession = session;

        CloseMatchEngine();

        string[] _guildArray = { "lGid001", "lGid002", "lGid003", "lGid004", "lGid005", "lGid006" };
        string _scrName = "lPvp000";
        int _idIndex = playerData.playerStep[1];

        if ((playerData.playerStep[0] & 0x0f) <= 1)
        {
            _scrName = _guildArray[playerData.playerStep[1]];
        }
        else
        {
            GameInstanceItem _instance = GameLoader.Instance().GetStoryInstance(lastMatch.matchId) as GameInstanceItem;
            if (!string.IsNullOrEmpty(_instance.lscrName))
            {
                _scrName = _instance.lscrName;
            }
            _idIndex = _instance.id - 90000 + 50;
        }

        iMatchEngine = new NetMatchTEngine(ip, port, _scrName, _idIndex);
        iMatchEngine.EnterMatch();


        EventTracking.Event(EventTracking.GameEvent.MatchGuide, _idIndex);
    }

    /// <summary>
    /// Used for match type 4.
    /// </summary>
    private void OnGuild(int hero, int skill, int story)
    {
        CS_NEWBATTLE _packet = new CS_NEWBATTLE(hero, skill, story);
        iSocketConnection.SendPacket(_packet);

        ServerCallBack = null;
        iServerCallBackId = -1;

    }

    /// <summary>
    /// 挑战模式
    /// </summary>
    /// <param name="aTID"></param>
    public override void OnChallenge(long aTID)
    {
        CS_CHALLENGE _packet = new CS_CHALLENGE(aTID);
        iSocketConnection.SendPacket(_packet);
    }

    /// <summary>
    /// 1 accepts and 0 refuses the challenge from the inherited opponent id.
    /// </summary>
    private void DoChallengeAccept(int acc)
    {
        CS_CHALLENGEACCEPT _packet = new CS_CHALLENGEACCEPT(opponent, acc);
        iSocketConnection.SendPacket(_packet);
    }

    public override void OnAcceptChallenge()
    {
        DoChallengeAccept(1);
    }

    public override void OnRefuseChallenge()
    {
        DoChallengeAccept(0);
    }

    public override void OnCancelChallenge()
    {
        OnExitChallenge();
    }

    public override void OnExitChallenge()
    {
        CS_CHALLENGEXIT _packet = new CS_CHALLENGEXIT(opponent);
        iSocketConnection.SendPacket(_packet);
    }
    
    public override void OnSelectCardBack(int id)
    {
        CS_SELECTCARDBACK _packet = new CS_SELECTCARDBACK(id);
        iSocketConnection.SendPacket(_packet);
    }

    /// <summary>
    /// The story argument is not sent; only hero and skill go out.
    /// </summary>
    private void OnChallengePrepare(int hero, int skill, int story)
    {
        CS_CHALLENGEMATCH _packet = new CS_CHALLENGEMATCH(hero, skill);
        iSocketConnection.SendPacket(_packet);

        ServerCallBack = null;
        iServerCallBackId = -1;
    }

    /// <summary>
    /// lastMatch is replaced before anything is sent, so later match callbacks read this request.
    /// stroyOldState stays -3 unless a story of type 1 or 3 is found, in which case it keeps that
    /// story's canSelected value. Type 2 and unlisted types send nothing.
    /// </summary>
    public override void OnMatchPrepare(int type, int hero, int skill, int story, long fr_id = 0)
    {
        lastMatch = new GameLastMatch();
        lastMatch.matchType = type;
        lastMatch.matchDeck = hero;
        lastMatch.matchSkill = skill;
        lastMatch.matchId = story;
        lastMatch.stroyOldState = -3;
        lastMatch.winState = 0;

        if (type == 0)
        {
            OnPvpEnter(hero, skill);
        }
        else if (type == 1)
        {
            OnStoryPrepare(hero, skill, story, fr_id);

            GameInstanceItem _oldStroy = GameLoader.Instance().GetStoryInstance(story) as GameInstanceItem;
            if (_oldStroy != null)
            {
                lastMatch.stroyOldState = _oldStroy.canSelected;
            }
        }
        else if (type == 3)
        {
            OnInstancePrepare(hero, skill, story, fr_id);

            GameInstanceItem _oldStroy = GameLoader.Instance().GetStoryInstance(story) as GameInstanceItem;
            if (_oldStroy != null)
            {
                lastMatch.stroyOldState = _oldStroy.canSelected;
            }
        }
        else if (type == 4)
        {
            OnGuild(hero, skill, story);
        }
        else if (type == 5)
        {
            OnChallengePrepare(hero, skill, story);
        }
        else if (type == 6)
        {
            OnLadderEnter(hero, skill);
        }
        else if(type == 7)
        {
            OnBarFightEnter(hero,skill);
        }
    }

    /// <summary>
    /// specialID and storyID are only recorded in lastMatch; the packet carries specialType, hero,
    /// cards and skill.
    /// </summary>
    public override void OnMatchPrepareSperical(int type, int specialType, int specialID, int storyID, int hero, int skill, int[] card, long fr_id = 0)
    {
        lastMatch = new GameLastMatch();
        lastMatch.matchType = type;
        lastMatch.matchDeck = hero;
        lastMatch.matchSkill = skill;
        lastMatch.matchSpecialID = specialID;
        lastMatch.matchId = storyID;
        lastMatch.stroyOldState = -3;
        lastMatch.winState = 0;

        CS_STORYSPECIALMATCH _packet = new CS_STORYSPECIALMATCH(specialType,hero, card, skill);
        iSocketConnection.SendPacket(_packet);
        ServerCallBack = null;
        iServerCallBackId = -1;
    }

    /// <summary>
    /// Used for match type 3, which also sends the friend id.
    /// </summary>
    private void OnInstancePrepare(int hero, int skill, int story, long fr_id)
    {
        CS_INSTANCEMATCH _packet = new CS_INSTANCEMATCH(hero, skill, story, fr_id);
        iSocketConnection.SendPacket(_packet);

        ServerCallBack = null;
        iServerCallBackId = -1;
    }

    private void OnLoadStoryEnd(int aType = 1, int aStoryID = -1)
    {
        ActiveUI(UI_SET.UI_PVEMAIN, true, aType, aStoryID);
    }

    /// <summary>
    /// Refreshes the user record after shopping. The armed callback only disarms itself when the
    /// reply arrives.
    /// </summary>
    public override void OnShopEnd()
    {
        CS_READUSER _packet = new CS_READUSER();
        iSocketConnection.SendPacket(_packet);
        ServerCallBack = OnShopEndOk;
        iServerCallBackId = 1003;
    }

    private void OnShopEndOk()
    {
        ServerCallBack = null;
        iServerCallBackId = -1;
    }

    /// <summary>
    /// Recomputes selectability for every story before the PVE screen opens with the given type and
    /// story.
    /// </summary>
    public override void OnLoadStorys(int aType = 1 , int aStoryID = -1)
    {
        for (int i = 0; i < BaseGameEngine.GetController().playerData.storys.Count; i++)
        {
            BaseGameInstance _obj = BaseGameEngine.GetController().playerData.storys[i];
            _obj.SetCanSelect();
        }

        OnLoadStoryEnd(aType,aStoryID);
    }

    /// <summary>
    /// Fills the last PvP load steps and hides the cancel button, because the duel can no longer be
    /// cancelled.
    /// </summary>
    public override void OnDuelStart()
    {
        iNetLoadState++;
        iLocalLoadState += 3;
        LoadUI loadUI = iGameUIs[NetGameEngine.NET_CONFIG_COUNT + 2].GetComponent<LoadUI>();
        if (loadUI != null)
        {
            NGUITools.SetActive(loadUI.btnCancel, false);
        }

        LoadScreenSet();
    }

    public override void OnMatchStart()
    {
        DeActiveUI(UI_SET.UI_LOAD, false);
        DeActiveUI(UI_SET.UI_GUILD, true);
    }

    /// <summary>
    /// Reopens the lobby socket, which OnEnterSucced closed.
    /// </summary>
    public override void ExitMatch()
    {
        base.ExitMatch();

        ReConnection();
    }

    /// <summary>
    /// Same connection setup as ReConnection, except that OnDisconnect is not assigned on the new
    /// connection, before handing over to the base rematch.
    /// </summary>
    public override void ReMatch(int n_id)
    {
        if (iSocketConnection == null)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                BaseGameEngine.ClosePop();
                BaseGameEngine.ShowProhibit(Localization.Get("S000018"), string.Empty, true, true);
                return;
            }

            iCheckTimer = 0f;
            iConnState |= 0x10;
            iSocketConnection = new GameConnection(iGameSIP, iGameSPort, this);
            iIsDisconnect = false;
            if (iPacketsFactory == null)
            {
                iPacketsFactory = new GameProtoPacketFatory();
            }
        }
        base.ReMatch(n_id);
    }

    public override void OnCompose(int format)
    {
        CS_COMPOSE _packet = new CS_COMPOSE(format);
        iSocketConnection.SendPacket(_packet);
    }

    public override void OnDecompose(int card)
    {
        CS_DECOMPOSE _packet = new CS_DECOMPOSE(card);
        iSocketConnection.SendPacket(_packet);
    }

    public override void OnBuyItem(int m_id)
    {
        CS_BUY _packet = new CS_BUY(m_id);
        iSocketConnection.SendPacket(_packet);
    }

    /// <summary>
    /// Sends a plain charge request without any payment data.
    /// </summary>
    public override void OnChargeGold()
    {
        CS_TESTCHARGE _packet = new CS_TESTCHARGE();
        iSocketConnection.SendPacket(_packet);
    }

    public override void OnOpenCard(int packge_id)
    {
        CS_OPENCARDS _packet = new CS_OPENCARDS(packge_id);
        iSocketConnection.SendPacket(_packet);
    }

    public override void OnSearchOthers(long aTID)
    {
        CS_READOTHERS _packet = new CS_READOTHERS(aTID);
        iSocketConnection.SendPacket(_packet);
    }

    /// <summary>
    /// 加好友请求，对方同意后加入好友列表
    /// </summary>
    /// <param name="aTID"></param>
    public override void OnAddFriend(long aTID)
    {
        CS_FRIENDADD _packet = new CS_FRIENDADD(aTID);
        iSocketConnection.SendPacket(_packet);
    }

    public override void OnDeleteFriend(long aTID)
    {
        CS_FRIENDDELET _packet = new CS_FRIENDDELET(aTID);
        iSocketConnection.SendPacket(_packet);
    }

    public override void OnAcceptApply(long aTID)
    {
        CS_FRIENDAPPLYACCEPT _packet = new CS_FRIENDAPPLYACCEPT(aTID);
        iSocketConnection.SendPacket(_packet);
    }

    public override void OnRefuseApply(long aTID)
    {
        CS_FRIENDAPPLYREFUSE _packet = new CS_FRIENDAPPLYREFUSE(aTID);
        iSocketConnection.SendPacket(_packet);
    }

    public override void OnMessageFriend(long aTID, string aContent, string aName)
    {
        CS_FRIENDTALK _packet = new CS_FRIENDTALK(aTID, aContent, aName);
        iSocketConnection.SendPacket(_packet);
    }

    public override void OnSetFriendCard(int aCardTID)
    {
        CS_FRIENDCARDSET _packet = new CS_FRIENDCARDSET(aCardTID);
        iSocketConnection.SendPacket(_packet);
    }

    public override void OnGetFriendCard()
    {
        CS_FRIENDCARDGET _packet = new CS_FRIENDCARDGET();
        iSocketConnection.SendPacket(_packet);
    }

    public override void OnSendPrizeMessage(int id)
    {
        CS_TOWNHALLREWARD _packet = new CS_TOWNHALLREWARD(id);
        iSocketConnection.SendPacket(_packet);
    }

    public override void OnGetLadder()
    {
        CS_READLADDER _packet = new CS_READLADDER();
        iSocketConnection.SendPacket(_packet);
    }

    public override void OnGetLadderRank()
    {
        CS_READLADDERRANKED _packet = new CS_READLADDERRANKED();
        iSocketConnection.SendPacket(_packet);
    }

    private void OnLadderEnter(int dId, int sId)
    {
        //player data decks
        CS_LADDER _packet = new CS_LADDER(dId, sId);
        iSocketConnection.SendPacket(_packet);
    }

    private void OnBarFightEnter(int dId, int sId)
    {
        CS_BARFIGHT _packet = new CS_BARFIGHT(dId, sId);
        iSocketConnection.SendPacket(_packet);
    }

    public override void ReloadHeroInfo()
    {
        CS_RELOADHERO _packet = new CS_RELOADHERO();
        iSocketConnection.SendPacket(_packet);
    }

    /// <summary>
    /// 服务器主动断开了连接，需要重新建立服务器连接进行身份验证
    /// </summary>
    public override void ReConnection()
    {
        if (iSocketConnection == null)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                BaseGameEngine.ClosePop();
                BaseGameEngine.ShowProhibit(Localization.Get("S000018"), string.Empty, true, true);
                return;
            }

            iCheckTimer = 0f;
            iConnState |= 0x10;
            iSocketConnection = new  GameConnection(iGameSIP ,iGameSPort ,this);
            iIsDisconnect = false;
            ((GameConnection)iSocketConnection).OnDisconnect = OnSocketDisconnect;
            if (iPacketsFactory == null)
            {
                iPacketsFactory = new GameProtoPacketFatory();
            }
        }
    }


    /// <summary>
    /// 第一步建立登陆验证连接，连接建立后执行该方法
    /// </summary>
    public void OnConnected()
    {
        if ((iConnState & 0xf0) == 0x10)
        {
            OnServerConnected();
        }
        else if ((iConnState & 0xf0) == 0x20)
        {
            OnLoginConnected();
        }

    }
   
    /// <summary>
    /// 第一步建立登陆验证连接，连接建立后执行该方法
    /// </summary>
    private void OnLoginConnected()
    {
        iCheckTimer = 0f;
        iConnState &= 0x7fffffdf;

        BaseGameEngine.GetController().SetConConnect(iSocketConnection);
    }

    /// <summary>
    /// 第二步 建立游戏服务器连接，连接建立后执行该方法
    /// </summary>
    private void OnServerConnected()
    {
        iCheckTimer = 5f;
        iConnState &= 0x7fffffef;

        BaseGameEngine.GetController().SetConConnect(iSocketConnection);
        CS_AUTH _packet = new CS_AUTH(iAuthConned);
        iSocketConnection.SendPacket(_packet);
        if (iAuthConned == 0)
        {
            iAuthConned = 1;
        }
    }

    /// <summary>
    /// Removes the finished guide UI and records its step through SetGuildUI, which also saves the
    /// steps.
    /// </summary>
    public void GuildOverCallBack(GuildUI ui)
    {
        NGUITools.SetActive(ui.gameObject, false);
        Destroy(ui.gameObject);
        SetGuildUI(ui.uiIndex, ui.uiBit);
    }

    /// <summary>
    /// Requires an active match engine.
    /// </summary>
    public override void OnCancelBattle(int state)
    {
        iMatchEngine.CancelBattle(state);
    }

    /// <summary>
    /// Closes the engine if there is one and always clears the reference.
    /// </summary>
    public override void CloseMatchEngine()
    {
        if (iMatchEngine != null)
        {
            iMatchEngine.CloseEngine();
        }
        iMatchEngine = null;
    }

    public override void SkipGuild()
    {
        CS_SKIPGUILD _packet = new CS_SKIPGUILD();
        iSocketConnection.SendPacket(_packet);
    }

    /// <summary>
    /// After the server accepts skipping the guide, the full lobby load chain runs as from the
    /// cover.
    /// </summary>
    public override void OnSkipGuildOk()
    {
        BaseGameEngine.GetController().CloseAllUI(BaseGameEngine.UI_SET.UI_COVER);
        BaseGameEngine.GetController().CoverStart();
        BaseGameEngine.GetController().OnLoadingUIActive(true);
    }

    /// <summary>
    /// Only the PvP bar message type sends a request; other types are ignored.
    /// </summary>
    public override void OnAttractionReception(int aID, int aType)
    {
        if (aType == PlayerInfoBar.FLOATMESSAGE_PVP_BAR)
        {
            CS_ATTRACTIONRECEPTION _packet = new CS_ATTRACTIONRECEPTION(aID);
            iSocketConnection.SendPacket(_packet);
        }
    }

    /// <summary>
    /// Steps are stored as 4-bit slots: group = (index &gt;&gt; 3) + 1 and slot = index mod 8, at
    /// bit offset slot * 4. For index 10 that gives group 2 and slot 2 (shift 8): bit 1 sets 0x200,
    /// and no bit adds 0x100. An addition can carry into the next slot, and a bit above 3 lands in
    /// a neighbouring slot. Index 0 to 23 fit in playerStep's four ints; a negative index is
    /// ignored.
    /// </summary>
    public void SetGuildUI(int index, int bit = -1)
    {
        if (index >= 0)
        {
            int _group = index >> 3;
            int _id = index - (_group << 3);
            _group += 1;

            if (bit >= 0)
            {
                playerData.playerStep[_group] |= (0x01 << (bit & 0x1f)) << ((_id << 2) & 0x1f);
            }
            else
            {
                playerData.playerStep[_group] += (0x01 << ((_id << 2) & 0x1f));
            }
            OnSaveStep();
        }
    }

    /// <summary>
    /// Advances the match engine at Unity's fixed timestep, alongside its per-frame update in
    /// Update.
    /// </summary>
    void FixedUpdate()
    {
        if (iMatchEngine != null)
        {
            iMatchEngine.FixedUpdata();
        }
    }

    /// <summary>
    /// The login connection is only needed until this reply, so it is closed before the base class
    /// handles the result.
    /// </summary>
    public override void OnRegisted(int state)
    {
        if (iLoginConnection != null)
        {
            iLoginConnection.Closed();
            iLoginConnection = null;
        }
        base.OnRegisted(state);
    }

    /// <summary>
    /// Same as OnRegisted: the login connection is closed before the base handles the login result.
    /// </summary>
    public override void OnLogined(int state)
    {
        if (iLoginConnection != null)
        {
            iLoginConnection.Closed();
            iLoginConnection = null;
        }
        base.OnLogined(state);
    }
}
