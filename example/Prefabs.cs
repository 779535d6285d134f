/*
 * Builds the game's assets inside the callback given to Engine.Prefab: the player and carpet
 * skins, standalone prefabs kept in static fields, enemies and bosses registered by name in the
 * prefabs dictionary, and spawn patterns added under the "patterns" resource. Small helpers create
 * a GameObject and attach components with their fields set, so each builder reads as a list of
 * components. The order of the builders matters: BuildPatterns looks up enemy and boss names in
 * prefabs, so BuildEnemies and BuildBosses must run before it. Animators are given (clip, message,
 * delay) events so the scripts receive the calls their clips send.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's assets: skins, prefabs, patterns, backgrounds and blood, built from blank
/// placeholders with their inspector fields set. Animation clips are art, so each animator gets
/// the messages its clips send.
/// </summary>
public static partial class Host
{
	/// <summary>
	/// Filled by BuildAssets and handed to each GameManager that Manager in the scenes creates.
	/// </summary>
	public static PlayerSkinElement[] playerSkins;
	public static CarpetSkinElement[] carpetSkins;
	/// <summary>
	/// Prefabs that the scenes reference directly rather than by name.
	/// </summary>
	public static GameObject destroyEnemyAfterDie, loadingPrefab, cookiePrefab, bloodPrefab, skinItemPrefab;
	/// <summary>
	/// Keyed by prefab name. Enemy, Boss and BuildBosses assign through the indexer, so a repeated
	/// name replaces the earlier entry instead of throwing. Pattern reads it to turn enemy names
	/// into prefabs, and the Game scene reaches the Lizard prefab through it.
	/// </summary>
	public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();

	/// <summary>
	/// The tag is set only when one is given. Parenting uses worldPositionStays false, so x and y
	/// are local to the parent, and z is always 0.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, string tag = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject (name);
		if (tag != null)
			go.tag = tag;
		if (parent != null)
			go.transform.SetParent (parent.transform, false);
		go.transform.localPosition = new Vector3 (x, y, 0);
		return go;
	}

	/// <summary>
	/// The set callback runs right after AddComponent and before the component is returned, so its
	/// fields are filled in before any other builder code can use it.
	/// </summary>
	static T Add<T> (GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T> ();
		set?.Invoke (c);
		return c;
	}

	/// <summary>
	/// Events are added in the order given, so two events on the same clip keep their listed order,
	/// whatever their delays.
	/// </summary>
	static Animator Anim (GameObject go, string defaultState = null, params (string key, string message, float delay)[] events)
	{
		Animator a = Add<Animator> (go, x => x.defaultState = defaultState);
		foreach (var e in events)
			a.AddEvent (e.key, e.message, e.delay);
		return a;
	}

	/// <summary>
	/// Every trigger here is a CircleCollider2D. Passing enabled false lets an object such as the
	/// fire ball or Gaga start with its collider off.
	/// </summary>
	static Collider2D Trigger (GameObject go, bool enabled = true)
	{
		return Add<CircleCollider2D> (go, c => { c.isTrigger = true; c.enabled = enabled; });
	}

	/// <summary>
	/// The defaults give a kinematic body of mass 0.5 with no drag, which enemies and bosses use.
	/// Heroes and the cookie pass kinematic false so physics moves them.
	/// </summary>
	static Rigidbody2D Body (GameObject go, float mass = 0.5f, bool kinematic = true, float drag = 0)
	{
		return Add<Rigidbody2D> (go, b => { b.mass = mass; b.isKinematic = kinematic; b.drag = drag; });
	}

	static Sprite Blank (string name) { return new Sprite (name); }

	static void BuildAssets ()
	{
		// Each skin takes id, display name, best score, total score and whether it unlocks by
		// video. Only Clown and Golden set the video flag, and both use 1000 and 100000 as their
		// scores.
		Engine.Prefab (() => {
			playerSkins = new[] {
				Hero ("defaultplayer", "Johnny", 0, 0, false),
				Hero ("hulk", "Hulk", 20, 100, false),
				Hero ("hendrix", "Hendrix", 40, 300, false),
				Hero ("clown", "Clown", 1000, 100000, true),
			};
			// Carpets are plain data: their character is a sprite, not a GameObject hierarchy like
			// a hero's.
			carpetSkins = new[] {
				Carpet ("classic", "Classic", 0, 0, false),
				Carpet ("flying", "Flying", 10, 50, false),
				Carpet ("persian", "Persian", 30, 200, false),
				Carpet ("golden", "Golden", 1000, 100000, true),
				Carpet ("rainbow", "Rainbow", 60, 500, false),
			};

			// Scenes.SweepAfterDeath finds clones of this object by the name
			// "DestroyEnemyAfterDie(Clone)", so renaming it here would break that lookup.
			destroyEnemyAfterDie = Make ("DestroyEnemyAfterDie");
			Add<DestroyEnemy> (destroyEnemyAfterDie);
			Add<BoxCollider2D> (destroyEnemyAfterDie, c => c.isTrigger = true);

			loadingPrefab = Make ("Loading");
			Add<SpriteRenderer> (loadingPrefab);

			cookiePrefab = Make ("Cookie");
			Add<CookieBEah> (cookiePrefab);
			Trigger (cookiePrefab);
			// A non-kinematic body of mass 1, unlike the kinematic bodies that enemies and bosses
			// get.
			Body (cookiePrefab, 1, false);

			bloodPrefab = Make ("Blood");
			Add<BloodScript> (bloodPrefab);
			Add<SpriteRenderer> (bloodPrefab);
			Engine.AddResource ("bloods", bloodPrefab);

			GameObject ground1 = Make ("Ground1");
			Add<SpriteRenderer> (ground1);
			GameObject ground2 = Make ("Ground2");
			Add<SpriteRenderer> (ground2);
			Add<SecondRun> (ground2);
			// Both grounds are registered under "grounds" in this order, and only the second
			// carries SecondRun.
			Engine.AddResource ("grounds", ground1);
			Engine.AddResource ("grounds", ground2);

			// Created with a RectTransform from the start because it is a UI item. Its Preview
			// child holds the Image and an Animator that starts in Idle.
			skinItemPrefab = new GameObject ("SkinItem", typeof (RectTransform));
			GameObject preview = Make ("Preview", skinItemPrefab);
			Add<Image> (preview);
			Anim (preview, "Idle");

			// These must run in this order, because BuildPatterns resolves enemy and boss names in
			// prefabs.
			BuildEnemies ();
			BuildBosses ();
			BuildPatterns ();
			return 0;
		});
	}

	/// <summary>
	/// Builds a hero hierarchy. The root has a collider and a non-kinematic body with mass 10 and
	/// drag 2. Its Player child carries the sprite, animator and Player script, and holds Horns (a
	/// trigger 0.3 above) and Triggers, which contains the three punch colliders. Shadow is a
	/// sibling of Player under the root.
	/// </summary>
	static PlayerSkinElement Hero (string id, string name, int best, int total, bool video)
	{
		GameObject root = Make ("Hero_" + id);
		Add<CircleCollider2D> (root);
		Body (root, 10, false, 2);
		GameObject player = Make ("Player", root);
		Add<SpriteRenderer> (player);
		// The front punch and SuperPunch send "shake", and the side punches send "shakeShort". All
		// of them fire after 0.1 s, except SuperPunch at 0.2 s. Die sends DestroyAfterDie after 1
		// s.
		Anim (player, "Idle", ("PunchFront", "shake", 0.1f), ("PunchSx", "shakeShort", 0.1f), ("PunchSx2", "shakeShort", 0.1f),
			("PunchDx", "shakeShort", 0.1f), ("SuperPunch", "shake", 0.2f), ("Die", "DestroyAfterDie", 1f));
		GameObject horns = Make ("Horns", player, null, 0, 0.3f);
		GameObject shadow = Make ("Shadow", root);
		GameObject triggers = Make ("Triggers", player);
		Player p = Add<Player> (player, x => { x.nome = name; x.trigger = triggers; x.sideFX = true; });
		// This is the Animator that Anim just added, so all three punches drive the same animator
		// as the Player script.
		Animator animator = player.GetComponent<Animator> ();
		// Punch triggers sit relative to Triggers: front at (0, 1), left at (-1, 0) and right at
		// (1, 0). Only the left one is given a second animation.
		Collider2D front = Punch ("PunchFront", triggers, p, animator, "PunchFront", "", true, 0, 1);
		Collider2D sx = Punch ("PunchSx", triggers, p, animator, "PunchSx", "PunchSx2", false, -1, 0);
		Collider2D dx = Punch ("PunchDx", triggers, p, animator, "PunchDx", "", false, 1, 0);
		Trigger (horns);
		// PlayerDeath receives all three punch colliders along with the shadow and the timing
		// values.
		Add<PlayerDeath> (horns, d => {
			d.player = p;
			d.shadow = shadow;
			d.triggers = new[] { front, sx, dx };
			d.throwPlayerAway = true;
			d.volando = Blank ("volando");
			d.delayToDie = 0.5f;
			d.showGameOverPanelAfterDieDelay = 1f;
		});
		// character is the root, so the whole hierarchy (collider, body, player, horns, shadow,
		// punches) belongs to the skin.
		PlayerSkinElement skin = new PlayerSkinElement { id = id, name = name, bestScore = best, totalScore = total, unlockWithVideo = video, character = root };
		skin.preview = Blank (id + "_preview");
		skin.previewLocked = Blank (id + "_locked");
		skin.capoccia = Blank (id + "_head");
		return skin;
	}

	/// <summary>
	/// Returns the punch's trigger collider so the hero can hand it to PlayerDeath.
	/// </summary>
	static Collider2D Punch (string name, GameObject parent, Player player, Animator animator, string animation1, string animation2, bool front, float x, float y)
	{
		GameObject go = Make (name, parent, null, x, y);
		Add<PunchOut> (go, o => {
			o.player = player;
			o.playerAnimator = animator;
			o.playerAnimationDuration = 0.3f;
			o.Animation1 = animation1;
			o.Animation2 = animation2;
			o.frontPunch = front;
		});
		return Trigger (go);
	}

	static CarpetSkinElement Carpet (string id, string name, int best, int total, bool video)
	{
		return new CarpetSkinElement {
			id = id, name = name, bestScore = best, totalScore = total, unlockWithVideo = video,
			preview = Blank (id + "_preview"), previewLocked = Blank (id + "_locked"), spicchio = Blank (id + "_slice"), character = Blank (id)
		};
	}

	/// <summary>An enemy whose die clip counts the kill and removes it.</summary>
	static GameObject Enemy (string name, float speed, params (string key, string message, float delay)[] events)
	{
		// The "enemy" tag is what EnemyPool checks on entering the carpet and what SweepAfterDeath
		// searches for.
		GameObject go = Make (name, null, "enemy");
		Add<SpriteRenderer> (go);
		Trigger (go);
		Body (go);
		// The common events come first and the caller's extras are appended. On die, stopSound and
		// isDead fire at once and Die follows after 0.5 s. On hit, "hit" fires at once.
		List<(string, string, float)> all = new List<(string, string, float)> { ("die", "stopSound", 0), ("die", "isDead", 0), ("die", "Die", 0.5f), ("hit", "hit", 0) };
		all.AddRange (events);
		Anim (go, "walk", all.ToArray ());
		Add<EnemyMovement> (go, m => { m.nome = name; m.velocita = speed; });
		// Names are lowercased here, so "Gallina" becomes "gallina", while boss names are passed
		// in already lowercase.
		Add<DeathCheck> (go, d => d.enemyName = name.ToLower ());
		prefabs[name] = go;
		return go;
	}

	static void BuildEnemies ()
	{
		Enemy ("Gallina", 2);
		// Vecchietta's "stop" clip sends nowGo after 1 s.
		Add<StopAndGoScript> (Enemy ("Vecchietta", 2, ("stop", "nowGo", 1f)));
		Add<StrangeMovementScript> (Enemy ("Skater", 2));
		Add<InverseMovementScript> (Enemy ("Miley", 2));
		// Elefante moves at 1.5, and its "second" clip calls DoubleAttackScript.secondAttack after
		// 0.8 s. That call turns doubleAttack off, makes the body kinematic with zero velocity,
		// re-enables the collider and sends the enemy back toward the origin.
		Add<DoubleAttackScript> (Enemy ("Elefante", 1.5f, ("second", "secondAttack", 0.8f)));
		Add<OnDiskDetector> (Enemy ("Lizard", 2));
	}

	/// <summary>
	/// Each call makes a new object, so every boss gets its own intro, whose Intro clip sends "die"
	/// after 2 s.
	/// </summary>
	static GameObject Intro (string name)
	{
		GameObject go = Make ("Intro" + name);
		Add<IntroBossScript> (go);
		Anim (go, "Intro", ("Intro", "die", 2f));
		return go;
	}

	/// <summary>
	/// Bosses are tagged "boss". A DeathCheck is added only when enemyName is given, so the shark
	/// gets none.
	/// </summary>
	static GameObject Boss (string name, string enemyName, bool colliderOn = true)
	{
		GameObject go = Make (name, null, "boss");
		Add<SpriteRenderer> (go);
		Trigger (go, colliderOn);
		Body (go);
		if (enemyName != null)
			Add<DeathCheck> (go, d => { d.isBoss = true; d.enemyName = enemyName; });
		prefabs[name] = go;
		return go;
	}

	static void BuildBosses ()
	{
		GameObject forbicione = Boss ("Forbicione", "forbicione");
		Anim (forbicione, "walk", ("hit", "sound", 0), ("teleportoff", "stop", 0), ("teleporton", "teleportOnSound", 0),
			("die", "Die", 0.5f), ("die", "isDead", 0.5f));
		Add<BossMovement> (forbicione, b => b.introAnimation = Intro ("Forbicione"));

		// A separate object handed to DiscoBoss as the prefab for its ball.
		GameObject ball = Make ("DiscoBall");
		Anim (ball, "Down");
		GameObject disco = Boss ("Disco", "discostu");
		Anim (disco, "walk", ("hitted", "missSound", 0), ("hitted", "teleport", 0.6f), ("die", "deathSound", 0), ("die", "die", 0.6f), ("die", "isDead", 0.6f));
		Add<DiscoBoss> (disco, d => { d.introAnimation = Intro ("Disco"); d.discoBallPrefab = ball; });

		// The shark has no DeathCheck of its own. The "Boss" object wraps it with a DeathCheck
		// named "pasqualo" and a PasqualoManager, and it is registered as prefabs["Boss"]. That is
		// the entry BossPattern("Boss") resolves, in the pattern named "BossBoss".
		GameObject shark = Boss ("Shark", null);
		Anim (shark, "swim", ("hitted", "MordiSound", 0), ("die", "ScompariSound", 0), ("die", "Die", 0.3f));
		Add<pasqualoMovement> (shark, s => s.life = 1);
		GameObject pack = Make ("Boss", null, "boss");
		Add<DeathCheck> (pack, d => { d.isBoss = true; d.enemyName = "pasqualo"; });
		prefabs["Boss"] = pack;
		Add<PasqualoManager> (pack, m => { m.shark = shark; m.introAnimation = Intro ("Pasqualo"); });

		// The fire ball is tagged "enemy" but starts with its collider off. Its Fly clip sends
		// "active" after 0.3 s.
		GameObject fire = Make ("fireBall", null, "enemy");
		Trigger (fire, false);
		Body (fire);
		Anim (fire, "Fly", ("Fly", "active", 0.3f), ("die", "active", 0.1f));
		Add<fireBall> (fire);
		// Gaga starts with its collider disabled, and its own transform serves as the spawn point
		// for fire balls.
		GameObject gaga = Boss ("Gaga", "gaga", false);
		Anim (gaga, "idle", ("fireBall", "sound", 0), ("fireBall", "pallaDiFuoco", 0.2f), ("teleportoff", "teleportOffSound", 0),
			("teleporton", "teleportOnSound", 0), ("die", "deathSound", 0), ("die", "die", 0.5f), ("die", "isDead", 0.5f));
		Add<gaga_movement> (gaga, g => { g.introAnimation = Intro ("Gaga"); g.fireBall = fire; g.fireSpawn = gaga.transform; });

		GameObject rotation = Make ("rotation");
		Add<BossRotation> (rotation, r => { r.turnSpeed = 30; r.verse = 1; });
		GameObject blue = Vial ("fialettaBlu");
		GameObject red = Vial ("fialettaRossa");
		GameObject scienziato = Boss ("Scienziato", "scienziato");
		// A child 0.5 above the scientist's origin, from which the vials are thrown.
		GameObject fireSpawn = Make ("FireSpawn", scienziato, null, 0, 0.5f);
		Anim (scienziato, "idle", ("attack", "sound", 0), ("attack", "throwBoccietta", 0.3f), ("die", "deathSound", 0), ("die", "die", 0.5f), ("die", "isDead", 0.5f));
		Add<ScienziatoBoss> (scienziato, s => {
			s.introAnimation = Intro ("Scienziato");
			s.rotation = rotation;
			s.fialettablu = blue;
			s.fialettarossa = red;
			s.fireSpawn = fireSpawn.transform;
			s.timeBetweenAttack = 1.5f;
		});
	}

	/// <summary>
	/// A vial is an enemy-tagged projectile that moves like an enemy (named "Fialetta", speed 2)
	/// and carries fireBall. It is not registered in prefabs. Its die clip sends "active" after 0.1
	/// s and "Die" after 2 s.
	/// </summary>
	static GameObject Vial (string name)
	{
		GameObject go = Make (name, null, "enemy");
		Trigger (go);
		Body (go);
		Anim (go, "fly", ("die", "active", 0.1f), ("die", "Die", 2f));
		Add<EnemyMovement> (go, m => { m.nome = "Fialetta"; m.velocita = 2; });
		Add<fireBall> (go);
		return go;
	}

	static PatternElement Pattern (string name, int stage, int level, int hardness, bool nextStage, string[] enemies, Vector2[] order, Vector2[] rates, int[] points)
	{
		// When points is null, spawnPointOrder becomes { 0 } and randomPoint is true. Otherwise
		// the given order is used and randomPoint is false. For example, FirstStepsHard passes
		// null and so spawns at random points. An enemy name missing from prefabs throws here.
		PatternElement p = new PatternElement {
			name = name, stage = stage, levelOrder = level, hardnessLevel = hardness, nextStage = nextStage,
			EnemyTypes = Array.ConvertAll (enemies, e => prefabs[e]), EnemyTypesOrder = order, rateIncrease = rates,
			spawnPointOrder = points ?? new[] { 0 }, randomPoint = points == null
		};
		// The Game scene gathers these with Resources.LoadAll("patterns") and copies the first one
		// it gets into its Pattern component.
		Engine.AddResource ("patterns", p);
		return p;
	}

	static PatternElement BossPattern (string name, int stage, int level, bool nextStage)
	{
		// Example: BossPattern("Disco", 2, 2, true) gives "BossDisco" with hardness 0, the single
		// prefab "Disco", order (0, 1), rate (1, 1) and spawn point 0.
		return Pattern ("Boss" + name, stage, level, 0, nextStage, new[] { name }, new[] { new Vector2 (0, 1) }, new[] { new Vector2 (1, 1) }, new[] { 0 });
	}

	/// <summary>Two levels a stage: stage 1 of enemies, then the five bosses, each in a pattern of its own.</summary>
	static void BuildPatterns ()
	{
		// Stage 1 level 1 has two variants with hardness 1 and 2. Crowd is level 2, and it alone
		// in stage 1 sets nextStage.
		Pattern ("FirstSteps", 1, 1, 1, false, new[] { "Gallina", "Vecchietta" },
			new[] { new Vector2 (0, 2), new Vector2 (1, 1) }, new[] { new Vector2 (2, 3) }, new[] { 0, 3, 6 });
		Pattern ("FirstStepsHard", 1, 1, 2, false, new[] { "Gallina", "Skater" },
			new[] { new Vector2 (1, 1), new Vector2 (0, 3) }, new[] { new Vector2 (1.5f, 2), new Vector2 (1, 2) }, null);
		Pattern ("Crowd", 1, 2, 0, true, new[] { "Miley", "Elefante", "Lizard", "Gallina" },
			new[] { new Vector2 (0, 1), new Vector2 (1, 1), new Vector2 (2, 1), new Vector2 (3, 1) }, new[] { new Vector2 (2, 4) }, new[] { 1, 5, 9 });
		// Stages 2 and 3 each have two boss levels, with nextStage set on the second. Stage 4 has
		// only the scientist. Two levels a stage matches levelForStage = 2 in the Game scene.
		BossPattern ("Forbicione", 2, 1, false);
		BossPattern ("Disco", 2, 2, true);
		BossPattern ("Boss", 3, 1, false);
		BossPattern ("Gaga", 3, 2, true);
		BossPattern ("Scienziato", 4, 1, true);
	}
}
