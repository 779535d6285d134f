using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RulesTests
{
	[Fact]
	public void AnAchievementReportsCountOverObjectiveAndUnlocksAtExactlyItsObjective ()
	{
		// Starting one kill short of a 100-kill objective, so the next punch completes it exactly.
		Match ("highscore|int|16\ntotal_kill_enemy_gallina|int|99\nunlocked_achivements|int|2");
		Do ("touch PunchFront enemy");
		Do ("wait 1");
		Assert.Contains ("ENEMY_GALLINA at 100%", Out);
		// Completing the kill achievement adds one unlocked achievement: 2 becomes 3, and 3 is
		// reported as 8.82%, which fits an objective of 34.
		Assert.Equal (3, Pref ("unlocked_achivements"));
		Assert.Contains ("UNLOCKED_ACHIVEMENTS at 8.82%", Out);
		Do ("wait 1");
		Do ("touch PunchFront enemy");
		Do ("wait 1");
		// Progress keeps counting past the objective (101%), but the unlocked count stays at 3, so
		// an achievement unlocks only once.
		Assert.Contains ("ENEMY_GALLINA at 101%", Out);
		Assert.Equal (3, Pref ("unlocked_achivements"));
	}

	[Fact]
	public void ASuperPunchCountsOncePerSkin ()
	{
		Match ("highscore|int|25");
		Get<Player> ("Player").SuperPunch ();
		Do ("wait 1.5");
		Get<Player> ("Player").SuperPunch ();
		// Two super punches with one skin raise the per-skin counter to 2 but the distinct-skin
		// counter only to 1.
		Assert.Equal (2, Pref ("super_punch_with_skin_defaultplayer"));
		Assert.Equal (1, Pref ("super_punch"));
		// Switching skin before the restart makes the next super punch count toward a new skin, so
		// super_punch becomes 2, reported as 16.67%.
		Manager.SelectNewPlayerSkin (1);
		Do ("click GameOverPanel Restart");
		Do ("wait 0.1");
		Get<Player> ("Player").SuperPunch ();
		Assert.Equal (2, Pref ("super_punch"));
		Assert.Contains ("YOUR_ACHIEVEMENT_ID_SUPER_PUNCH at 16.67%", Out);
	}

	[Fact]
	public void TheEasterEggPutsTheCatOnTheTable ()
	{
		Match ();
		Do ("click MenuPanel EasterEgg");
		Assert.Contains ("Sound: SitarEasterEgg", Out);
		Assert.Equal (1, Pref ("cat_on_the_table"));
		Assert.Contains ("YOUR_ACHIEVEMENT_ID_CAT_ON_THE_TABLE at 100%", Out);
	}

	[Fact]
	public void TheDailyStreakCountsDays ()
	{
		// A stamp 30 hours old extends the streak from 3 to 4 (26.67%) and is replaced; a
		// 2-hour-old stamp leaves both unchanged.
		string stamp = DateTime.Now.AddHours (-30).ToString ();
		Match ("consecutive_daily_match|int|3\nlast_consecutive_day|string|" + stamp);
		Assert.Equal (4, Pref ("consecutive_daily_match"));
		Assert.Contains ("CONSECUTIVE_DAILY_MATCH at 26.67%", Out);
		Assert.NotEqual (stamp, PlayerPrefs.GetString ("last_consecutive_day"));

		stamp = DateTime.Now.AddHours (-2).ToString ();
		Match ("consecutive_daily_match|int|3\nlast_consecutive_day|string|" + stamp);
		Assert.Equal (3, Pref ("consecutive_daily_match"));
		Assert.Equal (stamp, PlayerPrefs.GetString ("last_consecutive_day"));

		// A gap of three days resets the streak to 1.
		Match ("consecutive_daily_match|int|3\nlast_consecutive_day|string|" + DateTime.Now.AddDays (-3));
		Assert.Equal (1, Pref ("consecutive_daily_match"));
	}

	[Fact]
	public void SkinsUnlockByBestOrByTotal ()
	{
		Install ("highscore|int|20\ntotalscore|int|20");
		Launch ();
		Assert.Equal (0, Pref ("skin_hulk_locked"));
		Assert.Equal (1, Pref ("skin_hulk_justUnlocked"));
		Assert.Equal (1, Pref ("carpet_persian_locked"));
		// A low best score with a high total still unlocks skins, so either threshold is enough.
		Install ("highscore|int|5\ntotalscore|int|200");
		Launch ();
		Assert.Equal (0, Pref ("skin_hulk_locked"));
		Assert.Equal (0, Pref ("carpet_persian_locked"));
		Assert.Equal (1, Pref ("skin_hendrix_locked"));
	}

	[Fact]
	public void PatternsFollowTheirSlotsAndTheHardnessFollowsTheBestScore ()
	{
		Match ("highscore|int|39");
		PunchUntil (() => Find ("Forbicione(Clone)") != null);
		string[] starts = Out.Split ('\n').Where (l => l.Contains ("GAProgressionStatusStart")).ToArray ();
		Assert.Equal (new[] { "Stage1:Level1:FirstSteps", "Stage1:Level2:Crowd", "Stage2:Level1:BossForbicione" }, starts.Select (l => l.Split (' ').Last ()));
		// A best score of 39 gives the normal first pattern, while 40 gives its Hard variant.
		Match ("highscore|int|40");
		Assert.Contains ("Stage1:Level1:FirstStepsHard", Out);
	}
}
