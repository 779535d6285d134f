using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the example does: a launch in a new process is a new engine with the scripts'
/// statics back to their first values; commands are the example's own.
/// </summary>
static class Play
{
	static StringWriter output = new StringWriter ();
	public static string prefs, games;

	public static void Install (string prefsText = null, string gamesText = null)
	{
		string dir = Directory.CreateDirectory (Path.Combine (Path.GetTempPath (), "game-tests")).FullName;
		prefs = Path.Combine (dir, "test.prefs");
		games = Path.Combine (dir, "test.games");
		File.Delete (prefs);
		File.Delete (games);
		if (prefsText != null)
			File.WriteAllText (prefs, prefsText.Replace ("|", "\t"));
		if (gamesText != null)
			File.WriteAllText (games, gamesText.Replace ("|", "\t"));
	}

	/// <summary>A launch: Splash with its GameManager.</summary>
	public static void Launch ()
	{
		Console.SetOut (output = new StringWriter ());
		RotateWithTouch.shouldRotate = RotateWithTouch.shouldRotateSX = RotateWithTouch.shouldRotateDX = true;
		TutorialManager.primaPartita = VassoioHandler.primaPartita = true;
		TutorialManager.faiVedereTutorial = VassoioHandler.clicked = false;
		typeof (GameManager).GetField ("countMatchForSession", BindingFlags.Static | BindingFlags.NonPublic).SetValue (null, 0);
		UnityEngine.Random.InitState (7);
		Host.Launch (prefs, games);
	}

	/// <summary>
	/// A new install, straight into a match, a second in, when the hero's horns are on; a player past
	/// the tutorial unless asked for.
	/// </summary>
	public static void Match (string prefsText = "highscore|int|16", bool newPlayer = false)
	{
		Install (prefsText);
		Launch ();
		TutorialManager.primaPartita = newPlayer;
		Engine.LoadScene ("Game");
		Do ("wait 1.1");
	}

	public static void Do (string line) { Host.Command (line.Split (' ')); }

	public static string Out { get { return output.ToString (); } }

	public static void Clear () { output.GetStringBuilder ().Clear (); }

	public static GameObject Find (string name) { return GameObject.Find (name); }

	public static T Get<T> (string name) { return Find (name).GetComponent<T> (); }

	public static int Pref (string key) { return PlayerPrefs.GetInt (key); }

	public static GameManager Manager { get { return GameManager.Instance; } }

	public static string Text (string name) { return Get<UnityEngine.UI.Text> (name).text; }

	public static string State (string name) { return Get<Animator> (name).state; }

	public static int Count (string name) { return Engine.Objects ().Count (o => o.name == name); }

	/// <summary>Punches whatever comes, a second apart, until the condition holds.</summary>
	public static void PunchUntil (Func<bool> done, int tries = 60)
	{
		for (int i = 0; i < tries && !done (); i++) {
			if (GameObject.FindGameObjectWithTag ("boss") != null)
				Do ("touch PunchFront boss");
			else
				Do ("touch PunchFront enemy");
			Do ("wait 1");
		}
		Assert.True (done ());
	}
}
