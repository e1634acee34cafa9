/// <summary>
/// Facebook sign-in and friend invitations, over the Facebook SDK (FB). One instance is shared
/// through GetInstance; the login callbacks get the Facebook user id.
/// </summary>
public class FaBook
{
	public delegate void FBLoginSucced(string name);

	public delegate void FBLoginFailed();

	public const string LOGIN_SCOPE = "public_profile,user_friends";
	public const string INVITE_TITLE = "Invite friends";
	public const string INVITE_MESSAGE = "Come and play with me!";

	private static FaBook mInstance;

	private FBLoginSucced iSucced;
	private FBLoginFailed iFailed;

	public FaBook()
	{
	}

	public static FaBook GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new FaBook();
		}
		return mInstance;
	}

	public void login(FBLoginSucced succ, FBLoginFailed failed)
	{
		iSucced = succ;
		iFailed = failed;
		if (FB.IsLoggedIn)
		{
			OnLogined(true);
		}
		else if (!FB.IsInitialized)
		{
			FB.Init(DoLogin);
		}
		else
		{
			DoLogin();
		}
	}

	public void logout()
	{
		if (FB.IsLoggedIn)
		{
			FB.Logout();
		}
	}

	/// <summary>
	/// Sends the game's invitation to the friends the player picks.
	/// </summary>
	public void CallAppRequestAsFriendSelector()
	{
		FB.AppRequest(INVITE_MESSAGE, INVITE_TITLE, null);
	}

	private void DoLogin()
	{
		FB.Login(LOGIN_SCOPE, OnLogined);
	}

	private void OnLogined(bool succ)
	{
		FBLoginSucced tSucced = iSucced;
		FBLoginFailed tFailed = iFailed;
		iSucced = null;
		iFailed = null;
		if (succ && FB.IsLoggedIn)
		{
			if (tSucced != null)
			{
				tSucced(FB.UserId);
			}
		}
		else if (tFailed != null)
		{
			tFailed();
		}
	}
}
