/// <summary>
/// Central controller for the game's screens and player-facing events. Concrete subclasses
/// implement the abstract network and game actions. The shared code here keeps a table of UI
/// objects indexed by UI_SET, creates page prefabs on demand and tracks one current page. Static
/// helpers reach the instance through mController to show pop-ups, share screens, broadcasts and
/// the prohibit panel. Result handlers update playerData and pass the result to whichever page
/// object is loaded. Init must run before any UI call, because it allocates the table and installs
/// the scene-supplied overlays from constGameUIs.
/// </summary>
public abstract class BaseGameEngine : UnityEngine.MonoBehaviour {
	
	/// <summary>
	/// Shared instance returned by GetController and used by every static helper below. Those
	/// helpers dereference it directly, so it must be assigned before any pop-up, share or
	/// broadcast call.
	/// </summary>
	public static BaseGameEngine mController;
	
	private ServerInfo iServerInof;
	
	public ResourceManager resourceManager;
	public GamePlayer playerData;
	/// <summary>
	/// Seconds to add to the local clock to get server time. Only the ServiceTime setter writes it.
	/// </summary>
	public long timeLag = 0L;
	/// <summary>
	/// Server time last passed to ServiceTime, kept as given.
	/// </summary>
	public long serviceSetTime = 0L;
	public UnityEngine.GameObject uiRoot;
	public UnityEngine.Camera mainCam;
	public UnityEngine.Transform uiLayer;
	public UnityEngine.Transform teachLayer;
	
	public BillingController billController;
	
	/// <summary>
	/// Scene-supplied overlay objects. Init copies them in order into the table slots starting at
	/// UI_CONSOLE.
	/// </summary>
	public UnityEngine.GameObject[] constGameUIs;
	
	public GameLastMatch lastMatch;
	
	// Temp vars
	
	public string version = "0.1";
	public string session = "1234567890";
	public string matchSession = "1234567890";
	
	public int tempStep = 0;
	
	/// <summary>
	/// The single full page in front. ActiveUI stores only values from UI_COVER up to UI_MATCH
	/// here, so overlays such as pop-ups never replace it. UI_NULL means no page.
	/// </summary>
	public UI_SET iCurrentUI = UI_SET.UI_NULL;
	/// <summary>
	/// Holds the page that was current when a challenge was accepted, written in
	/// OnChanllengeAccepted.
	/// </summary>
	protected UI_SET iNextUI = UI_SET.UI_NULL;

	/// <summary>
	/// One slot per UI_SET value, sized by _COUNT_UI_. A null slot means that UI has not been
	/// created yet or has been destroyed, so every access either checks for null or relies on the
	/// slot having been filled.
	/// </summary>
	protected UnityEngine.GameObject[] iGameUIs;

	protected int iNetLoadState = 0;
	protected int iNetLoadCount = 0;

	/// <summary>
	/// Counts configuration loads finished so far. HTTPConfigEnd increments it, and IsConfigLoaded
	/// compares it with iLocalLoadCount.
	/// </summary>
	protected int iLocalLoadState = 0;
	protected int iLocalLoadCount = 0;
	
	protected EventDelegate.Callback LocalCallBack;
	
	// first time enter main
	public int firstMain = 0;
	
	/// <summary>
	/// Id of the player in the current challenge. Set when a challenge is sent or received, and
	/// reset to 0 by OnChanllengeExited and Init.
	/// </summary>
	public long opponent = 0L;

	
	public static int mNoResponseCount = 0;
	
		
	/// <summary>
	/// Set to 1 after a successful login or registration, and back to 0 in Init.
	/// </summary>
	protected int iAuthed = 0;
	protected float iHeartbeatTimer = 0.0F;
	protected float iCheckTimer = 0.0f;
	protected byte iAuthConned = 0;
	public const float LONG_PRESSED_TIME = 0.5f;
	public const int MAX_NO_RESPONSE_COUNT = 3;
	public const float HEART_BEAT_TIME = 30F;
	public const float SO_CHECK_TIME = 5f;
	public const float SO_CONN_TIME = 25f;

	public ServerInfo CurrentServerInfo
	{
		set
		{
			iServerInof = value;
		}
		get
		{
			return iServerInof;
		}
	}

	public long ServiceTime
	{
		set
		{
			serviceSetTime = value;
			// Ticks divided by 10,000,000 gives whole seconds, so this stores server seconds minus
			// local seconds. Example: server sends 1000 while the local clock reads 990, so the
			// lag is 10. When the local clock later reads 995, the getter returns 1005.
			timeLag = value - System.DateTime.Now.Ticks / 10000000;
		}
		get
		{
			return System.DateTime.Now.Ticks / 10000000 + timeLag;
		}
	}


	public abstract void SetServerConfig(ServerInfo aSI);
	
	public abstract void SetLoginState(int state);

	public abstract void SetGameServer(string host,int port,string session);

	public abstract void OnDownloadPackageFinished();
	
	public abstract void OnBuyItem(int m_id);
	
	public abstract void OnChargeGold();
	
	public abstract void OnOpenCard(int packge_id);
	
	public abstract void OnSearchOthers(long aTID);
	
	public abstract void OnAddFriend(long aTID);
	
	public abstract void OnDeleteFriend(long aTID);
	
	public abstract void OnAcceptApply(long aTID);
	
	public abstract void OnRefuseApply(long aTID);
	
	public abstract void OnMessageFriend(long aTID,string aContent,string aName);
	
	public abstract void OnSetFriendCard(int aCardTID);

	public abstract void OnGetFriendCard();

	public abstract void OnChallenge(long aTID);
	
	public abstract void OnAcceptChallenge();
	
	public abstract void OnRefuseChallenge();
	
	public abstract void OnCancelChallenge();
	
	public abstract void OnExitChallenge();

	public abstract void OnGTrack(string track_info);

	public abstract void OnTrack(string track_info);

	public abstract void OnSaveStep();

	public abstract void OnNewUser(string nick , int avatar , int hero);

	public abstract void OnRegist(string name, string pass, int tp_service);

	public abstract void OnImeiLogin(string id, int tp_service);

	public abstract void OnFastRegist(string id, int tp_service);

	public abstract void OnLogin(string name, string pass, int tp_service);

	public abstract void OnSaveDeck(int dId, string name, int hId, System.Collections.Generic.List<int> cards , int valid);
	
	public abstract void OnSaveDeck(int aId);

	public abstract void OnGetLadder();

	public abstract void OnGetLadderRank();

	public abstract void ReloadHeroInfo();

	public abstract void OnEnterSucced();

	public abstract void OnLoadStorys(int aType = 1, int aStoryID = -1);

	public abstract void OnDuelStart();

	public abstract void OnMatchStart();

	public abstract void OnStoryPreEnd(string ip,int port,string session);
	
	public abstract void OnGuildEnd(string ip,int port,string session);
	
	public abstract void OnMatchPrepare(int type,int hero,int skill,int story,long fr_id = 0L);
	
