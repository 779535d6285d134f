/*
 * Builds the scenes as code: Setup resets the engine, opens the prefs file, points the games
 * service at its file, builds the assets and registers each scene builder by name. Launch then
 * loads Splash and runs one frame. After every frame, SweepAfterDeath looks for a new death
 * trigger and touches it against each enemy, using lastSweep to act on each one only once. The
 * Game builder wires many objects together and passes some of them into Wheel and SkinMenu.
 * SkinMenu also finds PlayerSkinContainer by name, so it must run after that object exists.
 */
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's scenes: Splash, Headphones, Intro, Menu and Game, each built in code with the
/// scripts attached and their inspector fields set.
/// </summary>
public static partial class Host
{
	/// <summary>A new launch: prefs and the games service's file, assets and scenes.</summary>
	public static void Setup (string prefsFile, string servicesFile)
	{
		// Reset comes first so a new launch starts from an empty engine. Prefs are opened before
		// the assets and scenes that read them are built.
		Engine.Reset ();
		PlayerPrefs.Open (prefsFile);
		PlayGamesPlatform.DataFile = servicesFile;
		BuildAssets ();
		Engine.RegisterScene ("Splash", Splash);
		Engine.RegisterScene ("Headphones", Headphones);
		Engine.RegisterScene ("Intro", IntroScene);
		Engine.RegisterScene ("Menu", Menu);
		Engine.RegisterScene ("Game", Game);
		Engine.afterFrame = SweepAfterDeath;
	}

