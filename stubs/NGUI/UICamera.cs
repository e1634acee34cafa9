// Replacement of the NGUI UI kit: UICamera, the kit's touch system on the interface camera. Here the
// host plays the touch system: before it sends a touch message (OnPress, OnClick, OnDragStart, OnDrag,
// OnDrop, OnDragEnd, ...) it sets currentTouchID, lastTouchPosition and currentTouch, which the
// handlers read.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		// The object under the touch now, the one pressed, the one being dragged, and the one under
		// the touch before.
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
		public GameObject last;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static int currentTouchID = -1;
	public static Vector2 lastTouchPosition = Vector2.zero;
}
