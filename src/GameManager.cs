/*
 * Keeps one persistent manager across scenes that tracks scores, match counts and skin unlocks,
 * storing them in PlayerPrefs. A match runs StartNewMatch, then optionally ContinueMatch, then
 * EndCurrentMatch. EndCurrentMatch folds the current score into best and total, rechecks which
 * player and carpet skins the scores unlock, and saves. Each step also notifies the GameEvents
 * helper and fires a matching Action. The same object gates the roulette by match count and a
 * six-hour cooldown, schedules Android local notifications, and posts sound engine events.
 */
using UnityEngine;
using System;
using System.Collections;

// Game Manager
// - Holds values and information about current game status
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake. Any later copy destroys itself in Awake.
	/// </summary>
	public static GameManager Instance;
	public PlayerSkinElement[] PlayerSkinArray;
	public CarpetSkinElement[] CarpetSkinArray;
	public GameObject DestroyEnemyAfterDie;

	// Continue
	public bool continueCurrentMatch;
	/// <summary>
	/// Static, so it outlives scene loads. Counts StartNewMatch calls since launch, or since the
	/// reset after a long pause.
	/// </summary>
	private static int countMatchForSession = 0;

	// Scores
	private int bestScore = 0;
	private int currentScore = 0;
	private int totalScore = 0;

	// Skin
	public int currentPlayerSkin;
	private int currentCarpetSkin;

	// GameCenter
	public GameCenter gameCenter = null;
	public GameEvents events = null;
	public GameAds ads = null;

	// Boss fight
	public bool godMode;

	// Game Ads
	public float gameTimeForAds = 0;
	/// <summary>
	/// Written on pause and read on resume to measure how long the app was away.
	/// </summary>
	private DateTime lastPause;

	/// <summary>
	/// Each handler starts as an empty delegate, so Invoke needs no null check.
	/// </summary>
	public Action matchStarted = delegate {};
	public Action matchContinued = delegate {};
	public Action matchEnd = delegate {};

	/// <summary>
	/// Cooldown in hours between roulette spins, used by isRouletteSpinAvailable.
	/// </summary>
	int spin_hours = 6;

	public GameManager GetInstance ()
	{
		return Instance;
	}

	/// <summary>
	/// A second manager destroys its own GameObject, so only the first one, kept by
	/// DontDestroyOnLoad, survives and runs Init.
	/// </summary>
	void Awake ()
	{
		if (Instance != null) {
			Destroy (gameObject);
		} else {
			Instance = this;
			DontDestroyOnLoad (gameObject);
			Init ();
		}
	}

	/// <summary>
	/// Helpers are built first. GameEvents takes the game center, and the skin updates below call
	/// events, so this order must hold.
	/// </summary>
	private void Init() {
		gameCenter = new GameCenter (this);
		events = new GameEvents (gameCenter, this);
		ads = new GameAds (this);

		// Missing keys read as 0, so a first run starts with zero scores and skin index 0 for both
		// arrays.
		bestScore = PlayerPrefs.GetInt ("highscore");
		totalScore = PlayerPrefs.GetInt ("totalscore");

		currentPlayerSkin = PlayerPrefs.GetInt ("playerskin");
		currentCarpetSkin = PlayerPrefs.GetInt ("carpetskin");

		// On first run every skin and carpet past index 0 is locked before the unlock check below
		// re-unlocks whatever the saved scores already earn.
		if ( !PlayerPrefs.HasKey("skin_setup_done") || PlayerPrefs.GetInt ("skin_setup_done") < 1 )
		{
			ResetSkinArray ();
			PlayerPrefs.SetInt ("skin_setup_done", 1);
		}
		UpdatePlayerSkinArray ();
		UpdateCarpetSkinArray ();

		gameObject.AddComponent<AkBank> ().bankName = "MCHE";

		gameCenter.Autentication ();

		ads.InitAds ();
	}

	void Update() {
		// Accumulates scaled frame time since startup. Nothing in this file resets it.
		gameTimeForAds += Time.deltaTime;
	}

	void OnApplicationQuit()
	{
		// Reports the session's match count only when at least one match was played, then flushes
		// PlayerPrefs to disk.
		if (GetCurrentMatchCountInThisSession() > 0) {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Gameplay:matchForSession", GetCurrentMatchCountInThisSession ());
		}

		PlayerPrefs.Save ();
	}

	void OnApplicationPause ( bool pauseStatus ) {
		// On pause, a higher running score is kept as best before saving, so a killed app loses
		// nothing. On resume after more than 10 minutes away, the session count is reported and
		// restarted. Example: away 12 minutes with 3 matches sends 3, then the count becomes 0.
		if ( pauseStatus ) {
			lastPause = DateTime.Now;
			
			// Update best score if current is greater
			if ( currentScore > bestScore )
				UpdateBestScore( currentScore );
			
			PlayerPrefs.Save ();
		} else {
			if ( DateTime.Now.Subtract( lastPause ).TotalMinutes > 10 ) {
				if ( GetCurrentMatchCountInThisSession() > 0 ) {
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Gameplay:matchForSession", GetCurrentMatchCountInThisSession());
					countMatchForSession = 0;
				}
			}
		}
	}

	public void StartNewMatch() {
		// Counted first, so the check below sees 1 on the session's first match. That match posts
		// StartGame with a music-sync cue that drives FlashSync; later matches post Restart.
		countMatchForSession++;

		if ( GetCurrentMatchCountInThisSession() == 1 ) {
			AkSoundEngine.PostEvent ("StartGame", GameObject.Find("MainMusic"), (uint)AkCallbackType.AK_MusicSyncUserCue, new AkCallbackManager.EventCallback(FlashSync), this);
		} else {
			AkSoundEngine.PostEvent ("Restart", GameObject.Find("MainMusic"));
		}

		currentScore = 0;
		// True from a match start until its first continue, so the flag allows one continue per
		// match.
		continueCurrentMatch = true;

		events.StartNewMatch();
		
		matchStarted.Invoke();
	}

	public void ContinueMatch() {
		AkSoundEngine.PostEvent ("Continue", GameObject.Find("MainMusic"));
		continueCurrentMatch = false;
		events.ContinueMatch ();

		matchContinued.Invoke();
	}

	public void EndCurrentMatch() {
		// Best score is updated before the total and the skin checks, so both unlock thresholds
		// see the new values.
		Instantiate (DestroyEnemyAfterDie, Vector3.zero, Quaternion.identity);

		if ( currentScore > bestScore ) {
			UpdateBestScore(currentScore);
		}
		UpdateTotalScore (currentScore);
		UpdatePlayerSkinArray ();
		UpdateCarpetSkinArray ();

		PlayerPrefs.Save ();

		events.EndCurrentMatch ();

		matchEnd.Invoke();

		// Comeback reminders start only once the best score is above 20.
		if (bestScore > 20)
			ScheduleComeBackNotification();
	}

	public static int GetCurrentMatchCountInThisSession() {
		return countMatchForSession;
	}

	public int GetCurrentScore() {
		return currentScore;
	}

	public int GetLastScore() {
		return currentScore;
	}

	public int GetBestScore() {
		return bestScore;
	}

	public int GetTotalScore() {
		return totalScore;
	}

	/// <summary>
	/// Adds 1 by default. The score is saved only through the best and total updates at match end
	/// or pause.
	/// </summary>
	public void ScoreNewPoint( int point = 1 ) {
		currentScore += point;
	}

	public int GetGameRun () {
		// Every 5 consecutive boss fights raises the run by one: 0 gives 1, 4 gives 1, 5 gives 2,
		// 12 gives 3.
		int boss_fight_done = PlayerPrefs.GetInt ("consecutive_boss_fight");
		if ( boss_fight_done == 0 )
			return 1;
		return ( boss_fight_done / 5 ) + 1;
	}

	// Update total score
	public void UpdateTotalScoreFromGC (int score, DateTime date)	{
		// A larger game center total replaces the local one, is saved with the given timestamp,
		// and triggers the skin recheck. Otherwise the local total is pushed back to the game
		// center and nothing else changes.
		if (score > totalScore) {
			totalScore = score;
		} else {
			gameCenter.reportTotalScore (totalScore);
			return;
		}

		PlayerPrefs.SetInt ("totalscore", totalScore);
		PlayerPrefs.SetString ("totalscore timestamp", date.ToString ());

		UpdatePlayerSkinArray ();
		UpdateCarpetSkinArray ();
		CharacterManager man = FindObjectOfType<CharacterManager> ();
		if ( man != null ) {
			man.UpdateSkinEvent();
		}
	}

	private void UpdateTotalScore (int score)
	{
		// Adds a finished match's score to the running total; for example, a total of 120 and a
		// match of 15 gives 135. The result is reported, saved with the current time, and any
		// CharacterManager in the scene is asked to refresh its skins.
		totalScore += score;
		gameCenter.reportTotalScore (totalScore);
		PlayerPrefs.SetInt("totalscore", totalScore);
		PlayerPrefs.SetString ("totalscore timestamp", DateTime.Now.ToString ());
		CharacterManager man = FindObjectOfType<CharacterManager> ();
		if ( man != null ) {
			man.UpdateSkinEvent();
		}
	}

	// Update best score from server if server have bigger value
	public void UpdateBestScoreFromGC (int score, DateTime date)	{
		// Same rule as the total: a larger server value wins and is saved; otherwise the local
		// best is reported.
		if (score > bestScore) {
			bestScore = score;
		} else {
			gameCenter.reportBestScore (bestScore);
			return;
		}
		PlayerPrefs.SetInt("highscore", bestScore);
		PlayerPrefs.SetString ("highscore timestamp", date.ToString ());

		UpdatePlayerSkinArray ();
		UpdateCarpetSkinArray ();
		CharacterManager man = FindObjectOfType<CharacterManager> ();
		if ( man != null ) {
			man.UpdateSkinEvent();
		}
	}
	
	private void UpdateBestScore ( int score ) {
		// Overwrites unconditionally. Both callers check that the score is higher before calling.
		bestScore = score;
		gameCenter.reportBestScore (bestScore);
		PlayerPrefs.SetInt("highscore", bestScore);
		PlayerPrefs.SetString ("highscore timestamp", DateTime.Now.ToString ());
	}

	#region settings

	public void SetMusicSetting(int enable) {
		PlayerPrefs.SetInt("settings_music", enable);
	}

	public int GetMusicSetting() {
		// Defaults to 1, meaning enabled, when never set.
		return PlayerPrefs.GetInt("settings_music", 1);
	}

	public void SetSFXSetting(int enable) {
		PlayerPrefs.SetInt("settings_sfx", enable);
	}

	public int GetSFXSetting() {
        // Defaults to 1, meaning enabled, when never set.
        return PlayerPrefs.GetInt("settings_sfx", 1);
	}
	#endregion

	private void FlashSync (object in_cookie, AkCallbackType in_type, object in_callbackInfo)
	{
		// Callback for the StartGame user cue. It flashes FlashImage only while an object named
		// Disco(Clone) exists.
		if(GameObject.Find("Disco(Clone)")){
			GameObject.Find ("FlashImage").GetComponent<Animator>().SetTrigger("Flash");
		}
	}

	#region services

	#region tutorials
	public bool TutorialCarpetUpgrade() {
		// True until CarpetUpgradeView stores the key. The stored value itself is never read.
		if ( !PlayerPrefs.HasKey ("tutorial_carpet_upgrade") )
			return true;
		return false;
	}

	public void CarpetUpgradeView() {
		PlayerPrefs.SetInt ("tutorial_carpet_upgrade", 1);
	}

	public bool TutorialSkinUpgrade() {
		// True until SkinUpgradeView stores the key.
		if ( !PlayerPrefs.HasKey ("tutorial_skin_upgrade") )
			return true;
		return false;
	}

	public void SkinUpgradeView() {
		PlayerPrefs.SetInt ("tutorial_skin_upgrade", 1);
	}
	#endregion

	#region extralife
	public int GetExtraLifeCost() {
		return 1;
	}

	public void UsaExtralife () {
		// A missing key counts as 1, so the first use stores 0 (1 minus cost 1).
		int extralife = PlayerPrefs.GetInt("extralife", 1);
		PlayerPrefs.SetInt("extralife", extralife - GetExtraLifeCost() );
	}

	public int GetExtralifeCount () {
		return PlayerPrefs.GetInt("extralife", 1);
	}

	public void GainNewExtralife ( int life = 1 ) {
		// Reports the gain before adding it. With no saved count the base is 1, so gaining 1
		// stores 2.
		events.GainNewExtralife(life);
		int extralife = PlayerPrefs.GetInt("extralife", 1);
		PlayerPrefs.SetInt("extralife", extralife + life );
	}
	#endregion

	#region shop
	public bool isRouletteSpinAvailable() {

		// Active after 4th match
		if ( events.GetTotalMatch() <= 4 ) {
			return false;
		}

		if (!PlayerPrefs.HasKey ("roulette_lastspin")) {
			events.DailyRouletteSpinAvailable();
			return true;
		} else {
			if (DateTime.Parse(PlayerPrefs.GetString ("roulette_lastspin")).AddHours (spin_hours) < DateTime.Now) {
				events.DailyRouletteSpinAvailable();
				return true;
			} else {
				return false;
			}
		}
	}

	public void SpinRoulette () {
		events.RouletteSpin();
		// Stamping the current time starts the six-hour cooldown read by isRouletteSpinAvailable.
		PlayerPrefs.SetString ("roulette_lastspin", DateTime.Now.ToString ());
	}

	public void SpinRouletteNoReward (){
	}

	public void SpinRouletteCompleted () {
		// Replays the StartGame music event with the flash cue, then handles the reminder.
		AkSoundEngine.PostEvent ("StartGame", GameObject.Find("MainMusic"), (uint)AkCallbackType.AK_MusicSyncUserCue, new AkCallbackManager.EventCallback(FlashSync), this);
		AskToScheduleRouletteNotification ();
	}

	public int HowManyRouletteSpinUntilNow () {
		return PlayerPrefs.GetInt ("roulette_spin");
	}
	#endregion

	#region notification
	void AskToScheduleRouletteNotification () {
		// A stored id means a reminder was scheduled before and not declined, so it is simply
		// renewed without asking again.
		if ( PlayerPrefs.HasKey("id_notification_roulette") ) {
			ScheduleRouletteNotification ();
		} else {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Roulette:notification:ask");

		 	// The reminder is scheduled right away, before the player answers; a YES schedules it
		 	// again and replaces it, a NO cancels it.
		 	AndroidDialog d = AndroidDialog.Create("Roulette reminder!", "Hey dude, do you want a reminder for the daily spin?");
			d.OnComplete += OnDialog_AskToScheduleRouletteNotificationANDROID;

			ScheduleRouletteNotification ();
		}
	}

	void OnDialog_AskToScheduleRouletteNotificationIOS (IOSDialogResult result) {
		switch(result) {
		case IOSDialogResult.YES:
			ScheduleRouletteNotification ();
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Roulette:notification:accepted");
			break;

		case IOSDialogResult.NO:
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Roulette:notification:declined");
			break;
		}
	}

	void OnDialog_AskToScheduleRouletteNotificationANDROID (AndroidDialogResult result) {
		// YES schedules again, replacing the pending reminder. NO cancels the pending reminder and
		// deletes its id, so the next completed spin asks again.
		switch(result) {
		case AndroidDialogResult.YES:
			ScheduleRouletteNotification ();
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Roulette:notification:accepted");
			break;

		case AndroidDialogResult.NO:
			SA_Singleton<AndroidNotificationManager>.instance.CancelLocalNotification( PlayerPrefs.GetInt("id_notification_roulette"), true );
			PlayerPrefs.DeleteKey("id_notification_roulette");
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Roulette:notification:declined");
			break;
		}
	}

	void ScheduleRouletteNotification () {
		// 23 h × 3600 = 82800 seconds.
		int timeDelaySeconds = 23*60*60;
		// Cancelling the previous id first leaves only the newest reminder pending. The new id is
		// stored so it can be cancelled later.
		if ( PlayerPrefs.HasKey("id_notification_roulette") ) {
			SA_Singleton<AndroidNotificationManager>.instance.CancelLocalNotification( PlayerPrefs.GetInt("id_notification_roulette"), true );
		}
		int notificationID = SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification ("Get your gift!", "Hey dude, spin the wheel!", timeDelaySeconds);
		PlayerPrefs.SetInt("id_notification_roulette", notificationID);
	}

	private void OnNotificationScheduleResult (ISN_Result result) {
		if(result.IsSucceeded) {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Roulette:notification:activated");
		} else {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Roulette:notification:notActivated");
		}
	}

	void ScheduleComeBackNotification () {
		// Runs only while a roulette reminder id is stored, that is, when the player hasn't
		// declined.
		if ( !PlayerPrefs.HasKey("id_notification_roulette") )
			return;

		// 1. Tra 23 ore
		if ( PlayerPrefs.HasKey("id_notification_comeback_1") ) {
			SA_Singleton<AndroidNotificationManager>.instance.CancelLocalNotification( PlayerPrefs.GetInt("id_notification_comeback_1"), true );
		}
		// 23 h is 82800 s; later entries use 259200 s (3 days), 604800 s (7 days) and 1296000 s
		// (15 days). Each replaces its own earlier one, so every match end pushes all four
		// forward.
		int notify_comeback_1 = SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification ("Hey dude!", "We miss you!", 23*60*60);
		PlayerPrefs.SetInt("id_notification_comeback_1", notify_comeback_1);

		// 2. Tra 3 giorni
		if ( PlayerPrefs.HasKey("id_notification_comeback_3") ) {
			SA_Singleton<AndroidNotificationManager>.instance.CancelLocalNotification( PlayerPrefs.GetInt("id_notification_comeback_3"), true );
		}
		int notify_comeback_3 = SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification ("Hey dude!", "We miss you!", 3*24*60*60);
		PlayerPrefs.SetInt("id_notification_comeback_3", notify_comeback_3);

		// 3. Tra 7 giorni
		if ( PlayerPrefs.HasKey("id_notification_comeback_7") ) {
			SA_Singleton<AndroidNotificationManager>.instance.CancelLocalNotification( PlayerPrefs.GetInt("id_notification_comeback_7"), true );
		}
		int notify_comeback_7 = SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification ("Hey dude!", "We miss you!", 7*24*60*60);
		PlayerPrefs.SetInt("id_notification_comeback_7", notify_comeback_7);

		// 4. Tra 15 giorni
		if ( PlayerPrefs.HasKey("id_notification_comeback_15") ) {
			SA_Singleton<AndroidNotificationManager>.instance.CancelLocalNotification( PlayerPrefs.GetInt("id_notification_comeback_15"), true );
		}
		int notify_comeback_15 = SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification ("Hey dude!", "We miss you!", 15*24*60*60);
		PlayerPrefs.SetInt("id_notification_comeback_15", notify_comeback_15);
	}
		
	#endregion
	#endregion

	#region skin management

	private void ResetSkinArray () {
		// Skin
		int playerSkinLen = PlayerSkinArray.Length;
		// Starts at 1, so the first skin is never locked here. A missing locked key reads 0, which
		// keeps it selectable.
		for ( int m = 1; m < playerSkinLen; m ++ ) {
			PlayerSkinElement s = PlayerSkinArray[m];
			s.locked = true;
			s.justUnlocked = false;
			PlayerPrefs.SetInt("skin_"+s.id+"_locked", 1);
			PlayerPrefs.SetInt("skin_"+s.id+"_justUnlocked", 0);
			
			if ( s.unlockWithVideo ) {
				// Video-unlock skins get a counter of 2. Skins and carpets share the
				// videoToUnlock_ prefix keyed by id.
				PlayerPrefs.SetInt("videoToUnlock_"+s.id, 2);
				s.videoToUnlock = 2;
			}
		}
		
		// Carpet
		int carpetSkinLen = CarpetSkinArray.Length;
		// Same reset for carpets, again leaving index 0 untouched.
		for ( int z = 1; z < carpetSkinLen; z ++ ) {
			CarpetSkinElement s = CarpetSkinArray[z];
			s.locked = true;
			s.justUnlocked = false;
			PlayerPrefs.SetInt("carpet_"+s.id+"_locked", 1);
			PlayerPrefs.SetInt("carpet_"+s.id+"_justUnlocked", 0);
			
			if ( s.unlockWithVideo ) {
				PlayerPrefs.SetInt("videoToUnlock_"+s.id, 2);
				s.videoToUnlock = 2;
			}
		}
		
	}

	// PLAYER SKIN
	// Update unlockable PlayerSkin based on score
	public void UpdatePlayerSkinArray () {
		// A skin counts as unlocked when its total-score or best-score threshold is met, or when
		// it unlocks by video and its counter reached 0. Example: thresholds total 500 and best
		// 40, with player total 300 and best 45, unlocks by best. Newly qualifying skins are
		// unlocked and flagged justUnlocked, none is relocked, and the count goes to events.
		int len = PlayerSkinArray.Length;
		int totalUnlocked = 0;
		for ( int i = 0; i < len; i ++ ) {
			PlayerSkinElement s = PlayerSkinArray[i];

			if ( s.totalScore <= GetTotalScore () || s.bestScore <= GetBestScore () ) {
				totalUnlocked ++;
				if ( PlayerPrefs.GetInt("skin_"+s.id+"_locked") == 1 ) {
					PlayerPrefs.SetInt("skin_"+s.id+"_locked", 0);
					PlayerPrefs.SetInt("skin_"+s.id+"_justUnlocked", 1);
				}

			} else if ( s.unlockWithVideo && PlayerPrefs.GetInt("videoToUnlock_"+s.id) == 0 ) {
				totalUnlocked ++;
				if ( PlayerPrefs.GetInt("skin_"+s.id+"_locked") == 1 ) {
					PlayerPrefs.SetInt("skin_"+s.id+"_locked", 0);
					PlayerPrefs.SetInt("skin_"+s.id+"_justUnlocked", 1);
				}
			}
		}
		events.CheckUnlockedSkin(totalUnlocked);
	}

	public PlayerSkinElement GetCurrentPlayerSkinElement () {
		return PlayerSkinArray[currentPlayerSkin];
	}

	public PlayerSkinElement[] GetPlayerSkinArray () {
		return PlayerSkinArray;
	}

	/// <summary>
	/// Returns the first locked skin in array order that does not unlock by video, or null when
	/// none is left.
	/// </summary>
	public PlayerSkinElement GetNextPlayerSkinToUnlock () {
		int len = PlayerSkinArray.Length;
		for ( int i = 0; i < len; i ++ ) {
			PlayerSkinElement s = PlayerSkinArray[i];
			
			if ( !s.unlockWithVideo && PlayerPrefs.GetInt("skin_"+s.id+"_locked") == 1 ) {
				return s;
			}
		}
		return null;
	}

	/// <summary>
	/// Unlike the getter above, this unlocks the first locked skin of any kind, video ones
	/// included. It does nothing when all are unlocked.
	/// </summary>
	public void UnlockNextPlayerSkinToUnlock () {
		int len = PlayerSkinArray.Length;
		for ( int i = 0; i < len; i ++ ) {
			PlayerSkinElement skin = PlayerSkinArray[i];
			
			// Skin locked
			if ( PlayerPrefs.GetInt("skin_"+skin.id+"_locked") == 1) {
				PlayerPrefs.SetInt("skin_"+skin.id+"_locked", 0);
				PlayerPrefs.SetInt("skin_"+skin.id+"_justUnlocked", 1);
				return;
			}
		}
	}

	/// <summary>
	/// A locked choice is ignored. Selecting clears the justUnlocked flag and saves the index.
	/// </summary>
	public void SelectNewPlayerSkin( int index ) {
		PlayerSkinElement skin = PlayerSkinArray[index];
		if ( PlayerPrefs.GetInt("skin_"+skin.id+"_locked") == 1) {
			// Skin locked
			return;
		}
		if ( PlayerPrefs.GetInt("skin_"+skin.id+"_justUnlocked") == 1) {
			// First time select just unlocked skin
			PlayerPrefs.SetInt("skin_"+skin.id+"_justUnlocked", 0);
		}

		currentPlayerSkin = index;
		PlayerPrefs.SetInt("playerskin", currentPlayerSkin);
	}


	// CARPET SKIN
	public void UpdateCarpetSkinArray () {
		// Carpet version of the skin check, using the carpet_ keys and reporting to
		// CheckUnlockedCarpet.
		int len = CarpetSkinArray.Length;
		int totalUnlocked = 0;
		for ( int i = 0; i < len; i ++ ) {
			CarpetSkinElement s = CarpetSkinArray[i];
			
			if ( s.totalScore <= GetTotalScore () || s.bestScore <= GetBestScore () ) {
				totalUnlocked ++;
				if ( PlayerPrefs.GetInt("carpet_"+s.id+"_locked") == 1 ) {
					PlayerPrefs.SetInt("carpet_"+s.id+"_locked", 0);
					PlayerPrefs.SetInt("carpet_"+s.id+"_justUnlocked", 1);
				}
				
			} else if ( s.unlockWithVideo && PlayerPrefs.GetInt("videoToUnlock_"+s.id) == 0 ) {
				totalUnlocked ++;
				if ( PlayerPrefs.GetInt("carpet_"+s.id+"_locked") == 1 ) {
					PlayerPrefs.SetInt("carpet_"+s.id+"_locked", 0);
					PlayerPrefs.SetInt("carpet_"+s.id+"_justUnlocked", 1);
				}
			}
		}
		events.CheckUnlockedCarpet(totalUnlocked);
	}

	public CarpetSkinElement GetCurrentCarpetSkinElement () {
		return CarpetSkinArray[currentCarpetSkin];
	}

	public CarpetSkinElement[] GetCarpetSkinArray () {
		return CarpetSkinArray;
	}

	/// <summary>
	/// First locked non-video carpet in array order, or null.
	/// </summary>
	public CarpetSkinElement GetNextCarpetSkinToUnlock () {
		int len = CarpetSkinArray.Length;
		for ( int i = 0; i < len; i ++ ) {
			CarpetSkinElement s = CarpetSkinArray[i];
			
			if ( !s.unlockWithVideo && PlayerPrefs.GetInt("carpet_"+s.id+"_locked") == 1 ) {
				return s;
			}
		}
		return null;
	}

	/// <summary>
	/// Unlocks the first locked carpet of any kind.
	/// </summary>
	public void UnlockNextCarpetSkinToUnlock () {
		int len = CarpetSkinArray.Length;
		for ( int i = 0; i < len; i ++ ) {
			CarpetSkinElement skin = CarpetSkinArray[i];
			
			// Skin locked
			if ( PlayerPrefs.GetInt("carpet_"+skin.id+"_locked") == 1) {
				PlayerPrefs.SetInt("carpet_"+skin.id+"_locked", 0);
				PlayerPrefs.SetInt("carpet_"+skin.id+"_justUnlocked", 1);
				return;
			}
		}
	}

	/// <summary>
	/// Ignores locked carpets; otherwise clears justUnlocked and saves the index.
	/// </summary>
	public void SelectNewCarpetSkin( int index ) {
		CarpetSkinElement skin = CarpetSkinArray[index];
		if ( PlayerPrefs.GetInt("carpet_"+skin.id+"_locked") == 1) {
			// Skin locked
			return;
		}
		if ( PlayerPrefs.GetInt("carpet_"+skin.id+"_justUnlocked") == 1) {
			// Prima volta che seleziono questa skin appena sbloccata
			PlayerPrefs.SetInt("carpet_"+skin.id+"_justUnlocked", 0);
		}
		
		currentCarpetSkin = index;
		PlayerPrefs.SetInt("carpetskin", currentCarpetSkin);
	}

	#endregion

	#region gamecenter
	public void showLeaderboard () {
		gameCenter.showLeaderboard ();
	}
	
	public void showAchievements () {
		gameCenter.showAchievements ();
	}
	#endregion

	public void _ShowInterstitial () {
		StartCoroutine( ShowInterstitial_CR() );
	}


	/// <summary>
	/// The delay comes from a saved float; a missing key gives 0, so the ad shows almost at once.
	/// </summary>
	IEnumerator ShowInterstitial_CR() {

		float delay = PlayerPrefs.GetFloat ("rb_interstitialDelay");
		yield return new WaitForSeconds( delay );


		GoogleMobileAd.ShowInterstitialAd();
	}
}
