// Stand-in for the Facebook SDK for Unity's static FB class, with IsLoggedIn and UserId (SystemUI,
// FriendUI) and the init, login, logout and app request members FaBook calls. There is no
// Facebook here: the login signs in one local identity whose id is derived from the device id,
// and an app request is only reported (logged and kept in SentRequests).
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class FB
{
	private static bool mInitialized;
	private static bool mLoggedIn;
	private static string mUserId;

	// The app requests made, one "title: message" string each, oldest first.
	public static readonly List<string> SentRequests = new List<string>();

	public static bool IsInitialized
	{
		get { return mInitialized; }
	}

	public static bool IsLoggedIn
	{
		get { return mLoggedIn; }
	}

	// Empty while logged out.
	public static string UserId
	{
		get { return mLoggedIn ? mUserId : string.Empty; }
	}

	public static void Init(System.Action onInitComplete)
	{
		mInitialized = true;
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	// The callback gets true once signed in.
	public static void Login(string scope, System.Action<bool> callback)
	{
		if (mInitialized)
		{
			mUserId = LocalUserId();
			mLoggedIn = true;
		}
		if (callback != null)
		{
			callback(mLoggedIn);
		}
	}

	public static void Logout()
	{
		mLoggedIn = false;
	}

	// The callback gets true when the request was sent.
	public static void AppRequest(string message, string title, System.Action<bool> callback)
	{
		bool sent = mLoggedIn;
		if (sent)
		{
			SentRequests.Add(title + ": " + message);
			Debug.Log("FB: app request from " + mUserId + " \"" + title + ": " + message + "\"");
		}
		if (callback != null)
		{
			callback(sent);
		}
	}

	// A numeric id, the same for the same device id.
	private static string LocalUserId()
	{
		byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier ?? string.Empty));
		ulong n = 0;
		for (int i = 0; i < 8; i++)
		{
			n = (n << 8) | hash[i];
		}
		return (100000000000000UL + n % 900000000000000UL).ToString();
	}
}
