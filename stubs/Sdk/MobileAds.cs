// Stand-in for the ad network (GoogleMobileAd): prints banners and interstitials; a rewarded video
// plays to its end and reports its reward to its caller.
using System;
using UnityEngine;

public static class GoogleMobileAd
{
	public static void Init () { Debug.Log ("Ads: started"); }
	public static void ShowBanner () { Debug.Log ("Ads: banner shown"); }
	public static void ShowInterstitialAd () { Debug.Log ("Ads: interstitial shown"); }

	public static void ShowRewardedVideoAd (Action<string, int> rewarded)
	{
		Debug.Log ("Ads: rewarded video played");
		rewarded ("reward", 1);
	}
}
