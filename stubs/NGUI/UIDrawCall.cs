// Replacement of the NGUI UI kit: UIDrawCall, the batch a panel draws. Nothing is drawn here, so no
// draw call exists; only its clipping kinds and material are named.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		TextureMask,
		SoftClip,
		ConstrainButDontClip,
	}

	public Material dynamicMaterial
	{
		get { return null; }
	}
}
