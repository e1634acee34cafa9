using UnityEngine;

/// <summary>
/// Passes NGUI's OnSelect of its object on to Selected.
/// </summary>
public class UISelectedCheck : MonoBehaviour
{
	public delegate void SelectedDelegate(bool aIsSelected);

	public SelectedDelegate Selected;

	private void OnSelect(bool isSelected)
	{
		if (Selected != null)
		{
			Selected(isSelected);
		}
	}
}
