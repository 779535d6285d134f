/*
 * Each test opens a match through Play.Match (fresh prefs, a default best of 16, the Game scene,
 * 1.1 s in) and drives it with Do commands: waits, keys, clicks and touches between two objects.
 * It then checks objects found by name, animator states, texts, prefs and the console lines in
 * Out. The tests cover spawning, punches and kills, stage backgrounds, death with its continue and
 * game-over panels, notifications, the carpet cookie and two-hit enemies.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MatchTests
{
	[Fact]
	public void AMatchSpawnsTurnsPunchesScoresAndKills ()
	{
		// Skin 1 for both hero and carpet decides the clone name and the carpet sprite checked
		// below.
		Match ("highscore|int|25\nplayerskin|int|1\ncarpetskin|int|1");
		Assert.NotNull (Find ("Hero_hulk(Clone)"));
		Assert.Equal ("flying", Get<SpriteRenderer> ("Carpet").sprite.name);
		Assert.Contains ("Sound: StartGame on MainMusic", Out);
		Assert.NotNull (Find ("Gallina(Clone)"));
		Vector3 enemy = Find ("Gallina(Clone)").transform.position;
		// The first enemy is expected above y 5, below the Spawn_0 point and within 0.01 of x 0.
		Assert.True (enemy.y > 5 && enemy.y < Find ("Spawn_0").transform.position.y && System.Math.Abs (enemy.x) < 0.01);
		Do ("key RightArrow");
		Do ("click tappeto DxDown");
		Do ("wait 1");
		Assert.Equal (90, Find ("tappeto").transform.eulerAngles.z, 0);
		Assert.Equal (1, Pref ("carpet_spin"));
		Vector3 camera = Find ("Main Camera").transform.position;
		GameObject gallina = Find ("Gallina(Clone)");
		Do ("touch PunchFront enemy");
		Assert.NotNull (Find ("Blood(Clone)"));
		Do ("wait 0.2");
		Assert.NotEqual (camera, Find ("Main Camera").transform.position);
		Do ("wait 1");
		Assert.Equal (1, Manager.GetCurrentScore ());
		Assert.Equal ("1", Text ("ScoreDavanti"));
		Assert.Equal (1, Pref ("total_kill_enemy_gallina"));
		// The check is not Assert.Null because the variable still holds the object; only the
		// overloaded == of the engine's Object counts a destroyed one as null.
		Assert.True (gallina == null);
	}

	[Fact]
	public void ANewStageBringsTheNextBackground ()
	{
		Match ();
		PunchUntil (() => Find ("Forbicione(Clone)") != null);
		Assert.NotNull (Find ("Ground1(Clone)"));
		Do ("wait 1.1");
		Assert.Null (Find ("Ground0"));
	}

	[Fact]
	public void ADeathSavesReportsUnlocksAndOffersTheContinueThenTheGameOver ()
	{
		// A total of 95 plus the five points below gives the 100 expected in prefs and on the
		// total board.
		Match ("highscore|int|16\ntotalscore|int|95\nid_notification_roulette|int|9");
		for (int i = 0; i < 5; i++)
			Manager.ScoreNewPoint ();
		Do ("touch Horns enemy");
		Assert.True (Get<SpawnManager> ("SpawnManager").paused);
		Assert.Equal (100, Pref ("totalscore"));
		Assert.Contains ("score 100 reported to LEADERBOARD_TOTAL_ID", Out);
		Assert.Equal (0, Pref ("skin_hulk_locked"));
		Assert.Equal (0, Pref ("carpet_flying_locked"));
		// With a best of 16, no comeback notifications go out; the next test expects four with a
		// best of 21.
		Assert.DoesNotContain ("We miss you", Out);
		Do ("wait 2");
		Assert.Equal ("Enter", State ("PannelloSaveMe"));
		Assert.Equal ("SlowEnter", State ("GameOverPanel"));
		Assert.Null (Find ("Hero_defaultplayer(Clone)"));
		Do ("click GameOverPanel Restart");
		Do ("wait 0.1");
		Assert.Equal ("Game", Engine.currentScene);
		Assert.Contains ("Sound: Restart on MainMusic", Out);
	}

	[Fact]
	public void ABestOverTwentyWithAWheelReminderSchedulesComeBackNotifications ()
	{
		Match ("highscore|int|21\nid_notification_roulette|int|9");
		Do ("touch Horns enemy");
		Assert.Equal (4, Out.Split ('\n').Count (l => l.Contains ("We miss you")));
		Assert.True (PlayerPrefs.HasKey ("id_notification_comeback_15"));
	}

	[Fact]
	public void AfterTheContinueTheGameOverPanelShowsItsInterstitialOnceThePlayTimeIsEnough ()
	{
		Match ();
		// With the flag off, the game-over panel is expected in Enter, not the SlowEnter seen when
		// the continue panel comes first. The interstitial is expected only at the second game
		// over, 60 s of play later.
		Manager.continueCurrentMatch = false;
		Do ("touch Horns enemy");
		Do ("wait 2.5");
		Assert.Equal ("Enter", State ("GameOverPanel"));
		Assert.DoesNotContain ("Ads: interstitial shown", Out);
		Do ("click GameOverPanel Restart");
		Do ("wait 60");
		Manager.continueCurrentMatch = false;
		Do ("touch Horns enemy");
		Do ("wait 2.5");
		Assert.Contains ("Ads: interstitial shown", Out);
		Do ("click GameOverPanel Menu");
		Do ("wait 0.1");
		Assert.Equal ("Menu", Engine.currentScene);
		Assert.DoesNotContain ("has no receiver", Out);
		Assert.Null (Find ("MainThemeMusic"));
	}

	[Fact]
	public void ABiscuitContinueRespawnsSpendsAndKicksTheEnemiesAndTheNextDeathClearsThem ()
	{
		Match ();
		Do ("wait 2");
		Do ("touch Horns enemy");
		Do ("wait 2.5");
		Assert.Null (Find ("Hero_defaultplayer(Clone)"));
		Do ("wait 2");
		// Empties Out so that the sound lines checked after the continue come from it alone.
		Clear ();
		Do ("click PannelloSaveMe BiscottoRestart");
		Do ("wait 0.1");
		Assert.NotNull (Find ("Hero_defaultplayer(Clone)"));
		Assert.Equal (0, Manager.GetExtralifeCount ());
		Assert.Equal ("x0 left", Text ("BiscottiRimastiText"));
		Assert.Contains ("Sound: Continue", Out);
		Assert.Contains ("JohnnySpecial", Out);
		Assert.Equal ("Invisible", State ("PannelloSaveMe"));
		Do ("wait 1.5");
		Assert.False (Get<SpawnManager> ("SpawnManager").paused);
		Do ("wait 5");
		Assert.NotEmpty (GameObject.FindGameObjectsWithTag ("enemy"));
		Do ("touch Horns enemy");
		Do ("wait 2");
		Assert.Empty (GameObject.FindGameObjectsWithTag ("enemy"));
	}

	[Fact]
	public void TheContinueNeedsABiscuitOrAVideoOncePerPanel ()
	{
		// With no biscuits, the biscuit button leaves the hero dead. The video continue works
		// once, and a second click plays no more videos.
		Match ("highscore|int|16\nextralife|int|0");
		Do ("touch Horns enemy");
		Do ("wait 2.5");
		Do ("click PannelloSaveMe BiscottoRestart");
		Assert.Null (Find ("Hero_defaultplayer(Clone)"));
		Assert.Equal ("Enter", State ("PannelloSaveMe"));
		Do ("click PannelloSaveMe VideoRestart");
		Do ("wait 0.1");
		Assert.NotNull (Find ("Hero_defaultplayer(Clone)"));
		Assert.Contains ("Ads: rewarded video played", Out);
		Assert.False (Manager.continueCurrentMatch);
		Do ("click PannelloSaveMe VideoRestart");
		Assert.Equal (1, Out.Split ('\n').Count (l => l.Contains ("rewarded video")));
	}

	[Fact]
	public void FourEnemiesOnTheCarpetBringTheCookieAndSpaceEatsIt ()
	{
		Match ("highscore|int|50");
		Do ("wait 4.5");
		// There are three touches at 4.5 s and a fourth a second and a half later. The cookie
		// comes only with the fourth, within 0.1 s, and Space then eats it for four points and an
		// empty carpet.
		for (int i = 0; i < 3; i++)
			Do ("touch tappeto enemy");
		Do ("wait 0.5");
		Assert.DoesNotContain ("CookieAppears", Out);
		Do ("wait 1");
		Do ("touch tappeto enemy");
		Assert.Equal (4, Get<EnemyPool> ("tappeto").enemiesInCarpet);
		Do ("wait 0.1");
		Assert.Contains ("CookieAppears", Out);
		Assert.Contains (State ("VassoioCookie"), new[] { "DxUp", "SxUp", "Down" });
		Do ("key Space");
		Do ("wait 1");
		Assert.Equal ("Clicked", State ("VassoioCookie"));
		Assert.Equal (4, Manager.GetCurrentScore ());
		Assert.Equal (1, Pref ("super_punch"));
		Assert.Equal (0, Get<EnemyPool> ("tappeto").enemiesInCarpet);
	}

	[Fact]
	public void ADoubleAttackEnemySurvivesTheFirstPunchAndDiesAtTheSecond ()
	{
		Match ();
		// In the stub this Instantiate overload returns the GameObject, so the as cast keeps the
		// clone placed at (0, 3, 0).
		GameObject elefante = Object.Instantiate (Host.prefabs["Elefante"], new Vector3 (0, 3, 0), Quaternion.identity) as GameObject;
		Do ("wait 0.1");
		Do ("touch PunchFront Elefante(Clone)");
		Do ("wait 0.5");
		Assert.Equal ("second", elefante.GetComponent<Animator> ().state);
		Do ("wait 1");
		Assert.True (elefante.GetComponent<Collider2D> ().enabled);
		Assert.True (elefante.GetComponent<Rigidbody2D> ().isKinematic);
		Assert.False (elefante.GetComponent<DeathCheck> ().dead);
		Vector3 back = elefante.transform.position;
		Do ("wait 0.5");
		// A smaller distance from the origin after 0.5 s means the enemy is coming back in after
		// the first punch.
		Assert.True (elefante.transform.position.magnitude < back.magnitude);
		Do ("touch PunchFront Elefante(Clone)");
		Do ("wait 1");
		Assert.Null (Find ("Elefante(Clone)"));
		Assert.Equal (1, Pref ("total_kill_enemy_elefante"));
		Assert.Equal (2, Manager.GetCurrentScore ());
	}
}
