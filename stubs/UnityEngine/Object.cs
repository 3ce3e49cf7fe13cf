// Stand-in for the engine (UnityEngine): objects, game objects, components and the scene they live in.
// Not the engine; see README.md. Instantiate copies a game object tree with its components and their
// serialized fields, as the engine's prefabs do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] string objName = string.Empty;
		[NonSerialized] internal bool dead;

		public virtual string name { get { return objName; } set { objName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.dead, bn = ReferenceEquals(b, null) || b.dead;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>Destroyed at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj != null) Host.destroyQueue.Add(obj);
		}
		public static void DestroyObject(Object obj) { Destroy(obj); }

		public static Object Instantiate(Object original)
		{
			GameObject go = Host.RootOf(original);
			return Instantiate(original, go.transform.position, go.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = Host.RootOf(original);
			var map = new Dictionary<Object, Object>();
			bool was = Host.loading;
			Host.loading = true;
			GameObject copy = Host.CopyTree(src, null, map);
			foreach (var pair in map) Host.CopyFields(pair.Key, pair.Value, map);
			Host.loading = was;
			copy.name = src.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (!was) Host.Awaken(copy);
			return map[original];
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Host.scene)
				if (go.activeInHierarchy && !go.dead)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] bool activeSelfFlag = true;
		internal bool isPrefab;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			if (!Host.copying) Host.scene.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get { return activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeSelf; } set { SetActive(value); } }

		internal void SetActiveFlag(bool value) { activeSelfFlag = value; }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			Host.Refresh(this);
		}

		public void SetActiveRecursively(bool value)
		{
			activeSelfFlag = value;
			foreach (Transform t in transform.children) t.gameObject.SetActiveRecursively(value);
			Host.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		/// <summary>
		/// Type.GetType with a name that has no assembly looks only in this stub's assembly and the
		/// core library. So only engine types named UnityEngine.&lt;name&gt; are found here, while
		/// Unity's AddComponent(string) also adds a script class by its name.
		/// </summary>
		public Component AddComponent(string typeName) { return AddComponent(Type.GetType("UnityEngine." + typeName)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.type) == null) AddComponent(req.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (!Host.loading && !isPrefab && Host.scene.Contains(this)) Host.Refresh(this);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		/// <summary>Active objects of the scene only.</summary>
		public static GameObject Find(string name)
		{
			// This stub matches the whole name only. Unity's GameObject.Find also accepts a path
			// containing '/' and walks down the hierarchy along it.
			foreach (GameObject go in Host.scene) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An unknown tag simply finds no objects here, and FindGameObjectWithTag gives null.
			// Unity throws for a tag that is not defined.
			var found = new List<GameObject>();
			foreach (GameObject go in Host.scene) if (go.tag == tag && go.activeInHierarchy && !go.dead) found.Add(go);
			return found.ToArray();
		}

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			Host.Send(new List<GameObject> { this }, method, value, options);
		}

		public void SendMessageUpwards(string method, object value) { SendMessageUpwards(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string method, object value, SendMessageOptions options)
		{
			var chain = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent) chain.Add(t.gameObject);
			Host.Send(chain, method, value, options);
		}

		public void BroadcastMessage(string method) { BroadcastMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }
		public void BroadcastMessage(string method, object value, SendMessageOptions options)
		{
			var all = new List<GameObject>();
			Host.Collect(this, all);
			all.RemoveAll(g => !g.activeInHierarchy);
			Host.Send(all, method, value, options);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		[NonSerialized] internal bool awoken, started, live;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Renderer renderer { get { return owner.renderer; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Animation animation { get { return owner.animation; } }
		public void SendMessage(string method) { owner.SendMessage(method); }
		public void SendMessage(string method, object value) { owner.SendMessage(method, value); }
		public void SendMessage(string method, object value, SendMessageOptions options) { owner.SendMessage(method, value, options); }
		public void SendMessageUpwards(string method, object value) { owner.SendMessageUpwards(method, value); }
		public void BroadcastMessage(string method) { owner.BroadcastMessage(method); }
		public void BroadcastMessage(string method, SendMessageOptions options) { owner.BroadcastMessage(method, options); }
		public void BroadcastMessage(string method, object value, SendMessageOptions options) { owner.BroadcastMessage(method, value, options); }

		/// <summary>Engine-side work of a built-in component, once a frame while its object is active.</summary>
		internal virtual void Tick(float dt) { }
	}

	public class Behaviour : Component
	{
		[NonSerialized] bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (owner != null && Host.scene.Contains(owner) && !Host.loading) Host.Refresh(owner);
			}
		}
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string method, float delay)
		{
			Host.invokes.Add(new Host.Pending { target = this, method = method, due = Time.time + delay });
		}

		/// <summary>Runs to its first yield now; then `null` resumes next frame, WaitForSeconds after that time.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// The coroutine runs even when the game object is inactive. Unity refuses to start a
			// coroutine on an inactive game object and logs an error instead.
			var p = new Host.Pending { target = this, routine = routine };
			Host.Step(p);
			return new Coroutine();
		}
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p; rotation = r;
				Host.Refresh(gameObject);
			}
		}

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition; }
			set { localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	}

	/// <summary>
	/// The host's side of the stand-in: the scene, the frame loop, scene loading and what the example
	/// shows. Not part of the engine's API.
	/// </summary>
	public static class Host
	{
		internal class Pending
		{
			public MonoBehaviour target;
			public string method;
			public IEnumerator routine;
			public float due;
			public bool nextFrame;
		}

		/// <summary>Every live game object of the scene (prefabs are kept out).</summary>
		public static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<Pending> routines = new List<Pending>();
		internal static bool loading, copying;
		internal static string levelToLoad;

		/// <summary>Builds a named scene when the game asks for it (Application.LoadLevel).</summary>
		public static Action<string> sceneBuilder;
		/// <summary>Where Debug's lines go.</summary>
		public static Action<string> log = Console.WriteLine;
		/// <summary>Each AudioSource.Play, with its clip.</summary>
		public static Action<AudioSource> soundPlayed;
		public static bool quitRequested;

		/// <summary>Builds objects without waking them; then wakes the active ones (Awake, OnEnable), as a scene load does.</summary>
		public static void Build(Action build)
		{
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (GameObject go in scene.ToArray()) if (go.transform.parent == null) Awaken(go);
		}

		/// <summary>Takes a built object out of the scene: from then on only Instantiate copies it into the scene.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			var all = new List<GameObject>();
			Collect(go, all);
			foreach (GameObject g in all) { g.isPrefab = true; scene.Remove(g); }
			return go;
		}

		/// <summary>Empties the scene and the engine's clocks, input and saved-values cache.</summary>
		public static void Reset()
		{
			scene.Clear(); destroyQueue.Clear(); invokes.Clear(); routines.Clear();
			levelToLoad = null; quitRequested = false; loading = false;
			Time.Reset(); Input.Reset(); PlayerPrefs.Reload();
			AndroidJavaObject.calls.Clear();
		}

		/// <summary>One frame: Start, Update, engine work, invokes and coroutines, LateUpdate, destroys, scene loads.</summary>
		public static void Frame(float dt)
		{
			Time.Advance(dt);
			var behaviours = Running();
			foreach (MonoBehaviour b in behaviours)
				if (!b.started && IsRunning(b)) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in behaviours) if (IsRunning(b)) Call(b, "Update");
			// Engine work such as Animation.Tick runs here, before invokes and coroutines. In
			// Unity, coroutines resumed by yield null or WaitForSeconds run before the internal
			// animation update, so the order differs.
			foreach (GameObject go in scene.ToArray())
				if (go.activeInHierarchy && !go.dead) foreach (Component c in go.components.ToArray()) c.Tick(dt);
			foreach (Pending p in invokes.ToArray())
				if (p.due <= Time.time + 1e-4f)
				{
					invokes.Remove(p);
					if (p.target != null) Call(p.target, p.method);
				}
			foreach (Pending p in routines.ToArray())
			{
				if (p.target == null || !p.target.gameObject.activeInHierarchy) { routines.Remove(p); continue; }
				if (p.nextFrame || p.due <= Time.time + 1e-4f) { routines.Remove(p); Step(p); }
			}
			foreach (MonoBehaviour b in behaviours) if (IsRunning(b)) Call(b, "LateUpdate");
			Input.EndFrame();
			EndFrame();
		}

		static void EndFrame()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o.dead) continue;
				GameObject go = o as GameObject;
				if (go != null) Kill(go);
				else if (o is Component)
				{
					var c = (Component)o;
					c.owner.components.Remove(c);
					if (c.awoken) Call(c, "OnDestroy");
					c.dead = true;
				}
			}
			if (levelToLoad != null)
			{
				string level = levelToLoad;
				levelToLoad = null;
				foreach (GameObject go in scene.ToArray()) if (go.transform.parent == null) Kill(go);
				invokes.Clear(); routines.Clear();
				if (sceneBuilder != null) sceneBuilder(level);
			}
		}

		static void Kill(GameObject go)
		{
			var all = new List<GameObject>();
			Collect(go, all);
			// Only OnDestroy is sent when an object is destroyed, both here and for a single
			// component. Unity first calls OnDisable on each enabled behaviour of an active
			// object, then OnDestroy.
			foreach (GameObject g in all)
				foreach (Component c in g.components)
					if (c.awoken && !c.dead) Call(c, "OnDestroy");
			foreach (GameObject g in all)
			{
				g.dead = true;
				foreach (Component c in g.components) c.dead = true;
				scene.Remove(g);
			}
			if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
		}

		static List<MonoBehaviour> Running()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in scene)
				foreach (Component c in go.components)
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		static bool IsRunning(MonoBehaviour b) { return !b.dead && b.enabled && b.awoken && b.gameObject.activeInHierarchy; }

		internal static void Step(Pending p)
		{
			bool more;
			try { more = p.routine.MoveNext(); }
			catch (Exception e) { log("Exception: " + e); return; }
			if (!more) return;
			WaitForSeconds w = p.routine.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds resumes the routine next frame. Unity
			// waits on other yield instructions, such as a Coroutine, until they finish, but this
			// stub's Coroutine holds nothing to wait on.
			p.nextFrame = w == null;
			p.due = w == null ? 0 : Time.time + w.seconds;
			routines.Add(p);
		}

		/// <summary>Awake, OnEnable and OnDisable for the behaviours of an object and its children, as their state now asks.</summary>
		internal static void Refresh(GameObject root)
		{
			if (loading || root.isPrefab || !scene.Contains(root)) return;
			Awaken(root);
		}

		internal static void Awaken(GameObject root)
		{
			var all = new List<GameObject>();
			Collect(root, all);
			foreach (GameObject g in all)
			{
				bool act = g.activeInHierarchy && !g.dead;
				foreach (Component c in g.components.ToArray())
				{
					if (act && !c.awoken) { c.awoken = true; Call(c, "Awake"); }
					Behaviour b = c as Behaviour;
					if (b == null) continue;
					bool on = act && b.enabled && b.awoken;
					if (on && !b.live) { b.live = true; Call(b, "OnEnable"); }
					else if (!on && b.live) { b.live = false; Call(b, "OnDisable"); }
				}
			}
		}

		internal static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform t in go.transform.children.ToArray()) Collect(t.gameObject, into);
		}

		internal static GameObject RootOf(Object o)
		{
			return o is GameObject ? (GameObject)o : ((Component)o).gameObject;
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static MethodInfo Find(Type type, string name, object value)
		{
			string key = type.FullName + "." + name + (value == null ? "" : ":" + value.GetType().Name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || (ps.Length == 1 && (value == null || ps[0].ParameterType.IsInstanceOfType(value)))) { found = m; break; }
				}
			methods[key] = found;
			return found;
		}

		internal static bool Call(Component c, string name, object value = null)
		{
			MethodInfo m = Find(c.GetType(), name, value);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { log("Exception in " + c.GetType().Name + "." + name + ": " + e.InnerException); }
			return true;
		}

		internal static void Send(List<GameObject> targets, string method, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets)
				foreach (Component c in go.components.ToArray())
					if (Call(c, method, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		internal static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			copying = true;
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			copying = false;
			go.SetActiveFlag(src.activeSelf);
			scene.Add(go);
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
			for (int i = 1; i < src.components.Count; i++)
			{
				Component c = (Component)Activator.CreateInstance(src.components[i].GetType(), true);
				c.gameObject = go;
				go.components.Add(c);
				map[src.components[i]] = c;
			}
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			foreach (Transform t in src.transform.children) CopyTree(t.gameObject, go.transform, map);
			return go;
		}

		/// <summary>Copies a component's serialized fields: the built-in ones' state, the scripts' public fields.</summary>
		internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			Component fc = from as Component;
			if (fc == null || fc is Transform) return;
			if (fc is Behaviour) ((Behaviour)to).enabled = ((Behaviour)fc).enabled;
			bool builtIn = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Scripts keep only their public fields here, while Unity also copies private
					// fields marked SerializeField. Remap copies arrays but passes lists and other
					// class objects to the clone as the same reference, where Unity's
					// serialization gives the clone its own copies.
					if (f.IsInitOnly || f.IsNotSerialized || !(builtIn || f.IsPublic)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) { Object c; return map.TryGetValue(o, out c) ? c : o; }
			Array a = value as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}
}
