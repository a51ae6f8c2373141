// Plain stand-in for Unity's engine: the player loop, scene loading and the host's side.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static bool loading;
		internal static int frame;
		internal static double now, fixedTime;
		internal static string nextLevel;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The host's scene builders, by scene name.</summary>
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>Set by Application.Quit: the host stops.</summary>
		public static bool quit;
		/// <summary>The objects of the running scene, kept ones included.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => g.Live); } }

		public static void Begin(string scene, string prefsFile)
		{
			PlayerPrefs.Load(prefsFile);
			Load(scene);
		}

		/// <summary>Takes a host-built object and its children out of the scene: a prefab.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject g in go.Tree()) { g.prefab = true; objects.Remove(g); }
			return go;
		}

		public static void Pointer(bool down, Vector3 position) { Input.down = down; Input.mousePosition = position; }
		public static void Press(KeyCode key) { Input.keys.Add(key); }

		/// <summary>The app goes to the background and comes back.</summary>
		public static void Background()
		{
			foreach (bool paused in new[] { true, false })
				foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationPause", paused);
		}

		public static void Reset()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			objects.Clear(); doomed.Clear(); routines.Clear();
			Scenes.Clear();
			loading = quit = false; nextLevel = null;
			frame = 0; now = fixedTime = 0;
			Time.deltaTime = 1f / 60; Time.fixedDeltaTime = 0.02f;
			Screen.width = 1920; Screen.height = 1080;
			Input.down = false; Input.keys.Clear(); Input.mousePosition = Vector3.zero;
			GUI.Reset();
			PlayerPrefs.Load(null);
			// The seed is fixed at 0 on every reset, so each run draws the same numbers; Unity
			// seeds its generator differently at each start.
			Random.seed = 0;
			Application.loadedLevelName = "";
			AndroidPlugin.Reset();
		}

		public static void Step()
		{
			frame++;
			now += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours()) Begin(b);
			for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime)
			{
				Each("FixedUpdate");
				foreach (Rigidbody r in Live<Rigidbody>()) r.Step(Time.fixedDeltaTime);
			}
			Each("Update");
			foreach (Coroutine c in routines.ToArray())
			{
				try
				{
					if (!c.owner.gameObject.Live || (c.frame < frame && now >= c.wake - 1e-6 && !c.Advance())) routines.Remove(c);
				}
				catch (Exception e) { Debug.LogError(e); routines.Remove(c); }
			}
			foreach (Animation a in Live<Animation>()) if (a.enabled) a.Advance(Time.deltaTime);
			Each("LateUpdate");
			GUI.Reset();
			// OnGUI runs once per frame here; Unity calls it for each GUI event, at least once for
			// layout and once for repaint.
			Each("OnGUI");
			foreach (GameObject go in doomed.ToArray()) Remove(go);
			doomed.Clear();
			Input.keys.Clear();
			if (nextLevel != null) Load(nextLevel);
		}

		static void Load(string scene)
		{
			nextLevel = null;
			foreach (GameObject go in objects.Where(g => g.transform.parentT is null && !g.kept).ToArray()) Remove(go);
			Application.loadedLevelName = scene;
			loading = true;
			Scenes[scene]();
			loading = false;
			foreach (GameObject go in objects.ToArray()) Enable(go);
		}

		static void Remove(GameObject root)
		{
			foreach (GameObject go in root.Tree().ToArray())
			{
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>()) if (b.awoken) Call(b, "OnDestroy");
				go.destroyed = true;
				objects.Remove(go);
			}
			if (!(root.transform.parentT is null)) root.transform.parentT.children.Remove(root.transform);
		}

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			return objects.Where(g => g.Live).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		static IEnumerable<MonoBehaviour> Behaviours() { return Live<MonoBehaviour>().Where(b => b.enabled); }

		static void Begin(MonoBehaviour b)
		{
			if (b.started) return;
			b.started = true;
			Call(b, "Start");
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.gameObject.Live || !b.enabled) continue;
				Begin(b);
				Call(b, message);
			}
		}

		/// <summary>Awake once, then OnEnable, for the behaviours of an object that has become active.</summary>
		internal static void Enable(GameObject go)
		{
			if (loading || go.prefab || !go.activeInHierarchy) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Wake(b);
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled) Call(b, "OnEnable");
		}

		/// <summary>Calls a message method of any visibility; one that takes a parameter gets the value.</summary>
		internal static bool Call(MonoBehaviour b, string name, object value = null)
		{
			Type type = b.GetType();
			MethodInfo m;
			if (!methods.TryGetValue((type, name), out m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			if (m == null) return false;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			return true;
		}
	}
}
