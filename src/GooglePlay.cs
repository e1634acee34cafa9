using UnityEngine;

/// <summary>
/// Google Play Games sign-in, over Unity's Social local user. The login callback gets the player
/// id. Social has no sign-out, so Logout only ends this wrapper's session.
/// </summary>
public class GooglePlay
{
	public delegate void GGLoginSucced(string id);

	public delegate void GGLoginFailed();

	private static bool mLoggedIn = false;

	public static void login(GGLoginSucced succ, GGLoginFailed failed)
	{
		Social.localUser.Authenticate((bool ok) => {
			mLoggedIn = ok && Social.localUser.authenticated;
			if (mLoggedIn)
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

	public static void Logout()
	{
		mLoggedIn = false;
	}

	public static bool IsLoggedIn()
	{
		return mLoggedIn && Social.localUser.authenticated;
	}

	public static string GetGoogleid()
	{
		if (!IsLoggedIn())
		{
			return string.Empty;
		}
		return Social.localUser.id;
	}
}
