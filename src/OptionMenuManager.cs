/*
 * Drives the options and pause overlay. Start reads the stored music and SFX settings from the
 * GameManager, shows the matching icons and posts the matching AkSoundEngine events. Each toggle
 * flips its setting, stores it through GameManager and posts the sound event again. PauseGame is
 * the one switch for time scale, the pause icon and touch rotation, and both the pause button and
 * app suspension reach it. Each share button builds a score message and starts a coroutine that
 * captures the screen at the end of the frame for the share helper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class OptionMenuManager : MonoBehaviour {
	/// <summary>
	/// Store links used only as the trailing link in the share messages.
	/// </summary>
	public string urlPlayStore = "http://play.google.com/store/apps/details?id=it.norbero.magiccarpet";
	public string urlAppStore = "https://itunes.apple.com/app/id1004589156";
    public Image musicImage;
	public Image sfxImage;
	public Image pauseImage;

    public GameObject credits;
    public GameObject stats;
    public Text statsText;

    /// <summary>
    /// Each icon array is indexed by its setting, so it needs entries at 0 and 1; pauseIcons[0]
    /// shows while running and pauseIcons[1] while paused.
    /// </summary>
    public Sprite[] musicIcons;
	public Sprite[] sfxIcons;
	public Sprite[] pauseIcons;

	private Animator panelAnim;
	private GameManager gameManager;

	/// <summary>
	/// inPausa records whether PauseGame last stopped time; music and sfx cache the 0 or 1
	/// settings.
	/// </summary>
	bool inPausa;
	int music;
	int sfx;

	// Use this for initialization
	void Start () {
		gameManager=FindObjectOfType<GameManager>().GetInstance();

        credits.SetActive(false);
        stats.SetActive(false);

		panelAnim = gameObject.GetComponent<Animator> ();

		music = gameManager.GetMusicSetting ();
		sfx = gameManager.GetSFXSetting ();

		// GetMusicSetting and GetSFXSetting must return 0 or 1 here because they index the icon
		// arrays; the toggles below only ever store those two values.
		musicImage.sprite = musicIcons [music];
		sfxImage.sprite = sfxIcons [sfx];
		pauseImage.sprite = pauseIcons [0];

		// Posting the On or Off event at startup brings the sound engine in line with the stored
		// setting before any toggle is pressed.
		if (music == 1)
			AkSoundEngine.PostEvent ("MusicOn", gameObject);
		else
			AkSoundEngine.PostEvent ("MusicOff", gameObject);

		if (sfx == 1)
			AkSoundEngine.PostEvent ("SFXOn", gameObject);
		else
			AkSoundEngine.PostEvent ("SFXOff", gameObject);
	}

    /// <summary>
    /// Pauses on app suspend only when a SpawnManager exists and is not paused, and the game is not
    /// already paused by the player; resuming the app never unpauses, so the player must tap resume.
    /// </summary>
    void OnApplicationPause (bool paused) {
		if (paused) {
			SpawnManager spawner=GameObject.FindObjectOfType<SpawnManager> ();
			if (spawner != null) {
				if (!spawner.paused && !inPausa) {
					PauseGame ();
				}
			}
		}
	}
    /// <summary>
    /// Only a pause is logged, not a resume: inPausa is still false when this tap is about to
    /// pause.
    /// </summary>
    public void Pausa() {
		if (!inPausa)
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("UI:pause:tap");
		PauseGame();
	}

    void PauseGame() {
		
		// A timeScale of 0 freezes scaled time, and with it any WaitForSeconds coroutines, until
		// the resume branch sets it back to 1.
		if (!inPausa) {
			Time.timeScale = 0;
			pauseImage.sprite = pauseIcons [1];
			AkSoundEngine.PostEvent ("pause", gameObject);
		} else {
			Time.timeScale = 1;
			pauseImage.sprite = pauseIcons [0];
			AkSoundEngine.PostEvent ("resume", gameObject);
		}

		// shouldRotate is flipped rather than set, so it stays in step with inPausa only if it was
		// true when the pause began.
		RotateWithTouch.shouldRotate = !RotateWithTouch.shouldRotate;
		inPausa = !inPausa;
    }

    public void Leaderboards() {
        gameManager.showLeaderboard();
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("UI:leaderboards:show");
    }

    public void Achievements() {
        gameManager.showAchievements();
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("UI:achievements:show");
    }


    public void FacebookShare() {
		// The same score goes into the analytics event, the share record and the message text.
		int score= gameManager.GetLastScore();
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Social:facebook:shareScore",score);
		gameManager.events.ShareScore ("facebook", score);
        
		string shareText = "DUDE! I got " + score + " in #MagicCarpetExperience "+urlAppStore+" #gamedev";
		shareText = "DUDE! I got " + score + " in #MagicCarpetExperience "+urlPlayStore+" #gamedev";
		// The capture runs as a coroutine so it can wait for the end of the frame before reading
		// pixels.
		StartCoroutine(PostFBScreenshot(shareText));
    }

	IEnumerator PostFBScreenshot(string str){

		//wait until the end of the frame to take the screenshot
		yield return new WaitForEndOfFrame();

		//Create the Texture2D with the size of the screen and no mipmaps
		int width=Screen.width;
		int height=Screen.height;
		Texture2D tex=new Texture2D(width,height,TextureFormat.RGB24,false);
		//read screen contents into the texture
		tex.ReadPixels(new Rect(0,0,width,height),0,0);
		//apply
		tex.Apply();

		// The texture is destroyed right after the share call returns, so each share allocates and
		// frees one screen-sized texture.
		SPShareUtility.FacebookShare(str,tex);
		
		Object.Destroy(tex);	
	}


	public void TwitterShare() {
		int score= gameManager.GetLastScore();

		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Social:twitter:shareScore",score);
		gameManager.events.ShareScore ("twitter", score);

		string shareText = "DUDE! I got "+score+" in #MagicCarpetExperience "+urlAppStore+" @zensanix @miteNor #gamedev";
		shareText = "DUDE! I got "+score+" in #MagicCarpetExperience "+urlPlayStore+" @zensanix @miteNor #gamedev";
		StartCoroutine(PostTwitterScreenshot(shareText));
	}


	IEnumerator PostTwitterScreenshot(string str)
	{

		//wait until the end of the frame to take the screenshot
		yield return new WaitForEndOfFrame();

		//Create the Texture2D with the size of the screen and no mipmaps
		int width=Screen.width;
		int height=Screen.height;
		Texture2D tex=new Texture2D(width,height,TextureFormat.RGB24,false);
		//read screen contents into the texture
		tex.ReadPixels(new Rect(0,0,width,height),0,0);
		//apply
		tex.Apply();

		SPShareUtility.TwitterShare(str,tex);
		Object.Destroy(tex);
	}



    public void SFX() {
		// Rereads the stored setting instead of trusting the cached field; any value other than 1
		// becomes 1, so 1 becomes 0 and 0 becomes 1.
		sfx = gameManager.GetSFXSetting ();
		if (sfx == 1) {
			sfx = 0;

		} else {
			sfx = 1;

		}

		// The new value is stored first, then the icon, analytics event and sound event all follow
		// from it.
		gameManager.SetSFXSetting (sfx);
		sfxImage.sprite=sfxIcons[sfx];

		if (sfx == 1) {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("UI:sfx:on");
			AkSoundEngine.PostEvent ("SFXOn", gameObject);
		} else {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("UI:sfx:off");
			AkSoundEngine.PostEvent ("SFXOff", gameObject);
		}
    }

    public void Music() {
		// Same flow as SFX: reread, flip, store through SetMusicSetting, then refresh the icon,
		// analytics and sound.
		music = gameManager.GetMusicSetting ();
		if (music == 1) {
			music = 0;

		} else {
			music = 1;

		}

		gameManager.SetMusicSetting (music);
		musicImage.sprite=musicIcons[music];

		if (music == 1) {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("UI:music:on");
			AkSoundEngine.PostEvent ("MusicOn", gameObject);
		} else {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("UI:music:off");
			AkSoundEngine.PostEvent ("MusicOff", gameObject);
		}
    }

    public void Language() {
    }

    public void NoAds() {
    }

    public void Stats() {
        stats.SetActive(true);
        credits.SetActive(false);

		int totaleScoreAllTime=gameManager.GetTotalScore();
		int totaleMatch=gameManager.events.GetTotalMatch ();
		int uccisiBoss=gameManager.events.GetTotalKillBoss ();
		int uccisioneGalline=gameManager.events.GetTotalKillEnemy ("gallina");
		int totaleSpin=gameManager.events.GetTotalCarpetSpin ();

        // Starting from string.Empty makes each + a string concatenation rather than integer
        // addition; totals 120, 4, 1, 30 and 7 give five lines in the order score, matches, boss
        // kills, "gallina" kills and carpet spins.
        statsText.text =string.Empty
			+totaleScoreAllTime+"\n"
			+totaleMatch+"\n"
			+uccisiBoss+"\n"
			+uccisioneGalline+"\n"
			+totaleSpin;

        // "InvisibleOptionMenu" hides the options panel behind stats or credits; TornaAdOpzioni
        // plays "OptionsMenu" to bring it back.
        panelAnim.Play("InvisibleOptionMenu");
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("UI:stats:show");
    }

    public void Credits() {
        credits.SetActive(true);
        stats.SetActive(false);

        panelAnim.Play("InvisibleOptionMenu");
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("UI:credits:show");
    }

    public void TornaAdOpzioni() {
        credits.SetActive(false);
        stats.SetActive(false);
        panelAnim.Play("OptionsMenu");
    }

    /// <summary>
    /// Hides both panels without playing any options animation, unlike TornaAdOpzioni.
    /// </summary>
    public void NascondiStatsECredits() {
        credits.SetActive(false);
        stats.SetActive(false);
    }

    public void RestorePurchases() {
        
    }

    public void OtherGames() {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("UI:otherGames:show");
        Application.OpenURL("http://www.norbero.it/games-3/");
    }

    public void LikeUs() {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("UI:likeUs:show");
        Application.OpenURL("https://www.fb.me/miteNor");
    }

    /// <summary>
    /// None of the action methods here post this click sound, so it has to be called separately.
    /// </summary>
    public void ButtonSound() {
		AkSoundEngine.PostEvent ("Button", gameObject);
    }

    public void EasterEgg() {
		AkSoundEngine.PostEvent ("SitarEasterEgg", gameObject);
		// Records the easter egg through the GameManager's events object after its sound is
		// posted.
		gameManager.events.TheCatIsOnTheTable ();
    }
}
