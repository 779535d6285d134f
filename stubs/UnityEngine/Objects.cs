// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components,
// transforms, messages and instantiation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator == (Object a, Object b)
		{
			bool aNull = ReferenceEquals (a, null) || a.destroyed;
			bool bNull = ReferenceEquals (b, null) || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return o != null; }
		public override bool Equals (object o) { return o is Object other ? this == other : base.Equals (o); }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return name; }

		public static void Destroy (Object obj) { Destroy (obj, 0); }

		/// <summary>Takes effect at the end of the frame, or after the delay.</summary>
		public static void Destroy (Object obj, float t)
		{
			if (obj == null)
				return;
			if (t <= 0)
				Engine.destroyQueue.Add (obj);
			else
				Engine.Schedule (null, t, () => Engine.destroyQueue.Add (obj));
		}

		public static void DontDestroyOnLoad (Object target)
		{
			// Here any object, root or not, marks the root of its hierarchy as kept. Unity keeps
			// only root objects, or components on them, and warns for any other object.
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			go.transform.root.gameObject.kept = true;
		}

		public static Object Instantiate (Object original)
		{
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			GameObject clone = Engine.Clone (go, go.transform.position, go.transform.rotation);
			return original is GameObject ? clone : (Object)clone.GetComponent (original.GetType ());
		}

		/// <summary>
		/// Returns the cloned GameObject even when the original is a Component, unlike Unity, which
		/// returns the matching component of the clone.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			return Engine.Clone (go, position, rotation);
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			foreach (GameObject go in Engine.Live ())
				if (go.activeInHierarchy) {
					T c = go.GetComponent<T> ();
					if (c != null)
						return c;
				}
			return null;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelfValue = true;
		internal bool isPrefab;
		internal bool kept;
		public string tag = "Untagged";

		/// <summary>With RectTransform among the types, the object gets a RectTransform as its transform.</summary>
		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			Transform t = types.Contains (typeof (RectTransform)) ? new RectTransform () : new Transform ();
			Attach (t);
			isPrefab = Engine.buildingPrefabs;
			if (!isPrefab)
				Engine.objects.Add (this);
			foreach (Type type in types)
				if (type != typeof (RectTransform))
					AddComponent (type);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.activeSelfValue)
						return false;
				return !destroyed;
			}
		}

		public void SetActive (bool value)
		{
			if (activeSelfValue == value)
				return;
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			if (isPrefab)
				return;
			if (!wasActive && activeInHierarchy)
				Engine.Wake (this);
			else if (wasActive && !activeInHierarchy)
				Engine.StopCoroutinesIn (this);
		}

		internal void Attach (Component c)
		{
			c.owner = this;
			components.Add (c);
		}

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			Attach (c);
			if (!isPrefab && !Engine.loading && activeInHierarchy)
				Engine.WakeComponent (c);
			return c;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType (c) && !c.destroyed)
					return c;
			return null;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }

		/// <summary>This object first, then its active children, depth first.</summary>
		public T GetComponentInChildren<T> ()
		{
			T[] all = GetComponentsInChildren<T> ();
			return all.Length > 0 ? all[0] : default (T);
		}

		public T[] GetComponentsInChildren<T> ()
		{
			List<T> found = new List<T> ();
			Collect (this, found, true);
			return found.ToArray ();
		}

		/// <summary>Like the engine: components on inactive objects are not returned.</summary>
		static void Collect<T> (GameObject go, List<T> found, bool self)
		{
			if (self ? !go.activeInHierarchy && !go.isPrefab : !go.activeSelfValue)
				return;
			foreach (Component c in go.components)
				if (c is T t && !c.destroyed)
					found.Add (t);
			foreach (Transform child in go.transform.children)
				Collect (child.gameObject, found, false);
		}

		public void SendMessage (string methodName) { SendMessage (methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { SendMessage (methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage (methodName, null, options); }

		/// <summary>Calls the method on every script of this object, whatever its access modifier.</summary>
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ())
				if (!b.destroyed)
					received |= Engine.Call (b, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		/// <summary>Active objects only.</summary>
		public static GameObject Find (string name)
		{
			// Compares the whole name only. Unity's GameObject.Find also takes a path through the
			// hierarchy separated by /.
			return Engine.Live ().FirstOrDefault (go => go.name == name && go.activeInHierarchy);
		}

		/// <summary>
		/// Any tag string works here, and a tag that is not defined just gives null (or an empty
		/// array below). Unity throws for a tag not defined in its tag settings.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Engine.Live ().FirstOrDefault (go => go.tag == tag && go.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.Live ().Where (go => go.tag == tag && go.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T> () { return owner.GetComponent<T> (); }
		public Component GetComponent (Type type) { return owner.GetComponent (type); }
		public T GetComponentInChildren<T> () { return owner.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () { return owner.GetComponentsInChildren<T> (); }
		public void SendMessage (string methodName) { owner.SendMessage (methodName); }

		/// <summary>Runs when the object is first active in a scene.</summary>
		internal virtual void Awoken () { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: switching it runs no OnEnable or OnDisable here, as Unity's enabled
		/// property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine, null); }

		public Coroutine StartCoroutine (string methodName)
		{
			return Engine.StartCoroutine (this, (IEnumerator)Engine.Method (GetType (), methodName, 0).Invoke (this, null), methodName);
		}

		public void StopCoroutine (string methodName)
		{
			foreach (Coroutine c in Engine.coroutines.Where (c => c.owner == this && c.methodName == methodName))
				c.done = true;
		}

		public void StopAllCoroutines ()
		{
			foreach (Coroutine c in Engine.coroutines.Where (c => c.owner == this))
				c.done = true;
		}

		public void Invoke (string methodName, float time) { Engine.Schedule (this, time, () => Engine.Call (this, methodName, null)); }

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.Schedule (this, time, () => Engine.Call (this, methodName, null), repeatRate);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform> ();
		Vector3 local;
		Quaternion localRot = Quaternion.identity;

		public Vector3 localPosition { get { return local; } set { local = value; } }

		public Vector3 position {
			// Only the parent's rotation and position are composed, with no scale, unlike Unity,
			// where a parent's scale also multiplies the local position.
			get { return parentValue == null ? local : parentValue.rotation * local + parentValue.position; }
			set { local = parentValue == null ? value : Quaternion.Inverse (parentValue.rotation) * (value - parentValue.position); }
		}

		public Quaternion rotation {
			get { return parentValue == null ? localRot : parentValue.rotation * localRot; }
			set { localRot = parentValue == null ? value : Quaternion.Inverse (parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Transform parent { get { return parentValue; } set { SetParent (value, true); } }

		public Transform root { get { return parentValue == null ? this : parentValue.root; } }

		public Transform GetChild (int index) { return children[index]; }

		public void SetParent (Transform p) { SetParent (p, true); }

		public void SetParent (Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			parentValue?.children.Remove (this);
			parentValue = p;
			p?.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
			if (!gameObject.isPrefab && wasActive != gameObject.activeInHierarchy) {
				if (wasActive)
					Engine.StopCoroutinesIn (gameObject);
				else
					Engine.Wake (gameObject);
			}
		}

		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
	}
}
