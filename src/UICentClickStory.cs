using UnityEngine;

/// <summary>
/// Sits on each row of a centred list: a click, or OnSelected from code, centres the row, and the
/// list's onCenter then selects it.
/// </summary>
public class UICentClickStory : MonoBehaviour
{
	public void OnSelected()
	{
		UICenterOnChild center = transform.parent.GetComponent<UICenterOnChild>();
		if (center != null)
		{
			center.CenterOn(transform);
		}
	}

	private void OnClick()
	{
		OnSelected();
	}
}
