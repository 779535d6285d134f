/*
 * The first-match tutorial and the prize wheel are checked by seeding prefs through Match as
 * newline-separated key|type|value lines. Each test then reads the resulting animator states with
 * State, label text with Text, the wheel's Rigidbody2D spin and the lines collected in Out. The
 * wheel tests run a spin, wait for it to stop, and follow the reminder dialog through to the
 * notification being scheduled or cancelled.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

public class WheelTests
{
	[Fact]
	public void TheFirstMatchPausesAtTheFirstEnemyForLeftLeftRightRight ()
	{
		// The Random.Range float overload here never returns max, since NextDouble stays below 1;
		// Unity's float Range can return max.
		Match (null, true);
		Do ("touch tappeto enemy");
		Do ("wait 0.1");
		SpawnManager spawner = Get<SpawnManager> ("SpawnManager");
		Assert.True (spawner.paused);
		Assert.Equal ("StartSX", State ("TutorialManager"));
		Assert.False (RotateWithTouch.shouldRotateDX);
		// The first TutorialDX click is out of order; the spawner stays paused until SX, SX, DX,
		// DX have been clicked.
		Do ("click TutorialManager TutorialDX");
		Do ("click TutorialManager TutorialSX");
		Do ("click TutorialManager TutorialSX");
		Assert.True (spawner.paused);
		Do ("click TutorialManager TutorialDX");
		Do ("click TutorialManager TutorialDX");
		Assert.False (spawner.paused);
		Assert.False (TutorialManager.primaPartita);
		Assert.Contains ("Tutorial:gameplay:completed", Out);
	}

	[Fact]
	public void APlayerPastTheTutorialGetsArrowsThatFadeWithTheScore ()
	{
		// A highscore of 16 skips the tutorial proper, and five scored points move the arrows from
		// PersistentFreccette to FadeFreccette.
		Match ("highscore|int|16");
		Assert.Equal ("PersistentFreccette", State ("TutorialManager"));
		for (int i = 0; i < 5; i++)
			Manager.ScoreNewPoint ();
		Do ("wait 0.1");
		Assert.Equal ("FadeFreccette", State ("TutorialManager"));
	}

	[Fact]
	public void TheFifthMatchOffersTheWheelWhichSpinsSlowsGivesItsPrizeAndRemindsByDialog ()
	{
		Match ("highscore|int|16\ntotal_match|int|4");
		// With total_match at 4, the wheel shows, the spawner is paused and no enemy-tagged object
		// exists.
		Assert.Equal ("Visible", State ("ContenitoreRoulette"));
		Assert.True (Get<SpawnManager> ("SpawnManager").paused);
		Assert.Null (GameObject.FindGameObjectWithTag ("enemy"));
		Do ("click Roulette StartRoulette");
		Rigidbody2D wheel = Get<Rigidbody2D> ("Roulette");
		float start = wheel.angularVelocity;
		Assert.True (start > 40);
		Do ("touch Lancetta Roulette");
		Assert.Contains ("Sound: LancettaWheel", Out);
		Do ("wait 1");
		Assert.True (wheel.angularVelocity < start);
		// One extra life is counted one second into the spin, and three once the wheel has fully
		// stopped at about 6 s.
		Assert.Equal (1, Manager.GetExtralifeCount ());
		Do ("wait 5");
		Assert.Equal (0, wheel.angularVelocity);
		Assert.Equal (3, Manager.GetExtralifeCount ());
		Assert.Equal ("Two new biscuits for you", Text ("CosaHaiVinto"));
		Assert.NotNull (Find ("TastoEnd"));
		Do ("click TutorialManager VaiAvanti");
		Assert.Contains ("Dialog: Roulette reminder!", Out);
		// 82800 s is 23 hours, from 23 × 3600.
		Assert.Contains ("scheduled in 82800 s: Get your gift!", Out);
		Do ("dialog yes");
		Assert.Contains ("Notification " + Pref ("id_notification_roulette") + " scheduled", Out);
		Assert.Contains ("cancelled", Out);
		Assert.Contains ("Roulette:notification:accepted", Out);
		Do ("wait 0.1");
		Assert.Equal ("Invisible", State ("ContenitoreRoulette"));
		Assert.False (Get<SpawnManager> ("SpawnManager").paused);
	}

	[Fact]
	public void AReminderDeclinedIsCancelled ()
	{
		Match ("total_match|int|4");
		Do ("click Roulette StartRoulette");
		Do ("wait 6");
		Do ("click TutorialManager VaiAvanti");
		int reminder = Pref ("id_notification_roulette");
		Do ("dialog no");
		Assert.Contains ("Notification " + reminder + " cancelled", Out);
		// Declining cancels the stored notification id and removes its pref key.
		Assert.False (PlayerPrefs.HasKey ("id_notification_roulette"));
	}

	[Fact]
	public void TheWheelComesBackSixHoursAfterTheLastSpin ()
	{
		// Five hours since the last spin keeps the wheel hidden and seven shows it, so the limit
		// lies between them; the time is written as text in the current culture.
		Match ("total_match|int|9\nroulette_lastspin|string|" + DateTime.Now.AddHours (-5));
		Assert.Equal ("Invisible", State ("ContenitoreRoulette"));
		Match ("total_match|int|9\nroulette_lastspin|string|" + DateTime.Now.AddHours (-7));
		Assert.Equal ("Visible", State ("ContenitoreRoulette"));
	}

	[Fact]
	public void TheFirstSpinsGiveTheirScriptedPrizes ()
	{
		// The spin is counted before the prize is chosen, so the first spin is number 1.
		string[] prizes = { "Two new biscuits for you", "Try again later", "A new carpet for you", "A new biscuit for you", "A new hero for you" };
		for (int spin = 1; spin <= 5; spin++) {
			Match ("total_match|int|9\nroulette_spin|int|" + (spin - 1));
			Do ("click Roulette StartRoulette");
			Do ("wait 6");
			Assert.Equal (prizes[spin - 1], Text ("CosaHaiVinto"));
		}
		// After the fifth prize, A new hero for you, skin_hulk_locked must read 0.
		Assert.Equal (0, Pref ("skin_hulk_locked"));
	}
}
