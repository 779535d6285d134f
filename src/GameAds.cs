using UnityEngine;
using System;

// Game Ads
// - Banner, game-over interstitial and rewarded videos over the ad network
public class GameAds
{
	/// <summary>
	/// Play time, in seconds, that must pass before the next game-over interstitial.
	/// </summary>
	const float minTimeForInterstitial = 60f;

	GameManager gameManager;

	public GameAds (GameManager gm)
	{
		gameManager = gm;
	}

	public void InitAds () {
		GoogleMobileAd.Init ();
	}

	public void ShowBanner () {
		GoogleMobileAd.ShowBanner ();
	}

	public void ShowInterstitial () {
		if ( gameManager.gameTimeForAds >= minTimeForInterstitial ) {
			gameManager._ShowInterstitial ();
			gameManager.gameTimeForAds = 0;
		}
	}

	public void ShowRewardedVideo (PannelloSaveMeScript panel) {
		GoogleMobileAd.ShowRewardedVideoAd ((string type, int amount) => {
			panel.VideoRestartSuccess ();
		});
	}

	public void ShowRewardedVideoForPlayerSkin (PlayerSkinElement skin, Action<string> callback) {
		GoogleMobileAd.ShowRewardedVideoAd ((string type, int amount) => {
			skin.videoToUnlock = OneVideoLess (skin.id);
			gameManager.UpdatePlayerSkinArray ();
			callback (type);
		});
	}

	public void ShowRewardedVideoForCarpetSkin (CarpetSkinElement skin, Action<string> callback) {
		GoogleMobileAd.ShowRewardedVideoAd ((string type, int amount) => {
			skin.videoToUnlock = OneVideoLess (skin.id);
			gameManager.UpdateCarpetSkinArray ();
			callback (type);
		});
	}

	// Videos still owed for a video skin; the skin arrays unlock it at 0.
	int OneVideoLess (string id) {
		int videoToUnlock = PlayerPrefs.GetInt ("videoToUnlock_" + id) - 1;
		PlayerPrefs.SetInt ("videoToUnlock_" + id, videoToUnlock);
		return videoToUnlock;
	}
}