	/// <summary>The trigger left at each death covers the screen: the newest touches every enemy there.</summary>
	static void SweepAfterDeath ()
	{
		// Takes the last active match in Engine.Objects order.
		GameObject sweep = Engine.Objects ().LastOrDefault (go => go.name == "DestroyEnemyAfterDie(Clone)" && go.activeInHierarchy);
		// A sweep that stays active across frames is handled only on the first frame it is seen.
		if (sweep == null || sweep == lastSweep)
			return;
		lastSweep = sweep;
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag ("enemy"))
			Engine.Touch (sweep.GetComponent<Collider2D> (), enemy.GetComponent<Collider2D> ());
	}

	static GameObject lastSweep;

	public static void Launch (string prefsFile, string servicesFile)
	{
		Setup (prefsFile, servicesFile);
		Engine.LoadScene ("Splash");
		Engine.Frame ();
	}

	/// <summary>
	/// Both Splash and Game create their own GameManager, each given the same skin arrays and
	/// death-trigger prefab.
	/// </summary>
	static GameManager Manager ()
	{
		return Add<GameManager> (Make ("GameManager"), m => {
			m.PlayerSkinArray = playerSkins;
			m.CarpetSkinArray = carpetSkins;
			m.DestroyEnemyAfterDie = destroyEnemyAfterDie;
		});
	}

	static Text Label (string name, GameObject parent, string text = "")
	{
		return Add<Text> (Make (name, parent), t => t.text = text);
	}

	static void Splash ()
	{
		Manager ();
		GameObject splash = Make ("SplashScreen");
		Add<SplashScreen> (splash);
		Add<TargetFramerate> (splash, t => t.frameRate = 60);
		GameObject music = Make ("SplashMusic");
		Add<AudioSource> (music);
		Add<DelaySplashMusic> (music);
	}

	static void Headphones ()
	{
		GameObject text = Make ("HeadphonesText");
		Add<Text> (text, t => t.text = "Use your headphones");
		Add<HeadphonesSceneScript> (Make ("HeadphonesScene"), h => h.text = text);
	}

	/// <summary>
	/// The spawner sits at y = 6 and a trigger at y = -6. Both Intro and Menu add this pair.
	/// </summary>
	static void Cookies ()
	{
		Add<CookieSpawner> (Make ("CookieSpawner", null, null, 0, 6), c => c.cookie = cookiePrefab);
		Add<BoxCollider2D> (Make ("CookieDestroyer", null, null, 0, -6), c => c.isTrigger = true);
	}

	static void IntroScene ()
	{
		GameObject intro = Make ("IntroAnimation");
		Add<SpriteRenderer> (intro);
		Add<JumpOpening> (Make ("Intro"), j => { j.intro = intro; j.loadingPrefab = loadingPrefab; });
		Add<IntroMusic> (Make ("IntroMusic"));
		GameObject transition = Make ("Transition");
		Add<Transition> (transition);
		// The logo's sortingOrder of 30 draws it over the curtain's 20.
		Add<SpriteRenderer> (Make ("Curtain", transition), r => r.sortingOrder = 20);
		Add<SpriteRenderer> (Make ("Logo", transition), r => r.sortingOrder = 30);
		Cookies ();
	}

	static void Menu ()
	{
		GameObject items = Make ("MenuItems");
		GameObject gui = Make ("Gui");
		Add<JumpMenu> (Make ("Play", items), j => { j.menu = items; j.loadingPrefab = loadingPrefab; j.gui = gui; });
		// Skins hides the menu items and the GUI, then loads the Game scene.
		Add<Loading> (Make ("Skins", items), l => { l.objectToHide = new[] { items, gui }; l.loadingPrefab = loadingPrefab; l.sceneToLoad = "Game"; });
		Add<HideMenuButtons> (Make ("MenuButtons", gui), h => { h.button1 = Make ("Leaderboards", gui); h.button2 = Make ("Achievements", gui); });
		Add<MenuMusic> (Make ("MenuMusic"));
		Add<ContinuosRotation> (Make ("MenuCarpet"), r => { r.faces = 8; r.turnSpeed = 5; });
		Cookies ();
	}

	static void Game ()
	{
		Manager ();
		Add<Shaker> (Make ("Main Camera", null, null, 0, 1));
		Make ("MainMusic");
		Add<MainThemeMusic> (Make ("MainThemeMusic"));
		Animator flash = Anim (Make ("FlashImage"), "Idle");
		Anim (Make ("lights"), "Idle");
		Add<TestScript> (Make ("TestScript"));
		GameObject backgrounds = Make ("BackgroundManager");
		// Ground0 is the starting background. The other grounds come from the "grounds" resources.
		GameObject ground = Make ("Ground0", backgrounds);
		Add<SpriteRenderer> (ground);
		Add<BackgroundManager> (backgrounds, b => b.currentBackground = ground);

		GameObject pivot = Make ("PivotCircleInternal");
		// The carpet's trigger has radius 1.5 and holds the EnemyPool. EnemyPool.Update calls
		// vassoio.setEnemies every frame, so pool.vassoio is filled in further down in this same
		// build.
		GameObject tappeto = Make ("tappeto", null, "tappeto");
		Add<CircleCollider2D> (tappeto, c => { c.isTrigger = true; c.radius = 1.5f; });
		EnemyPool pool = Add<EnemyPool> (tappeto);
		Add<RotateWithTouch> (tappeto, r => { r.tappeto = tappeto; r.faces = 8; r.turnSpeed = 10; });
		GameObject carpet = Make ("Carpet", tappeto);
		SpriteRenderer carpetSprite = Add<SpriteRenderer> (carpet);
		Add<CarpetSkinContainer> (carpet, c => c.tappeto = carpetSprite);
		Add<PlayerSkinContainer> (Make ("PlayerSkinContainer", tappeto));
		// The Lizard prefab is shared across scene loads, so its two disk references are pointed
		// at this scene's carpet and pivot each time Game is built.
		prefabs["Lizard"].GetComponent<OnDiskDetector> ().diskOne = tappeto;
		prefabs["Lizard"].GetComponent<OnDiskDetector> ().diskTwo = pivot;

		// These make Spawn_0 to Spawn_10 on radius 8, bossSpawn1 to bossSpawn3 on radius 6, and
		// sharkSpawn1 to sharkSpawn12 on radius 7.5.
		Ring ("Spawn_", 0, 11, 8);
		Ring ("bossSpawn", 1, 3, 6);
		Ring ("sharkSpawn", 1, 12, 7.5f);
		GameObject spawner = Make ("SpawnManager");
		Add<SpawnManager> (spawner, s => { s.levelForStage = 2; s.allPatterns = Array.ConvertAll (Resources.LoadAll ("patterns", typeof (PatternElement)), p => (PatternElement)p); });
		// The Pattern component starts as a copy of whichever pattern LoadAll returned first. This
		// reads allPatterns right after the lambda above has set it.
		PatternElement first = spawner.GetComponent<SpawnManager> ().allPatterns[0];
		Add<Pattern> (spawner, p => {
			p.EnemyTypes = first.EnemyTypes;
			p.EnemyTypesOrder = first.EnemyTypesOrder;
			p.rateIncrease = first.rateIncrease;
			p.spawnPointOrder = first.spawnPointOrder;
			p.randomPoint = first.randomPoint;
		});

		GameObject pausa = Make ("Pausa");
		GameObject score = Make ("Score");
		Add<Score> (score, s => {
			s.scoreDavanti = Label ("ScoreDavanti", score);
			s.scoreDietro = Label ("ScoreDietro", score);
			s.highscoreDavanti = Label ("HighscoreDavanti", score);
			s.highscoreDietro = Label ("HighscoreDietro", score);
			s.panelScoreDavanti = Label ("PanelScoreDavanti", score);
			s.panelScoreDietro = Label ("PanelScoreDietro", score);
			s.newScore = Make ("NewScore", score);
		});
		Make ("AntiBiscotto");

		GameObject vassoio = Make ("VassoioHandler");
		// This assignment completes the EnemyPool wiring begun with the carpet.
		pool.vassoio = Add<VassoioHandler> (vassoio, v => {
			v.cookieAnim = Anim (Make ("VassoioCookie", vassoio), "Hidden");
			v.firstCookieBack = Anim (Make ("FirstCookieBack", vassoio), "Hidden");
			v.manina1 = Make ("Manina1", vassoio);
			v.manina2 = Make ("Manina2", vassoio);
			v.manina3 = Make ("Manina3", vassoio);
			v.flashAnimator = flash;
		});

		GameObject gameOver = Make ("GameOverPanel");
		// Both events belong to the Enter clip: NascondiPausa fires at once and
		// GameOverPanelEntered after 0.5 s.
		Animator gameOverAnim = Anim (gameOver, "Invisible", ("Enter", "GameOverPanelEntered", 0.5f), ("Enter", "NascondiPausa", 0));
		Add<ShowInterstitial> (gameOver, s => s.pausa = pausa);
		Add<GameOverScript> (gameOver);
		Add<MenuDaGame> (gameOver);
		Add<CreditsScript> (gameOver, c => {
			c.crediti = Make ("Crediti", gameOver);
			c.scorePanel = Make ("ScorePanel", gameOver);
			c.highscore = Make ("Highscore", gameOver);
			c.retry = Make ("Retry", gameOver);
		});

		GameObject saveMe = Make ("PannelloSaveMe");
		Animator saveMeAnim = Anim (saveMe, "Invisible");
		Add<PannelloSaveMeScript> (saveMe, p => {
			p.gameOverPanelAnim = gameOverAnim;
			p.cookie = Make ("BiscottiRimasti", saveMe);
			Label ("BiscottiRimastiText", p.cookie);
			p.cookieX = Make ("CostoBiscotti", saveMe);
			Label ("CostoBiscottiText", p.cookieX);
			p.pauseButton = pausa;
		});

		// These run last. Wheel uses the pool, score and pause objects made above, and SkinMenu
		// needs PlayerSkinContainer to exist already.
		Wheel (pool, score, pausa);
		SkinMenu (gameOverAnim, saveMeAnim);
	}

	/// <summary>
	/// The angle is 2π·i/count + π/2, so index 0 sits straight up at (0, radius) and the rest
	/// follow counterclockwise. For Spawn_ with count 11 and radius 8, i = 1 gives about 122.7°,
	/// which is roughly (-4.32, 6.73).
	/// </summary>
	static void Ring (string prefix, int first, int count, float radius)
	{
		for (int i = 0; i < count; i++) {
			double a = 2 * Math.PI * i / count + Math.PI / 2;
			Make (prefix + (first + i), null, null, (float)(radius * Math.Cos (a)), (float)(radius * Math.Sin (a)));
		}
	}

	static void Wheel (EnemyPool pool, GameObject score, GameObject pausa)
	{
		GameObject panel = Make ("RoulettePanel");
		Animator dailyPrize = Anim (Make ("DailyPrize", panel), "Invisible");
		GameObject mano = Make ("ManinaRoulette", panel);
		GameObject tutorial = Make ("TutorialManager");
		Anim (tutorial, "Idle");
		Add<TutorialManager> (tutorial, t => {
			t.tastoRoulette = Make ("TastoRoulette", panel);
			t.contenitoreRoulette = Anim (Make ("ContenitoreRoulette", panel), "Invisible");
			t.dailyPrize = dailyPrize;
			t.CanvasRoulette1 = Make ("CanvasRoulette1", panel);
			t.CanvasRoulette2 = Make ("CanvasRoulette2", panel);
			t.tastoR = Make ("TastoR", tutorial);
			t.tastoR1 = Make ("TastoR1", tutorial);
			t.maninaRoulette = mano;
			t.tastoPausa = pausa;
			t.score = score;
			t.enemyPool = pool;
		});

		GameObject wheel = Make ("Roulette", panel);
		Add<CircleCollider2D> (wheel);
		// The wheel's body is very light (mass 0.02) with angular drag 0.8. The pointer 2 above it
		// has angular drag 5 and a hinge joint.
		Rigidbody2D wheelBody = Add<Rigidbody2D> (wheel, b => { b.mass = 0.02f; b.angularDrag = 0.8f; });
		RouletteScript roulette = Add<RouletteScript> (wheel, r => {
			r.skin = Make ("SpicchioSkin", wheel);
			r.skinImage = Add<Image> (r.skin);
			r.skinFinite = Make ("SkinFinite", wheel);
			r.tappeto = Make ("SpicchioTappeto", wheel);
			r.carpetImage = Add<Image> (r.tappeto);
			r.tappetiFiniti = Make ("TappetiFiniti", wheel);
			r.premioAnim = Anim (Make ("Premio", panel), "Invisible");
			r.premioImmagine = Add<Image> (r.premioAnim.gameObject);
			r.pioggia = Anim (Make ("Pioggia", panel), "Invisible");
			r.scrittaVittoria = Anim (Make ("ScrittaVittoria", panel), "Invisible");
			r.dailyPrize = dailyPrize;
			r.youWon = Label ("YouWon", r.scrittaVittoria.gameObject);
			r.cosaHaiVinto = Label ("CosaHaiVinto", r.scrittaVittoria.gameObject);
			r.immagini = new[] { Blank ("biscotto"), Blank ("biscotti"), Blank ("pollo") };
			r.tastoEnd = Make ("TastoEnd", panel);
			r.maninaRoulette = mano;
		});
		GameObject lancetta = Make ("Lancetta", panel, null, 0, 2);
		Add<CircleCollider2D> (lancetta);
		Add<Rigidbody2D> (lancetta, b => b.angularDrag = 5);
		Add<HingeJoint2D> (lancetta);
		// The pointer script gets both the wheel's body and its RouletteScript.
		Add<LancettaScript> (lancetta, l => { l.roulette = wheelBody; l.rouletteS = roulette; });
	}

	static void SkinMenu (Animator gameOverAnim, Animator saveMeAnim)
	{
		GameObject menu = Make ("MenuPanel");
		Anim (menu, "GameOverMenu");
		GameObject playerContent = Make ("PlayerContent", menu);
		GameObject carpetContent = Make ("CarpetContent", menu);
		// Each Content call creates exactly one child, and CharacterManager takes GetChild(0) of
		// it as subP or subC.
		RectTransform contentP = Content ("ContentP", playerContent);
		RectTransform contentC = Content ("ContentC", carpetContent);
		GameObject name = Make ("CharacterName", menu);
		Label ("CharacterNameDavanti", name);
		Label ("CharacterNameDietro", name);
		GameObject tappetoHero = Make ("TappetoHero", menu);
		Label ("TappetoHeroText", tappetoHero, "Carpet");
		GameObject tastoVideo = Make ("TastoVideo", menu);
		GameObject videoNumber = Make ("VideoNumber", tastoVideo);
		Label ("VideoNumberText", videoNumber);
		Add<CharacterManager> (menu, c => {
			c.characterName = name;
			c.tappetoHero = tappetoHero;
			c.tappetoHeroSprite = Add<Image> (Make ("TappetoHeroSprite", menu));
			c.skinButtonMenuSprite = Add<Image> (Make ("SkinButtonMenu", menu));
			c.skinButtonSprite = Add<Image> (Make ("SkinButton", menu));
			c.locked = Label ("Locked", menu);
			c.unlocked = Label ("Unlocked", menu);
			c.newSkinText = Make ("NewSkinText", menu);
			c.seleziona = Add<Button> (Make ("Seleziona", menu));
			c.selezionaTextDietro = Make ("SelezionaTextDietro", menu);
			c.scrittaSelect = Make ("ScrittaSelect", menu);
			c.tastoPlay = Make ("TastoPlay", menu);
			c.tastoVideo = tastoVideo;
			c.videoNumber = videoNumber;
			c.selezionaDavanti = Add<Image> (Make ("SelezionaDavanti", menu));
			c.selezionaDietro = Add<Image> (Make ("SelezionaDietro", menu));
			// The scroll view starts on the player content.
			c.slider = Add<ScrollRect> (Make ("Slider", menu), s => s.content = contentP);
			c.playerContent = playerContent;
			c.carpetContent = carpetContent;
			c.contentP = contentP;
			c.subP = contentP.transform.GetChild (0).gameObject;
			c.parentFittizioP = Make ("ParentFittizioP", playerContent).transform;
			c.parentVeroP = c.subP.transform;
			c.contentC = contentC;
			c.subC = contentC.transform.GetChild (0).gameObject;
			c.parentFittizioC = Make ("ParentFittizioC", carpetContent).transform;
			c.parentVeroC = c.subC.transform;
			c.gameOverPanelAnim = gameOverAnim;
			c.pannelloSaveMeAnim = saveMeAnim;
			c.skinItemPrefab = skinItemPrefab;
			// Found by name, which works only because Game created PlayerSkinContainer before
			// calling SkinMenu.
			c.playerSkinContainer = GameObject.Find ("PlayerSkinContainer");
			c.newHero = Make ("NewHero", menu);
			c.newCarpet = Make ("NewCarpet", menu);
			c.maninaHero = Make ("ManinaHero", menu);
			c.maninaCarpet = Make ("ManinaCarpet", menu);
		});
		GameObject stats = Make ("Stats", menu);
		Add<OptionMenuManager> (menu, o => {
			o.musicImage = Add<Image> (Make ("MusicIcon", menu));
			o.sfxImage = Add<Image> (Make ("SfxIcon", menu));
			o.pauseImage = Add<Image> (Make ("PauseIcon", menu));
			o.credits = Make ("Credits", menu);
			o.stats = stats;
			o.statsText = Label ("StatsText", stats);
			// Each pair is listed as off then on, and the pause pair as pause then play.
			o.musicIcons = new[] { Blank ("music_off"), Blank ("music_on") };
			o.sfxIcons = new[] { Blank ("sfx_off"), Blank ("sfx_on") };
			o.pauseIcons = new[] { Blank ("pause"), Blank ("play") };
		});
	}

	static RectTransform Content (string name, GameObject parent)
	{
		GameObject content = new GameObject (name, typeof (RectTransform));
		content.transform.SetParent (parent.transform, false);
		// "ContentP" becomes "SubP", and "ContentC" becomes "SubC". Both objects carry a
		// RectTransform from creation because they are UI.
		GameObject sub = new GameObject (name.Replace ("Content", "Sub"), typeof (RectTransform));
		sub.transform.SetParent (content.transform, false);
		return (RectTransform)content.transform;
	}
}
