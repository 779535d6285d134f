/*
 * Boss fights are driven through string commands passed to Do and polling by PunchUntil, then
 * checked through score changes, prefs counters, clone objects found by name and the text
 * collected in Out. Each test opens with Match. The consecutive_boss_fight pref links the tests:
 * the first test waits on it to know each fight is over, and the last test sets it directly to
 * check how GetGameRun turns it into a run number.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class BossTests
{
	static int Bosses () { return Pref ("consecutive_boss_fight"); }

	[Fact]
	public void TheFiveBossesAreBeatenAndScoredByRunAndTheRunBecomesTwo ()
	{
		Match ();
		// multiples[i] is the score expected for bosses[i], in the order the bosses must appear;
		// for example, the third boss, Boss, must add 15.
		int[] multiples = { 10, 5, 15, 20, 25 };
		string[] bosses = { "Forbicione", "Disco", "Boss", "Gaga", "Scienziato" };
		for (int boss = 0; boss < 5; boss++) {
			PunchUntil (() => Find (bosses[boss] + "(Clone)") != null);
			int before = Manager.GetCurrentScore ();
			// Gaga and Scienziato need extra steps: up to 30 waits of 0.5 s (15 s) for Gaga's
			// collider to be enabled or for fialettaRossa(Clone) to appear, then two timed
			// touches.
			if (Find ("Gaga(Clone)") != null) {
				for (int i = 0; i < 30 && !Get<Collider2D> ("Gaga(Clone)").enabled; i++)
					Do ("wait 0.5");
				Do ("touch PunchFront enemy");
				Do ("wait 0.6");
				Do ("touch Gaga(Clone) fireBall(Clone)");
			} else if (Find ("Scienziato(Clone)") != null) {
				for (int i = 0; i < 30 && Find ("fialettaRossa(Clone)") == null; i++)
					Do ("wait 0.5");
				Do ("touch PunchFront fialettaRossa(Clone)");
				Do ("wait 0.6");
				Do ("touch Scienziato(Clone) fialettaRossa(Clone)");
			}
			// A fight counts as finished only when the pref reaches boss + 1, so each pass needs
			// exactly one more finished fight.
			PunchUntil (() => Bosses () == boss + 1);
			Do ("wait 1");
			Assert.Equal (multiples[boss], Manager.GetCurrentScore () - before);
		}
		Assert.Equal (1, Pref ("total_kill_boss_forbicione"));
		Assert.Equal (1, Pref ("total_kill_boss_scienziato"));
		// Five consecutive fights give run 2, the same mapping the last test checks for 5.
		Assert.Equal (2, Manager.GetGameRun ());
		Assert.Contains ("Sound: HarderFaster on MainMusic", Out);
	}

	[Fact]
	public void ADeathInABossFightTearsTheBossDownAndTheContinueReplaysIt ()
	{
		Match ();
		PunchUntil (() => Find ("Forbicione(Clone)") != null);
		Do ("wait 3");
		Do ("touch Horns boss");
		Do ("wait 2.5");
		// After 2.5 s the boss is gone and the panel is flagged as a boss death; the continue must
		// then spawn it again and log its progression start.
		Assert.Null (Find ("Forbicione(Clone)"));
		Assert.True (Get<PannelloSaveMeScript> ("PannelloSaveMe").boss);
		Do ("click PannelloSaveMe BiscottoRestart");
		Do ("wait 0.2");
		Assert.NotNull (Find ("Forbicione(Clone)"));
		Assert.Contains ("Stage2:Level1:BossForbicione", Out.Split ('\n').Last (l => l.Contains ("GAProgressionStatusStart")));
	}

	[Fact]
	public void AContinueBeforeTheTeardownReplaysTheBossAlone ()
	{
		Match ();
		PunchUntil (() => Find ("Forbicione(Clone)") != null);
		Do ("wait 3");
		Do ("touch Horns boss");
		// At 1.6 s the continue comes before the 2.5 s point where the previous test finds the
		// boss gone, and exactly one boss must remain.
		Do ("wait 1.6");
		Do ("click PannelloSaveMe BiscottoRestart");
		Do ("wait 3");
		Assert.Equal (1, Count ("Forbicione(Clone)"));
	}

	[Fact]
	public void ADiscoBossWithoutItsIntroDiesAndScores ()
	{
		Match ();
		DiscoBoss disco = ((GameObject)Object.Instantiate (Host.prefabs["Disco"], new Vector3 (0, 3, 0), Quaternion.identity)).GetComponent<DiscoBoss> ();
		disco.introAnimation = null;
		int before = Manager.GetCurrentScore ();
		PunchUntil (() => Find ("Disco(Clone)") == null, 10);
		Assert.Equal (5, Manager.GetCurrentScore () - before);
	}

	[Fact]
	public void APunchedDiscoBossWithLivesLeftIsHitOnTheNextFrame ()
	{
		Match ();
		DiscoBoss disco = ((GameObject)Object.Instantiate (Host.prefabs["Disco"], new Vector3 (0, 3, 0), Quaternion.identity)).GetComponent<DiscoBoss> ();
		Do ("wait 2.1");
		Do ("touch PunchFront Disco(Clone)");
		// Checked straight after the touch, with no wait: one life lost and the hitted state
		// entered.
		Assert.Equal (2, disco.life);
		Assert.Equal ("hitted", disco.GetComponent<Animator> ().state);
	}

	[Fact]
	public void TheSharkPackDiesWithItsThirteenthShark ()
	{
		Match ();
		Object.Instantiate (Host.prefabs["Boss"], Vector3.zero, Quaternion.identity);
		Do ("wait 2");
		for (int shark = 0; shark < 12; shark++) {
			Do ("touch PunchFront Shark(Clone)");
			Do ("wait 1.5");
		}
		// deadShark is private, so it is read by reflection; Get and Find name the same object
		// here.
		Assert.Equal (12, Get<PasqualoManager> ("Boss(Clone)").GetType ().GetField ("deadShark", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue (Find ("Boss(Clone)").GetComponent<PasqualoManager> ()));
		int before = Manager.GetCurrentScore ();
		Do ("touch PunchFront Shark(Clone)");
		Do ("wait 1.5");
		Assert.Null (Find ("Boss(Clone)"));
		Assert.Equal (15, Manager.GetCurrentScore () - before);
		Assert.Equal (1, Pref ("total_kill_boss_pasqualo"));
	}

	[Fact]
	public void TheRunGrowsByOneEveryFiveConsecutiveBossFights ()
	{
		Match ();
		// Each pair is a consecutive_boss_fight count and its expected run, which fits 1 + count /
		// 5 in integer division: 12 / 5 = 2, so run 3.
		int[][] runs = { new[] { 0, 1 }, new[] { 4, 1 }, new[] { 5, 2 }, new[] { 12, 3 } };
		foreach (int[] r in runs) {
			PlayerPrefs.SetInt ("consecutive_boss_fight", r[0]);
			Assert.Equal (r[1], Manager.GetGameRun ());
		}
	}
}
