// Stands in for the Unity player loop: the Host calls that build scenes and run frames,
// and the engine's frame order, life cycle, messages, Invoke and coroutine scheduling.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 30f;
		internal static Dictionary<string, System.Action> s_Scenes = new Dictionary<string, System.Action>();
		internal static Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
		internal static List<string> s_GuiClicks = new List<string>();
		internal static string s_PendingLoad;

		public static System.Action<string> LogSink = System.Console.WriteLine;
		public static List<string> LogLines = new List<string>();
		public static bool QuitRequested { get; set; }
		public static string LastOpenedUrl { get; set; }
		public static string CurrentScene { get; private set; }
		public static Vector3 Acceleration { get; set; }
		public static IEnumerable<GameObject> AllObjects { get { return Engine.s_Objects.FindAll(g => !g.m_Dead); } }

		public static void RegisterScene(string name, System.Action build) { s_Scenes[name] = build; }
		public static void RegisterResource(string path, Object asset) { s_Resources[path] = asset; }
		public static void SetPrefsFile(string path) { PlayerPrefs.Attach(path); }
		public static void SetMouse(bool down, Vector3 position) { Input.s_Mouse = down; Input.s_MousePos = position; }
		public static void PressKey(KeyCode key) { Input.s_PendingKeys.Add(key); }
		public static void ClickGui(string label) { s_GuiClicks.Add(label); }
		// The player loses or regains the focus: the behaviours of every active object hear of it.
		public static void SetFocus(bool focus)
		{
			foreach (GameObject g in Engine.s_Objects.ToArray())
				if (!g.m_Dead && g.m_WasActive) { Engine.Send(g, "OnApplicationFocus", focus); Engine.Send(g, "OnApplicationPause", !focus); }
		}

		public static void LoadScene(string name)
		{
			if (Engine.s_InFrame) { s_PendingLoad = name; return; }
			System.Action build;
			if (!s_Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			foreach (GameObject g in Engine.s_Objects.ToArray())
				if (!g.m_Dead && g.m_Tr.m_Parent == null && !g.m_Keep && !IsResource(g)) Engine.DestroyNow(g, true);
			Engine.Compact();
			Engine.s_LevelTime = 0;
			CurrentScene = name;
			build();
		}
		static bool IsResource(GameObject g)
		{
			foreach (Object o in s_Resources.Values) if (o == (object)g) return true;
			return false;
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void Wait(float seconds)
		{
			int n = (int)System.Math.Ceiling(seconds / FrameTime - 1e-4);
			Frames(n);
		}
		public static void Frame()
		{
			if (Engine.s_InFrame) return;
			Engine.s_InFrame = true;
			try { Engine.RunFrame(); }
			finally { Engine.s_InFrame = false; }
			if (s_PendingLoad != null)
			{
				string n = s_PendingLoad;
				s_PendingLoad = null;
				LoadScene(n);
			}
		}

		public static void Reset()
		{
			foreach (GameObject g in Engine.s_Objects.ToArray())
				if (!g.m_Dead && g.m_Tr.m_Parent == null && !IsResource(g)) Engine.DestroyNow(g, false);
			Engine.Compact();
			Engine.s_Destroys.Clear();
			Engine.s_Invokes.Clear();
			Engine.s_Coroutines.Clear();
			Engine.s_Time = Engine.s_LevelTime = Engine.s_Real = 0;
			Engine.s_Frame = 0;
			Engine.s_InFrame = false;
			Time.timeScale = 1;
			Time.s_DeltaTime = FrameTime;
			Input.s_Mouse = false;
			Input.s_MousePos = Vector3.zero;
			Input.s_Keys.Clear();
			Input.s_PendingKeys.Clear();
			Input.multiTouchEnabled = true;
			Acceleration = Vector3.zero;
			s_GuiClicks.Clear();
			s_PendingLoad = null;
			PlayerPrefs.Attach(null);
			PlayerPrefs.DeleteAll();
			Random.seed = Random.DefaultSeed;
			Physics.Clear();
			RenderSettings.fog = false;
			CurrentScene = null;
			QuitRequested = false;
			LastOpenedUrl = null;
			LogLines.Clear();
		}

		internal static void Write(string line)
		{
			LogLines.Add(line);
			if (LogSink != null) LogSink(line);
		}
	}

	internal static class Engine
	{
		internal struct Pending { public MonoBehaviour mb; public string name; public double due; public long seq; }
		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<Component> s_All = new List<Component>();
		internal static List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
		internal static List<Pending> s_Invokes = new List<Pending>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static long s_Seq;
		internal static double s_Time, s_LevelTime, s_Real;
		internal static int s_Frame;
		internal static bool s_InFrame;

		internal const int P_Awake = 0, P_OnEnable = 1, P_OnDisable = 2, P_Start = 3, P_FixedUpdate = 4, P_Update = 5,
			P_LateUpdate = 6, P_OnPreRender = 7, P_OnPostRender = 8, P_OnGUI = 9, P_OnDestroy = 10;
		static readonly string[] s_PhaseNames = { "Awake", "OnEnable", "OnDisable", "Start", "FixedUpdate", "Update",
			"LateUpdate", "OnPreRender", "OnPostRender", "OnGUI", "OnDestroy" };
		static Dictionary<System.Type, MethodInfo[]> s_Phases = new Dictionary<System.Type, MethodInfo[]>();
		static Dictionary<(System.Type, string), List<MethodInfo>> s_Methods = new Dictionary<(System.Type, string), List<MethodInfo>>();

		internal static List<MethodInfo> Methods(System.Type t, string name)
		{
			List<MethodInfo> r;
			if (s_Methods.TryGetValue((t, name), out r)) return r;
			r = new List<MethodInfo>();
			for (System.Type b = t; b != null && b != typeof(MonoBehaviour); b = b.BaseType)
				foreach (MethodInfo m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters && !r.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						r.Add(m);
			s_Methods[(t, name)] = r;
			return r;
		}
		static MethodInfo Phase(System.Type t, int p)
		{
			MethodInfo[] a;
			if (!s_Phases.TryGetValue(t, out a))
			{
				a = new MethodInfo[s_PhaseNames.Length];
				for (int i = 0; i < a.Length; i++) a[i] = Methods(t, s_PhaseNames[i]).Find(m => m.GetParameters().Length == 0);
				s_Phases[t] = a;
			}
			return a[p];
		}
		internal static void Call(MonoBehaviour mb, int p)
		{
			MethodInfo m = Phase(mb.GetType(), p);
			if (m != null) Invoke(mb, m, null);
		}
		internal static bool Invoke(object target, MethodInfo m, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			return true;
		}
		internal static void LogException(System.Exception e)
		{
			string[] st = (e.StackTrace ?? "").Split('\n');
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", st, 0, System.Math.Min(4, st.Length)));
		}

		// Sends a message to every MonoBehaviour of the object; true when one received it.
		internal static bool Send(GameObject g, string name, object value)
		{
			bool got = false;
			foreach (Component c in g.m_Comps.ToArray())
			{
				if (c.m_Dead || !(c is MonoBehaviour)) continue;
				List<MethodInfo> ms = Methods(c.GetType(), name);
				MethodInfo m = ms.Find(x => x.GetParameters().Length == 1 && value != null && x.GetParameters()[0].ParameterType.IsInstanceOfType(value));
				if (m == null && value is AnimationEvent) m = ms.Find(x => x.GetParameters().Length == 1);
				if (m == null) m = ms.Find(x => x.GetParameters().Length == 0) ?? (ms.Count > 0 ? ms[0] : null);
				if (m == null) continue;
				got = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					System.Type pt = ps[0].ParameterType;
					object a = value;
					if (value is AnimationEvent ev && !pt.IsInstanceOfType(value))
						a = pt == typeof(int) ? ev.intParameter : pt == typeof(float) ? ev.floatParameter : (object)ev.stringParameter;
					if (a != null && !pt.IsInstanceOfType(a)) { try { a = System.Convert.ChangeType(a, pt); } catch { a = null; } }
					if (a == null && pt.IsValueType) a = System.Activator.CreateInstance(pt);
					args = new object[] { a };
				}
				Invoke(c, m, args);
			}
			return got;
		}

		internal static void RefreshActive(GameObject g)
		{
			bool now = g.activeInHierarchy;
			if (now == g.m_WasActive || g.m_Dead) return;
			g.m_WasActive = now;
			foreach (Component c in g.m_Comps.ToArray())
			{
				if (c.m_Dead || g.m_WasActive != now) continue;
				if (now) Activate(c);
				else if (c is MonoBehaviour mb && mb.m_Awoken)
				{
					if (mb.m_Enabled) Call(mb, P_OnDisable);
					foreach (Coroutine co in s_Coroutines) if (co.m_Owner == (object)mb) co.m_Done = true;
				}
			}
			foreach (Transform t in g.m_Tr.m_Children.ToArray()) RefreshActive(t.m_GO);
		}
		internal static void Activate(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, P_Awake); }
				if (mb.m_Enabled && !mb.m_Dead && mb.m_GO.m_WasActive) Call(mb, P_OnEnable);
			}
			else c.EngineAwake();
		}

		internal static void DestroyNow(Object o, bool callbacks)
		{
			if (o.m_Dead) return;
			if (o is GameObject g)
			{
				foreach (Transform t in g.m_Tr.m_Children.ToArray()) DestroyNow(t.m_GO, callbacks);
				foreach (Component c in g.m_Comps.ToArray())
				{
					if (callbacks && c is MonoBehaviour mb && mb.m_Awoken)
					{
						if (mb.m_Enabled && g.m_WasActive) Call(mb, P_OnDisable);
						Call(mb, P_OnDestroy);
					}
					c.m_Dead = true;
				}
				g.m_Dead = true;
				g.m_WasActive = false;
				if (g.m_Tr.m_Parent != null) g.m_Tr.m_Parent.m_Children.Remove(g.m_Tr);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (o is Component c)
			{
				if (callbacks && c is MonoBehaviour mb && mb.m_Awoken)
				{
					if (mb.m_Enabled && c.m_GO.m_WasActive) Call(mb, P_OnDisable);
					Call(mb, P_OnDestroy);
				}
				c.m_Dead = true;
				c.m_GO.m_Comps.Remove(c);
			}
			else o.m_Dead = true;
		}
		internal static void Compact()
		{
			s_Objects.RemoveAll(g => g.m_Dead);
			s_All.RemoveAll(c => c.m_Dead);
			s_Coroutines.RemoveAll(c => c.m_Done || c.m_Owner.m_Dead);
			s_Invokes.RemoveAll(p => p.mb.m_Dead);
		}

		static bool Runs(MonoBehaviour mb) { return !mb.m_Dead && mb.m_Awoken && mb.m_Enabled && mb.m_GO.m_WasActive; }
		static void Each(int p)
		{
			foreach (Component c in s_All.ToArray())
			{
				if (!(c is MonoBehaviour mb) || !Runs(mb)) continue;
				if (p == P_FixedUpdate || p == P_Update || p == P_LateUpdate)
				{
					if (Phase(mb.GetType(), p) == null) continue;
					if (!mb.m_Started) { mb.m_Started = true; Call(mb, P_Start); if (!Runs(mb)) continue; }
				}
				Call(mb, p);
			}
		}

		internal static void RunFrame()
		{
			// Each frame moves time on by exactly FrameTime times timeScale, so deltaTime is fixed
			// at 1/30 s when the scale is 1. In Unity, deltaTime follows the real time each frame
			// took.
			float dt = Host.FrameTime * Time.timeScale;
			Time.s_DeltaTime = dt;
			s_Time += dt;
			s_LevelTime += dt;
			s_Real += Host.FrameTime;
			s_Frame++;
			Input.BeginFrame();
			foreach (Component c in s_All.ToArray())
				if (c is MonoBehaviour mb && Runs(mb) && !mb.m_Started) { mb.m_Started = true; Call(mb, P_Start); }
			// FixedUpdate runs exactly once per frame here, followed by a single physics step.
			// Unity runs it zero or more times per frame at its fixed time step.
			Each(P_FixedUpdate);
			Physics.Step();
			Each(P_Update);

			long seqLimit = s_Seq;
			while (true)
			{
				int best = -1;
				for (int i = 0; i < s_Invokes.Count; i++)
				{
					Pending p = s_Invokes[i];
					if (p.seq < seqLimit && p.due <= s_Time + 1e-6 && (best < 0 || p.due < s_Invokes[best].due)) best = i;
				}
				if (best < 0) break;
				Pending run = s_Invokes[best];
				s_Invokes.RemoveAt(best);
				if (run.mb.m_Dead) continue;
				MethodInfo m = Methods(run.mb.GetType(), run.name).Find(x => x.GetParameters().Length == 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + run.mb.GetType().Name + "." + run.name + " couldn't be called.");
				else Invoke(run.mb, m, null);
			}
			int n = s_Coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine co = s_Coroutines[i];
				if (co.m_Done) continue;
				if (co.m_Owner.m_Dead || !co.m_Owner.m_GO.m_WasActive) co.m_Done = true;
				else if (co.Ready()) co.Step();
			}

			foreach (Component c in s_All.ToArray())
				if (c is Animation a && !a.m_Dead && a.m_Enabled && a.m_GO.m_WasActive) a.Advance(dt);
				else if (c is Animator an && !an.m_Dead && an.m_Enabled && an.m_GO.m_WasActive) an.Advance(dt);
			Each(P_LateUpdate);
			foreach (Component c in s_All.ToArray())
			{
				if (!(c is Camera cam) || cam.m_Dead || !cam.m_Enabled || !cam.m_GO.m_WasActive) continue;
				foreach (int p in new[] { P_OnPreRender, P_OnPostRender })
					foreach (Component x in cam.m_GO.m_Comps.ToArray())
						if (x is MonoBehaviour mb && Runs(mb)) Call(mb, p);
			}
			Each(P_OnGUI);

			// Objects whose destroy time has come go only after OnGUI, so their render callbacks
			// and OnGUI still run in this frame. Unity destroys them after the Update loop but
			// before rendering.
			for (int guard = 0; guard < 16; guard++)
			{
				List<KeyValuePair<Object, double>> due = s_Destroys.FindAll(p => p.Value <= s_Time + 1e-6);
				if (due.Count == 0) break;
				s_Destroys.RemoveAll(p => p.Value <= s_Time + 1e-6);
				foreach (KeyValuePair<Object, double> p in due) DestroyNow(p.Key, true);
			}
			Compact();
		}
	}

	public static class Time
	{
		internal static float s_DeltaTime = Host.FrameTime, s_TimeScale = 1f;
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float time { get { return (float)Engine.s_Time; } }
		public static float timeSinceLevelLoad { get { return (float)Engine.s_LevelTime; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0 ? 0 : value; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Host.Write("[warning] " + message); }
		public static void LogError(object message) { Host.Write("[error] " + message); }
	}

	public static class GUI
	{
		/// <summary>
		/// Returns true only while a click queued by Host.ClickGui with this exact label is
		/// pending, and it uses that click up. The rectangle is ignored here, while Unity tests the
		/// mouse against it.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			int i = Host.s_GuiClicks.IndexOf(text);
			if (i < 0) return false;
			Host.s_GuiClicks.RemoveAt(i);
			return true;
		}
	}

	public static class Resources
	{
		public static Object Load(string path, System.Type type)
		{
			Object o;
			return Host.s_Resources.TryGetValue(path, out o) && o != null && type.IsInstanceOfType(o) ? o : null;
		}
		// Nothing is cached here, so there is nothing to unload.
		public static void UnloadUnusedAssets() { }
	}
}
