// Replacement of the NGUI UI kit: UICenterOnChild, keeps one child of a scroll view's grid centred.
// Centring is plain state here: CenterOn records the child, then runs onCenter and onFinished.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	public SpringPanel.OnFinished onFinished;

	GameObject iCenteredObject;

	public GameObject centeredObject
	{
		get { return iCenteredObject; }
	}

	public void CenterOn(Transform target)
	{
		iCenteredObject = target != null ? target.gameObject : null;
		if (onCenter != null)
		{
			onCenter(iCenteredObject);
		}
		if (onFinished != null)
		{
			onFinished();
		}
	}
}
