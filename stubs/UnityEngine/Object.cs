// Stands in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour (messages, Invoke, coroutines) and the cloning done by Instantiate.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal readonly int m_Id = ++s_NextId;
		internal bool m_Dead;
		string m_Name = "";
		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		internal static bool Alive(Object o) { return (object)o != null && !o.m_Dead; }
		public static bool operator ==(Object a, Object b)
		{
			bool la = Alive(a), lb = Alive(b);
			if (!la || !lb) return la == lb;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && !Alive(this)); }
		public override int GetHashCode() { return m_Id; }
		/// <summary>
		/// Uses the short type name, so a game object prints as "Cube (GameObject)", while Unity
		/// prints the type with its namespace.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original)
		{
			if (original is Component c) return Cloner.Clone(c.gameObject, c.transform.position, c.transform.rotation, c);
			if (original is GameObject g) return Cloner.Clone(g, g.transform.position, g.transform.rotation, g);
			Object o = (Object)original.MemberwiseClone();
			o.m_Dead = false;
			o.name = original.name + "(Clone)";
			return o;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject g = original is Component c ? c.gameObject : original as GameObject;
			if (g == null) return Instantiate(original);
			return Cloner.Clone(g, position, rotation, original);
		}
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (Alive(obj)) Engine.s_Destroys.Add(new KeyValuePair<Object, double>(obj, Engine.s_Time + t));
		}
		/// <summary>
		/// Marks the object whether or not it sits at the root; Unity acts only on root objects and
		/// warns for the rest.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj is Component c ? c.gameObject : obj as GameObject;
			if (g != null) g.m_Keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Comps = new List<Component>();
		internal bool m_Self = true, m_WasActive, m_Keep;
		internal Transform m_Tr;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool active)
		{
			this.name = name;
			m_WasActive = active;
			m_Tr = new Transform();
			m_Tr.m_GO = this;
			m_Comps.Add(m_Tr);
			Engine.s_Objects.Add(this);
		}
		public Transform transform { get { return m_Tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_Self; } }
		public bool activeInHierarchy { get { return m_Self && (m_Tr.m_Parent == null || m_Tr.m_Parent.m_GO.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (m_Self == value) return;
			m_Self = value;
			Engine.RefreshActive(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(System.Type type)
		{
			Component c = (Component)System.Activator.CreateInstance(type, true);
			Attach(c);
			if (m_WasActive) Engine.Activate(c);
			return c;
		}
		internal void Attach(Component c)
		{
			c.m_GO = this;
			m_Comps.Add(c);
			Engine.s_All.Add(c);
		}

		public Component GetComponent(System.Type type)
		{
			foreach (Component c in m_Comps) if (!c.m_Dead && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Comps) if (!c.m_Dead && c.GetType().Name == type) return c;
			return null;
		}
		public Component[] GetComponents(System.Type type)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in m_Comps) if (!c.m_Dead && type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}
		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
		public Component GetComponentInChildren(System.Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform t in m_Tr.m_Children)
			{
				c = t.m_GO.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(System.Type type, bool includeInactive = false)
		{
			List<Component> r = new List<Component>();
			Collect(type, includeInactive, r);
			return r.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		void Collect(System.Type type, bool inactive, List<Component> r)
		{
			if (!inactive && !activeInHierarchy) return;
			r.AddRange(GetComponents(type));
			foreach (Transform t in m_Tr.m_Children) t.m_GO.Collect(type, inactive, r);
		}
		internal static T[] Cast<T>(Component[] a)
		{
			T[] r = new T[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i];
			return r;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			if (!Engine.Send(this, methodName, value))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject g in Engine.s_Objects)
			{
				if (g.m_Dead || !g.activeInHierarchy) continue;
				Transform t = g.m_Tr;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.m_GO.name == path[i]) { t = t.m_Parent; i--; }
				if (i < 0 || (i == 0 && path[0] == "" && t == null)) return g;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GO;
		public GameObject gameObject { get { return m_GO; } }
		public Transform transform { get { return m_GO.m_Tr; } }
		public override string name { get { return m_GO.name; } set { m_GO.name = value; } }
		public string tag { get { return m_GO.tag; } set { m_GO.tag = value; } }
		public Component GetComponent(System.Type type) { return m_GO.GetComponent(type); }
		public Component GetComponent(string type) { return m_GO.GetComponent(type); }
		public T GetComponent<T>() { return m_GO.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GO.GetComponents<T>(); }
		public Component GetComponentInChildren(System.Type type) { return m_GO.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return m_GO.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GO.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { m_GO.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GO.SendMessage(methodName, value); }
		// Engine hooks for built-in components.
		internal virtual void EngineAwake() { }
		internal virtual void CloneFrom(Component src) { }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && mb.m_Awoken && m_GO.m_WasActive)
					Engine.Call(mb, value ? Engine.P_OnEnable : Engine.P_OnDisable);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started;
		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time)
		{
			Engine.s_Invokes.Add(new Engine.Pending { mb = this, name = methodName, due = Engine.s_Time + time, seq = Engine.s_Seq++ });
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!m_GO.m_WasActive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = this };
			co.m_Stack.Push(routine);
			Engine.s_Coroutines.Add(co);
			co.Step();
			return co;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal int m_WaitFrame = -1;
		internal double m_WaitUntil;
		internal object m_WaitFor;

		internal bool Ready()
		{
			if (m_WaitFor is Coroutine c) return c.m_Done;
			if (m_WaitFor is WWW w) return w.isDone;
			return Engine.s_Frame > m_WaitFrame && Engine.s_Time >= m_WaitUntil - 1e-6;
		}
		internal void Step()
		{
			m_WaitFor = null;
			m_WaitUntil = 0;
			m_WaitFrame = Engine.s_Frame;
			while (!m_Done)
			{
				IEnumerator top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (System.Exception e) { Engine.LogException(e); m_Done = true; return; }
				if (!more)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0) m_Done = true;
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator nested) { m_Stack.Push(nested); continue; }
				if (cur is WaitForSeconds w) { m_WaitUntil = Engine.s_Time + w.m_Seconds; m_WaitFrame = -1; }
				else if (cur is Coroutine || cur is WWW) m_WaitFor = cur;
				return;
			}
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class SerializeField : System.Attribute { }
	public sealed class HideInInspector : System.Attribute { }

	// Instantiate: a deep copy of a hierarchy with references into it remapped to the copy.
	static class Cloner
	{
		internal static Object Clone(GameObject src, Vector3 pos, Quaternion rot, Object original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root = Build(src, null, map, pairs);
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			root.name = src.name + "(Clone)";
			root.m_Tr.m_LocalPosition = pos;
			root.m_Tr.m_LocalRotation = rot;
			Engine.RefreshActive(root);
			return map[original];
		}
		static GameObject Build(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
		{
			GameObject g = new GameObject(src.name, false);
			g.tag = src.tag;
			g.layer = src.layer;
			g.m_Self = src.m_Self;
			map[src] = g;
			Transform st = src.m_Tr, t = g.m_Tr;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			map[st] = t;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			foreach (Component c in src.m_Comps)
			{
				if (c is Transform || c.m_Dead) continue;
				Component n = (Component)System.Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
				pairs.Add(c);
				pairs.Add(n);
			}
			foreach (Transform ch in st.m_Children.ToArray()) Build(ch.m_GO, t, map, pairs);
			return g;
		}
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			CopyObjectFields(src, dst, src.GetType(), map, 0);
			dst.CloneFrom(src);
		}
		static void CopyObjectFields(object src, object dst, System.Type type, Dictionary<Object, Object> map, int depth)
		{
			for (System.Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(System.NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object v;
					if (Remap(f.GetValue(src), f.FieldType, map, depth, out v)) f.SetValue(dst, v);
				}
			}
		}
		static bool Remap(object v, System.Type ft, Dictionary<Object, Object> map, int depth, out object r)
		{
			r = v;
			if (typeof(Object).IsAssignableFrom(ft))
			{
				Object o;
				if (v != null && map.TryGetValue((Object)v, out o)) r = o;
				return true;
			}
			if (ft.IsValueType || ft == typeof(string)) return true;
			if (depth > 7) return false;
			System.Type et = ft.IsArray ? ft.GetElementType()
				: ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
			if (et != null)
			{
				if (v == null) { r = null; return true; }
				IList src = (IList)v;
				IList dst = ft.IsArray ? System.Array.CreateInstance(et, src.Count) : (IList)System.Activator.CreateInstance(ft);
				for (int i = 0; i < src.Count; i++)
				{
					object e;
					if (!Remap(src[i], et, map, depth + 1, out e)) return false;
					if (ft.IsArray) dst[i] = e; else dst.Add(e);
				}
				r = dst;
				return true;
			}
			if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(System.SerializableAttribute), false) && !typeof(System.Delegate).IsAssignableFrom(ft))
			{
				// A null field stays null in the copy; Unity's serializer keeps no null for such
				// classes and gives the copy a new instance.
				if (v == null) { r = null; return true; }
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
				CopyObjectFields(v, n, v.GetType(), map, depth + 1);
				r = n;
				return true;
			}
			return false;
		}
	}
}
