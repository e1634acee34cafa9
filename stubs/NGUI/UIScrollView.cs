// Replacement of the NGUI UI kit: UIScrollView, a clipped panel whose content is dragged. Dragging
// is plain state here: Press and Drag record the gesture, and releasing after a drag runs
// onDragFinished. Moving the view is SpringPanel's work.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public OnDragNotification onDragFinished;

	bool iPressed = false;
	bool iDragged = false;
	Vector3 iStartPosition;

	void Awake()
	{
		iStartPosition = transform.localPosition;
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
	}

	/// <summary>
	/// The box around the content's widgets, in the view's space.
	/// </summary>
	public Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform); }
	}

	public void Press(bool pressed)
	{
		if (pressed)
		{
			iPressed = true;
			iDragged = false;
		}
		else if (iPressed)
		{
			iPressed = false;
			if (iDragged)
			{
				iDragged = false;
				if (onDragFinished != null)
				{
					onDragFinished();
				}
			}
		}
	}

	public void Drag()
	{
		if (iPressed)
		{
			iDragged = true;
		}
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null)
		{
			sp.enabled = false;
		}
	}

	/// <summary>
	/// Moves the view back to where it started, with the clip area over the start of the content.
	/// </summary>
	public void ResetPosition()
	{
		DisableSpring();
		transform.localPosition = iStartPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.clipOffset = Vector2.zero;
		}
	}
}
