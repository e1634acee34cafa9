using UnityEngine;

/// <summary>
/// Static account facade between the login screens and the engine. The requests go to the
/// engine's login and lobby sockets; BaseGameEngine reports each result through the _On... raisers,
/// which fire the events the screens subscribe to.
/// </summary>
public static class AccountManager
{
	public delegate void AccountSuccess();

	public delegate void AccountError(int state);

	public class BindInfo
	{
		public int ThirdPartyID;
		public string ThirdPartyName;
	}

	/// <summary>
	/// Indexed by platform code: 0 guest, 1 Google, 2 Facebook, 3 Twitter, 4 GameCenter. A
	/// third-party account is named "id@" plus its entry.
	/// </summary>
	public static string[] THIRD_PART_ADD_STRS = new string[] { "guest", "google", "facebook", "twitter", "gamecenter" };

	// Filled from the guest info of SH_VISITORLOGIN / SH_VISITORREGISTER, then kept up to date by
	// the binds and releases of this session.
	public static BindInfo[] ThirdPartyBindInfo = new BindInfo[0];

	public static event AccountSuccess OnLoginSuccess;
	public static event AccountError OnLoginError;
	public static event AccountSuccess OnRegistSuccess;
	public static event AccountError OnRegistError;
	public static event AccountSuccess OnBindSucess;
	public static event AccountError OnBindError;
	public static event AccountSuccess OnReleaseSucess;
	public static event AccountError OnReleaseError;

	private static bool mIsVisitor = false;
	// What the pending request is: a device-id (guest) login, and whether its success enters the
	// game at once.
	private static bool mVisitorRequest = false;
	private static bool mAutoEnter = false;

	private static int mBindPlatform = 0;
	private static string mBindName;
	private static int mReleasePlatform = 0;

	/// <summary>
	/// Guest login with a device id. With aAutoEnter set (a login again after a disconnect or an
	/// account switch, with no cover to tap) a success loads the account and enters the game.
	/// </summary>
	public static void ImeiLogin(string aImei, bool aAutoEnter)
	{
		mVisitorRequest = true;
		mAutoEnter = aAutoEnter;
		BaseGameEngine.GetController().OnImeiLogin(aImei, 0);
	}

	public static void DefaultImeiLogin(bool aAutoEnter)
	{
		ImeiLogin(SystemInfo.deviceUniqueIdentifier, aAutoEnter);
	}

	/// <summary>
	/// Quick guest sign-up with a device id; the answer comes through the register events.
	/// </summary>
	public static void FastRegist(string aImei, int aThirdParty, bool aAutoEnter)
	{
		mVisitorRequest = true;
		mAutoEnter = aAutoEnter;
		BaseGameEngine.GetController().OnFastRegist(aImei, aThirdParty);
	}

	public static void Login(string aUser, string aPass, int aThirdParty)
	{
		mVisitorRequest = false;
		mAutoEnter = false;
		BaseGameEngine.GetController().OnLogin(aUser, aPass, aThirdParty);
	}

	public static void Regist(string aUser, string aPass, int aThirdParty)
	{
		mVisitorRequest = false;
		mAutoEnter = false;
		BaseGameEngine.GetController().OnRegist(aUser, aPass, aThirdParty);
	}

	/// <summary>
	/// Binds aBindName to the account aName over the lobby socket (CS_ACCOUNTBIND). A platform
	/// above 0 is recorded as bound on success.
	/// </summary>
	public static void OnBind(string aName, string aPassword, string aBindName, string aBindPassword, int aPlatform)
	{
		mBindPlatform = aPlatform;
		mBindName = aBindName;
		BaseGameEngine.GetController().AccountBind(aName, aPassword, aBindName, aBindPassword, aPlatform);
	}

	/// <summary>
	/// Releases a bound account (CS_ACCOUNTRELEASE); platform 0 is the device account itself.
	/// </summary>
	public static void OnRelease(string aName, string aPassword, int aPlatform)
	{
		mReleasePlatform = aPlatform;
		BaseGameEngine.GetController().AccountRelease(aName, aPassword);
	}

