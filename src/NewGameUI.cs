/*
 * Runs the new-game account flow. InitUI reads a state code to choose the first panel, subscribes
 * to AccountManager's login and registration events, and routes button presses and third-party
 * sign-ins into AccountManager.Login or Regist. The fields iUserName, iPassword and
 * iThirdPartyService hold the attempt in progress; the event handlers read them to save the name
 * or to retry as a registration. After a successful login, control passes to the game controller.
 * The nickname/avatar step and the start-or-skip guide popup write the player's profile and step
 * counters.
 */
using System;
using UnityEngine;

public class NewGameUI : BaseContainerUI {

	public const int startGuild = 1;
	public const int showSkipGuild = 0;
	public const int endGuild = 3;

	public delegate void LoginPlatform();

	public GooglePlay google;

	public GameObject loginPanel;
	public GameObject loginBtns;

	public GameObject userSetPanel;

	public GameObject profPanel;
	public GameObject sprPlatform;
	/// <summary>
	/// Invoked by PlatformSwitch; InitUI points it at GoogleLogin.
	/// </summary>
	public LoginPlatform loginPlatform;

	private string iNick;
	private int iHero;
	private int iAvatar;

	private string iUserName;
	private string iPassword;
	/// <summary>
	/// 0 for name/password entry, 1 set by GoogleLogin, 2 by FaceLogin, 4 by GameCenterLogin.
	/// </summary>
	private int iThirdPartyService;

	//---------------------------------------------------------------------------------------
	// Use this for initialization
	public override void InitUI (params System.Object[] attrs) {
		sprPlatform.GetComponent<UISprite> ().spriteName = "googleplus";
		loginPlatform = delegate() {
			GoogleLogin ();
		};
		
		// These static subscriptions are removed in DestroyUI; without that, a destroyed UI would
		// keep receiving account events.
		AccountManager.OnLoginSuccess += OnLoginSuccess;
		AccountManager.OnLoginError += OnLoginError;
		AccountManager.OnRegistSuccess += OnRegistSuccess;
		AccountManager.OnRegistError += OnRegistError;
		iHero = -1;
		MusicController.PlayAudioBg(1);

		NGUITools.SetActive (loginPanel, false);
		NGUITools.SetActive (loginBtns, false);
		NGUITools.SetActive (userSetPanel, false);
		NGUITools.SetActive (profPanel, false);

		// attrs[0] must be a boxed int: 0 shows the login buttons, 1 opens the nickname panel, and
		// 2 opens the login panel prefilled with attrs[1] and attrs[2] as strings. Any other value
		// leaves every panel hidden.
		int state_code = (int)attrs[0];
		if (state_code == 0) {
			ShowLogin();
		} else if (state_code == 1) {
			NGUITools.SetActive(userSetPanel, true);
			userSetPanel.GetComponent<UserSetInfoUI>().Init(this);
		} else if (state_code == 2) {
			OnLogout((String)attrs[1], (String)attrs[2]);
		}
	}
	
	public override void DestroyUI()
	{
		AccountManager.OnLoginSuccess -= OnLoginSuccess;
		AccountManager.OnLoginError -= OnLoginError;
		AccountManager.OnRegistSuccess -= OnRegistSuccess;
		AccountManager.OnRegistError -= OnRegistError;
	}

	/**
	* 设置进度
	*/
	public override void SetLoadState(float load)
	{
		base.SetLoadState(load);
	}
	
	//注册成功
	public void OnRegistSuccess() {
		SaveUserPass ();
		LoginOvered ();
	}
	
	public void OnRegistError(int state) {
		NGUITools.SetActive (loginPanel, true);
		LoginPanelUI script = loginPanel.GetComponent<LoginPanelUI> ();
		script.InitPanelType (1, this, String.Empty, String.Empty);
		// Codes above 5 are shown as error 3 on the registration panel, so 7 displays as 3.
		if (state > 5) {
			state = 3;
		}
		script.ShowError (state);
	}

	public void OnLoginSuccess() {
		SaveUserPass ();
		LoginOvered ();
	}
	
	#region 第三方登录相关
	/**
	* 登录失败
	*/
	public void OnLoginError(int state) {
		// For Google, Facebook or Game Center, error 2078 triggers a registration with the same
		// derived credentials instead of an error panel; that result then arrives through
		// OnRegistSuccess or OnRegistError.
		if (iThirdPartyService == 1 || iThirdPartyService == 2 || iThirdPartyService == 4) 
		{	 	
			if( state == 2078 )
			{
				AccountManager.Regist (iUserName, iPassword, iThirdPartyService);
				return;
			}
		}
		NGUITools.SetActive (loginPanel, true);
		LoginPanelUI script = loginPanel.GetComponent<LoginPanelUI> ();
		script.InitPanelType (0, this, String.Empty, String.Empty);
		// On the login panel, codes above 5 are shown as error 4.
		if (state > 5) {
			state = 4;
		}
		script.ShowError (state);
	}
	#endregion
	
	private void ShowLogin() {
		NGUITools.SetActive (loginBtns, true);
		TweenAlpha ta = loginBtns.GetComponent<TweenAlpha> ();
		ta.ResetToBeginning ();
		ta.PlayForward ();
	}
	
	/// <summary>
	/// Runs only when a user name was recorded. It stores the name and service code and removes any
	/// saved "Password" key.
	/// </summary>
	void SaveUserPass() {
		if (!String.IsNullOrEmpty (iUserName)) {
			PlayerPrefs.SetString ("UserName", iUserName);
			PlayerPrefs.DeleteKey ("Password");
			PlayerPrefs.SetInt ("ThirdPart", iThirdPartyService);
			PlayerPrefs.Save ();
		}
	}
	
