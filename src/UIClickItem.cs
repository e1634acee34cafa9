using UnityEngine;

/// <summary>
/// Hands a click on its object to iClickReciver with the item's id (iIndex).
/// </summary>
public class UIClickItem : MonoBehaviour
{
	public IUIClickReciever iClickReciver;
	public int iIndex;

	private void OnClick()
	{
		if (iClickReciver != null)
		{
			iClickReciver.OnClickItem(iIndex);
		}
	}
}
