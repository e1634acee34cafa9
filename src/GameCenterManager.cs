using UnityEngine;

/// <summary>
/// Game Center sign-in, over Unity's Social local user. The callbacks may be null, as the login
/// screen passes them.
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
