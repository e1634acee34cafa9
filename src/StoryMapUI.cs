/*
 * Shows a map of story menu entries and enters the chosen one after a short delay. Init reuses or
 * creates one StoryMenuUI per item and hides any extra ones. In state 0, a click, or a press
 * released over enterBtn, arms a 0.5 s timer and moves to state 1; Update then calls the parent's
 * OnEnter once and returns to state 0. Until Init runs, iUIState is -1 and all input is ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoryMapUI : MonoBehaviour
{
	public GameObject prefabMenuItem;
	public GameObject itemParent;
	public StoryEnterUI enterUI;
	public GameObject enterBtn;
	private int iUIState = -1;
	private int iSelectBigId;
	private float iTimer;
	private StoryUI iParentUi;
	private List<StoryMenuUI> iItems;
	public StoryMapUI()
	{
	}

	public void Init(List<BaseGameInstance> items, StoryUI parent)
	{
		iParentUi = parent;
		iUIState = 0;
		iSelectBigId = -1;
		if(iItems == null)
		{
			iItems = new List<StoryMenuUI>();
		}
		for(int i = 0; i < items.Count; i++)
		{
			StoryMenuUI ui = null;
			if(i < iItems.Count)
			{
				ui = iItems[i];
			}else{
				GameObject newBut =  UnityEngine.Object.Instantiate(prefabMenuItem) as GameObject;
				newBut.transform.parent = itemParent.transform;
				newBut.transform.localPosition = Vector3.zero;
				newBut.transform.localEulerAngles = Vector3.zero;
				newBut.transform.localScale = Vector3.one;
				ui = newBut.GetComponent<StoryMenuUI>();
				iItems.Add(ui);
			}
			NGUITools.SetActive(ui.gameObject, true);
			ui.Init(items[i],this);
		}
		if (iItems.Count > items.Count) {
			for (int j = items.Count; j < iItems.Count ;j++) {
				NGUITools.SetActive(iItems[j].gameObject, false);
			}
		}
	}

	public void OnItemPressed(BaseGameInstance item)
	{
		if (iUIState != 0)
		{
			return;
		}
		// Only the first pressed item is recorded; later presses are ignored until a release
		// clears it or the entry fires.
		if (iSelectBigId != -1)
		{
			return;
		}
		enterUI.SetText(item.name);
		iSelectBigId = item.id;
	}
	public void OnItemReled(BaseGameInstance item)
	{
		if (iUIState != 0)
		{
			return;
		}
		enterUI.SetText(null);
		// Releasing over enterBtn enters the item recorded at press time, not the released one;
		// releasing anywhere else drops it.
		if(UICamera.currentTouch.current == enterBtn)
		{ 
			iTimer = 0.5f;
			iUIState = 1;
		}else {
			iSelectBigId = -1;
		}
	}
	public void OnClickedItem(BaseGameInstance item)
	{
		if(iUIState != 0)
		{
			return;
		}
		// A click replaces any item recorded by a press.
		iSelectBigId = item.id;
		iTimer = 0.5f;
		iUIState = 1;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (iUIState == 1) {
			this.iTimer -= Time.deltaTime;
			if (this.iTimer <= 0f) {
				this.iParentUi.OnEnter(this.iSelectBigId);
				// iSelectBigId is cleared after entering, so the next press selects a new item.
				this.iSelectBigId = -1;
				this.iUIState = 0;
			}
		}
	}
}
