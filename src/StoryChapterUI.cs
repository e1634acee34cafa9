using UnityEngine;

/// <summary>
/// One chapter of the story carousel, numbered in Roman numerals. The state is the chapter's
/// canSelected: -1 open, 0 cleared, -2 locked.
/// </summary>
[RequireComponent(typeof(UICentClickStory))]
public class StoryChapterUI : MonoBehaviour
{
	public UILabel number;
	public GameObject lockMark;
	public GameObject completeMark;
	public BaseGameInstance data;

	public void SetState(int state)
	{
		NGUITools.SetActive(lockMark, state == BaseGameInstance.STATE_LEVEL_NOT);
		NGUITools.SetActive(completeMark, state == BaseGameInstance.STATE_COMPLET);
	}
}