	public abstract void OnMatchPrepareSperical(int type,int specialType,int specialID,int storyID,int hero,int skill,int [] card,long fr_id = 0L);

	public abstract void OnCompose(int format);
	
	public abstract void OnDecompose(int card);
	
	public abstract void OnNetError(int error);

	public abstract void  ReConnection();
	
	public abstract void OnCancelBattle(int state);

	public abstract void CloseMatchEngine();
	
	public abstract void SkipGuild();
	
	public abstract void OnSkipGuildOk();
	
	public abstract void OnAttractionReception(int aID , int aType);
	
	public abstract void OnPlayerSendState(long tUid , int req);

	public abstract void LoadConfig(string path,GameLoader.LoadConfigCallBack call_back,bool is_post = false, bool aIsCoroutine = true);

	public abstract void OnShopEnd();

	public abstract void Disconnect();

	public abstract void Logout();
	
	public abstract void Reset();
	
	public abstract void OnSendPrizeMessage(int id);
	
	public abstract void OnSelectCardBack(int id);
	
	/// <summary>
	/// Values below UI_CONSOLE are full pages that ActiveUI tracks as current. UI_CONSOLE and above
	/// are overlays shown alongside a page. _COUNT_UI_ sizes the table, and UI_NAME is indexed by
	/// the same values, so the two must keep the same order.
	/// </summary>
	public enum UI_SET : int {
		UI_NULL = -1,
		UI_COVER	,
		UI_MAINMENU	,
		UI_DECKS	,		
		UI_PVPMAIN	,
		UI_PVPPREPARE	,
		UI_PVPPREPAREFREE	,
		UI_PVPLOADING	,
		UI_MATCHRESULT	,
		UI_PVEMAIN	,
		UI_PVESPECIAL	,
		UI_SHOP	,
		UI_OPENCARD	,
		UI_FRIEND	,
		UI_NEWGAME	,
		UI_GUILD,
		UI_PROFUNLOCK	,
		UI_TOWNHALL,
		UI_GAMESET,
		UI_MATCH,
		UI_CONSOLE	,
		UI_LOAD	,
		UI_INFOBAR	,
		UI_SYSBAR	,
		UI_POP	,
		UI_SCROLLTEXT	,
		UI_SYSTEM	,
		UI_PROHIBIT,
		UI_RECEPTION,
		_COUNT_UI_,
	}
	
	// lastMatch.matchType values, as OnMatchPrepare sends them
	public enum MATCH_GAME {
		PLOT = 1,
		INSTANCE = 3,
		ONLINE_CHALLENGE = 5,
		RANKLADDER = 6,
		STARLADDER = 7,
	}
	
	public enum PlayerState {
		GamingSocial = 1,
	}
	
	// ShowPop back_func: 0 a message without buttons, 1 one button, 2 two buttons
	public const int POP_MSG = 0;
	public const int POP_OK = 1;
	/// <summary>
	/// POP_CONFIRM is the same value as POP_OK, the one-button pop-up.
	/// </summary>
	public static class POPUP_SET {
		public const int POP_CONFIRM = POP_OK;
	}
	
	// enum must be equal 
	private static readonly string[] UI_NAME = {
		"PCover",
		"MainMenu",
		"Decks",
		string.Empty,
		"BattlePrepare",
		"BattlePrepareFree",
		string.Empty,
		"BattleResult",
		"Story",
		"StorySpecial",
		"Shop",
		"OpenCard",
		"Friend",
		"NewGame",
		"NewBattle",
		"ProfUnlock",
		"TownHall",
		"GameSets",
		"G_Battle",
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		"Prohibit",
		"Reception"
	};
	
	public static int NETLOAD_FINAL_COUNT = 10;
	
	/// <summary>
	/// Must run before any ActiveUI, pop-up or loading call, since those index iGameUIs directly.
	/// </summary>
	protected virtual void Init()
	{	
		
		UnityEngine.Application.targetFrameRate = 30;
		iAuthConned = 0;
		iAuthed = 0;
		iHeartbeatTimer = 0f;
		opponent = 0L;
		// Overlay slots are filled from constGameUIs in order, starting at UI_CONSOLE. Element 0
		// becomes the console, 1 the loading UI, 2 the info bar, and so on up the enum.
		iGameUIs = new UnityEngine.GameObject[(int)UI_SET._COUNT_UI_];
		for (int i = 0; i < constGameUIs.Length; i++) {
			iGameUIs[(int)UI_SET.UI_CONSOLE + i] = constGameUIs[i];
		}

		// Requires constGameUIs to reach the UI_INFOBAR slot, so it needs at least three entries.
		PlayerInfoBar.instance = iGameUIs[(int)UI_SET.UI_INFOBAR].GetComponent<PlayerInfoBar>();
		
		firstMain = 0;
		
		EventTracking.Event(EventTracking.GameEvent.Lanuch);
	}
	
	/// <summary>
	/// Returns null when a guide panel is already showing or when no prefab exists under
	/// Prefabs/TeachPanel with that name. Otherwise it returns the GuildUI component of the new
	/// instance.
	/// </summary>
	public virtual GuildUI StartTeach(string teach_name)
	{
		if (GuildUI.shownedUI) {
			return null;
		}
		GuildUI ui = null;
		UnityEngine.GameObject parent = UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/TeachPanel/" + teach_name);
		if (parent != null) {
			UnityEngine.GameObject teach = UnityEngine.Object.Instantiate(parent) as UnityEngine.GameObject;
			// Assigning transform.parent keeps the world pose, so the prefab's local position,
			// rotation and scale are copied back to place the panel inside teachLayer as authored.
			teach.transform.parent = teachLayer;
			teach.transform.localPosition = parent.transform.localPosition;
			teach.transform.localEulerAngles = parent.transform.localEulerAngles;
			teach.transform.localScale = parent.transform.localScale;
			NGUITools.SetActiveSelf(teach , true);
			ui = teach.GetComponent<GuildUI>();
		}
		return ui;
	}
	
	public virtual void ClearTeach()
	{
		// Iterating from the last child keeps the remaining indices valid whenever the destroyed
		// children leave the hierarchy.
		for (int i = teachLayer.childCount - 1; i >= 0; i--) {
			UnityEngine.Object.Destroy(teachLayer.GetChild(i).gameObject);
		}
	}
	
	public virtual bool IsConfigLoaded()
	{
		// True once the finished-load count reaches the expected count. With a count of 0, this is
		// true immediately.
		return iLocalLoadState >= iLocalLoadCount;
	}

	public virtual void HTTPConfigEnd()
	{
		// Each finished config load counts once. Example: with iLocalLoadCount 3, the third call
		// is the first to notify the cover screen, and any further call notifies it again because
		// the test is >=.
		iLocalLoadState++;
		CoverUI ui;
		if (IsConfigLoaded()) {
			if (iGameUIs != null && iGameUIs [(int)UI_SET.UI_COVER] != null) {
				ui = iGameUIs [(int)UI_SET.UI_COVER].GetComponent<CoverUI> ();
				ui.OnGameConfiged ();
			}
		}
		UnityEngine.Debug.Log("Local Load State: " + iLocalLoadState);
	}
	
