// Replacement of the NGUI UI kit: UIEventListener, a component that turns the touch messages its
// object receives into delegate calls.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	/// <summary>
	/// The listener on go, added if it has none.
	/// </summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}

	void OnClick()
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}
}
