/*
 * Drives the in-game system menu: a root panel with account, setting, about, keyword and credits
 * subpanels, plus third-party account binding, unbinding and account switching. SetUI is the
 * single entry point for panel changes. For each target it builds a fresh BaseTweenTransition on a
 * new GameObject that tweens one panel out and another in, and OnBackBtn walks back from whichever
 * panel is active. Binding and switching are chains of asynchronous AccountManager requests. Each
 * step subscribes to the success and error events just before its request, and both handlers
 * unsubscribe. Switching stores its next step in private delegate fields and shares switchName,
 * switchPassword and switchThirdPartyType between steps.
 */
using UnityEngine;

public class SystemUI : BaseContainerUI {
  /// <summary>
  /// May be null; OnBtnLogout creates one on demand, while the binding and switching code uses
  /// FaBook.GetInstance instead.
  /// </summary>
  public FaBook fabook;

  public GameObject systemUI;
  
  public UIButton sysAccountBtn;
  public UIButton sysAboutBtn;
  public UIButton sysSettingBtn;
  public UIButton sysExitBtn;

  public GameObject accountUI;

  public UIWidget accountPlayerUI;
  public UIWidget accountSwitchUI;
  
  public UIButton sysLogoutBtn;
  
  public UIWidget binding;
  public UIButton bindingBtn;
  public UILabel lblBindingInfo;
  public TownHallRewardUI bindReward;
  public UIButton bindFBBtn;
  public UILabel lblFBState;
  public UIButton bindTwitterBtn;
  public UILabel lblTwitterState;
  public UIButton bindGoogleBtn;
  public UILabel lblGoogleState;
  public UIButton bindGameCenterBtn;
  public UILabel lblGameCenterState;

  public UIButton switchFBBtn;
  public UIButton switchTwitterBtn;
  public UIButton switchGoogleBtn;
  public UIButton switchGameCenterBtn;
  /// <summary>
  /// These are the continuations of the switch chain: the release handler runs the stored step,
  /// which can in turn store the next step for the bind handler.
  /// </summary>
  private delegate void OnSwitchReleaseSucceedDelegate();
  private delegate void OnSwitchBindSucceedDelegate();
  /// <summary>
  /// Platform code used to pick the suffix for the bind request during a switch; SwitchNew sets it
  /// to 0, the Switch methods set 1 to 4.
  /// </summary>
  private int switchThirdPartyType = 0;
  /// <summary>
  /// The device account credentials: the device unique identifier is used as both name and password
  /// before each release or bind request.
  /// </summary>
  private string switchName;
  private string switchPassword;
  
  private OnSwitchReleaseSucceedDelegate switchReleaseSucceed = null;
  private OnSwitchBindSucceedDelegate switchBindSucceed = null;

  public UIWidget thirdparty;
  public UILabel lblPlayerName;
  public UILabel lblUID;
  public UITexture texPlayerAvatar;
  public UIProgressBar vipExp;
  public UISprite vipLevel;

  public GameObject settingUI;
  public UIToggle tglSound;
  public UIToggle tglMusic;
  public UIToggle tglCardOrder;
  public UIToggle tglVibration;
  public UIToggle tglAttraction;

  public GameObject aboutUI;
  public UILabel aboutLab;
  public UIButton aboutOKBtn;

  public GameObject keyWordUI;
  public GameObject creditsUI;

  /// <summary>
  /// Passed as the format argument when OnBindingError builds its popup; ToBinding resets it to
  /// empty before each attempt.
  /// </summary>
  private string thirdNick = string.Empty;

  void Start() {
    string strTelbetro = string.Format("{0:S}", Localization.Get("S000033"));
    strTelbetro = strTelbetro.Replace("\\u00ae", "®");
    strTelbetro = strTelbetro.Replace("\\u00a9", "©");
    aboutLab.text = strTelbetro;

  }
  void Update() {
    // Escape runs the same back logic as the on-screen back button, but only when the base class
    // reports that this container should handle the key.
    if (Input.GetKeyUp(KeyCode.Escape)) {
      if (IsNeedEscapeKeyBase ()) {
        OnBackBtn ();
      }
    }
	}

  void OnEnable() {
    // Subscribed only while enabled, so registration and login results never reach a disabled
    // menu; OnDisable removes the same four handlers.
    AccountManager.OnRegistSuccess += OnRegistSuccess;
    AccountManager.OnRegistError += OnRegistError;
    AccountManager.OnLoginSuccess += OnLoginSuccess;
    AccountManager.OnLoginError += OnLoginError;
  }

  void OnDisable() {
    AccountManager.OnRegistSuccess -= OnRegistSuccess;
    AccountManager.OnRegistError -= OnRegistError;
    AccountManager.OnLoginSuccess -= OnLoginSuccess;
    AccountManager.OnLoginError -= OnLoginError;

    // Resets the account panel to its player view at full alpha and hides the switch view, so the
    // menu never reopens on the switch screen.
    accountPlayerUI.gameObject.SetActive(true);
    accountPlayerUI.alpha = 1;
    accountSwitchUI.gameObject.SetActive(false);
    accountSwitchUI.alpha = 0;
   }

