// Stand-in for the game engine's player loop (UnityEngine): frames, script messages, coroutines,
// timers, scene loads, contacts and the host-facing calls that drive them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object wait;
		internal double resumeAt;
		internal int frame;
	}

	/// <summary>
	/// The host-facing part: scenes, prefabs and assets are registered here, and the host runs
	/// frames, presses keys, reports contacts and taps, and suspends the app.
	/// </summary>
	public static class Engine
	{
		class Timer
		{
			public Object owner;
			public bool owned;
			public double at;
			public float repeat;
			public int frame;
			public Action action;
		}

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Object> destroyQueue = new List<Object> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<Timer> timers = new List<Timer> ();
		static readonly List<Collider2D[]> contacts = new List<Collider2D[]> ();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly Dictionary<string, List<Object>> resources = new Dictionary<string, List<Object>> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		static string pendingLoad;
		static readonly List<AsyncOperation> pendingOperations = new List<AsyncOperation> ();
		static double fixedTime;
		internal static bool loading;
		internal static bool buildingPrefabs;

		/// <summary>Host-facing: runs after every frame, for the contacts that the host reports itself.</summary>
		public static Action afterFrame;
		public static int frameCount { get; private set; }
		public static string currentScene { get; private set; }
		public static bool quitRequested { get; internal set; }

		/// <summary>Clears every object, timer, scene, asset and setting, for a new launch in the same process.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in objects.ToList ())
				DestroyNow (go);
			objects.Clear ();
			destroyQueue.Clear ();
			coroutines.Clear ();
			timers.Clear ();
			contacts.Clear ();
			scenes.Clear ();
			resources.Clear ();
			keys.Clear ();
			pendingLoad = null;
			pendingOperations.Clear ();
			fixedTime = 0;
			frameCount = 0;
			currentScene = null;
			quitRequested = false;
			afterFrame = null;
			Time.Reset ();
		}

		/// <summary>The objects of the scene and those kept through loads.</summary>
		public static IEnumerable<GameObject> Objects () { return Live (); }

		public static void RegisterScene (string name, Action build) { scenes[name] = build; }

		public static void AddResource (string path, Object asset)
		{
			if (!resources.ContainsKey (path))
				resources[path] = new List<Object> ();
			resources[path].Add (asset);
		}

		internal static Object[] Resources (string path, Type type)
		{
			return resources.TryGetValue (path, out List<Object> list) ? list.Where (type.IsInstanceOfType).ToArray () : new Object[0];
		}

		/// <summary>Objects built inside build are prefabs: kept out of the scene until instantiated.</summary>
		public static T Prefab<T> (Func<T> build)
		{
			buildingPrefabs = true;
			try {
				return build ();
			} finally {
				buildingPrefabs = false;
			}
		}

		public static void LoadScene (string name)
		{
			pendingLoad = name;
			PerformLoad ();
		}

		public static void Frame ()
		{
			frameCount++;
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			fixedTime += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime) {
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				FixedStep ();
			}
			Time.deltaTime = frameDelta;
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.started)) {
				b.started = true;
				Call (b, "Start", null);
			}
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.started))
				Call (b, "Update", null);
			foreach (Timer t in timers.ToList ())
				if (frameCount > t.frame && Time.timeAsDouble >= t.at - 1e-6) {
					if (t.owned && t.owner == null) {
						timers.Remove (t);
						continue;
					}
					if (t.repeat > 0)
						t.at += t.repeat;
					else
						timers.Remove (t);
					Guard (t.action);
				}
			RunCoroutines (false);
			RunCoroutines (true);
			keys.Clear ();
			EndOfFrame ();
			afterFrame?.Invoke ();
			Time.timeAsDouble += Time.unscaledDeltaTime * Time.timeScale;
		}

		/// <summary>Runs every frame of the next given seconds, unscaled, both ends included.</summary>
		public static void Run (float seconds)
		{
			int frames = (int)Math.Round (seconds / Time.unscaledDeltaTime) + 1;
			for (int i = 0; i < frames && !quitRequested; i++)
				Frame ();
		}

		public static void Press (KeyCode key) { keys.Add (key); }

		public static void Tap (GameObject go)
		{
			if (go != null && go.activeInHierarchy)
				go.SendMessage ("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The app is suspended (true) or back (false).</summary>
		public static void Pause (bool paused)
		{
			foreach (MonoBehaviour b in Behaviours ())
				Call (b, "OnApplicationPause", paused);
		}

		public static void Quit ()
		{
			foreach (MonoBehaviour b in Behaviours ())
				Call (b, "OnApplicationQuit", null);
			quitRequested = true;
		}

		public static bool InContact (Collider2D a, Collider2D b)
		{
			return contacts.Any (p => (p[0] == a && p[1] == b) || (p[0] == b && p[1] == a));
		}

		/// <summary>
		/// Two colliders touch: both objects get OnTriggerEnter2D when a trigger is involved, else
		/// OnCollisionEnter2D; a trigger contact then sends OnTriggerStay2D each fixed step.
		/// </summary>
		public static bool Touch (Collider2D a, Collider2D b)
		{
			if (!Touching (a, b))
				return false;
			if (a.isTrigger || b.isTrigger) {
				contacts.Add (new[] { a, b });
				a.gameObject.SendMessage ("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage ("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
			} else {
				// A collision gets only this enter message, with no OnCollisionStay2D or
				// OnCollisionExit2D afterwards, whereas Unity's physics sends those while the
				// bodies touch and once they part.
				a.gameObject.SendMessage ("OnCollisionEnter2D", new Collision2D (b), SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage ("OnCollisionEnter2D", new Collision2D (a), SendMessageOptions.DontRequireReceiver);
			}
			return true;
		}

		static bool Touching (Collider2D a, Collider2D b)
		{
			return a != null && b != null && a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy;
		}

		internal static IEnumerable<GameObject> Live ()
		{
			return objects.Where (go => !go.destroyed).ToList ();
		}

		static List<MonoBehaviour> Behaviours ()
		{
			return Live ().Where (go => go.activeInHierarchy)
				.SelectMany (go => go.components.OfType<MonoBehaviour> ())
				.Where (b => b.enabled && b.awoken && !b.destroyed).ToList ();
		}

		static void FixedStep ()
		{
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.started))
				Call (b, "FixedUpdate", null);
			foreach (Rigidbody2D body in Live ().Where (go => go.activeInHierarchy).SelectMany (go => go.components.OfType<Rigidbody2D> ()).ToList ())
				body.Step (Time.fixedDeltaTime);
			foreach (Collider2D[] pair in contacts.ToList ()) {
				// A pair that no longer qualifies is dropped silently, with no OnTriggerExit2D,
				// which Unity sends to both objects when a trigger contact ends.
				if (!Touching (pair[0], pair[1]) || !(pair[0].isTrigger || pair[1].isTrigger)) {
					contacts.Remove (pair);
					continue;
				}
				pair[0].gameObject.SendMessage ("OnTriggerStay2D", pair[1], SendMessageOptions.DontRequireReceiver);
				pair[1].gameObject.SendMessage ("OnTriggerStay2D", pair[0], SendMessageOptions.DontRequireReceiver);
			}
		}

		static void EndOfFrame ()
		{
			while (destroyQueue.Count > 0) {
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt (0);
				if (o is GameObject go)
					DestroyNow (go);
				else if (o is Component c && c.owner != null) {
					c.destroyed = true;
					c.owner.components.Remove (c);
				} else
					o.destroyed = true;
			}
			objects.RemoveAll (go => go.destroyed);
			if (pendingLoad != null)
				PerformLoad ();
		}

		/// <summary>
		/// Marks the object, its children and their components destroyed without calling OnDisable
		/// or OnDestroy, which Unity sends to each script of a destroyed object.
		/// </summary>
		static void DestroyNow (GameObject go)
		{
			if (go.destroyed)
				return;
			foreach (Transform child in go.transform.children.ToList ())
				DestroyNow (child.gameObject);
			go.transform.parentValue?.children.Remove (go.transform);
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
		}

		internal static AsyncOperation RequestLoad (string name)
		{
			AsyncOperation op = new AsyncOperation ();
			pendingLoad = name;
			pendingOperations.Add (op);
			return op;
		}

		static void PerformLoad ()
		{
			string name = pendingLoad;
			pendingLoad = null;
			foreach (GameObject go in Live ().Where (go => go.transform.parent == null && !go.kept))
				DestroyNow (go);
			objects.RemoveAll (go => go.destroyed);
			contacts.Clear ();
			currentScene = name;
			Debug.Log ("Scene: " + name);
			int first = objects.Count;
			loading = true;
			try {
				scenes[name] ();
			} finally {
				loading = false;
			}
			foreach (GameObject go in objects.Skip (first).ToList ())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToList ())
						if (!c.awoken)
							WakeComponent (c);
			foreach (AsyncOperation op in pendingOperations)
				op.isDone = true;
			pendingOperations.Clear ();
		}

		/// <summary>The object and its children became active: Awake once, OnEnable each time.</summary>
		internal static void Wake (GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToList ())
				if (!c.awoken)
					WakeComponent (c);
				else if (c is MonoBehaviour b && b.enabled)
					Call (b, "OnEnable", null);
			foreach (Transform child in go.transform.children.ToList ())
				Wake (child.gameObject);
		}

		internal static void WakeComponent (Component c)
		{
			c.awoken = true;
			c.Awoken ();
			if (c is MonoBehaviour b) {
				Call (b, "Awake", null);
				if (b.enabled)
					Call (b, "OnEnable", null);
			}
		}

		internal static void StopCoroutinesIn (GameObject go)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner.gameObject == go || IsChildOf (c.owner.transform, go.transform))
					c.done = true;
		}

		static bool IsChildOf (Transform t, Transform ancestor)
		{
			for (Transform p = t.parent; p != null; p = p.parent)
				if (p == ancestor)
					return true;
			return false;
		}

		internal static GameObject Clone (GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			bool wasLoading = loading, wasBuilding = buildingPrefabs;
			loading = true;
			buildingPrefabs = false;
			GameObject root;
			try {
				root = CopyTree (original, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToList ())
					if (pair.Key is Component)
						CopyFields (pair.Key, pair.Value, map);
			} finally {
				loading = wasLoading;
				buildingPrefabs = wasBuilding;
			}
			root.name = original.name + "(Clone)";
			root.transform.position = position;
			root.transform.rotation = rotation;
			if (!loading && !buildingPrefabs)
				Wake (root);
			return root;
		}

		static GameObject CopyTree (GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = source.transform is RectTransform ? new GameObject (source.name, typeof (RectTransform)) : new GameObject (source.name);
			go.tag = source.tag;
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Skip (1)) {
				Component copy = (Component)Activator.CreateInstance (c.GetType ());
				copy.owner = go;
				go.components.Add (copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) {
				GameObject childCopy = CopyTree (child.gameObject, map);
				childCopy.transform.parentValue = go.transform;
				go.transform.children.Add (childCopy.transform);
			}
			return go;
		}

		static void CopyFields (Object source, Object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType (); t != typeof (Component); t = t.BaseType) {
				if (t == typeof (MonoBehaviour))
					continue;
				if (t == typeof (Behaviour) || t == typeof (Transform) || t == typeof (RectTransform)) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.Name != "parentValue" && f.Name != "children")
							f.SetValue (target, f.GetValue (source));
					continue;
				}
				// Copies every field the type declares, private and non-serialized ones included,
				// whereas Unity's Instantiate copies only serialized fields and leaves the others
				// at their defaults.
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue (target, Remap (f.GetValue (source), map));
			}
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue (o, out Object mapped))
				return mapped;
			if (value is Array array && typeof (Object).IsAssignableFrom (array.GetType ().GetElementType ())) {
				Array copy = Array.CreateInstance (array.GetType ().GetElementType (), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue (Remap (array.GetValue (i), map), i);
				return copy;
			}
			// Any other reference, such as a List or an int array, ends up shared by the original
			// and the clone, and a List's Object elements are not remapped, whereas Unity's
			// Instantiate gives the clone its own copy of each serialized list or array.
			return value;
		}

		internal static MethodInfo Method (Type type, string name, int parameters)
		{
			string key = type.FullName + "." + name + "/" + parameters;
			if (methods.TryGetValue (key, out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault (m => m.Name == name && m.GetParameters ().Length == parameters);
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a script's method by name; an exception is printed and the frame goes on.</summary>
		internal static bool Call (MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = null;
			if (arg != null)
				m = Method (b.GetType (), name, 1);
			bool withArg = m != null;
			m = m ?? Method (b.GetType (), name, 0);
			if (m == null)
				return false;
			Guard (() => {
				object result = m.Invoke (b, withArg ? new[] { arg } : null);
				if (result is IEnumerator routine)
					StartCoroutine (b, routine, null);
			});
			return true;
		}

		static void Guard (Action action)
		{
			try {
				action ();
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
			} catch (Exception e) {
				Debug.LogException (e);
			}
		}

		internal static void Schedule (Object owner, float delay, Action action, float repeat = 0)
		{
			timers.Add (new Timer { owner = owner, owned = !ReferenceEquals (owner, null), at = Time.timeAsDouble + delay, repeat = repeat, frame = frameCount, action = action });
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add (c);
			Step (c);
			return c;
		}

		static void Step (Coroutine c)
		{
			c.frame = frameCount;
			try {
				if (!c.routine.MoveNext ()) {
					c.done = true;
					return;
				}
			} catch (Exception e) {
				Debug.LogException (e);
				c.done = true;
				return;
			}
			object y = c.routine.Current;
			if (y is WaitForSeconds w)
				c.resumeAt = Time.timeAsDouble + w.seconds;
			if (y is IEnumerator nested)
				y = StartCoroutine (c.owner, nested, null);
			c.wait = y;
		}

		static void RunCoroutines (bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList ()) {
				if (c.done || c.owner == null) {
					c.done = true;
					continue;
				}
				bool ready;
				if (c.wait is WaitForEndOfFrame)
					ready = endOfFrame;
				else if (endOfFrame || frameCount <= c.frame)
					ready = false;
				else if (c.wait is WaitForSeconds)
					ready = Time.timeAsDouble >= c.resumeAt - 1e-6;
				else if (c.wait is AsyncOperation op)
					ready = op.isDone;
				else if (c.wait is Coroutine inner)
					ready = inner.done;
				else
					ready = true;
				if (ready)
					Step (c);
			}
			coroutines.RemoveAll (c => c.done);
		}
	}
}
