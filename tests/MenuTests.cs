/*
 * Each test opens a match through Play.Match and clicks through the menu panels with Do, checking
 * animator states, texts, images, prefs and console lines. The tests cover the skin and carpet
 * carousels with their locks and video unlocks, music and sound toggles that outlast a relaunch,
 * pausing by button and by the app, the stats and sharing screens, and the moves between option
 * panels.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
	[Fact]
	public void TheSkinMenuBrowsesShowsLocksAndSelects ()
	{
		Match ("highscore|int|25");
		Do ("click MenuPanel SkinMenuDaIntro");
		Assert.Equal ("SkinMenu", State ("MenuPanel"));
		Assert.Equal ("Enter", State ("GameOverPanel"));
		Assert.Equal ("Selected", Text ("Unlocked"));
		Do ("click MenuPanel DX");
		Assert.Equal ("Hulk", Text ("CharacterNameDavanti"));
		Do ("click MenuPanel Seleziona");
		Assert.Equal (1, Pref ("playerskin"));
		Assert.Equal ("hulk_head", Get<UnityEngine.UI.Image> ("SkinButton").sprite.name);
		Do ("click MenuPanel DX");
		Assert.Equal ("Hendrix", Text ("CharacterNameDavanti"));
		// With a best of 25 the second skin is locked. Its text gives both ways to unlock it, 40
		// in one game or 300 in total, and the select button is off.
		Assert.Equal ("<color=#ffffff>Score</color> 40 <color=#ffffff>in one game\nor score</color> 300 <color=#ffffff>in total</color>", Text ("Locked"));
		Assert.False (Get<UnityEngine.UI.Button> ("Seleziona").interactable);
		Do ("click MenuPanel SX");
		Do ("click MenuPanel Seleziona");
		Do ("wait 0.1");
		Assert.Equal ("Game", Engine.currentScene);
		Assert.NotNull (Find ("Hero_hulk(Clone)"));
	}

	[Fact]
	public void AVideoSkinUnlocksAfterTwoVideos ()
	{
		Match ();
		// Three DX clicks reach skin 3, which needs two videos. Each Seleziona plays one, taking
		// the counter from x2 to x1 and then clearing the lock, and only the third click selects
		// the skin.
		for (int i = 0; i < 3; i++)
			Do ("click MenuPanel DX");
		Assert.Equal ("Watch a video to unlock!", Text ("Locked"));
		Assert.Equal ("x2", Text ("VideoNumberText"));
		Do ("click MenuPanel Seleziona");
		Do ("wait 0.1");
		Assert.Equal ("x1", Text ("VideoNumberText"));
		Assert.Equal (1, Pref ("skin_clown_locked"));
		Do ("click MenuPanel Seleziona");
		Do ("wait 0.1");
		Assert.Equal (0, Pref ("skin_clown_locked"));
		Assert.Equal ("", Text ("Locked"));
		Assert.Null (Find ("VideoNumberText"));
		Do ("click MenuPanel Seleziona");
		Assert.Equal (3, Pref ("playerskin"));
	}

	[Fact]
	public void TheCarpetCarouselShowsTheCurrentCarpetAndSelectsTheNext ()
	{
		Match ("highscore|int|35\ncarpetskin|int|2");
		// Switch turns the carousel to carpets, starting on the saved carpet 2; SX moves to carpet
		// 1 and Seleziona stores it.
		Do ("click MenuPanel Switch");
		Do ("wait 0.1");
		Assert.Equal ("Persian", Text ("CharacterNameDavanti"));
		Assert.Equal ("Hero", Text ("TappetoHeroText"));
		Do ("click MenuPanel SX");
		Assert.Equal ("Flying", Text ("CharacterNameDavanti"));
		Do ("click MenuPanel Seleziona");
		Assert.Equal (1, Pref ("carpetskin"));
		Do ("click MenuPanel Switch");
		Assert.Equal ("Johnny", Text ("CharacterNameDavanti"));
		Do ("click GameOverPanel Restart");
		Do ("wait 0.1");
		Assert.Equal ("flying", Get<SpriteRenderer> ("Carpet").sprite.name);
	}

	[Fact]
	public void MusicAndSfxToggleSaveAndPostTheirEvents ()
	{
		Match ();
		Do ("click MenuPanel Music");
		Assert.Equal (0, Manager.GetMusicSetting ());
		Assert.Contains ("Sound: MusicOff", Out);
		Assert.Equal ("music_off", Get<UnityEngine.UI.Image> ("MusicIcon").sprite.name);
		Do ("click MenuPanel Music");
		Assert.Equal (1, Manager.GetMusicSetting ());
		Do ("click MenuPanel SFX");
		Assert.Equal (0, Manager.GetSFXSetting ());
		Assert.Contains ("Sound: SFXOff", Out);
		// Launch without Install keeps the prefs file, so the SFX setting saved before the quit is
		// read again.
		Do ("quit");
		Launch ();
		Assert.Equal (0, Manager.GetSFXSetting ());
	}

	[Fact]
	public void PauseStopsTimeAndTheCarpetButtonsAndTheAppSuspendedPausesTheMatch ()
	{
		Match ();
		Do ("click MenuPanel Pausa");
		Assert.Equal (0, Time.timeScale);
		Assert.False (RotateWithTouch.shouldRotate);
		Do ("click tappeto DxDown");
		Assert.Equal (0, Pref ("carpet_spin"));
		Do ("click MenuPanel Pausa");
		Assert.Equal (1, Time.timeScale);
		// The pause and resume commands stand for the app being suspended and brought back. Time
		// stays at 0 after the resume, so the match waits paused, both times.
		Do ("pause");
		Assert.Equal (0, Time.timeScale);
		Do ("resume");
		Assert.Equal (0, Time.timeScale);
		Assert.Contains ("Sound: pause", Out);
		Do ("pause");
		Do ("resume");
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void StatsCreditsSharesLinksAndTheServiceScreens ()
	{
		Match ("totalscore|int|77\ntotal_match|int|2\ntotal_kill_boss|int|3\ntotal_kill_enemy_gallina|int|9\ncarpet_spin|int|14");
		// The seeded prefs come back as the five lines of the stats text.
		Do ("click MenuPanel Stats");
		Assert.Equal ("77\n3\n3\n9\n14", Text ("StatsText"));
		Assert.Equal ("InvisibleOptionMenu", State ("MenuPanel"));
		Do ("click MenuPanel Credits");
		Assert.NotNull (Find ("Credits"));
		Assert.Null (Find ("Stats"));
		Do ("click MenuPanel TornaAdOpzioni");
		Assert.Null (Find ("Credits"));
		// Six points give the score quoted in both share texts.
		Manager.ScoreNewPoint (6);
		Do ("click MenuPanel FacebookShare");
		Assert.Contains ("Share on Facebook: DUDE! I got 6 in", Out);
		Assert.Contains ("[720x1280]", Out);
		Do ("click MenuPanel TwitterShare");
		Assert.Contains ("Share on Twitter: DUDE! I got 6", Out);
		Do ("click MenuPanel OtherGames");
		Assert.Contains ("OpenURL: http://www.norbero.it/games-3/", Out);
		Do ("click MenuPanel Leaderboards");
		Assert.Contains ("Games service: leaderboard LEADERBOARD_BEST_ID", Out);
		Do ("click MenuPanel Achievements");
		Assert.Contains ("YOUR_ACHIEVEMENT_ID_TOTAL_SHARE 200%", Out);
	}

	[Fact]
	public void TheOptionPanelsMoveBetweenMenus ()
	{
		Match ();
		Do ("click MenuPanel MostraOpzioni");
		Assert.Equal ("OptionsMenu", State ("MenuPanel"));
		Do ("click MenuPanel NascondiOpzioni");
		Assert.Equal ("GameOverMenu", State ("MenuPanel"));
		Do ("click MenuPanel SkinMenu");
		// From the skin menu, two MostraOpzioni clicks bring the panel back to SkinMenu.
		Do ("click MenuPanel MostraOpzioni");
		Do ("click MenuPanel MostraOpzioni");
		Assert.Equal ("SkinMenu", State ("MenuPanel"));
		Do ("click MenuPanel NascondiSkinMenu");
		Do ("click MenuPanel MostraOpzioniDaIntro");
		Assert.Equal ("Enter", State ("GameOverPanel"));
		Do ("click MenuPanel NascondiOpzioniDaIntro");
		Assert.Equal ("Invisible", State ("GameOverPanel"));
		Do ("click GameOverPanel faiVedereCrediti");
		Assert.NotNull (Find ("Crediti"));
		Assert.Null (Find ("Retry"));
		Do ("click MenuPanel GoToRetry");
		Assert.Equal ("Enter", State ("GameOverPanel"));
	}
}
