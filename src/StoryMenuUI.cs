/*
 * Sets up one map entry from a BaseGameInstance on its first Init: background and name sprites,
 * the name's x clamped to stay on screen, a highlight effect loaded from Resources, an optional
 * new-mark, and color plus colliders by canSelected. Clicking forwards the instance to
 * StoryMapUI.OnClickedItem.
 */
using System;
using UnityEngine;

public class StoryMenuUI : MonoBehaviour
{
	public UISprite sprBack;
	public UISprite sprName;
	public UISprite sprNewMark;
	private UISetTexture	iEffTexHigh;
	private BaseGameInstance	iMenuItem;
	private StoryMapUI	iParentUI;
	private bool	iIsNeedInit = true;
	
	public void Init(BaseGameInstance menu, StoryMapUI parent)
	{
		// Later Init calls change nothing, so a pooled entry keeps the instance it was first
		// given.
		if (iIsNeedInit) {
			iMenuItem = menu;
			iParentUI = parent;
			
			sprBack.spriteName = menu.picture;
			sprBack.MakePixelPerfect();
			
			sprBack.transform.localScale = Vector3.one;
			sprBack.transform.localEulerAngles = Vector3.zero;
			sprBack.transform.localPosition = new Vector3(menu.mx, menu.my);
			
			sprName.spriteName = menu.picName;
			sprName.MakePixelPerfect();
			sprName.transform.localScale = Vector3.one;
			sprName.transform.localEulerAngles = Vector3.zero;
			// Integer half-width minus 20, scaled by the UI root: width 1000 gives 480. With a
			// 200-wide name (half 100), nx 450 overflows and becomes 380; the clamped value is
			// written back to menu.nx.
			float fhalfScreenWidth = Screen.width / 2 - 20;
			fhalfScreenWidth *= BaseGameEngine.GetController().uiRoot.GetComponent<UIRoot>().pixelSizeAdjustment;
			
			float fhalfBtnWidth = sprName.width/2;
			if(menu.nx - fhalfBtnWidth < -fhalfScreenWidth)
			{
				menu.nx = - fhalfScreenWidth + fhalfBtnWidth;
			}else if(menu.nx + fhalfBtnWidth > fhalfScreenWidth){
				menu.nx = fhalfScreenWidth -  fhalfBtnWidth;
			}
			sprName.transform.localPosition = new Vector3(menu.nx, menu.ny);  
			
			if(iEffTexHigh == null)
			{
				// The effect prefab is looked up as "Story/" + picture + "_ef".
				GameObject objEffect = Resources.Load("Story/" + menu.picture + "_ef") as GameObject;
				GameObject newBut =  UnityEngine.Object.Instantiate(objEffect) as GameObject;
				newBut.transform.parent = base.transform;
				newBut.transform.localScale = Vector3.one;
				newBut.transform.localEulerAngles = Vector3.zero;
				newBut.transform.localPosition = new Vector3(menu.mx,menu.my);

				
				iEffTexHigh = newBut.GetComponent<UISetTexture>();
				iEffTexHigh.depth = 25;
				
			}

			// Bit 0 of mark shows the new-mark, placed 30 units left of the name's left edge.
			if((menu.mark & 0x00000001) != 0 && sprNewMark != null)
			{
				
				NGUITools.SetActive(sprNewMark.gameObject,true);					
				sprNewMark.transform.localPosition = sprName.transform.localPosition + new Vector3(-sprName.width /2 - 30, 0f,0f);
			}
			NGUITools.SetActive(iEffTexHigh.gameObject, false);
			// States -1 and 0 are drawn in white and get click colliders, and only -1 shows the
			// highlight; any other state is drawn in black with no collider, so it can't be
			// clicked.
			if(menu.canSelected == -1 || menu.canSelected == 0)
			{
				if(menu.canSelected == -1)
				{
					NGUITools.SetActive(iEffTexHigh.gameObject, true);
				}
				sprBack.color = Color.white;
				sprName.color = Color.white;
				for (int i=0;i<menu.colBounds.Length;i++)
				{
					// Each colBounds entry is mapped into an 852 by 1136 area centered on 0, with
					// y flipped: x from 0.25 to 0.75 gives midX 0 and width 426, and y0 0.75 with
					// y1 0.25 gives midY 0 and height 568.
					float midX = ((((menu.colBounds[i][0]+menu.colBounds[i][2])/2)-0.5f)*(852));
					float midY = ((0.5f-((menu.colBounds[i][1]+menu.colBounds[i][3])/2))*(1136));
					float width = ((menu.colBounds[i][2]-menu.colBounds[i][0])*(852));
					float height = ((menu.colBounds[i][1]-menu.colBounds[i][3])*(1136));
					BoxCollider bc = this.gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3(midX, midY);
					bc.size = new Vector3(width, height);			
				}	
			}else{
				sprBack.color = Color.black;
				sprName.color = Color.black;
			}
			iIsNeedInit = false;
		}
	}

	private void OnClick()
	{
		iParentUI.OnClickedItem(iMenuItem);
	}


}
