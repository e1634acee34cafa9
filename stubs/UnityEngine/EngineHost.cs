// Stand-in for the Unity engine: EngineHost is not Unity's; it runs the frame loop (the Player and the tests call
// RunFrame) and holds the settings the host gives: resource folder, data folder, device id, key presses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly List<GameObject> sObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<Invocation> sInvokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> sDestroys = new List<KeyValuePair<Object, double>>();
		static HashSet<KeyCode> sKeysNext = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> sKeysUp = new HashSet<KeyCode>();
		internal static int sFrame;
		internal static double sTime;
		internal static double sUnscaledTime;
		static string sResourcesPath;
		static string sPersistentDataPath;
		static string sDeviceId;

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float repeat;
		}

		public static event Action<string> UrlOpened;
		public static event Action QuitRequested;

		public static string ResourcesPath
		{
			get
			{
				if (sResourcesPath == null)
				{
					sResourcesPath = Environment.GetEnvironmentVariable("GAME_RESOURCES");
					if (string.IsNullOrEmpty(sResourcesPath)) sResourcesPath = FindUp(AppContext.BaseDirectory) ?? FindUp(Directory.GetCurrentDirectory()) ?? "Resources";
				}
				return sResourcesPath;
			}
			set { sResourcesPath = value; }
		}

		static string FindUp(string dir)
		{
			for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
			{
				string p = Path.Combine(d.FullName, "Resources");
				if (Directory.Exists(p)) return p;
			}
			return null;
		}

		public static string PersistentDataPath
		{
			get
			{
				if (sPersistentDataPath == null)
				{
					sPersistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA");
					if (string.IsNullOrEmpty(sPersistentDataPath)) sPersistentDataPath = Path.Combine(Path.GetTempPath(), "cardgame-data");
				}
				return sPersistentDataPath;
			}
			set { sPersistentDataPath = value; }
		}

		public static string DeviceId
		{
			get
			{
				if (sDeviceId == null)
				{
					sDeviceId = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
					// Without GAME_DEVICE_ID every run shares this one fixed id, whereas Unity
					// gives each device its own.
					if (string.IsNullOrEmpty(sDeviceId)) sDeviceId = "local-device-0001";
				}
				return sDeviceId;
			}
			set { sDeviceId = value; }
		}

		public static void ReleaseKey(KeyCode key) { sKeysNext.Add(key); }

		public static IEnumerable<GameObject> AllObjects() { return sObjects.ToArray(); }

		internal static void OpenUrl(string url) { if (UrlOpened != null) UrlOpened(url); }
		internal static void Quit() { if (QuitRequested != null) QuitRequested(); }

		public static void RunFrame()
		{
			sKeysUp = sKeysNext;
			sKeysNext = new HashSet<KeyCode>();

			MonoBehaviour[] list = sBehaviours.ToArray();
			foreach (MonoBehaviour mb in list)
			{
				if (!mb.iStarted && mb.iOnEnabled && !mb.iDestroyed)
				{
					mb.iStarted = true;
					IEnumerator r = Messages.Call(mb, "Start") as IEnumerator;
					if (r != null) mb.StartCoroutine(r);
				}
			}
			foreach (MonoBehaviour mb in list)
			{
				if (mb.iStarted && mb.iOnEnabled && !mb.iDestroyed) Messages.Call(mb, "Update");
			}
			RunCoroutines(false);
			RunInvokes();
			foreach (MonoBehaviour mb in list)
			{
				if (mb.iStarted && mb.iOnEnabled && !mb.iDestroyed) Messages.Call(mb, "LateUpdate");
			}
			RunCoroutines(true);
			RunDestroys();

			sKeysUp = new HashSet<KeyCode>();
			sFrame++;
			// Time advances by a fixed step per frame, scaled by Time.timeScale for sTime, rather
			// than by measured elapsed time as in Unity; unscaled time ignores the scale.
			sUnscaledTime += Time.kFrameTime;
			sTime += Time.kFrameTime * Time.timeScale;
		}

		public static void Reset()
		{
			foreach (GameObject go in sObjects.ToArray())
			{
				if (go.transform.parent == null) DestroyNow(go);
			}
			sObjects.Clear();
			sBehaviours.Clear();
			sCoroutines.Clear();
			sInvokes.Clear();
			sDestroys.Clear();
			sKeysNext.Clear();
			sKeysUp.Clear();
			sFrame = 0;
			sTime = 0;
			sUnscaledTime = 0;
			Time.timeScale = 1f;
			Resources.ClearCache();
			PlayerPrefs.Forget();
			Social.Forget();
		}

		internal static void Register(GameObject go) { sObjects.Add(go); }

		// A copy made by Instantiate: registers the hierarchy and wakes it if it is active.
		internal static void MakeLive(GameObject root, bool live)
		{
			if (!live) return;
			MarkLive(root);
			if (root.LiveActive) Activate(root);
		}

		static void MarkLive(GameObject go)
		{
			go.iLive = true;
			sObjects.Add(go);
			foreach (Component c in go.iComponents)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) sBehaviours.Add(mb);
			}
			foreach (Transform t in go.transform.iChildren) MarkLive(t.gameObject);
		}

		// A component added to a live object.
		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			sBehaviours.Add(mb);
			if (c.gameObject.LiveActive) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.iAwoken)
			{
				mb.iAwoken = true;
				Messages.Call(mb, "Awake");
			}
			if (mb.enabled && !mb.iOnEnabled && !mb.iDestroyed && mb.gameObject.LiveActive)
			{
				mb.iOnEnabled = true;
				Messages.Call(mb, "OnEnable");
			}
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.iComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.iDestroyed && go.LiveActive) Wake(mb);
			}
			foreach (Transform t in go.transform.iChildren.ToArray())
			{
				if (t.gameObject.iActiveSelf && t.gameObject.LiveActive) Activate(t.gameObject);
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.iComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				StopCoroutines(mb, null);
				if (mb.iOnEnabled)
				{
					mb.iOnEnabled = false;
					Messages.Call(mb, "OnDisable");
				}
			}
			foreach (Transform t in go.transform.iChildren.ToArray())
			{
				Deactivate(t.gameObject); // a child hidden in its parent's OnDisable is disabled too
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.iDestroyed || mb.gameObject == null || !mb.gameObject.LiveActive) return;
			if (mb.enabled) Wake(mb);
			else if (mb.iOnEnabled)
			{
				mb.iOnEnabled = false;
				Messages.Call(mb, "OnDisable");
			}
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			sDestroys.Add(new KeyValuePair<Object, double>(obj, sTime + delay));
		}

		static void RunDestroys()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				List<KeyValuePair<Object, double>> due = sDestroys.FindAll(d => d.Value <= sTime + 1E-6);
				if (due.Count == 0) break;
				sDestroys.RemoveAll(d => d.Value <= sTime + 1E-6);
				foreach (KeyValuePair<Object, double> d in due) DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.LiveActive) Deactivate(go);
				DestroyTree(go);
				go.transform.SetParentRaw(null);
				return;
			}
			Component c = obj as Component;
			if (c == null) { obj.iDestroyed = true; return; }
			if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
			DestroyComponent(c);
			c.gameObject.iComponents.Remove(c);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.iComponents.ToArray())
			{
				if (!(c is Transform)) DestroyComponent(c);
			}
			foreach (Transform t in go.transform.iChildren.ToArray()) DestroyTree(t.gameObject);
			sObjects.RemoveAll(o => ReferenceEquals(o, go));
			go.transform.iDestroyed = true;
			go.iDestroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.iDestroyed)
			{
				StopCoroutines(mb, null);
				CancelInvoke(mb, null);
				if (mb.iOnEnabled)
				{
					mb.iOnEnabled = false;
					Messages.Call(mb, "OnDisable");
				}
				if (mb.iAwoken) Messages.Call(mb, "OnDestroy");
				sBehaviours.RemoveAll(b => ReferenceEquals(b, mb));
			}
			c.iDestroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.iOwner = owner;
			co.iRoutine = routine;
			sCoroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.iAfterFrame = -1;
			co.iUntilTime = -1;
			co.iEndOfFrame = false;
			co.iWaitFor = null;
			bool more;
			try
			{
				more = co.iRoutine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || co.iDone)
			{
				co.iDone = true;
				sCoroutines.Remove(co);
				// Those waiting for it go on in the same frame.
				foreach (Coroutine w in sCoroutines.ToArray())
				{
					if (w.iWaitFor == co && !w.iDone) Step(w);
				}
				return;
			}
			object y = co.iRoutine.Current;
			WaitForSeconds ws = y as WaitForSeconds;
			IEnumerator nested = y as IEnumerator;
			if (ws != null) co.iUntilTime = sTime + ws.iSeconds;
			else if (y is WaitForEndOfFrame) co.iEndOfFrame = true;
			else if (y is WWW || y is AsyncOperation || y is Coroutine) co.iWaitFor = y;
			else if (nested != null) co.iWaitFor = co.iOwner.StartCoroutine(nested);
			// Any other value yielded, WaitForFixedUpdate included, resumes on the next frame;
			// Unity resumes a WaitForFixedUpdate only after the next fixed update.
			if (co.iWaitFor == null && co.iUntilTime < 0 && !co.iEndOfFrame) co.iAfterFrame = sFrame;
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			if (co.iEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (co.iAfterFrame >= 0) return sFrame > co.iAfterFrame;
			if (co.iUntilTime >= 0) return sTime + 1E-6 >= co.iUntilTime;
			WWW w = co.iWaitFor as WWW;
			if (w != null) return w.isDone;
			AsyncOperation op = co.iWaitFor as AsyncOperation;
			if (op != null) return op.isDone;
			Coroutine c = co.iWaitFor as Coroutine;
			return c == null || c.iDone;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (!co.iDone && Ready(co, endOfFrame)) Step(co);
			}
		}

		// routine: an IEnumerator, a method name, or null for all of them.
		internal static void StopCoroutines(MonoBehaviour owner, object routine)
		{
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (!ReferenceEquals(co.iOwner, owner)) continue;
				string method = routine as string;
				if (routine == null || co.iRoutine == routine || (method != null && co.iRoutine.GetType().Name.Contains("<" + method + ">")))
				{
					co.iDone = true;
					sCoroutines.Remove(co);
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			Invocation inv = new Invocation();
			inv.owner = owner;
			inv.method = method;
			inv.due = sTime + time;
			inv.repeat = repeat;
			sInvokes.Add(inv);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			sInvokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return sInvokes.Exists(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in sInvokes.ToArray())
			{
				if (inv.due > sTime + 1E-6 || !sInvokes.Contains(inv)) continue;
				if (inv.repeat > 0f) inv.due += inv.repeat;
				else sInvokes.Remove(inv);
				if (inv.owner.iDestroyed) { sInvokes.Remove(inv); continue; }
				Messages.Call(inv.owner, inv.method);
			}
		}
	}

	// Calls to script methods by name (lifecycle messages, SendMessage, Invoke), as Unity does by reflection.
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> sCache = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags kFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static object Call(MonoBehaviour mb, string name)
		{
			(Type, string) key = (mb.GetType(), name);
			MethodInfo m;
			if (!sCache.TryGetValue(key, out m))
			{
				m = Find(mb.GetType(), name, 0);
				sCache[key] = m;
			}
			return m != null ? Invoke(mb, m, null) : null;
		}

		static MethodInfo Find(Type type, string name, int parameters)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(kFlags))
				{
					if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethod) return m;
				}
			}
			return null;
		}

		// A method with one parameter taking the value, or none; the count the call gives is preferred.
		internal static MethodInfo FindMessage(Type type, string name, object value, bool hasValue)
		{
			MethodInfo one = Find(type, name, 1);
			if (one != null && value != null && !one.GetParameters()[0].ParameterType.IsInstanceOfType(value)) one = null;
			MethodInfo none = Find(type, name, 0);
			return hasValue ? (one ?? none) : (none ?? one);
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