	void LoginOvered() {
		BaseGameEngine.GetController().CoverStartContinueMatch();
	}
	
	public void OnLogout(String aDefName, String aDefPW) {
		NGUITools.SetActive (loginPanel, true);

		loginPanel.GetComponent<LoginPanelUI> ().InitPanelType (0, this, aDefName, aDefPW);
	}

	public void OnBtnLogin() {
		NGUITools.SetActive (loginBtns, false);
		NGUITools.SetActive (loginPanel, true);

		loginPanel.GetComponent<LoginPanelUI> ().InitPanelType (0, this, string.Empty, string.Empty);
	}
	
	public void OnBtnRegist() {
		NGUITools.SetActive (loginBtns, false);
		NGUITools.SetActive (loginPanel, true);
		loginPanel.GetComponent<LoginPanelUI> ().InitPanelType (1, this, string.Empty, string.Empty);
	}

	//第三方登录
	public void PlatformSwitch() {
		loginPlatform ();
	}
	
	public void GameCenterLogin()
	{
		NGUITools.SetActive (loginBtns, false);
		iThirdPartyService = 4;
		GameCenterManager.GetInstance().login( null, null );
	}
	
	public void GoogleLogin() {
		NGUITools.SetActive (loginBtns, false);
		iThirdPartyService = 1;
		GooglePlay.login (new GooglePlay.GGLoginSucced (OnGoogleLoginSucc), new GooglePlay.GGLoginFailed (OnGoogleLoginFailed));
		
	}

	public void FaceLogin() {
		NGUITools.SetActive (loginBtns, false);
		iThirdPartyService = 2;
		FaBook fb = FaBook.GetInstance ();
		// Facebook reuses the Google success and failure handlers; iThirdPartyService tells them
		// apart.
		fb.login (new FaBook.FBLoginSucced (OnGoogleLoginSucc), new FaBook.FBLoginFailed (OnGoogleLoginFailed));
	}
	
	public void OnGoogleLoginSucc(String id) {
		// For id "123" and service 1, the user name is "123@" plus THIRD_PART_ADD_STRS[1], and the
		// password is the raw id.
		iUserName = id + "@" + AccountManager.THIRD_PART_ADD_STRS [iThirdPartyService];
		iPassword = id;
		AccountManager.Login (iUserName, iPassword, iThirdPartyService);
	}
	public void OnGoogleLoginFailed() {
		NGUITools.SetActive (loginPanel, true);
		LoginPanelUI script = loginPanel.GetComponent<LoginPanelUI> ();
		script.InitPanelType (0, this, String.Empty, String.Empty);
		script.ShowError (5);
		
	}

	//登陆界面返回选择界面
	public void OnLoginPanelBack() {
		NGUITools.SetActive (loginPanel, false);
		NGUITools.SetActive (loginBtns, true);
	}
	//登录或注册
	public void OnLoginPanelOk(String user, String pass, int type) {
		NGUITools.SetActive (loginPanel, false);
		iUserName = user;
		iPassword = pass;
		// Resetting the service to 0 keeps OnLoginError from auto-registering after a typed login
		// fails.
		iThirdPartyService = 0;
		// Type 0 logs in and type 1 registers; other values only hide the panel and store the
		// credentials.
		if( type == 0)
		{
			AccountManager.Login(user, pass, 0);
		}
		else if( type == 1)
		{
			AccountManager.Regist(user, pass, 0);
		}
	}
	
	#region 头像昵称创建
	public void OnUserInfoOk(string nick, int avat) {
		iNick = nick;
		iAvatar = avat;
		NGUITools.SetActive (userSetPanel, false);
		// The hero is always 1 here, so the profession panel is skipped.
		OnHeroOk (1);
	}
	
	public void OnHeroOk(int hero_id) {
		//不再使用profmap。
		NGUITools.SetActive (profPanel, false);
		iHero = hero_id;
		BaseGameEngine.GetController ().OnNewUser (iNick, iAvatar, hero_id);
	}
	
	public void OnUserOk()
	{
		// OK runs OnStartGuild and Skip runs OnSkipGuild.
		BaseGameEngine.ShowPop(Localization.Get("S000031"), 1, Localization.Get("OK"), OnStartGuild, Localization.Get("Skip"), OnSkipGuild);
		EventTracking.Event (EventTracking.GameEvent.SetPlayerInfo);
	}
	public static void OnStartGuild()
	{
		BaseGameEngine bge = BaseGameEngine.GetController ();
		// Requires playerStep to have at least three entries; it advances entry 2 and saves before
		// starting.
		bge.playerData.playerStep [2] += 1;
		bge.OnSaveStep ();
		bge.CoverStart();
		EventTracking.Event (EventTracking.GameEvent.MatchGuideStart);
	}
	
	public static void OnSkipGuild()
	{
		BaseGameEngine bge = BaseGameEngine.GetController ();
		// Skipping advances entry 0 and zeroes every later entry, so no guide step stays partly
		// done.
		bge.playerData.playerStep [0] += 1;
		for (int i = 1; i < bge.playerData.playerStep.Length; i++) {
			bge.playerData.playerStep[i] = 0;
		}
		bge.SkipGuild ();
		EventTracking.Event (EventTracking.GameEvent.MatchGuideSkip);
	}
	#endregion
	
	public void OnUserError() {
		// Reopens the nickname panel so the user can submit again.
		NGUITools.SetActive (userSetPanel, true);
	}
	
	public void OnLogining() {
		
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
