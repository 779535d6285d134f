/*
 * Each test installs fresh prefs and games-service files through Play, launches into Splash and
 * checks stored prefs, GameManager scores and the console lines caught in Out. The tests cover the
 * first-launch locks and services, the scene chain by time and tap with one GameManager kept, and
 * how board scores and local scores meet at sign-in.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

public class LaunchTests
{
	[Fact]
	public void FirstLaunchLocksSkinsLoadsTheBankSignsInAndStartsTheAds ()
	{
		Install ();
		Launch ();
		Assert.Equal (1, Pref ("skin_hulk_locked"));
		Assert.Equal (1, Pref ("carpet_flying_locked"));
		Assert.False (PlayerPrefs.HasKey ("skin_defaultplayer_locked"));
		Assert.Equal (2, Pref ("videoToUnlock_clown"));
		Assert.Contains ("Games service: signed in", Out);
		Assert.Contains ("Ads: started", Out);
		Assert.Contains ("Sound: bank MCHE loaded", Out);
	}

	[Fact]
	public void ScenesFollowFromSplashToGameByTimeAndTap ()
	{
		Install ();
		Launch ();
		GameManager first = Manager;
		Do ("wait 4");
		Assert.Equal ("Headphones", Engine.currentScene);
		Assert.Contains ("Sound: Monkeys", Out);
		Assert.Contains ("Audio: SplashMusic plays", Out);
		Do ("wait 3");
		Assert.Equal ("Intro", Engine.currentScene);
		Do ("tap Intro");
		Do ("wait 1");
		Assert.Equal ("Menu", Engine.currentScene);
		Assert.Contains ("Sound: MainMenu", Out);
		Do ("tap Play");
		Do ("wait 1.5");
		Assert.Equal ("Game", Engine.currentScene);
		Assert.Same (first, Manager);
		Assert.Equal (1, Count ("GameManager"));
	}

	[Fact]
	public void IntroMovesOnByItselfAfterFifteenSeconds ()
	{
		Install ();
		Launch ();
		Do ("wait 7.1");
		Assert.Equal ("Intro", Engine.currentScene);
		// Intro is reached at about 7 s (4 + 3), so 21.1 s is 14.1 s of Intro and 23.1 s is 16.1
		// s: the switch is expected between 15 and 17 s.
		Do ("wait 14");
		Assert.Equal ("Intro", Engine.currentScene);
		Do ("wait 2");
		Assert.Equal ("Menu", Engine.currentScene);
	}

	[Fact]
	public void AReinstallRestoresScoresFromTheLeaderboardsAtSignIn ()
	{
		// With no prefs file, the best of 12 and the total of 40 can only come from the two
		// boards, and the best of 12 is expected to unlock the flying carpet.
		Install (null, "score|LEADERBOARD_BEST_ID|12|0\nscore|LEADERBOARD_TOTAL_ID|40|0");
		Launch ();
		Assert.Equal (12, Manager.GetBestScore ());
		Assert.Equal (40, Manager.GetTotalScore ());
		Assert.Equal (12, Pref ("highscore"));
		Assert.Equal (0, Pref ("carpet_flying_locked"));
	}

	[Fact]
	public void HigherLocalScoresAreReportedBackAtSignIn ()
	{
		Install ("highscore|int|30\ntotalscore|int|90", "score|LEADERBOARD_BEST_ID|12|0\nscore|LEADERBOARD_TOTAL_ID|40|0");
		Launch ();
		Assert.Equal (30, Manager.GetBestScore ());
		Assert.Contains ("score 30 reported to LEADERBOARD_BEST_ID", Out);
		Assert.Contains ("score 90 reported to LEADERBOARD_TOTAL_ID", Out);
		// The | to tab swap matches how Install writes the games file.
		Assert.Contains ("LEADERBOARD_BEST_ID|30|".Replace ("|", "\t"), File.ReadAllText (games));
	}
}
