/*
 * Draws one main-menu entry whose look SetState picks from three states, and forwards its click to
 * mainMenuUI.OnItemClicked with its itemIndex.
 */
using UnityEngine;

public class MainMenuUIItem : MonoBehaviour
{
	public MainMenuUI mainMenuUI; // the father;
	public int itemIndex;

	public UILabel introLabel; 
	public GameObject itemName;

	public UITexture itemBack;
	public UISprite back;
	public GameObject itemEffect;
	public UISprite itemLock;

	public float screenPX;
	public float screenPY;

	public Color unActColor = Color.gray;

	void Start()
	{
		
	}

	public void SetState(int state)
	{
		UIButton uiBtn = GetComponent<UIButton>();

		// State 0 shows the lock and disables the button, leaving back untouched. State 1 shows
		// the plain back and enables the button. State 2 outlines the name in black, hides back
		// and turns on itemEffect. Any other value changes nothing.
		if(state == 0)
		{
			itemName.GetComponent<UILabel>().effectStyle = UILabel.Effect.None;
			NGUITools.SetActive(introLabel.gameObject, false);
			NGUITools.SetActive(itemEffect, false);
			NGUITools.SetActive(itemLock.gameObject, true);
			uiBtn.isEnabled = false;
		}
		else if(state == 1)
		{
			itemName.GetComponent<UILabel>().effectStyle = UILabel.Effect.None;
			NGUITools.SetActive(back.gameObject, true);
			NGUITools.SetActive(introLabel.gameObject,  false);
			NGUITools.SetActive(itemEffect, false);
			NGUITools.SetActive(itemLock.gameObject, false);
			uiBtn.isEnabled = true;
		}
		else if(state == 2)
		{
			itemName.GetComponent<UILabel>().effectStyle = UILabel.Effect.Outline;
			itemName.GetComponent<UILabel>().effectColor = Color.black;
			NGUITools.SetActive(back.gameObject, false);
			uiBtn.isEnabled = true;
			NGUITools.SetActive(itemEffect, true);
			NGUITools.SetActive(itemLock.gameObject, false);
			uiBtn.isEnabled = true;
		}
	}

	void Update()
	{
	}

	public void OnItemClicked()
	{
		// Only itemIndex is passed, so mainMenuUI must map each index to its entry.
		mainMenuUI.OnItemClicked(itemIndex);
	}

	void AutoFixScreen()
	{
	}
}
