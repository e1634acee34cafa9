// Replacement of the NGUI UI kit: UIDragScrollView, put on items inside a scroll view so that
// pressing and dragging them drags the view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void OnPress(bool pressed)
	{
		if (enabled && scrollView != null)
		{
			scrollView.Press(pressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && scrollView != null)
		{
			scrollView.Drag();
		}
	}
}
