using UnityEngine;

/// <summary>
/// Game Center sign-in, over Unity's Social local user. The login screen passes no callbacks: its
/// Game Center button only sets the platform (4) before calling login, and its Google/Facebook
/// handlers are the ones that name the account after that platform and register it when unknown,
/// so null callbacks hand the answer to the open login screen's handlers.
/// </summary>
public class GameCenterManager
{
	public delegate void GCLoginSucced(string id);

	public delegate void GCLoginFailed();

	private static GameCenterManager mInstance;

	public static GameCenterManager GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new GameCenterManager();
		}
		return mInstance;
	}

	public void login(GCLoginSucced succ, GCLoginFailed failed)
	{
		NewGameUI screen = Object.FindObjectOfType<NewGameUI>();
		if (screen != null)
		{
			if (succ == null)
			{
				succ = screen.OnGoogleLoginSucc;
			}
			if (failed == null)
			{
				failed = screen.OnGoogleLoginFailed;
			}
		}
		Social.localUser.Authenticate((bool ok) => {
			if (ok && Social.localUser.authenticated)
			{
				if (succ != null)
				{
					succ(Social.localUser.id);
				}
			}
			else if (failed != null)
			{
				failed();
			}
		});
	}
}
