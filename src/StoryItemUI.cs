using UnityEngine;

/// <summary>
/// One stage row of the story list. The state is the stage's canSelected: -1 open, 0 cleared.
/// </summary>
[RequireComponent(typeof(UICentClickStory))]
public class StoryItemUI : MonoBehaviour
{
	public UILabel nameStory;
	public GameObject completeMark;
	public BaseGameInstance data;
	public bool IsItem;
	private int iState;

	public void SetState(int state)
	{
		iState = state;
		NGUITools.SetActive(completeMark, state == BaseGameInstance.STATE_COMPLET);
	}

	public int GetState()
	{
		return iState;
	}
}