	public virtual void CloseTeach(GuildUI ui)
	{
		// Deactivating first hides the panel in this frame, since Destroy takes effect later.
		// Unloading afterwards releases assets that only the panel used.
		NGUITools.SetActive(ui.gameObject , false);
		UnityEngine.Object.Destroy(ui.gameObject);
		UnityEngine.Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Switches to a UI and passes attrs to its InitUI. Asking for the page already in front does
	/// not switch: with is_destory it calls Reset(attrs) on that page, and otherwise it does
	/// nothing.
	/// </summary>
	public void ActiveUI(UI_SET ui, bool is_destory,params object[] attrs)
	{
		if (iCurrentUI == ui) {
			if (is_destory) {
				BaseContainerUI target = iGameUIs[(int)ui].GetComponent<BaseContainerUI>();
				if (target != null) {
					target.Reset (attrs);
				}
			}
			return;
		}

		EventTracking.Event(EventTracking.GameEvent.SwitchUI, iCurrentUI, ui);

		if (iCurrentUI != UI_SET.UI_NULL) {
			// The old page is hidden and destroyed only when is_destory is set. With false it
			// stays active behind the new one, which is how CoverEnd and OnMatchEnd keep the
			// previous page until they remove it.
			if (iCurrentUI < UI_SET.UI_CONSOLE && iGameUIs[(int)iCurrentUI] != null) {
				if (is_destory) {
					NGUITools.SetActiveSelf (iGameUIs [(int)iCurrentUI], false);
					BaseContainerUI ui_container = iGameUIs [(int)iCurrentUI].GetComponent<BaseContainerUI> ();
					if (ui_container != null) {
						ui_container.DestroyUI ();
					}
					NGUITools.Destroy (iGameUIs [(int)iCurrentUI]);
					iGameUIs [(int)iCurrentUI] = null;
					UnityEngine.Resources.UnloadUnusedAssets ();
				}
			}
		}
		// Only page values become current. Overlays such as UI_POP, UI_LOAD or UI_RECEPTION are
		// shown without changing iCurrentUI.
		if (ui >= UI_SET.UI_COVER && ui < UI_SET.UI_CONSOLE) {
			iCurrentUI = ui;
		}
		if (ui != UI_SET.UI_NULL) {
			if (iGameUIs [(int)ui] == null) {
				// Creates the object on first use from the Prefabs path named by UI_NAME at the
				// same index.
				UnityEngine.GameObject parent = UnityEngine.Resources.Load<UnityEngine.GameObject> ("Prefabs/" + UI_NAME [(int)ui]);
				iGameUIs [(int)ui] = UnityEngine.Object.Instantiate (parent) as UnityEngine.GameObject;
				// The match page is placed beside this controller under its parent. Every other UI
				// goes under uiLayer.
				if (ui == UI_SET.UI_MATCH) {
					iGameUIs [(int)ui].transform.parent = this.transform.parent;
				} else {
					iGameUIs [(int)ui].transform.parent = uiLayer;
				}
				// Reapplies the prefab's local transform, because reparenting keeps the world
				// pose.
				iGameUIs [(int)ui].transform.localPosition = parent.transform.localPosition;
				iGameUIs [(int)ui].transform.localEulerAngles = parent.transform.localEulerAngles;
				iGameUIs [(int)ui].transform.localScale = parent.transform.localScale;
			}
			NGUITools.SetActiveSelf (iGameUIs [(int)ui], true);
			BaseContainerUI ui_container = iGameUIs [(int)ui].GetComponent<BaseContainerUI> ();
			if (ui_container != null) {
				// InitUI runs on every activation, including for objects reused from an earlier
				// call.
				ui_container.InitUI (attrs);
			}
		}
	}
	
	/// <summary>
	/// Hides the UI, and destroys its object and clears its slot when is_destory is set. If it was
	/// the current page, iCurrentUI becomes UI_NULL, so the next ActiveUI will not try to hide a
	/// page.
	/// </summary>
	public void DeActiveUI(UI_SET ui, bool is_destory)
	{
		if (ui == iCurrentUI) {
			iCurrentUI = UI_SET.UI_NULL;
		}
		if (iGameUIs [(int)ui] != null) {
			NGUITools.SetActiveSelf (iGameUIs [(int)ui], false);
			if (is_destory) {
				BaseContainerUI ui_container = iGameUIs [(int)ui].GetComponent<BaseContainerUI> ();
				if (ui_container != null) {
					ui_container.DestroyUI ();
				}
				NGUITools.Destroy (iGameUIs [(int)ui]);
				iGameUIs [(int)ui] = null;
				UnityEngine.Resources.UnloadUnusedAssets ();
			}
		}
	}
	
	/// <summary>
	/// Destroys every page from UI_COVER to UI_MATCH except the one given, then clears the guide
	/// panels. Overlays from UI_CONSOLE up are left untouched.
	/// </summary>
	public void CloseAllUI(UI_SET ui = UI_SET.UI_COVER)
	{
		for (UI_SET i = UI_SET.UI_COVER; i < UI_SET.UI_CONSOLE; i++) {
			if (i != ui) {
				DeActiveUI (i, true);
			}
		}
		this.ClearTeach();
	}
	
	/// <summary>
	/// Switches pages through a render transition. It runs only when the current page's object
	/// exists. Otherwise the target is only recorded as current, without being loaded or shown.
	/// </summary>
	public void Change(UI_SET ui, bool is_destory, AbsRenderTransition.RenderType aType, params object [] attrs)
	{
		if (iGameUIs[(int)iCurrentUI] !=null) {
			// The transition prefab path comes from AbsRenderTransition.RenderPrefab, indexed by
			// the render type.
			UnityEngine.GameObject render_template = UnityEngine.Resources.Load<UnityEngine.GameObject>(AbsRenderTransition.RenderPrefab[(int)aType]);
			UnityEngine.GameObject render_type = UnityEngine.Object.Instantiate(render_template) as UnityEngine.GameObject;
			AbsRenderTransitionWithMobileShader aTrans = render_type.GetComponent<AbsRenderTransitionWithMobileShader>();
			if (iGameUIs[(int)ui] == null) {
				UnityEngine.GameObject parent = UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/" + UI_NAME[(int)ui]);
				
				iGameUIs[(int)ui] = UnityEngine.Object.Instantiate(parent) as UnityEngine.GameObject;
				if (ui == UI_SET.UI_MATCH) {
					iGameUIs[(int)ui].transform.parent = this.transform.parent;
				}
				else {
					iGameUIs[(int)ui].transform.parent = uiLayer;
				}
				iGameUIs[(int)ui].transform.localPosition = parent.transform.localPosition;
				iGameUIs[(int)ui].transform.localEulerAngles = parent.transform.localEulerAngles;
				iGameUIs[(int)ui].transform.localScale = parent.transform.localScale;
			}
			NGUITools.SetActiveSelf(iGameUIs[(int)ui], true);
			BaseContainerUI ui_container = iGameUIs[(int)ui].GetComponent<BaseContainerUI>();
			if (ui_container != null) {
				ui_container.InitUI(attrs);
			}
			// The transition component receives the outgoing and incoming page objects and whether
			// to destroy the outgoing one, so the old page is not hidden here.
			aTrans.TransitionOut = new UnityEngine.GameObject [1] {iGameUIs[(int)iCurrentUI]};
			aTrans.TransitionIn = new UnityEngine.GameObject [1] {iGameUIs[(int)ui]};
			aTrans.IsDestoryTransitionOut = is_destory;
		}
		// Recorded for any ui value, unlike ActiveUI, which stores only page values.
		iCurrentUI = ui;
	}
	
	public void SetConConnect(AConnection conn)
	{
	}
	
	/// <summary>
	/// False for slots never created or already destroyed. Otherwise it reports whether NGUI sees
	/// the object as active.
	/// </summary>
	public bool IsActiveUI(UI_SET ui)
	{
		if (iGameUIs[(int)ui] == null) {
			return false;
		}
		else {
			if (NGUITools.GetActive(iGameUIs[(int)ui]) ) {
				return true;
			}
			return false;
		}
	}
	
	public static BaseGameEngine GetController()
	{
		return mController;
	}
	
	// Pop-up 
	public static void PopBack()
	{
		// Assumes the pop-up object already exists, meaning it came from constGameUIs or was shown
		// earlier.
		mController.iGameUIs[(int)UI_SET.UI_POP].GetComponent<PopUI>().OnBtnBack();
	}
	
	public static bool IsPop()
	{
		return mController.iGameUIs[(int)UI_SET.UI_POP].activeSelf;
	}
	
	/// <summary>
	/// back_func selects the button layout, as described by POP_MSG and POP_OK. The pop-up is
	/// activated as an overlay, so the current page stays in front of it. The description, button
	/// labels and duration go to PopUI.InitUI as attrs, in that order.
	/// </summary>
	public static void ShowPop(string desc,int back_func = POP_MSG,string btn_str1 = null,EventDelegate.Callback func1 = null,
	                           string btn_str2 = null,EventDelegate.Callback func2 = null,float dur_time = 0)
	{
		mController.ActiveUI(UI_SET.UI_POP,false,desc,btn_str1,btn_str2,dur_time);
		// Runs after ActiveUI, so the pop-up object is sure to exist before its PopUI is asked for
		// the callbacks.
		mController.iGameUIs[(int)UI_SET.UI_POP].GetComponent<PopUI>().SetDelegate(func1,func2,back_func);
	}
	
	public static void ShowImagePop(string desc,string texturePath,float textureScale,int back_func,string btn_str1,EventDelegate.Callback func1 = null,
	                           string btn_str2 = null,EventDelegate.Callback func2 = null,float dur_time = 0)
	{
		// Same order of attrs as ShowPop, with the texture path and scale appended at the end.
		mController.ActiveUI(UI_SET.UI_POP,false,desc,btn_str1,btn_str2,dur_time,texturePath,textureScale);
		mController.iGameUIs[(int)UI_SET.UI_POP].GetComponent<PopUI>().SetDelegate(func1,func2,back_func);
	}
	
	public static void ShowListPop(UnityEngine.GameObject aListItem)
	{
		
	}
	
	public static void ClosePop()
	{
		mController.DeActiveUI(UI_SET.UI_POP,false);
	}
	
	public static void ShowReceivedItem(string aTitle, string aInfo, string aInfoSub, GameReward [] aReward,bool isGetReward = true)
	{
		mController.ActiveUI(UI_SET.UI_RECEPTION,false);
		// The reward panel is shown for 2.5 seconds, passed as the display time.
		mController.iGameUIs[(int)UI_SET.UI_RECEPTION].GetComponent<ReceptionUI>().Show(aTitle,aInfo,aInfoSub,aReward,2.5f,isGetReward);
	}
	
	private System.Collections.IEnumerator TakeScreenForShare(int aType, string aTitle, string aInfo)
	{
		// Waits until the frame has finished rendering, so ReadPixels captures the complete screen
		// rather than a partly drawn one.
		yield return new UnityEngine.WaitForEndOfFrame();
		int width = UnityEngine.Screen.width;
		int height = UnityEngine.Screen.height;
		// Full-screen RGB24 texture without mipmaps. Apply uploads the read pixels so the texture
		// can be displayed.
		UnityEngine.Texture2D tex = new UnityEngine.Texture2D(width , height, UnityEngine.TextureFormat.RGB24, false);
		tex.ReadPixels(new UnityEngine.Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		// The texture is now non-null, so this call goes straight to the display branch of
		// ShowShare.
		ShowShare(aType,aTitle,aInfo, tex);
	}
	
	private void StartScreenShare(int aType, string aTitle, string aInfo)
	{
		StartCoroutine(TakeScreenForShare(aType,aTitle,aInfo));
	}
	
	public static void ShowShare(int aType, string aTitle, string aInfo, UnityEngine.Texture2D aImage)
	{
		// A null image means "share the current screen". The screenshot coroutine captures the
		// screen and calls back into this method with the texture.
		if (aImage == null)
		{
			mController.StartScreenShare(aType,aTitle,aInfo);
			return ;
		}
		mController.ActiveUI(UI_SET.UI_RECEPTION,false);
		mController.iGameUIs[(int)UI_SET.UI_RECEPTION].GetComponent<ReceptionUI>().ShowShare(aType,aTitle,aInfo,aImage);
	}
	
	public static void CloseShareUI()
	{
		// Does nothing when the reception UI was never created, or when it has no share panel with
		// a ShareItemUI.
		if(mController.iGameUIs[(int)UI_SET.UI_RECEPTION] != null)
		{
			UnityEngine.GameObject aShareUI = mController.iGameUIs[(int)UI_SET.UI_RECEPTION].GetComponent<ReceptionUI>().shareUI;
			if (aShareUI != null)
			{
				ShareItemUI aShare = aShareUI.GetComponent<ShareItemUI>();
				if (aShare != null)
				{
					aShare.Close();
				}
			}
		}
	}
	
	public static void ShowProhibit(string info,string btnStr,bool isShowBackground,bool isShowContast = false,EventDelegate.Callback func = null)
	{
		mController.ActiveUI(UI_SET.UI_PROHIBIT,false,info,btnStr,isShowBackground,isShowContast);
		mController.iGameUIs[(int)UI_SET.UI_PROHIBIT].GetComponent<ProhibitUI>().SetDelegate(func);
		// TweenAlpha.Begin tweens to alpha 1 over 1 second. Setting value to 0 afterwards makes
		// the panel fade in from fully transparent.
		TweenAlpha twAlpha = TweenAlpha.Begin(mController.iGameUIs[(int)UI_SET.UI_PROHIBIT],1,1);
		twAlpha.value = 0;
	}
	public static void Broadcast(string[] aContent)
	{
		mController.iGameUIs[(int)UI_SET.UI_SCROLLTEXT].GetComponent<ScrollTextBar>().ShowScroll(aContent);
	}
	public virtual void CoverStartContinueMatch()
	{
		
	}
	
	public virtual void CoverStart()
	{
		
		
	}
	
	/// <summary>
	/// The info bar and main menu are activated before the cover is removed. ActiveUI makes the
	/// main menu current without hiding the cover, so the explicit DeActiveUI calls remove the
	/// cover and new-game pages. Since the main menu is already current, iCurrentUI is not cleared.
	/// </summary>
	public virtual void CoverEnd()
	{
		// go to main menu
		this.ActiveUI(UI_SET.UI_INFOBAR,false);
		this.ActiveUI(UI_SET.UI_MAINMENU,false,0);
		MainMenuUI mainmenu = iGameUIs[(int)UI_SET.UI_MAINMENU].GetComponent<MainMenuUI>();
		mainmenu.StartUI();
		
		DeActiveUI(UI_SET.UI_COVER,true);
		DeActiveUI(UI_SET.UI_NEWGAME,true);
	}

	public virtual void StartNewGame(int state)
	{
		ActiveUI(UI_SET.UI_NEWGAME,true,state);
		// Hides the loading overlay in case it was left showing while the new-game page opened.
		GetController().OnCancelLoading ();
	}
	
	public virtual void AccountBind(string aName, string aPassword, string aBindName, string aBindPassword, int aBindPlatform)
	{
	}

	public virtual void AccountRelease(string aReleaseName , string aReleasePassword)
	{
	}
	
	public virtual void OnLogout()
	{
	}

	public virtual void Exit()
	{
		// Two-button pop-up. Only the OK button quits the application, and Cancel has no callback.
		ShowPop(Localization.Get("S000014"), 2, Localization.Get("OK"),  new EventDelegate.Callback(() => UnityEngine.Application.Quit()), Localization.Get("CANCEL"), null );
	}
	
	/// <summary>
	/// State 0 is success and marks the session authenticated. Any other code goes to the error
	/// handler.
	/// </summary>
	public virtual void OnRegisted(int state)
	{
		if (state == 0) 
		{
			iAuthed = 1;
			iAuthConned = 0;
			AccountManager._OnRegistSuccess();
		}
		else 
		{
			// Two server codes are remapped before reporting. Example: 2077 reaches _OnRegistError
			// as 3, and 2076 as 0. The remapped 0 still goes to the error handler, not the success
			// one.
			if (state == 2076) {
				state = 0;
			} else if (state == 2077) {
				state = 3;
			}
			AccountManager._OnRegistError(state);
		}
	}

	public virtual void OnLogined(int state)
	{
		if (state == 0)
		{
			iAuthed = 1;
			iAuthConned = 0;
			AccountManager._OnLoginSuccess();
		}
		else
		{
			AccountManager._OnLoginError(state);
		}
	}
	
	public virtual void OnAccountBinded(int state)
	{
		if (state == 0) 
		{
			AccountManager._OnBindSuccess();
		}
		else 
		{
			AccountManager._OnBindError(state);
		}
	}
	
	
	public virtual void OnAccountRelease(int state)
	{
		// Code 2094 is handled as success, like 0.
		if (state == 0 || state == 2094)
		{
			AccountManager._OnReleaseSuccess();
		}
		else
		{
			AccountManager._OnReleaseError(state);
		}
	}
	
	public virtual void CheckGuildNext()
	{
		// The low nibble of playerStep[0] is the tutorial stage. A masked nibble is never
		// negative, so only the first test decides this branch. Stage 0 starts user creation.
		if ((this.playerData.playerStep[0] & 0x0f) == 0 && (this.playerData.playerStep[1] & 0x0f) >= 0 )// create user
		{
			this.StartNewGame(1);
		}
		else if ((this.playerData.playerStep[0] & 0x0f) <= 1)
		{
			// For stage 1, this asks whether to play or skip the guide when playerStep[1] is 0 and
			// playerStep[2] is below 1. Otherwise it opens the guide page directly. Stages above 1
			// do nothing here.
			if(this.playerData.playerStep[1] == 0 && this.playerData.playerStep[2] < 1) {
				BaseGameEngine.ShowPop(Localization.Get("S000031"),1,Localization.Get("OK"),new EventDelegate.Callback(NewGameUI.OnStartGuild),Localization.Get("Skip"),new EventDelegate.Callback(NewGameUI.OnSkipGuild),0);
			} else {
				this.ActiveUI(UI_SET.UI_GUILD,true);
			}
		}
	}

	public virtual void OnGotoMain()
	{
		// Navigation calls are skipped when the target page is already in front. Otherwise they
		// hide the system overlay without destroying it, then replace the current page, destroying
		// it.
		if (iCurrentUI != UI_SET.UI_MAINMENU) {
			DeActiveUI(UI_SET.UI_SYSTEM,false);
			ActiveUI(UI_SET.UI_MAINMENU,true,0);
		}
	}
	
	public virtual void OnGotoSpeicalPVE(int aDefaul = 1)
	{
		if (iCurrentUI != UI_SET.UI_PVESPECIAL) {
			int i ;
			BaseGameInstance temp_greaterS;
			// Every story is marked for selection before the special menu opens. The page opens
			// only if GameLoader returns a special menu, whose id is passed along with the default
			// tab.
			for (i = 0 ; i < GetController().playerData.storys.Count; i++){
				temp_greaterS = GetController().playerData.storys[i];
				temp_greaterS.SetCanSelect();
			}
			GameInstanceMenu SpeicalSelect = GameLoader.Instance().GetSpeicalMenu();
			if (SpeicalSelect != null) {
				GetController().ActiveUI(UI_SET.UI_PVESPECIAL,true,aDefaul,SpeicalSelect.id);
			}
		}
	}
	
	public virtual void OnGotoShop()
	{
		if (iCurrentUI != UI_SET.UI_SHOP) {
			DeActiveUI(UI_SET.UI_SYSTEM,false);
			ActiveUI(UI_SET.UI_SHOP,true,this.billController);
		}
	}
	
	public virtual void OnGotoFriend(int aDefaul = 0)
	{
		if (iCurrentUI != UI_SET.UI_FRIEND) {
			DeActiveUI(UI_SET.UI_SYSTEM,false);
			ActiveUI(UI_SET.UI_FRIEND,true,aDefaul);
		}
	}
	
	public virtual void OnGotoTownHall(int aDefaul = 0)
	{
		if (iCurrentUI != UI_SET.UI_TOWNHALL) {
			DeActiveUI(UI_SET.UI_SYSTEM,false);
			ActiveUI(UI_SET.UI_TOWNHALL,true,aDefaul);
		}
		
	}
	
	public virtual void OnGotoClaim(int aDefaul = 2)
	{

		// Opens the town hall on tab 2 by default. If the town hall is already current, this does
		// not switch its tab.
		if (iCurrentUI != UI_SET.UI_TOWNHALL) {
			DeActiveUI(UI_SET.UI_SYSTEM,false);
			ActiveUI(UI_SET.UI_TOWNHALL,true,aDefaul);
		}
	}
	
	public virtual void OnGotoSystem()
	{
		ActiveUI(UI_SET.UI_SYSTEM,false);
	}
	
	public virtual void OnCustomerSupport()
	{
		if(string.IsNullOrEmpty(NetGameEngine.CustomerSupportAddress))
		{
			ShowPop(Localization.Get("ComingSoon"),1,Localization.Get("OK"));
		}
		else
		{
			UnityEngine.Application.OpenURL(NetGameEngine.CustomerSupportAddress);
		}
	}
	public virtual void OnDeleteFriendEnd(long aUID)
	{
		if (iGameUIs[(int)UI_SET.UI_FRIEND] != null) {
			FriendUI ui_manager = iGameUIs[(int)UI_SET.UI_FRIEND].GetComponent<FriendUI>();
			ui_manager.OnNetDeleteFriend(aUID);
		}
	}
	
	public virtual void OnUpdateFriend(long[] aUID)
	{
		if (iGameUIs[(int)UI_SET.UI_FRIEND] != null) {
			FriendUI ui_manager = iGameUIs[(int)UI_SET.UI_FRIEND].GetComponent<FriendUI>();
			for (int i = 0; i < aUID.Length; i++) {
				// Each id is looked up in friendsData, so every updated id is expected to be
				// present there.
				ui_manager.FriendStatus(playerData.friendsData[aUID[i]]);
			}
		}
	}
	
	public virtual void OnUpdateFriendCard()
	{
		if (iGameUIs[(int)UI_SET.UI_DECKS] != null) {
			DecksUI ui_manager = iGameUIs[(int)UI_SET.UI_DECKS].GetComponent<DecksUI>();
			DeckUIFriendCard frienditem = ui_manager.friendcardView.GetComponent<DeckUIFriendCard>();
			frienditem.SetFriendCard(playerData.friendCard);
		}
		EventTracking.Event(EventTracking.GameEvent.SetFriendCard);
	}
	public virtual void OnGetFriendCard(int aCardID , int aCount)
	{
		if (iGameUIs[(int)UI_SET.UI_DECKS] != null) {
			DecksUI ui_manager = iGameUIs[(int)UI_SET.UI_DECKS].GetComponent<DecksUI>();
			DeckUIFriendCard frienditem = ui_manager.friendcardView.GetComponent<DeckUIFriendCard>();
			frienditem.ShowGetFriendCard(aCardID,aCount);
		}
	}

	public virtual void OnChanllengeOK(long opp)
	{
		opponent = opp;
		
		// Falls back to "Player " followed by the id when the opponent is not in the friends list.
		string name = "Player " + opp;
		if (playerData.friendsData.ContainsKey(opp)) {
			name = playerData.friendsData[opp].name;
		}
		ShowPop( string.Format(Localization.Get("S000001") , name), 1, Localization.Get("CANCEL"),new EventDelegate.Callback(OnCancelChallenge));
	}
	
	public virtual void OnChanllengeRecieved(long opp)
	{
		opponent = opp;
		
		string name = "Player " + opp;
		if (playerData.friendsData.ContainsKey(opp)) {
			name = playerData.friendsData[opp].name;
		}
		// Requests arriving while the cover is current, or no page is current, are ignored. The
		// opponent id is still stored first.
		if(iCurrentUI <= UI_SET.UI_COVER) {
			return;
		}
		ShowPop(string.Format(Localization.Get("S000002") , name),2,Localization.Get("Accept"),new EventDelegate.Callback(OnAcceptChallenge),Localization.Get("Refuse"),new EventDelegate.Callback(OnRefuseChallenge));
		OnActiveSyeAndInfoBar();
	}
	
	public virtual void OnChanllengeAccepted(int acc)
	{
		DeActiveUI(UI_SET.UI_POP,false);
		// Only acc == 1 continues to the PVP prepare page with type 5 (ONLINE_CHALLENGE),
		// remembering the page that was in front. Any other value just closes the pop-up.
		if (acc == 1) {
			iNextUI = iCurrentUI;
			this.ActiveUI(UI_SET.UI_PVPPREPARE,true,5,0);
		}
	}
	
	private void ExitChanllenge()
	{
		ActiveUI(UI_SET.UI_MAINMENU,true,0);
	}
	
	public virtual void ShowExitChallenge()
	{
		ShowPop(Localization.Get("S000003"),1,Localization.Get("OK"),new EventDelegate.Callback(ExitChanllenge));
	}
	
	public virtual void OnChanllengeExited()
	{
		opponent = 0;
	}
	
	public virtual void OnSearchOthersFinished(GameStranger aGS)
	{
		if (iGameUIs[(int)UI_SET.UI_FRIEND] != null) {
			FriendUI ui_manager = iGameUIs[(int)UI_SET.UI_FRIEND].GetComponent<FriendUI>();
			ui_manager.SearchOthersResult(aGS);
		}
		EventTracking.Event(EventTracking.GameEvent.SearchFriend);
	}
	public virtual void OnUpdateFriendMessage(GameFriendMessage aFM)
	{
		if (iGameUIs[(int)UI_SET.UI_FRIEND] != null) {
			FriendUI ui_manager = iGameUIs[(int)UI_SET.UI_FRIEND].GetComponent<FriendUI>();
			ui_manager.NewMessage(aFM);
		}
	}
	public virtual void OnUpdateFriendApply()
	{
		if (iGameUIs[(int)UI_SET.UI_FRIEND] != null) {
			FriendUI ui_manager = iGameUIs[(int)UI_SET.UI_FRIEND].GetComponent<FriendUI>();
			ui_manager.UpdateInvited();
			ui_manager.RefreshInfo();
		}
	}
	
	public virtual void OnComposeEnd(int card_id,int count,System.Collections.Generic.List<int> used_cards,System.Collections.Generic.List<int> used_count)
	{
		if (iGameUIs[(int)UI_SET.UI_DECKS] != null) {
			DecksUI ui_manager = iGameUIs[(int)UI_SET.UI_DECKS].GetComponent<DecksUI>();
			ui_manager.OnComposeOver(card_id,count,used_cards,used_count);
		}
		// A count of 0 is tracked as a decompose, the same as a negative count.
		if(count > 0) {
			EventTracking.Event(EventTracking.GameEvent.Compose, card_id);
		} else {
			EventTracking.Event(EventTracking.GameEvent.Decompose, card_id);
		}
		
	}
	/// <summary>
	/// Applies one reward to playerData according to rewardType. Types not handled below are
	/// ignored.
	/// </summary>
	public virtual void OnResourceChange(GameReward reward)
	{
		if (reward.rewardType == 1) {
			// Subtypes are 1-based, so subtype 1 adds to playResouce[0].
			playerData.playResouce[reward.rewardSubtype - 1] += reward.rewardAmount;
		} else if (reward.rewardType == 4) {
			playerData.money += (int)reward.rewardAmount;
		} else if (reward.rewardType == 6) {
			playerData.gold += (int)reward.rewardAmount;
		} else if (reward.rewardType == 3) {
			int subType = (int)reward.rewardSubtype;
			if (playerData.cards == null) {
				return;
			}
			if (playerData.cards.ContainsKey(subType)) {
				// The new card count is capped at 255, so it fits the byte field. Example: holding
				// 250 and gaining 10 gives 260, which becomes 255. The card is marked new because
				// 250 < 255. A result of 0 or less clears the new flag.
				int c = (int)(reward.rewardAmount + ((GameCard)playerData.cards[subType]).cardCount);
				if (c > 255) {
					c = 255;
				}
				if (c <= 0) {
					((GameCard)playerData.cards[subType]).cardNew = false;
				} else if (((GameCard)playerData.cards[subType]).cardCount < c) {
					((GameCard)playerData.cards[subType]).cardNew = true;
				}
				
				((GameCard)playerData.cards[subType]).cardCount = (byte)c;
			} else {
				GameCard temp_card = new GameCard();
				temp_card.card_id = subType;
				// A card not yet owned is added with its amount capped at 255 and marked new. If
				// the card table is missing, the reward is dropped.
				if (reward.rewardAmount > 255) {
					temp_card.cardCount = 255;
				} else {
					temp_card.cardCount = (byte)(reward.rewardAmount);
				}
				temp_card.cardNew = true;
				playerData.cards.Add(subType,(IDataCardContain)temp_card);
			}
		} else if (reward.rewardType == 5) {
			// vip 
			playerData.vipExp += (int)reward.rewardAmount;
		} else if (reward.rewardType == 11) {
			// card back
			if (playerData.cardBacks.IndexOf((int)reward.rewardSubtype) < 0) {
				playerData.cardBacks.Add((int)reward.rewardSubtype);
			}
		} else if (reward.rewardType == 10) {
			// Adds a default deck whose id is the current number of decks. Example: with three
			// decks, the new one gets id 3. Hero is 0 and validState is 2.
			GameDeck temp_deck = new GameDeck();
			temp_deck.id = this.playerData.decks.Count;
			temp_deck.hero = 0;
			temp_deck.validState = 2;
			temp_deck.name = Localization.Get("default");
			this.playerData.decks.Add(temp_deck);
		} else if (reward.rewardType == 8) {
			// Card packages use 1-based subtypes, like resources.
			GetController().playerData.cardPackges[(int)reward.rewardSubtype - 1] += (int)reward.rewardAmount;
		} else if (reward.rewardType == 12) {
			this.playerData.ticket += (int)reward.rewardAmount;
		}
	}
	
	public virtual void OnOpenCardEnd(int state,System.Collections.Generic.List<GameReward> rewards)
	{
		OpenCardsUI temp = iGameUIs[(int)UI_SET.UI_OPENCARD].GetComponent<OpenCardsUI>(); 
		temp.OnOpenCardsEnd(state,rewards);
		EventTracking.Event(EventTracking.GameEvent.OpenCard);
	}
	
	public virtual void OnPvpStart()
	{
		
	}
	
	public virtual void OnMatchEnd(int state)
	{
		// ReConnection runs before the result screen is shown.
		ReConnection();
		bool IsNewResource = false;
		
		// The result screen becomes current, but with is_destory false the match page stays active
		// beneath it until ExitMatch removes it.
		ActiveUI(UI_SET.UI_MATCHRESULT,false,state,IsNewResource);
	}

	public virtual void OnSaveDecked(int state,int deck)
	{
		if (iGameUIs[(int)UI_SET.UI_DECKS] != null) {
			DecksUI ui_manager = iGameUIs[(int)UI_SET.UI_DECKS].GetComponent<DecksUI>();
			ui_manager.OnSaveDeckOver(state,deck);
		}
		EventTracking.Event(EventTracking.GameEvent.EditCard);
	}
	
	public virtual void OnRecivedPlayerStauts(long tuid , int req , int st)
	{
		if(playerData.friendsData.ContainsKey(tuid))
		{
			playerData.friendsData[tuid].lastDoing = st;
			playerData.friendsData[tuid].lastDoingTime = UnityEngine.Time.time;
			if (iGameUIs[(int)UI_SET.UI_FRIEND] != null) {
				FriendUI ui_manager = iGameUIs[(int)UI_SET.UI_FRIEND].GetComponent<FriendUI>();
				ui_manager.UpdateFriendStatus(playerData.friendsData[tuid]);
			}
		}
		// A request flag of 1 is answered with this player's state (2), whether or not the sender
		// is a known friend.
		if(req == 1)
		{
			OnPlayerSendState(tuid , 2);
		}
	}
	
	public virtual void ExitMatch()
	{
		DeActiveUI(UI_SET.UI_MATCH,true);
		DeActiveUI(UI_SET.UI_MATCHRESULT,true);
		ReConnection();
		// Players still in the tutorial (stage 0 or 1) go back to the guide flow instead of a
		// menu.
		if ((this.playerData.playerStep[0] & 0x0f) <= 1)
		{
			this.CheckGuildNext();
		}
		else if (lastMatch.matchType == 4 && playerData.playerStep[1] == 0 && playerData.playerStep[2] == 0 && playerData.playerStep[3] == 0) {
			OnLoadingUIActive(true);
			CoverStart();
			return;
			
		}
		else
		{
			ActiveUI(UI_SET.UI_INFOBAR,true);
			ActiveUI(UI_SET.UI_SYSBAR,false);
			// Types 5, 6 and 7 return to the PVP prepare page with the same match type. Types 1
			// and 3 reopen the story list, and type 2 reopens its special stage. Anything else
			// returns to the main menu.
			if (lastMatch.matchType == 5 || lastMatch.matchType == 7 || lastMatch.matchType == 6) {//greater wars pvp
				ActiveUI(UI_SET.UI_PVPPREPARE,true,lastMatch.matchType,0);
				//go to greater war pvp page
				MusicController.PlayAudioBg(2);//page
			} else if (lastMatch.matchType == 1 || lastMatch.matchType == 3) {
				//go to greater wars page
				
				// load story history
				
				BaseGameInstance temp_match = null;
				if ( lastMatch != null){
					temp_match = GameLoader.Instance().GetStoryInstance(lastMatch.matchId);	
				}	
				// A found story with an id of 0 or more reopens the list at that story, keeping
				// type 1 or 3. Otherwise the default story list loads.
				if (temp_match != null && temp_match.id >= 0) {
					// greater war
					if(lastMatch.matchType == 1)
						this.OnLoadStorys(1,temp_match.id);
					else 
						OnLoadStorys(3,temp_match.id);
				}
				else {
					this.OnLoadStorys();
				}
					
					
					MusicController.PlayAudioBg(3);//page
				
			} else if (lastMatch.matchType == 2) {
				// team spirit
				GameInstanceSpecialItem temp_gst = GameLoader.Instance().GetStoryInstance(lastMatch.matchSpecialID) as GameInstanceSpecialItem;
				// Returns to the special page only when the stage has a parent id above 0.
				// Otherwise the main menu opens.
				if (temp_gst != null && temp_gst.parentId > 0 ) {
					ActiveUI(UI_SET.UI_PVESPECIAL,true,lastMatch.matchType,temp_gst.parentId,lastMatch.matchSpecialID);
					MusicController.PlayAudioBg(3);//page
				} else {
					ActiveUI(UI_SET.UI_MAINMENU,false,0);
				}
			} else {
				ActiveUI(UI_SET.UI_MAINMENU,false,0);
			}

			// Expects the running controller to be a NetGameEngine in order to reload user info.
			NetGameEngine mNetGameController = GetController() as NetGameEngine;
			
			mNetGameController.ReLoadUserInfo();
		}

	}
	
	public virtual void ReMatch(int n_id)
	{
		// for match result 
		DeActiveUI(UI_SET.UI_MATCH,true);
		DeActiveUI(UI_SET.UI_MATCHRESULT,true);
		// Replays using the last match's type, deck, skill and id. No friend id is passed, so the
		// default 0 is used.
		OnMatchPrepare(lastMatch.matchType,lastMatch.matchDeck,lastMatch.matchSkill,lastMatch.matchId);
	}

	public void OnStartLoadCardEnd()
	{
	}
	
	public virtual void OnNetLoad(int type)
	{
	}
	
	public virtual void OnLocalLoad(int type)
	{
	}

	
	public virtual void OnPvpPreEnd(string ip,int port,string session)
	{

	}

	public virtual void OnReEnterEnd(string ip,int port,string session)
	{

	}
	
	public virtual void PVPInfo(string aInfo)
	{
		iGameUIs[(int)UI_SET.UI_LOAD].GetComponent<LoadUI>().ShowLoadInfo(aInfo);
	}
	
	public void ShowErrorScreen(int code, int err) {
	}
	
	public void ShowInfoScreen(string info)
	{
	}
	
	public virtual bool IsCardCanBeFriend(int cId)
	{
		CardTemplate ct = GameLoader.Instance().GetGameCard(cId);
		GameVIP vip = GameLoader.Instance().GetVIPInstance(playerData.vipLevel);
		
		// Returns false when no VIP row exists for the player's level, or when the card's quality
		// is above that row's FriendCardSet. Example: quality 3 against FriendCardSet 2 gives
		// false.
		if (vip == null || ct.quality > vip.FriendCardSet) {
			return false;
		}
		
		return true;
	}
	
	public virtual void OnUpdateTownReward(int prizeId)
	{
		if (iGameUIs[(int)UI_SET.UI_TOWNHALL] != null) {
			TownHallUI ui_manager = iGameUIs[(int)UI_SET.UI_TOWNHALL].GetComponent<TownHallUI>();
			ui_manager.RemovedReward(prizeId);
		}
	}
	
	public virtual void OnBuySucessed(int m_id,GameReward [] m_item)
	{
		if (iGameUIs[(int)UI_SET.UI_SHOP] != null) {
			ShopUI ui_manager = iGameUIs[(int)UI_SET.UI_SHOP].GetComponent<ShopUI>();
			ui_manager.OnBuySucessed(m_id, m_item);
		}
		EventTracking.Event(EventTracking.GameEvent.Buy , m_id);
	}

	public virtual void OnUserInfoOk() {
		if (iGameUIs[(int)UI_SET.UI_NEWGAME] != null) {
			NewGameUI ui_manager = iGameUIs[(int)UI_SET.UI_NEWGAME].GetComponent<NewGameUI>();
			ui_manager.OnUserOk();
		}
	}

	public virtual void OnUserInfoError()
	{
		if (iGameUIs[(int)UI_SET.UI_NEWGAME] != null) {
			NewGameUI ui_manager = iGameUIs[(int)UI_SET.UI_NEWGAME].GetComponent<NewGameUI>();
			ui_manager.OnUserError();
		}
	}

	public virtual int GetGuideStep(int index,int bit = -1)
	{
		if ( index >= 0) {
			// Guide steps are stored as 4-bit values, eight per element, starting at
			// playerStep[1]. Example: index 10 gives element 1 and position 2, then element 2
			// after the increment, with a shift of 8, so bits 8 to 11 are read. A bit of 0 or more
			// then returns just that bit of the nibble. A negative index is returned unchanged.
			int realIndex = index >> 3;
			int step = index - (realIndex << 3);
			realIndex ++;
			int returnNum = (this.playerData.playerStep[realIndex] >> (step << 2))& 0x0f;
			if (bit >= 0) {
				returnNum = (returnNum >> bit) & 1;
			}
			return returnNum;
		}
			
		return index;
	}
	
	public void OpenBoard(int aType)
	{
		iGameUIs[(int)UI_SET.UI_MAINMENU].GetComponent<MainMenuUI>().OpenBoard(aType);
		EventTracking.Event(EventTracking.GameEvent.ShowEvent);
	}

	public void sysBarTween()
	{

		// Plays the system bar's tween in reverse.
		iGameUIs[(int)UI_SET.UI_SYSBAR].GetComponent<SysBarUI>().gameObject.GetComponent<UIPlayTween>().Play(false);
	}
	

	public void OnCloseMatchSysAndGraves()
	{
		if (iGameUIs[(int)UI_SET.UI_MATCH] != null) {
			MatchUIMain match = iGameUIs[(int)UI_SET.UI_MATCH].GetComponent<MatchUIMain>();
			match.OnExitSettingUI();
			match.OnBtnExitSystem();
			match.OnExitGraveUI();
			match.OnExitkeyWordUI();
		}
	}
	
	public void OnActiveSyeAndInfoBar()
	{
		// Sets both bars active directly, without ActiveUI, so their InitUI is not called.
		iGameUIs[(int)UI_SET.UI_SYSBAR].GetComponent<SysBarUI>().gameObject.SetActive(true);
		iGameUIs[(int)UI_SET.UI_INFOBAR].GetComponent<PlayerInfoBar>().gameObject.SetActive(true);
	}
	
	public void OnLoadingUIActive(bool iWait)
	{
		LoadUI loadingUI = iGameUIs[(int)UI_SET.UI_LOAD].GetComponent<LoadUI>();
		if (loadingUI != null) {
			// The cancel button is hidden each time, so this loading screen cannot be dismissed by
			// the player.
			NGUITools.SetActive(loadingUI.btnCancel,false);
			NGUITools.SetActive(loadingUI.gameObject,true);
		}
	}

	public void OnCancelLoading()
	{
		LoadUI loadingUI = iGameUIs[(int)UI_SET.UI_LOAD].GetComponent<LoadUI>();
		if (loadingUI != null) {
			// Safe to call when the loading overlay is already hidden. It only deactivates an
			// active one.
			if (NGUITools.GetActive(loadingUI.gameObject)) {
				NGUITools.SetActive(loadingUI.gameObject,false);
			}
		}
		
	}
}
