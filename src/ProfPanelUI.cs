/*
 * Implements a hero carousel. ProfPanelUI keeps the selected hero index and which item widget sits
 * in the centre slot. Each ProfItemUI shows one hero at one slot, taking its position, tint and
 * depth from the PROF_UI arrays. Drags and clicks on items are passed to the panel, which shifts
 * the selection and reassigns heroes and slots. Items tween to their new slot, except when
 * wrapping between the two end slots, where they jump. A state and timer machine in the panel
 * fades the intro text out, swaps the title and description, and fades them back in, blocking new
 * moves while the swap is pending.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfItemUI : MonoBehaviour
{
	public UITexture heroImage;
	public UISprite heroIcon;
	public TweenPosition tPos;
	public TweenColor tCol;
	public TweenColor tICol;
	
	ProfPanelUI iParentUI;
	int iHeroId;
	
	int iItemId;
	int iPos;
	
	public int itemId{get {return iItemId;}}
	
	public void Init(int hero_id, int pos, int item_id, ProfPanelUI p_ui)
	{
		tPos.duration = 0.2f;
		tCol.duration = 0.2f;
		tICol.duration = 0.2f;
		// An id that no hero can have, so the SetHeroId call below refreshes the display for any
		// hero_id except -500 itself.
		iHeroId = -500;
		iParentUI = p_ui;
		iPos = pos;
		iItemId = item_id;
		
		SetHeroId(hero_id);
		
		SetNewPos(pos, true);
	}
	
	/// <summary>
	/// Ids outside the hero list blank the slot and disable its collider so it cannot be clicked;
	/// these are negative ids past the start of the list or too-large ids past its end. A valid id
	/// loads the hero texture, falling back to RTA/TH1 if it is missing, and sets the camp icon.
	/// </summary>
	public void SetHeroId(int hero_id)
	{
		if(iHeroId != hero_id)
		{
			iHeroId = hero_id;
			List<HeroTemplate> hs = GameLoader.Instance().GetHeroList();
			if(iHeroId < 0 || iHeroId >= hs.Count)
			{
				heroImage.enabled = false;
				NGUITools.SetActive(heroIcon.gameObject, false);
				GetComponent<Collider>().enabled = false;
			}
			else
			{
				heroImage.enabled = true;
				NGUITools.SetActive(heroIcon.gameObject, true);
				heroImage.mainTexture = GameLoader.Instance().LoadResTexture(string.Format("RTA/TH{0:D}", hs[iHeroId].id));
				if(heroImage.mainTexture == null) heroImage.mainTexture = GameLoader.Instance().LoadResTexture("RTA/TH1");
				heroIcon.spriteName = "KZ_camp_" + hs[iHeroId].id;
				GetComponent<Collider>().enabled = true;
			}
		}
	}
	
	void OnClick()
	{
		iParentUI.OnClickedItem(iItemId, iHeroId);
	}
	
	public void SetNewPos(int pos, bool is_init = false)
	{
		if(iPos != pos || is_init) {
			// A move between the first and last slot would tween across the whole row, so it jumps
			// instead. The first placement from Init also jumps.
			if( (iPos == 0 && pos == iParentUI.PROF_UI_POS_Z.Length - 1) ||
				(iPos == iParentUI.PROF_UI_POS_Z.Length - 1 && pos == 0) ||
				is_init)
			{
				transform.localPosition = new Vector3(iParentUI.PROF_UI_POS_X[pos], 0f, iParentUI.PROF_UI_POS_Z[pos]);
				heroImage.color = iParentUI.PROF_UI_COLOR[pos];
				heroIcon.color = iParentUI.PROF_UI_COLOR[pos];
				CheckDepth();
			}
			else
			{
				// All other moves tween position and both colours from their current values, over
				// the 0.2 seconds set in Init.
				tPos.from = transform.localPosition;
				tPos.to = new Vector3(iParentUI.PROF_UI_POS_X[pos], 0f, iParentUI.PROF_UI_POS_Z[pos]);
				
				tCol.from = heroImage.color;
				tCol.to = iParentUI.PROF_UI_COLOR[pos];
				
				tICol.from = heroImage.color;
				tICol.to = iParentUI.PROF_UI_COLOR[pos];
				
				tPos.ResetToBeginning();
				tCol.ResetToBeginning();
				tICol.ResetToBeginning();
				
				tPos.PlayForward();
				tCol.PlayForward();
				tICol.PlayForward();
			}
			iPos = pos;
		}
	}
	
	/// <summary>
	/// With the default arrays, depth rises toward the centre so the middle item draws on top. z
	/// above 300 gives image 16 and icon 18, z from 100 up to 300 gives 19 and 21, and anything
	/// nearer gives 22 and 24. Only the first half of the slots is scanned; the right half gets the
	/// same tiers because its z values mirror the left.
	/// </summary>
	public void CheckDepth()
	{
		int d = 16;
		int i;
		for(i = 0; i < iParentUI.PROF_UI_POS_Z.Length>>1; i ++)
		{
			if(transform.localPosition.z > (iParentUI.PROF_UI_POS_Z[i] + iParentUI.PROF_UI_POS_Z[i+1]) / 2f)
			{
				if(heroImage.depth != d) {
					heroImage.depth = d ++;
					d++;
					heroIcon.depth = d;
				}
				return;
			}
			d+=3;
		}
		heroImage.depth = d ++;
		d++;
		heroIcon.depth = d;
	}
	
	void OnDragStart()
	{
		iParentUI.OnDragStart();
	}
	
	void OnDragEnd()
	{
		iParentUI.OnDragEnd();
	}
	
	void OnDrag(Vector2 delta)
	{
		iParentUI.OnDrag(delta);
	}
	
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While a position tween runs, depth is checked every frame, so items change draw order as
		// they cross the slot midpoints.
		if(tPos.enabled == true)
		{
			CheckDepth();
		}
	}
}

public class ProfPanelUI : MonoBehaviour
{
	/// <summary>
	/// The three arrays are indexed by slot, and the middle slot holds the selected hero.
	/// </summary>
	public float[] PROF_UI_POS_X = new float[]{-800f, -400f, 0f, 400f, 800f};
	public float[] PROF_UI_POS_Z = new float[]{400f, 200f, 0f, 200f, 400f};
	public Color[] PROF_UI_COLOR = new Color[]{new Color(0.125f, 0.125f, 0.125f), new Color(0.25f, 0.25f, 0.25f), Color.white, new Color(0.25f, 0.25f, 0.25f), new Color(0.125f, 0.125f, 0.125f)};
	public ProfItemUI[] items;
	public UILabel profTitle;
	public UILabel profIntro;
	public TweenAlpha tweenIntro;
	
	int iCurrentItem;
	int iCurrentProf;
	float iMovedX;
	/// <summary>
	/// 0 is idle, 2 means the intro is fading out and 1 means it is fading back in. Moves and
	/// clicks are accepted only at 1 or below.
	/// </summary>
	int iState;
	float iTimer;
	EventDelegate.Callback EventCallBack;
	NewGameUI iParentUI;
	
	public void Init(NewGameUI p_ui)
	{
		iCurrentItem = 0;
		iCurrentProf = 0;
		iParentUI = p_ui;

		List<HeroTemplate> hs = GameLoader.Instance().GetHeroList();
		profTitle.text = hs[iCurrentProf].name;
		profIntro.text = hs[iCurrentProf].desc;
		
		// Starts half the item count to the left of centre, so pass i lands in slot i. With 5
		// items, items 3, 4, 0, 1 and 2 get heroes -2 to 2, which puts hero 0 on item 0 in slot 2.
		// The two negative ids show as blank.
		int item = iCurrentItem - (items.Length >> 1);
		int prof = iCurrentProf - (items.Length >> 1);
		if(item < 0) item += items.Length;
		int i;
		for(i = 0; i < items.Length; i ++)
		{
			items[item].Init(prof, i , item, this);
			item ++;
			if(item >= items.Length) {
				item = 0;
			}
			prof ++;
		}
	}
	
	public void OnDragStart()
	{
		iMovedX = 0;
	}
	
	public void OnDragEnd()
	{
		// A drag must move more than 200 units horizontally. Dragging left (negative) moves to the
		// next hero and dragging right moves back.
		if(Mathf.Abs(iMovedX) > 200f) {
			if(iMovedX < 0) {
				MoveRight();
			} else {
				MoveLeft();
			}
		}
	}
	
	public void OnDrag(Vector2 delta)
	{
		iMovedX += delta.x;
	}
	
	public void OnClickedItem(int id, int hero)
	{
		// Clicking the centred item does nothing. Clicking any other item makes that item and its
		// hero current, even if it is two slots away.
		if(iCurrentItem != id && iState <= 1) {
			iCurrentItem = id;
			iCurrentProf = hero;
			SetToNewHero();
		}
	}
	
	
	void MoveLeft()
	{
		if(iCurrentProf > 0 && iState <= 1) {
			iCurrentItem --;
			if(iCurrentItem < 0) iCurrentItem += items.Length;
			iCurrentProf --;
			SetToNewHero();
		}
	}
	
	void MoveRight()
	{
		List<HeroTemplate> hs = GameLoader.Instance().GetHeroList();
		
		// The selection stops at the last hero, and MoveLeft stops at hero 0, so the carousel
		// never wraps around the hero list.
		if(iCurrentProf < hs.Count - 1 && iState <= 1) {
			iCurrentItem ++;
			if(iCurrentItem >= items.Length) iCurrentItem = 0;
			iCurrentProf ++;
			SetToNewHero();
		}
	}
	
	void SetToNewHero()
	{
		// Uses the same walk as Init but with a fixed offset of 2, which is the centre offset when
		// there are five items.
		int item = iCurrentItem - 2;
		int prof = iCurrentProf - 2;
		if(item < 0) item += items.Length;
		int i;
		for(i = 0; i < items.Length; i ++)
		{
			items[item].SetHeroId(prof);
			items[item].SetNewPos(i, false);
			item ++;
			if(item >= items.Length) {
				item = 0;
			}
			prof ++;
		}
		
		tweenIntro.ResetToBeginning();
		tweenIntro.PlayForward();
		
		// After 0.5 seconds Update calls SetNewHeroIntro. It swaps the text while faded out and
		// starts the fade back in.
		iState = 2;
		iTimer = 0.5f;
		EventCallBack = SetNewHeroIntro;
	}
	
	void SetNewHeroIntro()
	{
		iState = 1;
		
		List<HeroTemplate> hs = GameLoader.Instance().GetHeroList();
		profTitle.text = hs[iCurrentProf].name;
		profIntro.text = hs[iCurrentProf].desc;
		
		tweenIntro.PlayReverse();
		
		iTimer = 0.5f;
		EventCallBack = null;
	}
	
	public void OnBtnOK()
	{
		List<HeroTemplate> hs = GameLoader.Instance().GetHeroList();
		iParentUI.OnHeroOk(hs[iCurrentProf].id);
	}
	
	void Start()
	{
	
	}
	
	void Update()
	{
		// When the timer runs out, the pending callback runs if there is one. Otherwise iState
		// steps down: state 2 reaches 1 through the callback, and 1 reaches 0 after the fade-in.
		if(iState != 0)
		{
			if(iTimer > 0) {
				iTimer -= Time.deltaTime;
				if(iTimer <= 0) {
					if(EventCallBack != null) {
						EventCallBack();
					} else {
						iState --;
					}
				}
			}
		}
	}
}
