// Stand-in for the Unity engine, the host of these scripts, which can't be had here: only the members that
// the scripts, the replacements in stubs/ and the start call, a frame loop (Engine.Step), and one printed line
// for each effect that a player would see or hear. Nothing is rendered; positions are world positions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> Roots = new List<GameObject>();
		public static readonly List<string> Log = new List<string>();
		/// <summary>The start builds the named scene's objects; the engine then wakes them.</summary>
		public static Action<string> Build;
		internal static bool loading;
		internal static string pendingScene;
		static readonly List<(float at, Behaviour owner, bool coroutine, Action run)> timers = new List<(float, Behaviour, bool, Action)>();

		public static void Print(object line) { Log.Add(line + ""); Console.WriteLine(line); }
		public static IEnumerable<GameObject> All() => Roots.ToList().SelectMany(g => g.Tree());
		internal static void After(float seconds, Behaviour owner, bool coroutine, Action run) => timers.Add((Time.time + seconds, owner, coroutine, run));

		/// <summary>One frame of 1/60 s: Start, Update, due timers, then a pending scene load.</summary>
		public static void Step()
		{
			// Every frame lasts exactly 1/60 s times timeScale here, unlike Unity, whose frame
			// times vary.
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			var live = All().SelectMany(g => g.components.OfType<Behaviour>()).ToList().Where(b => b && b.enabled && b.gameObject.activeInHierarchy);
			foreach (var b in live) if (!b.started) { b.started = true; b.Call("Start"); }
			foreach (var b in live) if (b.started) b.Call("Update");
			var due = timers.Where(t => t.at <= Time.time).ToList();
			timers.RemoveAll(due.Contains);
			foreach (var t in due)
				if (t.owner is null || (t.owner && (!t.coroutine || t.owner.gameObject.activeInHierarchy))) t.run();
			if (pendingScene == null) return;
			string scene = pendingScene;
			pendingScene = null;
			foreach (var g in Roots.ToList()) if (!g.keep) Object.Destroy(g);
			Application.loadedLevelName = scene;
			Print("scene " + scene + " loaded");
			loading = true;
			Build(scene);
			loading = false;
			foreach (var b in All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => !b.awoken).ToList())
				if (b) b.Activate(true);
		}
	}

	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		/// <summary>
		/// Here ToString gives only the name, while Unity appends the type in parentheses.
		/// </summary>
		public override string ToString() => name;

		/// <summary>
		/// Without a delay, the object is destroyed at once, in the middle of the frame. Unity
		/// defers destruction to the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj, float seconds = 0)
		{
			if (seconds > 0) Engine.After(seconds, null, false, () => Destroy(obj));
			else if (obj is GameObject g && g)
			{
				g.transform.parent = null;
				Engine.Roots.Remove(g);
				foreach (var x in g.Tree()) { x.destroyed = true; x.components.ForEach(c => c.destroyed = true); }
			}
			else if (obj is Component c && c) { c.gameObject.components.Remove(c); c.destroyed = true; }
		}

		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			// The copy takes only the name, the tag, the position and the rotation, with no
			// components or children. Unity clones the whole object.
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Print(copy.name + " at " + position);
			return copy;
		}

		public static T[] FindObjectsOfType<T>() => Engine.All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public readonly Transform transform;
		internal bool keep;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); Engine.Roots.Add(this); }

		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		internal IEnumerable<GameObject> Tree(bool active = false) =>
			new[] { this }.Concat(transform.children.ToList().Where(t => !active || t.gameObject.activeSelf).SelectMany(t => t.gameObject.Tree(active)));

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component
		{
			var c = Activator.CreateInstance<T>();
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b && !Engine.loading && activeInHierarchy) b.Activate(true);
			return c;
		}

		public void SetActive(bool value)
		{
			if (Engine.loading) { activeSelf = value; return; }
			Engine.Print((value ? "shown " : "hidden ") + name);
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy)
				foreach (var b in Tree(true).SelectMany(g => g.components.OfType<Behaviour>()).ToList()) b.Activate(value);
		}

		/// <summary>An active object by name, or by a path of names ending in it.</summary>
		public static GameObject Find(string path)
		{
			var names = path.Split('/');
			return Engine.All().FirstOrDefault(g => g.activeInHierarchy && Ends(g.transform, names, names.Length - 1));
		}
		static bool Ends(Transform t, string[] names, int i) => t is not null && t.name == names[i] && (i == 0 || Ends(t.parent, names, i - 1));

		public void SendMessage(string methodName, object value = null)
		{
			if (components.OfType<Behaviour>().ToList().Count(b => b.Call(methodName, value)) == 0)
				Engine.Print("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform up;

		public Transform parent
		{
			get => up;
			set
			{
				if (up is null) Engine.Roots.Remove(gameObject); else up.children.Remove(this);
				up = value;
				if (up is null) Engine.Roots.Add(gameObject); else up.children.Add(this);
			}
		}
		public Vector3 forward => rotation * Vector3.forward;
		/// <summary>A child by path, inactive ones too.</summary>
		public Transform Find(string path) => path.Split('/').Aggregate(this, (t, n) => t?.children.FirstOrDefault(c => c.name == n));
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool awoken, started;

		public bool enabled
		{
			get => on;
			set { if (on == value) return; on = value; if (awoken && gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable"); }
		}

		/// <summary>Awake on the first activation, then OnEnable; OnDisable on deactivation.</summary>
		internal void Activate(bool value)
		{
			if (value && !awoken) { awoken = true; Call("Awake"); }
			if (enabled && awoken) Call(value ? "OnEnable" : "OnDisable");
		}

		/// <summary>Calls a method by name, as the engine and SendMessage do; false when there is none.</summary>
		internal bool Call(string method, object value = null)
		{
			var m = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
			if (m == null) return false;
			var p = m.GetParameters().Select(x => x.ParameterType).ToArray();
			try { m.Invoke(this, p.Length == 0 ? null : new[] { p[0].IsEnum ? Enum.Parse(p[0], value + "") : Convert.ChangeType(value, p[0], CultureInfo.InvariantCulture) }); }
			catch (TargetInvocationException e) { Engine.Print(e.InnerException); }
			return true;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs to the first yield now; a WaitForSeconds resumes it after that much scaled time, anything else next frame.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			// This returns nothing, so the coroutine has no handle and cannot be stopped, unlike
			// Unity, which returns a Coroutine.
			if (routine.MoveNext()) Engine.After((routine.Current as WaitForSeconds)?.seconds ?? 0, this, true, () => StartCoroutine(routine));
		}
		public void Invoke(string methodName, float time) => Engine.After(time, this, false, () => Call(methodName));
		public static void print(object message) => Engine.Print(message);
	}

	public class WaitForSeconds { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	public static class Time
	{
		public static float timeScale = 1, time, deltaTime;
		public static float smoothDeltaTime => deltaTime;
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random();
		public static int Range(int min, int max) => rng.Next(min, max);
	}

	public static class Debug { public static void Log(object message) => Engine.Print(message); }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() => Engine.Print("play " + clip);
		public void PlayOneShot(AudioClip sound) => Engine.Print("sound " + sound);
		public static void PlayClipAtPoint(AudioClip sound, Vector3 position) => Engine.Print("sound " + sound + " at " + position);
	}

	public class Animation : Behaviour { }
	/// <summary>
	/// Rigidbody is an empty component here, so adding it moves nothing. In Unity, an object with a
	/// Rigidbody falls under gravity.
	/// </summary>
	public class Rigidbody : Component { }
	public class BoxCollider : Component { }
	public class HideInInspector : Attribute { }

	/// <summary>Kept in memory.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) ? (int)v : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out var v) ? (float)v : defaultValue;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static void OpenURL(string url) => Engine.Print("open " + url);
	}

	/// <summary>Never sends anything: there is no network here.</summary>
	public class Ping { public bool isDone; public Ping(string address) { } }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 Num => new N.Vector3(x, y, z);
		public static readonly Vector3 forward = new Vector3(0, 0, 1);
		public float magnitude => Num.Length();
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.Num + b.Num);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.Num - b.Num);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.Num * d);
		public static Vector3 MoveTowards(Vector3 from, Vector3 to, float maxDistance)
		{
			var d = to - from;
			return d.magnitude <= maxDistance ? to : from + d * (maxDistance / d.magnitude);
		}
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
	}

	public struct Quaternion
	{
		N.Quaternion q;
		public override string ToString() => q.ToString();
		public static readonly Quaternion identity = new Quaternion { q = N.Quaternion.Identity };
		public static Vector3 operator *(Quaternion r, Vector3 v) => new Vector3(N.Vector3.Transform(v.Num, r.q));
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion { q = N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)) };
		/// <summary>The rotation whose forward (z) is the given direction, with y up.</summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			var f = N.Vector3.Normalize(forward.Num);
			var r = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, f));
			var u = N.Vector3.Cross(f, r);
			return new Quaternion { q = N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)) };
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// The value is not clamped here. Unity's Slider keeps its value within its min and max, which
	/// are 0 to 1 by default, so the HUD's 100 and 70 hold only in this stub.
	/// </summary>
	public class Slider : MonoBehaviour { public float value; }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame, as Unity does.</summary>
		public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
	}
}

namespace UnityEngine.AI
{
	/// <summary>While enabled, walks its object straight toward the destination at a steady speed.</summary>
	public class NavMeshAgent : Behaviour
	{
		Vector3 goal;
		public float speed = 3.5f;
		// A new destination's path is made in the agent's next update: until then pathPending is true and
		// remainingDistance still tells of the old path.
		public bool pathPending { get; private set; }
		public float remainingDistance { get; private set; }
		public Vector3 destination { get => goal; set { goal = value; pathPending = true; } }
		void Update()
		{
			pathPending = false;
			transform.position = Vector3.MoveTowards(transform.position, goal, speed * Time.deltaTime);
			remainingDistance = (goal - transform.position).magnitude;
		}
	}
}