  //界面的初始化
  public override void InitUI(params object[] attrs) {
    base.InitUI();
    // When no subpanel is active, SetUI takes its branch that replays the root tweens with nothing
    // to hide.
    SetUI(systemUI);
  }
  //当返回按钮按下时
  public void OnBackBtn()
  {
    // Back is resolved from the active panel in a fixed order. Root closes the whole menu, the
    // account switch view fades back to the player view, credits returns to about, and the other
    // subpanels return to root.
    MusicController.Play("SU3");

    if(systemUI.activeSelf)
    {
      // Root is hidden through its panel alpha before the controller deactivates the system UI
      // set.
      systemUI.GetComponent<UIPanel> ().alpha = 0f;

      BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_SYSTEM, false);
    }
    else if(accountUI.activeSelf)
    {
      if(accountPlayerUI.gameObject.activeSelf)
      {
        SetUI(systemUI);
      }
      else if(accountSwitchUI.gameObject.activeSelf)
      {
        // The switch view fades out over 0.2 seconds, and only then are the views swapped and the
        // player view faded in from 0. Its finished callbacks are cleared because Begin reuses the
        // tweener on that object, which still holds the callback ToSwitchAccount attached, and
        // that callback would swap the views back.
        TweenAlpha ta = TweenAlpha.Begin(accountSwitchUI.gameObject, 0.2f, 0f);
        ta.SetOnFinished(() => {
          NGUITools.SetActive(accountPlayerUI.gameObject, true);
          NGUITools.SetActive(accountSwitchUI.gameObject, false);
          
          TweenAlpha ts = TweenAlpha.Begin(accountPlayerUI.gameObject, 0.2f, 1f);
          ts.value = 0f;
          ts.onFinished.Clear();

        });
      }
    }
    else if(settingUI.activeSelf)
    {
      SetUI(systemUI);
    }
    else if(aboutUI.activeSelf)
    {
      SetUI(systemUI);
    }
    else if(keyWordUI.activeSelf)
    {
      SetUI(systemUI);
    }
    else if(creditsUI.activeSelf)
    {
      SetUI(aboutUI);
    }
  }

  public override void DestroyUI() {
  }

  /// <summary>
  /// Each call creates a new GameObject with a BaseTweenTransition configured with the panels and
  /// tweeners to play out and in. The three flags at the end are all false, so neither side is
  /// marked immediate and the outgoing side is not marked for destruction.
  /// </summary>
  public void SetUI(GameObject aUI) {
    if(aUI == systemUI) {
      GameObject tGObj = new GameObject();
      BaseTweenTransition tTTS = tGObj.AddComponent<BaseTweenTransition>();
      tTTS.TransitionIn = new GameObject[]{ systemUI };
      UITweener[] systemUITweener = systemUI.GetComponents<UITweener>();
      tTTS.TransitionInTweener = systemUITweener;
      // When returning to root, the first active subpanel in this order becomes the outgoing side,
      // so only one is chosen even if several are active.
      if(accountUI.activeSelf)
      {
        tTTS.TransitionOut = new GameObject[]{ accountUI };
        systemUITweener = accountUI.GetComponents<UITweener>();
        tTTS.TransitionOutTweener = systemUITweener;
      }
      else if(settingUI.activeSelf)
      {
        tTTS.TransitionOut = new GameObject[]{ settingUI };
        systemUITweener = settingUI.GetComponents<UITweener>();
        tTTS.TransitionOutTweener = systemUITweener;
      }
      else if(aboutUI.activeSelf)
      {
        tTTS.TransitionOut = new GameObject[]{ aboutUI };
        systemUITweener = aboutUI.GetComponents<UITweener>();
        tTTS.TransitionOutTweener = systemUITweener;
      }
      else if(keyWordUI.activeSelf)
      {
        tTTS.TransitionOut = new GameObject[]{ keyWordUI };
        systemUITweener = keyWordUI.GetComponents<UITweener>();
        tTTS.TransitionOutTweener = systemUITweener;
      }
      else if(creditsUI.activeSelf)
      {
        tTTS.TransitionOut = new GameObject[]{ creditsUI };
        systemUITweener = creditsUI.GetComponents<UITweener>();
        tTTS.TransitionOutTweener = systemUITweener;
      }
      else
      {
        // With no active subpanel there is nothing to hide; the root tweens are played forward and
        // then reset to their start values, so the root entry animation begins from the start.
        tTTS.TransitionOut = new GameObject[] {  };
        tTTS.TransitionOutTweener = new UITweener[] {  };
        for(int i = 0; i < tTTS.TransitionInTweener.Length; i ++ )
        {
          tTTS.TransitionInTweener[i].PlayForward();
          tTTS.TransitionInTweener[i].ResetToBeginning();
        }
      }
      tTTS.IsImmediatelyTransitionIn = false;
      tTTS.IsImmediatelyTransitionOut = false;
      tTTS.IsDestoryTransitionOut = false;
    }
    else if(aUI == accountUI) {
      // Fills the account view from the controller's player data before the transition starts.
      GamePlayer tPlayer = BaseGameEngine.GetController().playerData;
      int mPartType = PlayerPrefs.GetInt("ThirdPart");

      lblPlayerName.text = tPlayer.name;
      lblUID.text = "( UID: " + tPlayer.uId + " )";

      vipLevel.spriteName = "VIP_" + tPlayer.vipLevel;
      vipLevel.MakePixelPerfect();
      // VIP progress is the current experience divided by the level's UpdateExp threshold, both
      // cast to float; for example 150 of 600 gives a bar value of 0.25.
      vipExp.value = (float)tPlayer.vipExp/(float)GameLoader.Instance().GetVIPInstance(tPlayer.vipLevel).UpdateExp;
      
      // Avatar textures are looked up by the player's avatar number, so avatar 7 loads RTA/TA7;
      // when that resource is missing, the RTATEMP texture is used.
      texPlayerAvatar.mainTexture = GameLoader.Instance().LoadResTexture(string.Format("RTA/TA{0:D}",tPlayer.avatar));

      if(texPlayerAvatar.mainTexture == null )
      {
        texPlayerAvatar.mainTexture = GameLoader.Instance().LoadResTexture("RTA/RTATEMP");
      }

      // The binding entry is shown at full alpha and the third-party list is hidden, undoing any
      // earlier fade from OnBinding.
      NGUITools.SetActive(binding.gameObject, true);
      binding.alpha = 1;
      // Only visitors see the binding prompt and reward; for other accounts the label is emptied
      // and the reward hidden.
      if(AccountManager.IsVisitor())
      {
        lblBindingInfo.text = Localization.Get("S000029");
        bindReward.SetData(GameLoader.Instance().bindReward,35,false);
        NGUITools.SetActive(bindReward.gameObject, true);
      }
      else
      {
        lblBindingInfo.text = string.Empty;
        NGUITools.SetActive(bindReward.gameObject, false);
      }
      
      NGUITools.SetActive(thirdparty.gameObject, false);
      NGUITools.SetActive(bindGameCenterBtn.gameObject, false);

      GameObject tGObj = new GameObject();
      BaseTweenTransition tTTS = tGObj.AddComponent<BaseTweenTransition>();
      tTTS.TransitionOut = new GameObject[] { systemUI };
      UITweener[] removeTweener = systemUI.GetComponents<UITweener>();
      tTTS.TransitionOutTweener = removeTweener;
      tTTS.TransitionIn = new GameObject[] { accountUI };
      UITweener[] comeTweener = accountUI.GetComponents<UITweener>();
      tTTS.TransitionInTweener = comeTweener;
      tTTS.IsImmediatelyTransitionIn = false;
      tTTS.IsImmediatelyTransitionOut = false;
      tTTS.IsDestoryTransitionOut = false;

    }
    else if(aUI == settingUI) {
      // Missing preferences default to on for music, sound and vibration and to 0 for card order.
      // The card order is also written into MatchUIMain.iIsCardOrder so that OnTglCOrder can
      // compare against it.
      int tMusic = PlayerPrefs.GetInt("music", 1);
      int tSound = PlayerPrefs.GetInt("sound", 1);
      MatchUIMain.iIsCardOrder = PlayerPrefs.GetInt("COrder", 0);

      tglSound.value = (tSound != 0);
      tglMusic.value = (tMusic != 0);
      tglCardOrder.value = (MatchUIMain.iIsCardOrder != 0);
      tglVibration.value = (PlayerPrefs.GetInt("vibration", 1) != 0);
      GameObject tGObj = new GameObject();
      BaseTweenTransition tTTS = tGObj.AddComponent<BaseTweenTransition>();
      tTTS.TransitionOut = new GameObject[] { systemUI };
      UITweener[] removeTweener = systemUI.GetComponents<UITweener>();
      tTTS.TransitionOutTweener = removeTweener;
      tTTS.TransitionIn = new GameObject[] { settingUI };
      UITweener[] comeTweener = settingUI.GetComponents<UITweener>();
      tTTS.TransitionInTweener = comeTweener;
      tTTS.IsImmediatelyTransitionIn = false;
      tTTS.IsImmediatelyTransitionOut = false;
      tTTS.IsDestoryTransitionOut = false;
    }
    else if(aUI == aboutUI) {
      GameObject tGObj = new GameObject();
      BaseTweenTransition tTTS = tGObj.AddComponent<BaseTweenTransition>();
      tTTS.TransitionOut = new GameObject[] { systemUI };
      UITweener[] removeTweener = systemUI.GetComponents<UITweener>();
      tTTS.TransitionOutTweener = removeTweener;
      // Credits is deactivated directly, without a tween, before about comes in, so only about
      // counts as active for OnBackBtn and SetUI.
      creditsUI.SetActive(false);
      tTTS.TransitionIn = new GameObject[] { aboutUI };
      UITweener[] comeTweener = aboutUI.GetComponents<UITweener>();
      tTTS.TransitionInTweener = comeTweener;
      tTTS.IsImmediatelyTransitionIn = false;
      tTTS.IsImmediatelyTransitionOut = false;
      tTTS.IsDestoryTransitionOut = false;
    }
    else if(aUI == keyWordUI) {
      GameObject tGObj = new GameObject();
      BaseTweenTransition tTTS = tGObj.AddComponent<BaseTweenTransition>();
      tTTS.TransitionOut = new GameObject[] { systemUI };
      UITweener[] removeTweener = systemUI.GetComponents<UITweener>();
      tTTS.TransitionOutTweener = removeTweener;
      tTTS.TransitionIn = new GameObject[] { keyWordUI };
      UITweener[] comeTweener = keyWordUI.GetComponents<UITweener>();
      tTTS.TransitionInTweener = comeTweener;
      tTTS.IsImmediatelyTransitionIn = false;
      tTTS.IsImmediatelyTransitionOut = false;
      tTTS.IsDestoryTransitionOut = false;
    }
    else if(aUI == creditsUI) {
      GameObject tGObj = new GameObject();
      BaseTweenTransition tTTS = tGObj.AddComponent<BaseTweenTransition>();
      // Credits replaces about rather than root, which is why OnBackBtn sends credits back to
      // about.
      tTTS.TransitionOut = new GameObject[] { aboutUI };
      UITweener[] removeTweener = aboutUI.GetComponents<UITweener>();
      tTTS.TransitionOutTweener = removeTweener;
      tTTS.TransitionIn = new GameObject[] { creditsUI };
      UITweener[] comeTweener = creditsUI.GetComponents<UITweener>();
      tTTS.TransitionInTweener = comeTweener;
      tTTS.IsImmediatelyTransitionIn = false;
      tTTS.IsImmediatelyTransitionOut = false;
      tTTS.IsDestoryTransitionOut = false;
    }
    
  }

  public void OnOK()
  {
    SetUI(systemUI);
  }

  public override void SetLoadState(float load)
  {
    base.SetLoadState(load);
  }

  //当登出按下时
  public void OnBtnLogout()
  {
    // Logs out through the controller first and then through FaBook.
    BaseGameEngine.GetController().OnLogout();
    if( fabook == null )
    {
      fabook = new FaBook();
    }
    fabook.logout();
  }
  //当帐户按下时
  public void OnBtnSystemAccount()
  {
    SetUI(accountUI);
  }
  //关于按下时
  public void OnBtnSystemAbout()
  {
    SetUI(aboutUI);
  }
  //设定按下时
  public void OnBtnSystemSetting()
  {
    SetUI(settingUI);
  }
  //游戏秘笈按下时
  public void OnBtnSystemKeyWord()
  {
    SetUI(keyWordUI);
  }

  public void OnBtnSystemContactUs ()
  {
    BaseGameEngine.GetController ().OnCustomerSupport ();
  }

  public void OnBtnSysCredits ()
  {
    SetUI(creditsUI);
  }

  //系统返回按钮按下时
  public void OnBtnSystemBack()
  {
    OnBackBtn();
  }

  //关闭系统按下时
  public void OnBtnExitSystem()
  {
    BaseGameEngine.GetController().Exit();
  }

  //点击绑定按钮
  public void OnBinding()
  {    
    // Refreshes the state labels, then fades the binding entry from 1 to 0 over 0.2 seconds; when
    // that finishes it swaps in the third-party list and fades it in from 0 to 1.
    bindTwitterBtn.isEnabled = false;
    RefreshBindInfo();

    TweenAlpha ta = TweenAlpha.Begin(binding.gameObject, 0.2f, 0f);
    ta.value = 1;
    ta.SetOnFinished(() => {
      NGUITools.SetActive(binding.gameObject, false);
      NGUITools.SetActive(thirdparty.gameObject, true);
      TweenAlpha ts = TweenAlpha.Begin(thirdparty.gameObject, 0.2f, 1f);
      ts.value = 0;
    });
  }

  //刷新绑定状态
  void RefreshBindInfo()
  {
    // Re-enables the bind buttons that ToBinding and ToReleaseBinding disable while a request is
    // pending. Each label reads Release when AccountManager.IsBind returns a non-empty string for
    // that code, and Bind otherwise. Codes 2, 3, 1 and 4 are the ones the Facebook, Twitter,
    // Google and GameCenter handlers pass.
    bindFBBtn.isEnabled = true;
    bindTwitterBtn.isEnabled = false;
    bindGoogleBtn.isEnabled = true;

    if(!string.IsNullOrEmpty(AccountManager.IsBind(2)))
    {
      lblFBState.text = Localization.Get("Release");
    }
    else
    {
      lblFBState.text = Localization.Get("Bind");
    }
    if(!string.IsNullOrEmpty(AccountManager.IsBind(3)))
    {
      lblTwitterState.text = Localization.Get("Release");
    }
    else
    {
      lblTwitterState.text = Localization.Get("Bind");
    }
    if(!string.IsNullOrEmpty(AccountManager.IsBind(1)))
    {
      lblGoogleState.text = Localization.Get("Release");
    }
    else
    {
      lblGoogleState.text = Localization.Get("Bind");
    }
    if(!string.IsNullOrEmpty(AccountManager.IsBind(4)))
    {
      lblGameCenterState.text = Localization.Get("Release");
    }
    else
    {
      lblGameCenterState.text = Localization.Get("Bind");
    }
  }

  //点击facebook绑定
  public void OnBindingFacebook()
  {
    // A disabled button means a request is pending, so the tap is ignored. An existing binding is
    // released; otherwise any current login is ended first so that ToBinding starts a new one.
    if(!bindFBBtn.isEnabled)
    {
      return;
    }
    if(!string.IsNullOrEmpty(AccountManager.IsBind(2)))
    {
      ToReleaseBinding(2);
    }
    else
    {
      if(FB.IsLoggedIn)
      {
        FaBook book = FaBook.GetInstance();
        book.logout();
      }
      ToBinding(2);
    }
  }

  //点击twitter绑定
  public void OnBindingTwitter()
  {
    // Same bind or release toggle as the Facebook handler, for code 3 and without a prior logout.
    if(!bindTwitterBtn.isEnabled)
    {
      return;
    }
    if(!string.IsNullOrEmpty(AccountManager.IsBind(3)))
    {
      ToReleaseBinding(3);
    }
    else
    {
      ToBinding(3);
    }
  }

  //点击gameCenter绑定
  public void OnBindingGameCenter()
  {
    // Same toggle for code 4.
    if(!bindGameCenterBtn.isEnabled)
    {
      return;
    }
    if(!string.IsNullOrEmpty(AccountManager.IsBind(4)))
    {
      ToReleaseBinding(4);
    }
    else
    {
      ToBinding(4);
    }
  }

  //点击google绑定
  public void OnBindingGooglePlay()
  {
    // Same toggle for code 1.
    if(!bindGoogleBtn.isEnabled)
    {
      return;
    }
    if(!string.IsNullOrEmpty(AccountManager.IsBind(1)))
    {
      ToReleaseBinding(1);
    }
    else
    {
      ToBinding(1);
    }
  }

  /// <summary>
  /// Returns at once if the platform is already bound. Otherwise it builds the uid as the platform
  /// id, an @ and that code's entry in THIRD_PART_ADD_STRS. When the platform is not logged in, it
  /// starts a login whose success calls ToBinding again with the same code, so the method runs
  /// twice: once to log in and once to send the request.
  /// </summary>
  public void ToBinding(int aPlatform)
  {

    if(!string.IsNullOrEmpty(AccountManager.IsBind(aPlatform)))
    {
      return;
    }

    switchName = SystemInfo.deviceUniqueIdentifier;
    switchPassword = switchName;

    thirdNick = string.Empty;

    // The buttons stay disabled until RefreshBindInfo runs from a result handler or from
    // OnThirdPartyLoginFailed.
    bindFBBtn.isEnabled = false;
    bindTwitterBtn.isEnabled = false;
    bindGoogleBtn.isEnabled = false;

    string uid = string.Empty;
    if (aPlatform == 2)
    {
      if(FB.IsLoggedIn)
      {
        uid = FB.UserId + "@"+AccountManager.THIRD_PART_ADD_STRS[aPlatform];
      }
      else
      {
        FaBook book = FaBook.GetInstance();
        book.login(new FaBook.FBLoginSucced((string aName)=>{
        ToBinding(2);
        }),OnThirdPartyLoginFailed);
        return;
      }
    }
    else if(aPlatform == 3)
    {
      return;
    }
    else if(aPlatform == 1)
    {
      if(GooglePlay.IsLoggedIn())
      {
        uid = GooglePlay.GetGoogleid() + "@"+AccountManager.THIRD_PART_ADD_STRS[aPlatform];
      }
      else
      {
        GooglePlay.login((string aName)=>{
        ToBinding(1);
        },OnThirdPartyLoginFailed);
        return;
      }
    }
    else
    {
      //GameCenter
      RefreshBindInfo();
      // Code 4 sends no request; the RefreshBindInfo call just above re-enables the buttons
      // disabled earlier.
      return;
    }
      
    // The pair is added right before the request and each handler removes both, so they serve one
    // response only. The request carries the device credentials, the uid, the suffix and the
    // platform code.
    AccountManager.OnBindSucess += OnBindingSucceed;
    AccountManager.OnBindError += OnBindingError;

    AccountManager.OnBind(switchName, switchPassword, uid, AccountManager.THIRD_PART_ADD_STRS[aPlatform], aPlatform);
  }

  //绑定成功返回
  public void OnBindingSucceed()
  {
    AccountManager.OnBindSucess -= OnBindingSucceed;
    AccountManager.OnBindError -= OnBindingError;
    RefreshBindInfo();
  }
  
  //绑定失败返回
  public void OnBindingError(int aError)
  {
    AccountManager.OnBindSucess -= OnBindingSucceed;
    AccountManager.OnBindError -= OnBindingError;
    RefreshBindInfo();
    // The localized error text is used as a format string with thirdNick as its argument, and the
    // numeric code is appended; for example, code 5 adds a line reading (code:5).
    BaseGameEngine.ShowPop(string.Format(Localization.Get("ERR" + aError) +"\n(code:" + aError +")",thirdNick), 1, Localization.Get("OK"));
  }

  //三方账号的释放绑定
  public void ToReleaseBinding(int aPlatform)
  {
    // Mirrors ToBinding. It returns unless the platform is bound, logs in first when needed and
    // calls itself again on success, and then sends OnRelease with the uid, suffix and code.
    if(string.IsNullOrEmpty(AccountManager.IsBind(aPlatform)))
    {
      return;
    }
    bindFBBtn.isEnabled = false;
    bindTwitterBtn.isEnabled = false;
    bindGoogleBtn.isEnabled = false;

    string uid = string.Empty;
    if (aPlatform == 2)
    {
      if(FB.IsLoggedIn)
      {
        uid = FB.UserId + "@"+AccountManager.THIRD_PART_ADD_STRS[aPlatform];
      }
      else
      {
        FaBook book = FaBook.GetInstance();
        book.login((string aName)=>{
          ToReleaseBinding(2);
        },OnThirdPartyLoginFailed);
        return;
      }
    }
    else if(aPlatform == 3)
    {
      return;
    }
    else if(aPlatform == 1)
    {
      if(GooglePlay.IsLoggedIn())
      {
        uid = GooglePlay.GetGoogleid() + "@"+AccountManager.THIRD_PART_ADD_STRS[aPlatform];
      }
      else
      {
        GooglePlay.login((string aName)=>{
        ToReleaseBinding(1);
        },OnThirdPartyLoginFailed);
        return;
      }
    }
    else 
    {
      //GameCenter
      RefreshBindInfo();
      return;
    }

    // Registered for one response; both release handlers remove the pair and refresh the buttons.
    AccountManager.OnReleaseSucess += OnReleaseSucceed;
    AccountManager.OnReleaseError += OnReleaseError;

    AccountManager.OnRelease(uid, AccountManager.THIRD_PART_ADD_STRS[aPlatform], aPlatform);
  }

  //释放绑定返回成功
  public void OnReleaseSucceed()
  {
    AccountManager.OnReleaseSucess -= OnReleaseSucceed;
    AccountManager.OnReleaseError -= OnReleaseError;
    RefreshBindInfo();
  }
  
  //释放绑定返回失败
  public void OnReleaseError(int aError)
  {
    AccountManager.OnReleaseSucess -= OnReleaseSucceed;
    AccountManager.OnReleaseError -= OnReleaseError;
    RefreshBindInfo();
    BaseGameEngine.ShowPop(Localization.Get("ERR" + aError) +"\n(code:" + aError +")", 1, Localization.Get("OK"));
  }

  //点击切换账号
  public void OnSwitchAccount()
  {
    // Visitors first get a two-button popup, and only its OK callback goes on; the same guard
    // wraps each switch option below.
    if(AccountManager.IsVisitor())
    {
      BaseGameEngine.ShowPop(Localization.Get("S000028"), 2, Localization.Get("OK"), () => {
        ToSwitchAccount();
      }, Localization.Get("CANCEL"));
    }
    else
    {
      ToSwitchAccount();
    }
  }

  private void ToSwitchAccount()
  {
    // Fades the player view out, then swaps in the switch view and sets its buttons: Twitter stays
    // disabled and the GameCenter button is hidden. The switch view fades in from 0, and its
    // finished callbacks are cleared for the same reuse reason as in OnBackBtn.
    TweenAlpha ta = TweenAlpha.Begin(accountPlayerUI.gameObject, 0.2f, 0f);
    ta.SetOnFinished(()=>{
      NGUITools.SetActive(accountPlayerUI.gameObject, false);
      NGUITools.SetActive(accountSwitchUI.gameObject, true);

      switchFBBtn.isEnabled = true;
      switchTwitterBtn.isEnabled = false;
      switchGoogleBtn.isEnabled = true;
      switchGameCenterBtn.isEnabled = true;
      NGUITools.SetActive(switchGameCenterBtn.gameObject, false);

      TweenAlpha ts = TweenAlpha.Begin(accountSwitchUI.gameObject, 0.2f, 1f);
      ts.value = 0;
      ts.onFinished.Clear();
    });
  }

  //切换账号到Facebook
  public void OnSwitchFacebook()
  {
    if(AccountManager.IsVisitor())
    {
      BaseGameEngine.ShowPop(Localization.Get("S000028"), 2, Localization.Get("OK"), () => {
        SwitchFacebook();
      }, Localization.Get("CANCEL"));
    }
    else
    {
      SwitchFacebook();
    }
  }

  private void SwitchFacebook()
  {
    // All switch buttons stay disabled until OnThirdPartyLoginFailed or OnSwitchReleaseError
    // re-enables them. Any existing login is ended first so a new login is always started.
    switchFBBtn.isEnabled = false;
    switchTwitterBtn.isEnabled = false;
    switchGoogleBtn.isEnabled = false;
    switchGameCenterBtn.isEnabled = false;

    switchThirdPartyType = 2;

    FaBook book = FaBook.GetInstance();
    if (FB.IsLoggedIn)
    {
      book.logout();
    }
    book.login(OnThirdPartyLoginSucc, OnThirdPartyLoginFailed);
  }

  //切换账号到Twitter
  public void OnSwitchTwitter()
  {
    if(AccountManager.IsVisitor())
    {
      BaseGameEngine.ShowPop(Localization.Get("S000028"), 2, Localization.Get("OK"), () => {
        SwitchTwitter();
      }, Localization.Get("CANCEL"));
    }
    else
    {
      SwitchTwitter();
    }
  }

  private void SwitchTwitter()
  {
    switchFBBtn.isEnabled = false;
    switchTwitterBtn.isEnabled = false;
    switchGoogleBtn.isEnabled = false;
    switchGameCenterBtn.isEnabled = false;

    // Records code 3; unlike SwitchFacebook and SwitchGoogle, no login call follows.
    switchThirdPartyType = 3;
  }

  //切换账号到GameCenter
  public void OnSwitchGameCenter()
  {
    if(AccountManager.IsVisitor())
    {
      BaseGameEngine.ShowPop(Localization.Get("S000028"), 2, Localization.Get("OK"), () => {
        SwitchGameCenter();
      }, Localization.Get("CANCEL"));
    }
    else
    {
      SwitchGameCenter();
    }
  }

  private void SwitchGameCenter()
  {
    switchFBBtn.isEnabled = false;
    switchTwitterBtn.isEnabled = false;
    switchGoogleBtn.isEnabled = false;
    switchGameCenterBtn.isEnabled = false;

    // Records code 4; no login call follows.
    switchThirdPartyType = 4;
  }

  //切换账号到GooglePlay
  public void OnSwitchGoogle()
  {
    if(AccountManager.IsVisitor())
    {
      BaseGameEngine.ShowPop(Localization.Get("S000028"), 2, Localization.Get("OK"), () => {
        SwitchGoogle();
      }, Localization.Get("CANCEL"));
    }
    else
    {
      SwitchGoogle();
    }
  }

  private void SwitchGoogle()
  {
    switchFBBtn.isEnabled = false;
    switchTwitterBtn.isEnabled = false;
    switchGoogleBtn.isEnabled = false;
    switchGameCenterBtn.isEnabled = false;

    switchThirdPartyType = 1;

    // As in SwitchFacebook, any current login is ended before a new one is started.
    if (GooglePlay.IsLoggedIn())
    {
      GooglePlay.Logout();
    }
    GooglePlay.login(OnThirdPartyLoginSucc, OnThirdPartyLoginFailed);
  }

  //登录第三方成功
  public void OnThirdPartyLoginSucc(string id)
  {
    //将本地帐号转为临时账号
    switchName = SystemInfo.deviceUniqueIdentifier;
    // The device identifier serves as both name and password.
    switchPassword = switchName;

    BaseGameEngine.ShowPop(Localization.Get("S000023"));
    // Switching runs in three steps. First the device account is released with code 0. Then the
    // third-party uid id@suffix for switchThirdPartyType is bound to those device credentials.
    // Finally the game disconnects and logs in again by device identifier. OnSwitchReleaseSucceed
    // and OnSwitchBindSucceed run the stored steps when AccountManager reports success.
    AccountManager.OnReleaseSucess += OnSwitchReleaseSucceed;
    AccountManager.OnReleaseError += OnSwitchReleaseError;
    AccountManager.OnRelease(switchName, switchPassword, 0);

    // The continuation is stored after the request is sent; OnSwitchReleaseSucceed runs it on
    // success, and OnSwitchReleaseError drops it.
    switchReleaseSucceed = () => {
      //账号绑定
      AccountManager.OnBindSucess += OnSwitchBindSucceed;
      AccountManager.OnBindError += OnSwitchBindError;
      // The argument order differs from ToBinding: the uid and suffix come first, then the device
      // credentials, with code 0.
      AccountManager.OnBind(id +"@"+AccountManager.THIRD_PART_ADD_STRS[switchThirdPartyType], AccountManager.THIRD_PART_ADD_STRS[switchThirdPartyType], switchName, switchPassword, 0);

      switchBindSucceed = () => {
        //断开登录
        BaseGameEngine.GetController().Disconnect();
        // Clearing the release step keeps a later release success from running this chain again.
        switchReleaseSucceed = null;
      
        //下次使用新账号登录
        switchName = SystemInfo.deviceUniqueIdentifier;

        // The new login uses the device identifier as its name.
        AccountManager.ImeiLogin(switchName, true);
      };
    };
  }

  //登录第三方失败
  public void OnThirdPartyLoginFailed()
  {
    // Restores the switch buttons to the pattern ToSwitchAccount sets, refreshes the bind buttons
    // and shows the failure popup; this serves both the bind and the switch flows.
    switchFBBtn.isEnabled = true;
    switchTwitterBtn.isEnabled = false;
    switchGoogleBtn.isEnabled = true;
    switchGameCenterBtn.isEnabled = true;

    RefreshBindInfo();
    BaseGameEngine.ShowPop(Localization.Get("S000034"), 1, Localization.Get("OK"));
  }

  #region 
  //自动生成新的临时账号
  public void OnSwitchNew()
  {
    if(AccountManager.IsVisitor())
    {
      BaseGameEngine.ShowPop(Localization.Get("S000028"), 2, Localization.Get("OK"), () => {
        SwitchNew();
      }, Localization.Get("CANCEL"));
    }
    else
    {
      SwitchNew();
    }
  }

  private void SwitchNew()
  {
    // Releases the device account; on success it sets the platform code to 0, disconnects and
    // registers a new account by device identifier. The loading screen is turned on here and
    // turned off by OnSwitchReleaseError.
    switchName = SystemInfo.deviceUniqueIdentifier;
    switchPassword = switchName;

    BaseGameEngine.ShowPop(Localization.Get("S000023"));
    AccountManager.OnReleaseSucess += OnSwitchReleaseSucceed;
    AccountManager.OnReleaseError += OnSwitchReleaseError;
    AccountManager.OnRelease(switchName, switchPassword, 0);

    switchReleaseSucceed = () => {
      switchThirdPartyType = 0;
      BaseGameEngine.GetController().Disconnect();
      switchReleaseSucceed = null;
      AccountManager.FastRegist(switchName, switchThirdPartyType, true);
    };

    BaseGameEngine.GetController().OnLoadingUIActive(true);
  }

  public void OnSwitchReleaseSucceed()
  {
    // The events are removed before the stored step runs, so each response reaches this handler
    // only once.
    AccountManager.OnReleaseSucess -= OnSwitchReleaseSucceed;
    AccountManager.OnReleaseError -= OnSwitchReleaseError;
    if(switchReleaseSucceed != null)
    {
      switchReleaseSucceed();
    }
  }
  
  public void OnSwitchReleaseError(int state)
  {
    AccountManager.OnReleaseSucess -= OnSwitchReleaseSucceed;
    AccountManager.OnReleaseError -= OnSwitchReleaseError;
    // Dropping the stored step, hiding the loading screen and re-enabling the switch buttons lets
    // the user choose again; the popup uses the same error format as OnReleaseError.
    switchReleaseSucceed = null;
    BaseGameEngine.GetController().OnLoadingUIActive(false);
    switchFBBtn.isEnabled = true;
    switchTwitterBtn.isEnabled = false;
    switchGoogleBtn.isEnabled = true;
    switchGameCenterBtn.isEnabled = true;
    BaseGameEngine.ShowPop(Localization.Get("ERR" + state) +"\n(code:" + state +")", 1, Localization.Get("OK"));
  }

  public void OnSwitchBindSucceed()
  {
    AccountManager.OnBindSucess -= OnSwitchBindSucceed;
    AccountManager.OnBindError -= OnSwitchBindError;
    // Runs the stored bind step if one was set.
    if(switchBindSucceed != null)
    {
      switchBindSucceed();
    }
  }
  
  public void OnSwitchBindError(int state)
  {
    AccountManager.OnBindSucess -= OnSwitchBindSucceed;
    AccountManager.OnBindError -= OnSwitchBindError;

    // A failed bind after the device account was released goes through LoginError, the same path a
    // login error takes.
    LoginError();
  }
  #endregion

  public void OnRegistSuccess()
  {
  }

  public void OnRegistError(int state)
  {
  }

  public void OnLoginSuccess()
  {
  }

  public void OnLoginError(int state)
  {
    // Only the login error event has an effect; the other three registration and login handlers
    // are empty.
    LoginError();
  }

  //登录完成处理
  void LoginOvered()
  {
  }

  //登录错误处理
  void LoginError()
  {
    //回登录页
    BaseGameEngine.GetController().Reset();
  }

  public void OnTglSound()
  {
    // Toggles map to 1 for on and 0 for off before reaching MusicController, while vibration
    // passes the bool directly.
    MusicController.SetSound(tglSound.value == false ? 0 : 1);
  }

  public void OnTglMusic()
  {
    MusicController.SetMusic(tglMusic.value == false ? 0 : 1);
  }

  public void OnTglVibration()
  {
    MusicController.SetVibration(tglVibration.value);
  }

  public void OnTglCOrder()
  {
    // The preference is written only when the value changed, keeping MatchUIMain.iIsCardOrder and
    // the stored COrder in step; SetUI reads both back when the settings panel opens.
    int v = tglCardOrder.value == false ? 0 : 1;
    if(v != MatchUIMain.iIsCardOrder)
    {
      MatchUIMain.iIsCardOrder = v;
      PlayerPrefs.SetInt("COrder", MatchUIMain.iIsCardOrder);
    }
  }
  
  public void OnTglAttraction()
  {
  }

}
