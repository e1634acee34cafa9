// Stand-in for the Unity engine: GameObject (activation, components, messages).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each object's components in a list whose first entry is its Transform, and registers
	/// live objects with EngineHost, which SetActive notifies when the hierarchy-wide active state
	/// flips. Lookups skip destroyed components, and child searches recurse through Transform
	/// children. SendMessage and BroadcastMessage invoke matching methods only on MonoBehaviours of
	/// active objects.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> iComponents = new List<Component>();
		internal bool iActiveSelf = true;
		internal bool iLive;
		internal int iLayer;
		// The placeholder prefab whose tree holds this object (see Resources), null for an ordinary object.
		internal Placeholder iPlaceholder;
		Transform iTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool live)
		{
			this.name = name;
			iTransform = new Transform();
			iTransform.iGameObject = this;
			iComponents.Add(iTransform);
			if (live)
			{
				iLive = true;
				EngineHost.Register(this);
			}
		}

		public Transform transform { get { return iTransform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get { return iLayer; } set { iLayer = value; } }
		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when the tag is not defined in
		/// the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return iActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = iTransform; t != null; t = t.parent)
				{
					if (!t.gameObject.iActiveSelf) return false;
				}
				return true;
			}
		}
		internal bool LiveActive { get { return iLive && !iDestroyed && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (iActiveSelf == value) return;
			bool was = LiveActive;
			iActiveSelf = value;
			bool now = LiveActive;
			if (!was && now) EngineHost.Activate(this);
			else if (was && !now) EngineHost.Deactivate(this);
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return iTransform;
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type need in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
				{
					if (need != null && FindComponent(need) == null) AddComponent(need);
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.iGameObject = this;
			iComponents.Add(c);
			if (iPlaceholder != null) Placeholders.Fill(c);
			if (iLive) EngineHost.Added(c);
			return c;
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in iComponents)
			{
				if (!c.iDestroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			// Unlike Unity, whose GetComponent only searches, this can add the missing component
			// when the object belongs to a placeholder prefab and Placeholders.CanAdd allows the
			// type.
			if (c == null && iPlaceholder != null && Placeholders.CanAdd(type)) c = AddComponent(type);
			return c;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in iComponents)
			{
				if (!c.iDestroyed && c.GetType().Name == type) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> ret = new List<T>();
			Collect(this, typeof(T), ret, false, true);
			return ret.ToArray();
		}
		public Component[] GetComponents(Type type)
		{
			List<Component> ret = new List<Component>();
			Collect(this, type, ret, false, true);
			return ret.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public Component GetComponentInChildren(Type type)
		{
			List<Component> ret = new List<Component>();
			Collect(this, type, ret, true, false);
			return ret.Count > 0 ? ret[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> ret = new List<T>();
			Collect(this, typeof(T), ret, true, includeInactive);
			return ret.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = iTransform; t != null; t = t.parent)
			{
				Component c = t.gameObject.FindComponent(typeof(T));
				if (c != null && t.gameObject.activeInHierarchy) return (T)(object)c;
			}
			return default(T);
		}

		static void Collect<T>(GameObject go, Type type, List<T> into, bool children, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.iComponents)
			{
				if (!c.iDestroyed && type.IsInstanceOfType(c)) into.Add((T)(object)c);
			}
			if (!children) return;
			foreach (Transform t in go.transform.iChildren)
			{
				if (!t.iDestroyed) Collect(t.gameObject, type, into, true, includeInactive);
			}
		}

		public void SendMessage(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options, false); }
		public void BroadcastMessage(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, object parameter) { Send(methodName, parameter, true, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options, true); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Send(methodName, parameter, true, options, true); }

		void Send(string methodName, object value, bool hasValue, SendMessageOptions options, bool broadcast)
		{
			bool received = broadcast ? Broadcast(this, methodName, value, hasValue) : Deliver(this, methodName, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		static bool Broadcast(GameObject go, string methodName, object value, bool hasValue)
		{
			bool received = Deliver(go, methodName, value, hasValue);
			foreach (Transform t in go.transform.iChildren.ToArray())
			{
				if (!t.iDestroyed && t.gameObject.activeInHierarchy) received |= Broadcast(t.gameObject, methodName, value, hasValue);
			}
			return received;
		}

		// Inactive objects get no messages, as in Unity.
		static bool Deliver(GameObject go, string methodName, object value, bool hasValue)
		{
			bool received = false;
			if (!go.activeInHierarchy) return false;
			foreach (Component c in go.iComponents.ToArray())
			{
				if (c.iDestroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = Messages.FindMessage(c.GetType(), methodName, value, hasValue);
				if (m == null) continue;
				received = true;
				Messages.Invoke(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			return received;
		}
	}
}
