// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject iGameObject;

		public GameObject gameObject { get { return iGameObject; } }
		public Transform transform { get { return iGameObject != null ? iGameObject.transform : null; } }
		public string tag { get { return iGameObject.tag; } set { iGameObject.tag = value; } }

		internal override string GetName() { return iGameObject != null ? iGameObject.name : base.GetName(); }
		internal override void SetName(string value)
		{
			if (iGameObject != null) iGameObject.name = value;
			else base.SetName(value);
		}

		public Camera camera { get { return iGameObject.camera; } }
		public Collider collider { get { return iGameObject.collider; } }
		public Animation animation { get { return iGameObject.animation; } }
		public Renderer renderer { get { return iGameObject.renderer; } }
		public ParticleSystem particleSystem { get { return iGameObject.particleSystem; } }
		public AudioSource audio { get { return iGameObject.audio; } }

		public T GetComponent<T>() { return iGameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return iGameObject.GetComponent(type); }
		public Component GetComponent(string type) { return iGameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return iGameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return iGameObject.GetComponents(type); }
		public T GetComponentInChildren<T>() { return iGameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return iGameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return iGameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return iGameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return iGameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return iGameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { iGameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { iGameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { iGameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { iGameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { iGameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { iGameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { iGameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { iGameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool iEnabled = true;

		public bool enabled
		{
			get { return iEnabled; }
			set
			{
				if (iEnabled == value) return;
				iEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null) EngineHost.EnabledChanged(mb);
			}
		}
		public bool isActiveAndEnabled { get { return iEnabled && iGameObject != null && iGameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool iAwoken;
		internal bool iStarted;
		internal bool iOnEnabled;

		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!gameObject.LiveActive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineHost.StartCoroutine(this, routine);
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = Messages.FindMessage(GetType(), methodName, value, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine(Messages.Invoke(this, m, m.GetParameters().Length == 1 ? new object[] { value } : null) as IEnumerator);
		}
		public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) EngineHost.StopCoroutines(this, routine.iRoutine); }
		/// <summary>
		/// Stops each of this behaviour's coroutines whose routine type name contains the method
		/// name in angle brackets, so one started from an IEnumerator stops as well; Unity's string
		/// overload stops only coroutines that were started by name.
		/// </summary>
		public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this, null); }

		/// <summary>
		/// When an invocation falls due, a method name the behaviour lacks is passed over without
		/// any message, where Unity logs an error.
		/// </summary>
		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineHost.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return EngineHost.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return EngineHost.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour iOwner;
		internal IEnumerator iRoutine;
		internal bool iDone;
		// What it waits for: a later frame, a time, the end of the frame, or an object that finishes.
		internal int iAfterFrame;
		internal double iUntilTime = -1;
		internal bool iEndOfFrame;
		internal object iWaitFor;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float iSeconds;
		public WaitForSeconds(float seconds) { iSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// An operation here is done from creation, and progress is only ever 0 or 1; Unity's
		/// progress climbs through values in between while loading.
		/// </summary>
		public bool isDone { get; internal set; } = true;
		public float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
	}
}
