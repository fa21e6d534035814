// Stand-in for the Unity engine (UnityEngine): the host program's side, which loads scenes from
// a table of scene builders and runs the frame loop (Start, Update, Invoke and coroutines, tweens,
// rigidbodies, trigger messages, LateUpdate, destroys), with time, input, saved prefs and resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		// scene builders by name; a name that is not in the table uses the longest key it starts with
		public static readonly Dictionary<string, Action<string>> Scenes = new Dictionary<string, Action<string>>();
		// exceptions thrown by the game's messages, logged and passed over as Unity does
		public static readonly List<Exception> Errors = new List<Exception>();
		// the plug-ins advance their tweens here, once a frame
		public static event Action Tweens;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Timer> invokes = new List<Timer>(), routines = new List<Timer>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool building;
		static bool inFrame;
		static string pendingScene;

		internal class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public float at;
		}

		public static void Print(string line) { Console.WriteLine(line); }

		// the scene's object of that name, active or not (what a button or the host reaches)
		public static GameObject Find(string name) { return objects.LastOrDefault(g => g.Alive && g.name == name); }

		public static void Press(KeyCode key) { held.Add(key); down.Add(key); }
		public static void Release(KeyCode key) { held.Remove(key); }

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame()
		{
			inFrame = true;
			Time.Advance();
			foreach (MonoBehaviour m in Behaviours().Where(m => m.awoken && !m.started && m.enabled).ToList())
			{
				m.started = true;
				Send(m, "Start");
			}
			foreach (MonoBehaviour m in Behaviours().Where(m => m.started && m.enabled).ToList()) if (Live(m)) Send(m, "Update");
			foreach (Timer t in invokes.ToList().Where(t => Time.time >= t.at))
			{
				invokes.Remove(t);
				if (t.owner) Send(t.owner, t.method);
			}
			foreach (Timer t in routines.ToList().Where(t => Time.time >= t.at))
			{
				routines.Remove(t);
				if (Live(t.owner)) Resume(t);
			}
			Tweens?.Invoke();
			// Rigidbodies step once a frame by that frame's deltaTime, after Update and the
			// tweens. Unity instead runs physics and its trigger messages in fixed steps before
			// Update, and this host never sends FixedUpdate.
			foreach (Rigidbody2D body in LiveComponents().OfType<Rigidbody2D>().ToList()) body.Step(Time.deltaTime);
			Triggers();
			foreach (MonoBehaviour m in Behaviours().Where(m => m.started && m.enabled).ToList()) if (Live(m)) Send(m, "LateUpdate");
			foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			down.Clear();
			inFrame = false;
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; Load(s); }
		}

		internal static void Resume(Timer t)
		{
			try
			{
				if (!t.routine.MoveNext()) return;
			}
			catch (Exception e) { Log(t.owner, "coroutine", e); return; }
			// Only WaitForSeconds delays a coroutine here; any other yielded value, a nested
			// IEnumerator included, resumes it on the next frame, whereas Unity waits for a nested
			// coroutine to finish.
			t.at = t.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
			routines.Add(t);
		}

		static bool Live(MonoBehaviour m) { return m && m.gameObject.activeInHierarchy; }

		// the components of the scene's live, active objects
		internal static IEnumerable<Component> LiveComponents()
		{
			return objects.Where(g => g.Alive && g.activeInHierarchy).SelectMany(g => g.components);
		}

		static IEnumerable<MonoBehaviour> Behaviours() { return LiveComponents().OfType<MonoBehaviour>(); }

		internal static IEnumerable<Collider2D> LiveColliders() { return LiveComponents().OfType<Collider2D>().Where(c => c.enabled); }

		// two live colliders, one a trigger, one on an object with a Rigidbody2D, touching or overlapping
		static void Triggers()
		{
			var live = LiveColliders().Select(c => (c, c.bounds, body: c.GetComponent<Rigidbody2D>() != null)).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider2D a = live[i].c, b = live[j].c;
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
					if (!live[i].body && !live[j].body) continue;
					// Contact is judged on axis-aligned bounds rather than the collider shapes
					// Unity tests, and no OnTriggerStay2D is ever sent.
					if (Physics2D.Touch(live[i].bounds, live[j].bounds)) now.Add((a, b));
				}
			foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList()) Contact(pair, "OnTriggerExit2D");
			foreach (var pair in now.Where(p => !contacts.Contains(p)).ToList()) Contact(pair, "OnTriggerEnter2D");
			contacts.Clear();
			contacts.UnionWith(now);
		}

		static void Contact((Collider2D a, Collider2D b) pair, string message)
		{
			if (!pair.a.Live || !pair.b.Live) return;
			SendAll(pair.a.gameObject, message, pair.b);
			SendAll(pair.b.gameObject, message, pair.a);
		}

		static void SendAll(GameObject go, string message, object arg)
		{
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList()) Send(m, message, arg);
		}

		// the most derived method of that name, private ones too; returns how many ran
		internal static int Send(MonoBehaviour m, string name, object arg = null)
		{
			MethodInfo method = Find(m.GetType(), name);
			if (method == null) return 0;
			ParameterInfo[] ps = method.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg is string s && ps[0].ParameterType != typeof(string) ? Convert.ChangeType(s, ps[0].ParameterType, CultureInfo.InvariantCulture) : arg };
			try { method.Invoke(m, args); }
			catch (TargetInvocationException e) { Log(m, name, e.InnerException); }
			return 1;
		}

		static void Log(MonoBehaviour m, string name, Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine("error: " + m.GetType().Name + "." + name + ": " + e);
		}

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			return new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject)));
		}

		internal static GameObject GameObjectOf(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

		// Awake and OnEnable of what has just become active; a scene's objects wake when its builder is done
		internal static void Wake(GameObject go)
		{
			if (building || !go.activeInHierarchy) return;
			foreach (MonoBehaviour m in Tree(go).Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList()) WakeOne(m);
		}

		internal static void WakeOne(MonoBehaviour m)
		{
			if (!m.awoken) { m.awoken = true; Send(m, "Awake"); }
			if (m.enabled && m) Send(m, "OnEnable");
		}

		static void DestroyNow(Object o)
		{
			if (o is GameObject go)
			{
				foreach (GameObject g in Tree(go).ToList()) { g.destroyed = true; objects.Remove(g); }
				go.transform.parent?.children.Remove(go.transform);
			}
			else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
		}

		public static void LoadScene(string name)
		{
			if (inFrame) { pendingScene = name; return; }
			Load(name);
		}

		static void Load(string name)
		{
			string key = Scenes.ContainsKey(name) ? name : Scenes.Keys.Where(k => name.StartsWith(k)).OrderByDescending(k => k.Length).FirstOrDefault();
			if (key == null) { Print("error: no scene " + name); return; }
			foreach (GameObject go in objects.Where(g => !g.transform.root.gameObject.kept).ToList()) DestroyNow(go);
			contacts.Clear();
			invokes.RemoveAll(t => !t.owner);
			routines.RemoveAll(t => !t.owner);
			Application.loadedLevelName = name;
			Print("scene: " + name);
			building = true;
			try { Scenes[key](name); }
			finally { building = false; }
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) Wake(go);
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		internal static void Advance()
		{
			// Every frame counts as exactly 1/60 second scaled by timeScale, and
			// realtimeSinceStartup gains 1/60 per frame, whatever real time has passed; Unity
			// measures each frame instead.
			deltaTime = timeScale / 60f;
			time += deltaTime;
			realtimeSinceStartup += 1 / 60f;
		}
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Host.held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Host.down.Contains(key); }
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Host.LoadScene(name); }
		/// <summary>
		/// The index counts the keys of the scene table, not Unity's build settings list.
		/// </summary>
		public static void LoadLevel(int index) { Host.LoadScene(Host.Scenes.Keys.ElementAt(index)); }
		/// <summary>
		/// Prints the address instead of opening it, as Unity would.
		/// </summary>
		public static void OpenURL(string url) { Host.Print("url: " + url); }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print("log: " + message); }
	}

	// kept in memory for the process
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	// text assets from the Resources folder beside the program; an audio clip is a blank placeholder
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(AudioClip)) return new AudioClip { name = path } as T;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
		}
	}
}
