// Replacement of the NGUI UI kit: UIRoot, the top of the interface. The interface is laid out for a
// screen manualHeight units high (720), so one screen pixel is activeHeight / Screen.height units
// (1 on the stand-in's 1280x720 screen).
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
		get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; }
	}
}
