// Stand-in for the Unity engine (UnityEngine): the player loop, scenes and script messages, driven by the host; plus Time.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		private static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		private static bool building;
		private static bool unloading;
		private static int pendingLevel = -1;
		private static bool pendingQuit;
		private static double fixedAccumulator;

		public static List<string> openedURLs = new List<string>();

		public static bool quit { get; private set; }

		public static int loadedScene { get; private set; } = -1;

		public static IEnumerable<GameObject> sceneObjects
		{
			get
			{
				List<GameObject> list = new List<GameObject>();
				foreach (GameObject go in objects)
				{
					if (!go.asset && !go.destroyed)
					{
						list.Add(go);
					}
				}
				return list;
			}
		}

		public static void RegisterScene(int index, Action build)
		{
			builders[index] = build;
		}

		public static void LoadScene(int index)
		{
			if (!builders.TryGetValue(index, out Action build))
			{
				throw new ArgumentException("No scene registered with index " + index);
			}
			UnloadAll();
			Time.timeSinceLevelLoadValue = 0;
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			loadedScene = index;
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					UpdateState(c);
				}
			}
		}

		public static void Frame()
		{
			// After Quit, every later Frame returns at once until Reset, where a Unity player
			// would exit.
			if (quit)
			{
				return;
			}
			Debug.lines.Clear();
			Gizmos.rays.Clear();
			Gizmos.wireSpheres.Clear();
			GUI.labels.Clear();
			// Every frame advances by this same step, where Unity measures deltaTime from the
			// clock.
			Time.BeginFrame(Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f);
			Input.BeginFrame();

			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.started && mb.notified && !mb.destroyed)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}

			fixedAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try
				{
					Pass("FixedUpdate");
					Physics.Step();
				}
				finally
				{
					Time.inFixedStep = false;
				}
			}

			Pass("Update");
			Pass("LateUpdate");
			// OnGUI gets one call a frame here, while Unity calls it at least twice a frame, for
			// the layout and repaint events.
			Pass("OnGUI");

			foreach (Component c in components.ToArray())
			{
				if (c is AudioSource source && !source.destroyed)
				{
					source.Advance(Time.unscaledDeltaTime);
				}
			}
			Input.EndFrame();

			if (pendingQuit)
			{
				Quit();
			}
			else if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene(level);
			}
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n && !quit; i++)
			{
				Frame();
			}
		}

		// As the player's window closing: OnApplicationQuit to every script, then the scene unloaded with its OnDestroy.
		public static void Quit()
		{
			pendingQuit = false;
			pendingLevel = -1;
			SendMessageToAll("OnApplicationQuit", null);
			UnloadAll();
			quit = true;
		}

		public static void SendMessageToAll(string method, object arg)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.destroyed && !mb.go.asset && !mb.go.dying && mb.go.activeInHierarchy)
				{
					Call(mb, method, arg);
				}
			}
		}

		public static GameObject MakeAsset(GameObject root)
		{
			root.asset = true;
			foreach (Component c in root.components)
			{
				if (c is Behaviour b)
				{
					b.notified = false;
				}
			}
			foreach (Transform child in root.transform.children)
			{
				MakeAsset(child.go);
			}
			return root;
		}

		public static void Reset()
		{
			pendingLevel = -1;
			pendingQuit = false;
			UnloadAll();
			quit = false;
			loadedScene = -1;
			fixedAccumulator = 0;
			Time.Reset();
			Input.Reset();
			Application.platform = RuntimePlatform.WindowsPlayer;
			Application.targetFrameRate = -1;
			AudioListener.pause = false;
			AudioListener.volume = 1f;
			openedURLs.Clear();
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			QualitySettings.vSyncCount = 1;
			TouchScreenKeyboard.visible = false;
			TouchScreenKeyboard.hideInput = false;
			Gizmos.color = Color.white;
			Debug.lines.Clear();
			Gizmos.rays.Clear();
			Gizmos.wireSpheres.Clear();
			GUI.labels.Clear();
		}

		internal static void RequestLoad(int index)
		{
			pendingLevel = index;
		}

		internal static void RequestQuit()
		{
			pendingQuit = true;
		}

		internal static void RegisterObject(GameObject go)
		{
			objects.Add(go);
		}

		internal static void RegisterComponent(Component c)
		{
			components.Add(c);
		}

		// Brings one component's messages up to date with its object's state: Awake once when first active,
		// then OnEnable / OnDisable as (active in hierarchy && enabled) changes. Nothing while a builder runs.
		internal static void UpdateState(Component c)
		{
			GameObject go = c.go;
			if (c is Collider collider)
			{
				Physics.Validate(collider);
			}
			if (building || unloading || go == null || go.asset || go.dying || go.destroyed || c.destroyed)
			{
				return;
			}
			if (c is MonoBehaviour mb && !mb.awoken && go.activeInHierarchy)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (c is Behaviour b)
			{
				bool want = !c.destroyed && !go.dying && go.activeInHierarchy && b.enabled;
				if (want && !b.notified)
				{
					b.notified = true;
					b.EngineEnable();
					Call(b, "OnEnable");
				}
				else if (!want && b.notified)
				{
					b.notified = false;
					Call(b, "OnDisable");
					b.EngineDisable();
				}
			}
		}

		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				UpdateState(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Refresh(child.go);
			}
		}

		private static void DestroyObject(GameObject root)
		{
			if (root.destroyed || root.dying)
			{
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			CollectTree(root, tree);
			foreach (GameObject go in tree)
			{
				go.dying = true;
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is Behaviour b && b.notified)
					{
						b.notified = false;
						Call(b, "OnDisable");
						b.EngineDisable();
					}
				}
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb && mb.awoken)
					{
						Call(mb, "OnDestroy");
					}
				}
			}
			Transform parent = root.transform.parentValue;
			if (parent != null)
			{
				parent.children.Remove(root.transform);
				root.transform.parentValue = null;
			}
			foreach (GameObject go in tree)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
		}

		private static void CollectTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children)
			{
				CollectTree(child.go, list);
			}
		}

		private static void UnloadAll()
		{
			unloading = true;
			try
			{
				for (int round = 0; round < 10 && objects.Count > 0; round++)
				{
					foreach (GameObject go in objects.ToArray())
					{
						if (!go.destroyed && go.transform.parentValue == null)
						{
							DestroyObject(go);
						}
					}
					objects.RemoveAll(g => g.destroyed);
					components.RemoveAll(c => c.destroyed);
				}
			}
			finally
			{
				unloading = false;
				objects.Clear();
				components.Clear();
				Physics.Reset();
			}
		}

		private static void Pass(string message)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.started && mb.notified && !mb.destroyed)
				{
					Call(mb, message);
				}
			}
		}

		// Messages are found by name on the script's class or its bases (public or private) and cached per type.
		internal static void Call(Behaviour target, string message)
		{
			MethodInfo m = FindMethod(target.GetType(), message, false);
			if (m != null)
			{
				// An exception from a message escapes unwrapped out of the engine call that sent
				// it and stops the rest of that pass, while Unity logs it and carries on with the
				// other scripts.
				m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}

		internal static void Call(Behaviour target, string message, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), message, true);
			if (m != null)
			{
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
				m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}

		private static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			if (methods.TryGetValue((type, name, withArg), out MethodInfo found))
			{
				return found;
			}
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
			{
				MethodInfo noArg = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					int count = m.GetParameters().Length;
					if (count == 0)
					{
						noArg = m;
					}
					else if (count == 1 && withArg && found == null)
					{
						found = m;
					}
				}
				if (found == null)
				{
					found = noArg;
				}
			}
			methods[(type, name, withArg)] = found;
			return found;
		}
	}

	public static class Time
	{
		private static float frameDelta;
		private static float unscaledDelta;
		private static double timeValue;
		internal static double timeSinceLevelLoadValue;
		internal static bool inFixedStep;

		public static float timeScale { get; set; } = 1f;

		public static float fixedDeltaTime { get; set; } = 0.02f;

		// Inside FixedUpdate and the physics step this is the fixed step.
		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : frameDelta; }
		}

		public static float unscaledDeltaTime
		{
			get { return unscaledDelta; }
		}

		public static float time
		{
			// Inside FixedUpdate this still gives the frame's time, where Unity gives the
			// fixed-step time.
			get { return (float)timeValue; }
		}

		public static float timeSinceLevelLoad
		{
			get { return (float)timeSinceLevelLoadValue; }
		}

		public static int frameCount { get; private set; }

		internal static void BeginFrame(float step)
		{
			frameCount++;
			unscaledDelta = step;
			frameDelta = step * timeScale;
			timeValue += frameDelta;
			timeSinceLevelLoadValue += frameDelta;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameDelta = 0f;
			unscaledDelta = 0f;
			timeValue = 0;
			timeSinceLevelLoadValue = 0;
			inFixedStep = false;
			frameCount = 0;
		}
	}
}
