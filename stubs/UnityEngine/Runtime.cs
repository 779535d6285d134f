// Stand-in for the game engine's services and components (UnityEngine): time, input, prefs,
// resources, application, logging, animator, 2D physics, renderers, audio and textures.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeAsDouble;

		public static float time { get { return (float)timeAsDouble; } }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; } = 1f / 60;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;

		internal static void Reset ()
		{
			timeAsDouble = 0;
			deltaTime = 0;
			timeScale = 1;
		}
	}

	public enum KeyCode { None, Space, LeftArrow, RightArrow }

	public static class Input
	{
		/// <summary>The keys that the host pressed for this frame.</summary>
		public static bool GetKeyDown (KeyCode key) { return Engine.keys.Contains (key); }
		public static bool GetKey (KeyCode key) { return Engine.keys.Contains (key); }
	}

	/// <summary>A key-value store kept in the file that the host names; Save writes it.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		static string path;

		/// <summary>Host-facing: names the prefs file and reads what it holds.</summary>
		public static void Open (string file)
		{
			path = file;
			values.Clear ();
			if (!File.Exists (file))
				return;
			foreach (string line in File.ReadAllLines (file)) {
				string[] parts = line.Split ('\t');
				if (parts.Length < 3)
					continue;
				string text = string.Join ("\t", parts.Skip (2));
				if (parts[1] == "int")
					values[parts[0]] = int.Parse (text, CultureInfo.InvariantCulture);
				else if (parts[1] == "float")
					values[parts[0]] = float.Parse (text, CultureInfo.InvariantCulture);
				else
					values[parts[0]] = text;
			}
		}

		/// <summary>Host-facing: what the prefs hold now, a line each.</summary>
		public static IEnumerable<string> Entries () { return values.OrderBy (p => p.Key, StringComparer.Ordinal).Select (p => p.Key + " = " + p.Value); }

		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static int GetInt (string key, int defaultValue = 0) { return values.TryGetValue (key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat (string key, float defaultValue = 0) { return values.TryGetValue (key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { return values.TryGetValue (key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static void SetFloat (string key, float value) { values[key] = value; }
		public static void SetString (string key, string value) { values[key] = value; }
		public static void DeleteKey (string key) { values.Remove (key); }

		public static void Save ()
		{
			if (path == null)
				return;
			File.WriteAllLines (path, values.OrderBy (p => p.Key, StringComparer.Ordinal).Select (p =>
				p.Key + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Convert.ToString (p.Value, CultureInfo.InvariantCulture)));
		}
	}

	public static class Resources
	{
		public static Object[] LoadAll (string path, Type systemTypeInstance) { return Engine.Resources (path, systemTypeInstance); }
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static void LoadLevel (string name) { Engine.RequestLoad (name); }
		public static AsyncOperation LoadLevelAsync (string name) { return Engine.RequestLoad (name); }
		/// <summary>
		/// Only logs the address here, while Unity opens it.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log ("OpenURL: " + url); }

		public static void Quit ()
		{
			// Unity closes the player; this stub logs and sets a flag instead.
			Debug.Log ("Application.Quit");
			Engine.quitRequested = true;
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes here, unlike Unity, which reports the real display size.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
		public static void LogException (Exception exception) { Console.WriteLine ("Exception: " + exception); }
	}

	public class ScriptableObject : Object { }

	public class Sprite : Object
	{
		public Sprite (string name) { this.name = name; }
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public int sortingOrder;
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Only logs here; Unity plays the assigned clip.
		/// </summary>
		public void Play () { Debug.Log ("Audio: " + name + " plays"); }
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		public int width, height;

		/// <summary>
		/// The format and mipChain arguments are ignored here.
		/// </summary>
		public Texture2D (int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Both bodies are empty, so no pixels are copied; Unity's ReadPixels copies from the
		/// active render target.
		/// </summary>
		public void ReadPixels (Rect source, int destX, int destY) { }
		public void Apply () { }
	}

	public struct AnimatorStateInfo
	{
		internal string state;

		public bool IsName (string name) { return state == name; }
	}

	/// <summary>
	/// Plays states and triggers by name. Clips are art, so the host attaches to a trigger or state
	/// the messages its clip sends (its animation events), with their time into the clip; a trigger
	/// does not restart its clip while that clip is still playing.
	/// </summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		public string state = "";
		public string defaultState;
		double playingUntil;
		List<(string key, string message, float delay)> events = new List<(string, string, float)> ();

		public void AddEvent (string stateOrTrigger, string message, float delay = 0) { events.Add ((stateOrTrigger, message, delay)); }

		public void Play (string stateName) { Enter (stateName); }

		public void SetTrigger (string trigger)
		{
			if (enabled && !(trigger == state && Time.timeAsDouble < playingUntil))
				Enter (trigger);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) { return new AnimatorStateInfo { state = state }; }

		internal override void Awoken ()
		{
			if (defaultState != null && state == "")
				Enter (defaultState);
		}

		void Enter (string key)
		{
			state = key;
			GameObject go = gameObject;
			playingUntil = Time.timeAsDouble;
			foreach (var e in events.Where (e => e.key == key)) {
				playingUntil = Math.Max (playingUntil, Time.timeAsDouble + e.delay);
				Engine.Schedule (go, e.delay, () => go.SendMessage (e.message, SendMessageOptions.DontRequireReceiver));
			}
		}
	}

	public enum ForceMode2D { Force, Impulse }

	/// <summary>Moves by its velocity and turns by its angular velocity each fixed step unless kinematic.</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;

		/// <summary>
		/// The mode is ignored and force is divided by mass at once; in Unity, ForceMode2D.Force
		/// scales by the physics step, and torque acts through inertia rather than mass.
		/// </summary>
		public void AddForce (Vector2 force, ForceMode2D mode = ForceMode2D.Force) { velocity += force / mass; }
		public void AddTorque (float torque, ForceMode2D mode = ForceMode2D.Force) { angularVelocity += torque / mass; }

		internal void Step (float dt)
		{
			// No gravity is applied here, unlike Unity, where a non-kinematic body falls by its
			// gravity scale.
			if (isKinematic)
				return;
			velocity = velocity * (1 / (1 + dt * drag));
			angularVelocity *= 1 / (1 + dt * angularDrag);
			transform.position = transform.position + (Vector3)(velocity * dt);
			transform.rotation = transform.rotation * Quaternion.Euler (0, 0, angularVelocity * dt);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class BoxCollider2D : Collider2D { }

	public class Collision2D
	{
		public Collider2D collider { get; private set; }

		internal Collision2D (Collider2D other) { collider = other; }
	}

	public struct JointAngleLimits2D
	{
		public float min, max;
	}

	public class HingeJoint2D : Behaviour
	{
		public JointAngleLimits2D limits;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color32 color = new Color32 (255, 255, 255, 255);
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class ScrollRect : Behaviour
	{
		public RectTransform content;
	}
}
