// Replacement of the NGUI UI kit: UIDragDropItem, an item the player drags and drops. It follows the
// touch messages its object gets: OnDragStart starts dragging it (or a copy of it with cloneOnDrag,
// which becomes UICamera.currentTouch.dragged and gets the rest of the gesture), OnDrag moves it, and
// OnDragEnd drops it on UICamera.currentTouch.current (OnDragDropRelease). A dropped copy is
// destroyed; the item itself stays where it was dropped, under its parent.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	public bool cloneOnDrag = false;

	protected bool mDragging = false;
	protected int mTouchID = int.MinValue;

	protected virtual void Start()
	{
	}

	protected virtual void OnPress(bool isPressed)
	{
		// A release without OnDragEnd still ends the drag.
		if (!isPressed && mDragging && mTouchID == UICamera.currentTouchID)
		{
			StopDragging(UICamera.currentTouch.current);
		}
	}

	protected virtual void OnDragStart()
	{
		if (enabled && mTouchID == int.MinValue)
		{
			StartDragging();
		}
	}

	protected virtual void StartDragging()
	{
		if (mDragging)
		{
			return;
		}
		if (cloneOnDrag)
		{
			GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localRotation = transform.localRotation;
			clone.transform.localScale = transform.localScale;
			UICamera.currentTouch.dragged = clone;
			UIDragDropItem item = clone.GetComponent<UIDragDropItem>();
			item.mDragging = true;
			item.Start();
			item.OnDragDropStart();
		}
		else
		{
			mDragging = true;
			OnDragDropStart();
		}
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (mDragging && enabled && mTouchID == UICamera.currentTouchID)
		{
			OnDragDropMove(delta);
		}
	}

	protected virtual void OnDragEnd()
	{
		if (mDragging && enabled && mTouchID == UICamera.currentTouchID)
		{
			StopDragging(UICamera.currentTouch.current);
		}
	}

	protected void StopDragging(GameObject surface)
	{
		mDragging = false;
		OnDragDropRelease(surface);
	}

	protected virtual void OnDragDropStart()
	{
		mTouchID = UICamera.currentTouchID;
	}

	protected virtual void OnDragDropMove(Vector2 delta)
	{
		transform.localPosition += new Vector3(delta.x, delta.y, 0f);
	}

	/// <summary>
	/// Drops the item on surface (the object under the touch; may be null).
	/// </summary>
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		mTouchID = int.MinValue;
		if (cloneOnDrag)
		{
			NGUITools.Destroy(gameObject);
		}
		else
		{
			OnDragDropEnd();
		}
	}

	protected virtual void OnDragDropEnd()
	{
	}
}
