// Stands in for Unity's legacy Animation (the states of the clips added, with time, speed and wrap
// mode, clip events sent as messages, curves of enabled flags) and a plain Animator that goes from its
// default state to the state a set bool leads to and back (its controller's transitions).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public float floatParameter;
		public string stringParameter;
	}

	public sealed class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		internal List<AnimationEvent> m_Events = new List<AnimationEvent>();
		internal List<(string path, System.Type type, AnimationCurve curve)> m_Curves = new List<(string, System.Type, AnimationCurve)>();
		public void AddEvent(AnimationEvent e) { m_Events.Add(e); m_Events.Sort((a, b) => a.time.CompareTo(b.time)); }
		// Only the enabled flag ("m_Enabled") of a Renderer, Collider or Behaviour is animated here.
		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
		{
			m_Curves.Add((relativePath, type, curve));
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// A flag's curve is stepped, as the editor keys a bool: each key holds until the next.
	public sealed class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		internal bool On(float t)
		{
			float v = keys.Length > 0 ? keys[0].value : 0;
			foreach (Keyframe k in keys) if (k.time <= t) v = k.value;
			return v != 0;
		}
	}

	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public WrapMode wrapMode;
		public float time;
		public bool enabled;
		internal int m_PlayId;
		internal bool m_Fresh;
		public float length { get { return clip != null ? clip.length : 1f; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		internal List<AnimationState> m_States = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get { return m_States.Find(x => x.name == name); }
		}
		public void AddClip(AnimationClip c, string newName)
		{
			AnimationState s = this[newName];
			if (s == null) m_States.Add(s = new AnimationState { name = newName, wrapMode = wrapMode });
			s.clip = c;
			if (c.wrapMode != WrapMode.Default) s.wrapMode = c.wrapMode;
		}
		public AnimationClip GetClip(string name)
		{
			AnimationState s = m_States.Find(x => x.name == name);
			return s == null ? null : s.clip;
		}

		public bool Play()
		{
			if (clip != null) { if (GetClip(clip.name) == null) AddClip(clip, clip.name); return Play(clip.name); }
			return m_States.Count > 0 && Play(m_States[0].name);
		}
		public bool Play(string name) { return Start(name, true); }
		public void CrossFade(string name) { Start(name, false); }
		bool Start(string name, bool rewind)
		{
			AnimationState s = this[name];
			if (s == null)
			{
				Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState o in m_States) if (o != s) Halt(o);
			if (rewind || !s.enabled) { s.time = 0; s.m_Fresh = true; }
			s.enabled = true;
			s.m_PlayId++;
			return true;
		}
		static void Halt(AnimationState s)
		{
			if (!s.enabled) return;
			s.enabled = false;
			s.time = 0;
			s.m_PlayId++;
		}
		public void Stop() { foreach (AnimationState s in m_States) Halt(s); }
		public bool IsPlaying(string name) { AnimationState s = m_States.Find(x => x.name == name); return s != null && s.enabled; }
		public bool isPlaying { get { return m_States.Exists(s => s.enabled); } }

		internal override void EngineAwake() { if (playAutomatically && clip != null && !isPlaying) Play(); }
		internal override void CloneFrom(Component src)
		{
			foreach (AnimationState s in ((Animation)src).m_States)
				m_States.Add(new AnimationState { name = s.name, clip = s.clip, speed = s.speed, wrapMode = s.wrapMode });
		}

		// Moves every playing state on by dt, sending the events its time passes.
		internal void Advance(float dt)
		{
			foreach (AnimationState s in m_States.ToArray())
			{
				if (!s.enabled) continue;
				int id = s.m_PlayId;
				float len = s.length, prev = s.time, next = prev + dt * s.speed;
				WrapMode wm = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : WrapMode.Once;
				bool loop = wm == WrapMode.Loop || wm == WrapMode.PingPong;
				if (s.clip != null && s.speed > 0 && len > 0)
				{
					int first = loop ? (int)Mathf.Floor(prev / len) : 0, last = loop ? System.Math.Min((int)Mathf.Floor(next / len), first + 100) : 0;
					for (int cyc = first; cyc <= last; cyc++)
						foreach (AnimationEvent e in s.clip.m_Events.ToArray())
						{
							float t = cyc * len + e.time;
							if (!(t > prev || (s.m_Fresh && t >= prev)) || t > next) continue;
							if (!m_GO.m_Dead && !Engine.Send(m_GO, e.functionName, e))
								Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + s.name + "' has no receiver!");
							if (s.m_PlayId != id || !s.enabled) break;
						}
				}
				if (s.m_PlayId != id || !s.enabled) continue;
				s.m_Fresh = false;
				if (s.clip != null) Sample(s.clip, loop && len > 0 ? next % len : Mathf.Min(next, len));
				if (wm == WrapMode.Once && next >= len) Halt(s);
				else s.time = next;
			}
		}

		// Sets the flags that the clip's curves animate to their values at time t.
		void Sample(AnimationClip c, float t)
		{
			foreach ((string path, System.Type type, AnimationCurve curve) b in c.m_Curves)
			{
				Transform tr = m_GO.m_Tr;
				foreach (string n in b.path.Split('/'))
					if (n != "" && tr != null) tr = tr.m_Children.Find(x => x.m_GO.name == n);
				Component target = tr != null ? tr.m_GO.GetComponent(b.type) : null;
				if (target is Renderer r) r.enabled = b.curve.On(t);
				else if (target is Collider col) col.enabled = b.curve.On(t);
				else if (target is Behaviour be) be.enabled = b.curve.On(t);
			}
		}
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
		public float normalizedTime;
	}

	// The controller asset's part the scene gives: for a bool, the state it leads to from the default
	// state "Idle" (a clip: its name and length).
	public sealed class RuntimeAnimatorController : Object
	{
		internal List<KeyValuePair<string, AnimationClip>> m_Transitions = new List<KeyValuePair<string, AnimationClip>>();
		public void AddTransition(string boolName, AnimationClip state) { m_Transitions.Add(new KeyValuePair<string, AnimationClip>(boolName, state)); }
	}

	// One layer: from the default state a set bool leads to its state, which plays once through and
	// goes back. Enabling the object starts again from the default state with the bools cleared.
	public sealed class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		AnimationClip m_State;
		float m_Time;
		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { nameHash = StringToHash("Base Layer." + (m_State != null ? m_State.name : "Idle")), normalizedTime = m_Time / (m_State != null ? m_State.length : 1f) };
		}
		internal override void EngineAwake() { m_State = null; m_Time = 0; m_Bools.Clear(); }
		internal void Advance(float dt)
		{
			bool done = m_State != null && m_Time >= m_State.length;
			m_Time += dt;
			if (done) { m_State = null; m_Time = 0; }
			if (m_State != null || runtimeAnimatorController == null) return;
			foreach (KeyValuePair<string, AnimationClip> t in runtimeAnimatorController.m_Transitions)
			{
				bool on;
				if (m_Bools.TryGetValue(t.Key, out on) && on) { m_State = t.Value; m_Time = 0; return; }
			}
		}
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			return (int)h;
		}
	}
}
