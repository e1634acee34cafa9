/*
 * Declares only callback signatures for press, drag and stand events, and holds no behaviour.
 */
using UnityEngine;

public class UIEventForward : MonoBehaviour {
	public delegate void OnPressCallback(GameObject go, bool isDown);
	public delegate void OnDragCallback(GameObject go, Vector2 delta);
	public delegate void OnStandCallback(GameObject go);
}
