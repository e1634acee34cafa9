// Replacement of the NGUI UI kit: UIRoot, the top of the interface. The interface is laid out for a
// screen 720 units high, and one screen pixel counts as one unit.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public int activeHeight
	{
		get { return manualHeight; }
	}

	public float pixelSizeAdjustment
	{
		get { return 1f; }
	}
}
