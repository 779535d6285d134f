/*
 * Runs the host as a console program. Main launches with a prefs file and a games-service file
 * taken from the arguments or from defaults, then reads commands from standard input until input
 * ends or the engine reports a quit request. Each command is echoed with "> ", split into words
 * and handled by Command. Commands that act on the game are followed by one Engine.Frame, while
 * wait, show, prefs, quit and unknown words return before it. Click and Touch resolve their
 * objects by name, or by name or tag, among active objects.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's input: typed commands, one a line, each followed by a frame.
/// </summary>
public static partial class Host
{
	public static int Main (string[] args)
	{
		string prefs = args.Length > 0 ? args[0] : "player.prefs";
		string services = args.Length > 1 ? args[1] : "player.games";
		Launch (prefs, services);
		string line;
		// The && order checks quitRequested before reading another line.
		while (!Engine.quitRequested && (line = Console.ReadLine ()) != null) {
			// Only lines whose first character is '#' are comments, because StartsWith is tested
			// on the untrimmed line.
			if (line.Trim ().Length == 0 || line.StartsWith ("#"))
				continue;
			Console.WriteLine ("> " + line);
			// RemoveEmptyEntries keeps repeated spaces from producing empty words.
			Command (line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries));
		}
		if (!Engine.quitRequested)
			Engine.Quit ();
		return 0;
	}

	public static void Command (params string[] words)
	{
		switch (words[0]) {
		case "wait":
			// Parsed with the invariant culture, so "0.5" reads the same under any locale.
			// Returning here skips the extra frame.
			Engine.Run (float.Parse (words[1], System.Globalization.CultureInfo.InvariantCulture));
			return;
		case "key":
			Engine.Press (Enum.Parse<KeyCode> (words[1]));
			break;
		case "tap":
			Engine.Tap (Find (words[1]));
			break;
		case "click":
			Click (Find (words[1]), words[2]);
			break;
		case "touch":
			Touch (words[1], words[2]);
			break;
		case "pause":
		case "resume":
			Engine.Pause (words[0] == "pause");
			break;
		case "dialog":
			AndroidDialog.Answer (words[1] == "yes" ? AndroidDialogResult.YES : AndroidDialogResult.NO);
			break;
		case "show":
			Show ();
			return;
		case "prefs":
			foreach (string entry in PlayerPrefs.Entries ())
				Console.WriteLine (entry);
			return;
		case "quit":
			Engine.Quit ();
			return;
		default:
			Console.WriteLine ("commands: wait SECONDS, key KEYCODE, tap OBJECT, click OBJECT METHOD, touch A B, pause, resume, dialog yes|no, show, prefs, quit");
			return;
		}
		// Reached only by the input commands (key, tap, click, touch, pause, resume, dialog), each
		// of which gets exactly one frame.
		Engine.Frame ();
	}

	static GameObject Find (string name)
	{
		GameObject go = GameObject.Find (name);
		if (go == null)
			Console.WriteLine ("No active object " + name);
		return go;
	}

	/// <summary>A UI button calling a public method of that object's script.</summary>
	public static void Click (GameObject go, string method)
	{
		if (go == null)
			return;
		// Only MonoBehaviours on the object itself are searched, not those on its children. The
		// first one with a public, parameterless instance method of that name is invoked, and the
		// rest are ignored.
		foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour> ().Where (b => b.gameObject == go)) {
			MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
			if (m != null) {
				m.Invoke (b, null);
				return;
			}
		}
		Console.WriteLine ("No public method " + method + " on " + go.name);
	}

	/// <summary>A name or a tag: of the objects with it whose collider is on and that do not touch the other already, the nearest, the first to arrive.</summary>
	public static void Touch (string a, string b)
	{
		// The first collider is chosen with no reference point. The second skips colliders already
		// touching the first and picks the nearest of the rest.
		Collider2D first = Collider (a, null);
		Collider2D second = Collider (b, first);
		if (first == null || second == null || !Engine.Touch (first, second))
			Console.WriteLine ("No contact between " + a + " and " + b);
	}

	static Collider2D Collider (string nameOrTag, Collider2D other)
	{
		// With no other collider every distance key is 0, so the stable OrderBy keeps
		// Engine.Objects order and the first match wins.
		return Engine.Objects ().Where (o => (o.name == nameOrTag || o.tag == nameOrTag) && o.activeInHierarchy).Select (o => o.GetComponent<Collider2D> ())
			.Where (c => c != null && c.enabled && (other == null || !Engine.InContact (c, other)))
			.OrderBy (c => other == null ? 0 : Vector3.Distance (c.transform.position, other.transform.position)).FirstOrDefault ();
	}

	static void Show ()
	{
		foreach (GameObject go in Engine.Objects ().Where (o => o.activeInHierarchy)) {
			string line = go.name;
			Animator a = go.GetComponent<Animator> ();
			if (a != null)
				line += " [" + a.state + "]";
			Text t = go.GetComponent<Text> ();
			if (t != null && t.text.Length > 0)
				line += " \"" + t.text.Replace ("\n", " ") + "\"";
			Console.WriteLine (line);
		}
	}
}
