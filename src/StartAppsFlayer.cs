/*
 * Wraps AppsFlyer analytics calls behind a lazily created singleton. StartAF configures the SDK,
 * asks for conversion data and reports the app launch. Every other method sends one named in-app
 * event. Some send a plain event with a fixed value string; others send a rich event whose values
 * are all strings in a dictionary. No state is kept beyond the instance itself.
 */
using System.Collections.Generic;
public class StartAppsFlayer{
	private static StartAppsFlayer mInstance;
	/// <summary>
	/// Creates the instance on the first call; later calls return the same one.
	/// </summary>
	public static StartAppsFlayer GetInstance(){
		if(mInstance==null){
			mInstance=new StartAppsFlayer();
		}
		return mInstance;
	}
	/// <summary>
	/// 初始化AFServer
	/// </summary>
	public void StartAF(){
		AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");

		AppsFlyer.setIsDebug(true);
		// Passes the names of a callback object and its method, through which conversion data is
		// delivered.
		AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks","didReceiveConversionData");
		AppsFlyer.trackAppLaunch();
	}
	/// <summary>
	/// add to AF server lab
	/// </summary>
	/// <param name="id">iap id</param>
	/// <param name="price">iap price</param>
	public void buy(int id,float price){
		Dictionary<string, string> eventValue = new Dictionary<string, string>();
		eventValue.Add("af_id", id.ToString());
		// The invariant culture always gives a dot decimal separator whatever the device locale,
		// so 4.99 is sent as "4.99" and not "4,99".
		eventValue.Add("af_price", price.ToString(System.Globalization.CultureInfo.InvariantCulture));
		AppsFlyer.trackRichEvent("af_buy", eventValue);
	}
    
	/// <summary>
	/// add to AF server lab
	/// </summary>
	/// <param name="price">iap price</param>
	public void Recharge(string id ,string price)
	{
		Dictionary<string, string> eventValue = new Dictionary<string, string>();
		// Revenue is sent in USD exactly as the caller's string, so the caller decides its format.
		eventValue.Add("af_currency", "USD");
		eventValue.Add("af_content_id", id);
		eventValue.Add("af_revenue", price);
		AppsFlyer.trackRichEvent("af_Recharge", eventValue);
	}
	/// <summary>
	/// add to AF server lab
	/// </summary>
	public void TrackLogin()
	{
		string eventValue = "login: +1";
		// A plain event carries one string value instead of a dictionary.
		AppsFlyer.trackEvent("af_login",eventValue);
	}
    
	/// <param name="viplevel">viplevel.</param>
	public void TrackVipLevel(string viplevel)
	{
		Dictionary<string, string> eventValue = new Dictionary<string, string>();
		eventValue.Add("af_viplevel", viplevel);
		AppsFlyer.trackRichEvent("af_viplevel_achieved", eventValue);
	}
    
	/// <summary>
	/// add to AF server lab
	/// </summary>
	/// <param name="id">card id</param>
	/// <param name="level">card level/star</param>
	public void TrackLevel(int id, string level)
	{
		Dictionary<string, string> eventValue = new Dictionary<string, string>();
		eventValue.Add("af_headId", id.ToString());
		// The card id goes under af_headId and the level or star string under af_heroLevel.
		eventValue.Add("af_heroLevel", level);
		AppsFlyer.trackRichEvent("af_level_achieved", eventValue);
	}
    
	/// <summary>
	/// add to AF server lab
	/// </summary>
	public void TrackDownload()
	{
		AppsFlyer.trackEvent("af_Download", "Download");
	}
    
    
	/// <summary>
	/// The download, player-info and guide start and skip events differ only in name, and each
	/// sends its own name as its value.
	/// </summary>
	public void TrackDownloadStart()
	{
		AppsFlyer.trackEvent("af_DownloadStart", "DownloadStart");
	}
	public void TrackDownloadFinished()
	{
		AppsFlyer.trackEvent("af_DownloadFinished", "DownloadFinished");
	}
	public void TrackSetPlayerInfo()
	{
		AppsFlyer.trackEvent("af_SetPlayerInfo", "SetPlayerInfo");
	}
	public void TrackMatchGuideStart()
	{
		AppsFlyer.trackEvent("af_MatchGuideStart", "MatchGuideStart");
	}
	public void TrackMatchGuideSkip()
	{
		AppsFlyer.trackEvent("af_MatchGuideSkip", "MatchGuideSkip");
	}
	public void TrackMatchGuide(string Step)
	{
		Dictionary<string, string> eventValue = new Dictionary<string, string>();
		eventValue.Add("af_Step", Step);
		AppsFlyer.trackRichEvent("af_MatchGuide", eventValue);
	}
    
	/// <summary>
	/// Shares the af_Step key with TrackMatchGuide, and adds the outcome under af_WinState.
	/// </summary>
	public void TrackMatchGuideFinished(string Step, string WinState)
	{
		Dictionary<string, string> eventValue = new Dictionary<string, string>();
		eventValue.Add("af_Step", Step);
		eventValue.Add("af_WinState", WinState);
		AppsFlyer.trackRichEvent("af_MatchGuideFinished", eventValue);
	}
}