	/// <summary>
	/// The account name bound on the platform, or null when none is.
	/// </summary>
	public static string IsBind(int aPlatform)
	{
		if (ThirdPartyBindInfo == null)
		{
			return null;
		}
		for (int i = 0; i < ThirdPartyBindInfo.Length; i++)
		{
			if (ThirdPartyBindInfo[i] != null && ThirdPartyBindInfo[i].ThirdPartyID == aPlatform)
			{
				return ThirdPartyBindInfo[i].ThirdPartyName;
			}
		}
		return null;
	}

	/// <summary>
	/// A guest is logged in with a device id and has no third-party account bound.
	/// </summary>
	public static bool IsVisitor()
	{
		if (!mIsVisitor)
		{
			return false;
		}
		for (int i = 1; i < THIRD_PART_ADD_STRS.Length; i++)
		{
			if (!string.IsNullOrEmpty(IsBind(i)))
			{
				return false;
			}
		}
		return true;
	}

	public static void _OnLoginSuccess()
	{
		OnLogined();
		if (OnLoginSuccess != null)
		{
			OnLoginSuccess();
		}
		EnterGame();
	}

	public static void _OnLoginError(int state)
	{
		if (OnLoginError != null)
		{
			OnLoginError(state);
		}
		EnterFailed();
	}

	public static void _OnRegistSuccess()
	{
		OnLogined();
		if (OnRegistSuccess != null)
		{
			OnRegistSuccess();
		}
		EnterGame();
	}

	public static void _OnRegistError(int state)
	{
		if (OnRegistError != null)
		{
			OnRegistError(state);
		}
		EnterFailed();
	}

	public static void _OnBindSuccess()
	{
		if (mBindPlatform > 0)
		{
			SetBind(mBindPlatform, mBindName);
		}
		if (OnBindSucess != null)
		{
			OnBindSucess();
		}
	}

	public static void _OnBindError(int state)
	{
		if (OnBindError != null)
		{
			OnBindError(state);
		}
	}

	public static void _OnReleaseSuccess()
	{
		if (mReleasePlatform > 0)
		{
			SetBind(mReleasePlatform, null);
		}
		if (OnReleaseSucess != null)
		{
			OnReleaseSucess();
		}
	}

	public static void _OnReleaseError(int state)
	{
		if (OnReleaseError != null)
		{
			OnReleaseError(state);
		}
	}

	private static void OnLogined()
	{
		mIsVisitor = mVisitorRequest;
		// Only the guest answers carry the bind list.
		if (!mVisitorRequest)
		{
			ThirdPartyBindInfo = new BindInfo[0];
		}
	}

	private static void EnterGame()
	{
		if (mAutoEnter)
		{
			mAutoEnter = false;
			// The old account's bars and system menu close, as on a logout, before the new one enters.
			BaseGameEngine.ClosePop();
			BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_INFOBAR, false);
			BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_SYSBAR, false);
			BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_SYSTEM, false);
			BaseGameEngine.GetController().CoverStartContinueMatch();
		}
	}

	private static void EnterFailed()
	{
		// A failed automatic login goes back to the cover, which logs in again, unless a screen's
		// handler has already done so.
		if (mAutoEnter)
		{
			mAutoEnter = false;
			if (BaseGameEngine.GetController().iCurrentUI != BaseGameEngine.UI_SET.UI_COVER)
			{
				BaseGameEngine.GetController().Reset();
			}
		}
	}

	// Replaces, adds or (with a null name) removes the platform's entry.
	private static void SetBind(int aPlatform, string aName)
	{
		System.Collections.Generic.List<BindInfo> binds = new System.Collections.Generic.List<BindInfo>();
		if (ThirdPartyBindInfo != null)
		{
			for (int i = 0; i < ThirdPartyBindInfo.Length; i++)
			{
				if (ThirdPartyBindInfo[i] != null && ThirdPartyBindInfo[i].ThirdPartyID != aPlatform)
				{
					binds.Add(ThirdPartyBindInfo[i]);
				}
			}
		}
		if (aName != null)
		{
			BindInfo info = new BindInfo();
			info.ThirdPartyID = aPlatform;
			info.ThirdPartyName = aName;
			binds.Add(info);
		}
		ThirdPartyBindInfo = binds.ToArray();
	}
}
