// Replacement of the NGUI UI kit: EventDelegate, a callback held by widgets' event lists (onClick,
// onChange, onFinished, ...). It wraps either a delegate or a target and the name of a method without
// parameters on it, found by reflection when it runs.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot = false;

	// A copy made by Instantiate keeps the target and method name but not a delegate.
	[SerializeField] MonoBehaviour iTarget;
	[SerializeField] string iMethodName;
	Callback iCallback;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		iCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		iTarget = target;
		iMethodName = methodName;
	}

	public MonoBehaviour target
	{
		get { return iTarget; }
		set { iTarget = value; iCallback = null; }
	}

	public string methodName
	{
		get { return iCallback != null ? iCallback.Method.Name : iMethodName; }
		set { iMethodName = value; iCallback = null; }
	}

	/// <summary>
	/// Runs the callback. A delegate on a destroyed component, or a target without such a method, does
	/// nothing and returns false.
	/// </summary>
	public bool Execute()
	{
		if (iCallback != null)
		{
			Object owner = iCallback.Target as Object;
			if ((object)owner != null && owner == null)
			{
				return false;
			}
			iCallback();
			return true;
		}
		if (iTarget == null || string.IsNullOrEmpty(iMethodName))
		{
			return false;
		}
		MethodInfo method = null;
		for (System.Type type = iTarget.GetType(); type != null && method == null; type = type.BaseType)
		{
			method = type.GetMethod(iMethodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
				| BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
		}
		if (method == null)
		{
			Debug.LogError("EventDelegate: " + iTarget.GetType().Name + " has no method " + iMethodName + "()");
			return false;
		}
		method.Invoke(method.IsStatic ? null : iTarget, null);
		return true;
	}

	/// <summary>
	/// Runs every delegate of the list in order; one-shot delegates are removed once they ran. The
	/// callbacks may change the list while it runs.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
			}
			if (i < list.Count && list[i] == del && del != null && del.oneShot)
			{
				list.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}
	}

	/// <summary>
	/// Adds a delegate for the callback unless the list already holds one for it.
	/// </summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return null;
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].iCallback != null && list[i].iCallback.Equals(callback))
			{
				return list[i];
			}
		}
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}
}
