// Stand-in for the AppsFlyer Unity plugin's static AppsFlyer class, with the members
// StartAppsFlayer calls. Nothing is sent anywhere: each call is written to the log.
// No conversion data exists here, so loadConversionData only notes where it would go.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
	private static string mAppId;

	public static void setAppsFlyerKey(string key)
	{
		Debug.Log("AppsFlyer: dev key set");
	}

	public static void setAppID(string appId)
	{
		mAppId = appId;
		Debug.Log("AppsFlyer: app id " + appId);
	}

	public static void setIsDebug(bool isDebug)
	{
		// Every call is logged anyway.
	}

	public static void loadConversionData(string callbackObject, string callbackMethod)
	{
		Debug.Log("AppsFlyer: conversion data to " + callbackObject + "." + callbackMethod);
	}

	public static void trackAppLaunch()
	{
		Debug.Log("AppsFlyer: app launch (" + mAppId + ")");
	}

	public static void trackEvent(string eventName, string eventValue)
	{
		Debug.Log("AppsFlyer: " + eventName + " " + eventValue);
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		List<string> pairs = new List<string>();
		if (eventValues != null)
		{
			foreach (KeyValuePair<string, string> pair in eventValues)
			{
				pairs.Add(pair.Key + "=" + pair.Value);
			}
		}
		Debug.Log("AppsFlyer: " + eventName + " {" + string.Join(", ", pairs) + "}");
	}
}
