// Stands in for Unity's legacy Animation (named states with time, speed and wrap mode, clip
// events sent as messages) and a plain Animator that stays in its idle state.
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
		public void AddEvent(AnimationEvent e) { m_Events.Add(e); m_Events.Sort((a, b) => a.time.CompareTo(b.time)); }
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
			get
			{
				AnimationState s = m_States.Find(x => x.name == name);
				if (s == null)
				{
					s = new AnimationState { name = name, wrapMode = wrapMode };
					m_States.Add(s);
				}
				return s;
			}
		}
		public void AddClip(AnimationClip c, string newName)
		{
			AnimationState s = this[newName];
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
		public bool Play(string name) { Start(name, true); return true; }
		public void CrossFade(string name) { Start(name, false); }
		void Start(string name, bool rewind)
		{
			AnimationState s = this[name];
			foreach (AnimationState o in m_States) if (o != s) Halt(o);
			if (rewind || !s.enabled) { s.time = 0; s.m_Fresh = true; }
			s.enabled = true;
			s.m_PlayId++;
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
				if (wm == WrapMode.Once && next >= len) Halt(s);
				else s.time = next;
			}
		}
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
		public float normalizedTime;
	}

	public sealed class Animator : Behaviour
	{
		Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		double m_Since;
		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		// No state machine here: the layer stays in its one-second idle loop.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { nameHash = StringToHash("Base Layer.Idle"), normalizedTime = (float)(Engine.s_Time - m_Since) };
		}
		internal override void EngineAwake() { m_Since = Engine.s_Time; }
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			return (int)h;
		}
	}
}
