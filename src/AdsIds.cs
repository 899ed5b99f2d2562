/*
 * Holds ad and analytics identifiers as static members that other code reads by class name.
 */
using UnityEngine;

public class AdsIds
{
    public const string developer = "EXAMPLE+STUDIO";
	/// <summary>
	/// Unlike the const above, these static fields can be reassigned at runtime.
	/// </summary>
	public static string admobBannerId = "YOUR_ADMOB_BANNER_ID";
    public static string admobFullId = "YOUR_ADMOB_INTERSTITIAL_ID";
    public static string admobRewardId = "YOUR_ADMOB_REWARDED_ID";
    public static string unityId = "YOUR_UNITY_ADS_GAME_ID";

    public static string googleAnalysisId = "YOUR_GOOGLE_ANALYTICS_ID";
    public static string chartboostAppId = "YOUR_CHARTBOOST_APP_ID";
    public static string chartboostAppSign = "YOUR_CHARTBOOST_APP_SIGNATURE";
}
