/*
 * Lays out a bottom system bar and switches it between the main-menu screen and all other screens.
 * Start spreads the children of two button rows evenly across the screen width, measured in UIRoot
 * units, and sets the bar's TweenPosition to slide down to y -460. Update polls the controller's
 * current UI every frame. Only when the screen changes between main menu and other screens does it
 * play the tween, toggle the side buttons' colliders and UIPlayTween components, and swap the main
 * button between a home icon and an events icon. The button handlers forward to BaseGameEngine's
 * controller.
 */
using UnityEngine;

public class SysBarUI : MonoBehaviour
{
	/// <summary>
	/// Passed to OnGotoSpeicalPVE and to OpenBoard.
	/// </summary>
	const int events = 1;
	
	public GameObject goChild1;
	
	public GameObject goChild2;
	
	public GameObject btnLeft;
	
	public GameObject btnRight;
	
	public UIButton btnMain;
	
	public UISprite sprMain;
	
	public UILabel lblMain;
	
	/// <summary>
	/// True while the bar shows the home layout; Update sets it false on entering the main menu and
	/// back to true on leaving it.
	/// </summary>
	private bool isMain = true;
	
	public bool IsOnSelected = true;
	
	void Start()
	{
		UIRoot tmpRoot = GameObject.FindObjectOfType<UIRoot>();
		if(tmpRoot != null)
		{
			// Converts screen pixels to UIRoot units using the height ratio, e.g. activeHeight 720
			// on a 1080-pixel screen gives about 0.667, so a 1920-pixel-wide screen measures 1280
			// units.
			float tmpScaleY = (float)tmpRoot.activeHeight / Screen.height;
			int tmpH = Mathf.CeilToInt(Screen.height * tmpScaleY);
			int tmpW = Mathf.CeilToInt(Screen.width * tmpScaleY);
			
			// The top row shares the width minus 140 units, and the lower row shares the full
			// width; the lower row's division is integer division, so goChild2 needs at least one
			// child or it throws.
			float tmpCharW1 = (tmpW - 140f) / goChild1.transform.childCount;
			float tmpCharW2 = tmpW / goChild2.transform.childCount;
			
			for(int i = 0; i < goChild1.transform.childCount; i++)
			{
				// Centres the row on x = 0: with a spacing of 380 and 3 children, the positions
				// are -380, 0 and 380.
				goChild1.transform.GetChild(i).localPosition = new Vector3(tmpCharW1 * i - tmpCharW1 * (goChild1.transform.childCount - 1) / 2f, 40, 0);
				
				UISprite[] tmpSprites = goChild1.transform.GetChild(i).GetComponentsInChildren<UISprite>();
				for(int j = 0; j < tmpSprites.Length; j++)
				{
					if(tmpSprites[j].name == "Split")
					{
						// A sprite named Split sits half a spacing to the right, in the gap
						// between this button and the next.
						tmpSprites[j].transform.localPosition = new Vector3(tmpCharW1 / 2f, -13, 0);
					}
				}
			}
			
			for(int i = 0; i < goChild2.transform.childCount; i++)
			{
				goChild2.transform.GetChild(i).localPosition = new Vector3(tmpCharW2 * i - tmpCharW2 * (goChild2.transform.childCount - 1) / 2f, -50, 0);
				
				UISprite[] tmpSprites = goChild2.transform.GetChild(i).GetComponentsInChildren<UISprite>();
				for(int j = 0; j < tmpSprites.Length; j++)
				{
					if(tmpSprites[j].name == "Split")
					{
						tmpSprites[j].transform.localPosition = new Vector3(tmpCharW2 / 2f, 3, 0);
					}
				}
			}
			
			TweenPosition tween = GetComponent<TweenPosition>();
			// The tween keeps x and moves from the current y to -460; it is configured only when a
			// UIRoot exists.
			tween.from = new Vector3(transform.localPosition.x, transform.localPosition.y);
			tween.to = new Vector3(transform.localPosition.x, -460);
		}
		// Added whether or not a UIRoot was found; its Selected callback is routed to OnSelected.
		UISelectedCheck scriptSelected = gameObject.AddComponent<UISelectedCheck>();
		scriptSelected.Selected = OnSelected;
	}
	
	void Update ()
	{
		if (BaseGameEngine.GetController().iCurrentUI == BaseGameEngine.UI_SET.UI_MAINMENU)
		{
			if(isMain)
			{
				TweenPosition anim = GetComponent<TweenPosition>();
				anim.PlayForward();
				// On the main menu the side buttons lose their colliders and tween triggers, so
				// they take no clicks.
				CloseCollider();
				DisableTweenController();
				if(btnMain != null)
				{
					btnMain.normalSprite = "Z_events";
					btnMain.pressedSprite = "Z_events";
					sprMain.spriteName = "Z_events";
					sprMain.MakePixelPerfect();
					lblMain.alpha = 0;
				}
				isMain = false;
			}
		}
		else
		{
			if(!isMain)
			{
				TweenPosition anim = GetComponent<TweenPosition>();
				anim.PlayReverse();
				OpenCollider();
				EnableTweenController();
				if(btnMain != null)
				{
					btnMain.normalSprite = "Z_ICON_main";
					btnMain.pressedSprite = "Z_ICON_main_2";
					sprMain.spriteName = "Z_ICON_main";
					sprMain.MakePixelPerfect();
					lblMain.alpha = 1;
				}
				isMain = true;
			}
		}
	}

	private void OnSelected(bool aIsSelected)
	{
		if(IsOnSelected && !aIsSelected)
		{
		}
		else if(IsOnSelected)
		{
			if(aIsSelected)
			{
			}
		}
	}

	public void OpenCollider()
	{
		// Only BoxColliders on btnLeft and btnRight themselves are touched, not those on their
		// children.
		BoxCollider[] ctrlL = btnLeft.GetComponents<BoxCollider>();
		BoxCollider[] ctrlR = btnRight.GetComponents<BoxCollider>();
		foreach(BoxCollider ctrl in ctrlL)
		{
			ctrl.enabled = true;
		}
		foreach(BoxCollider ctrl in ctrlR)
		{
			ctrl.enabled = true;
		}
	}
	
	public void CloseCollider()
	{
		BoxCollider[] ctrlL = btnLeft.GetComponents<BoxCollider>();
		BoxCollider[] ctrlR = btnRight.GetComponents<BoxCollider>();
		foreach(BoxCollider ctrl in ctrlL)
		{
			ctrl.enabled = false;
		}
		foreach(BoxCollider ctrl in ctrlR)
		{
			ctrl.enabled = false;
		}
	}
	
	private void DisableTweenController()
	{
		UIPlayTween[] ctrlL = btnLeft.GetComponents<UIPlayTween>();
		UIPlayTween[] ctrlR = btnRight.GetComponents<UIPlayTween>();
		foreach(UIPlayTween ctrl in ctrlL)
		{
			ctrl.enabled = false;
		}
		foreach(UIPlayTween ctrl in ctrlR)
		{
			ctrl.enabled = false;
		}
	}
	
	private void EnableTweenController()
	{
		UIPlayTween[] ctrlL = btnLeft.GetComponents<UIPlayTween>();
		UIPlayTween[] ctrlR = btnRight.GetComponents<UIPlayTween>();
		foreach(UIPlayTween ctrl in ctrlL)
		{
			ctrl.enabled = true;
		}
		foreach(UIPlayTween ctrl in ctrlR)
		{
			ctrl.enabled = true;
		}
	}
	
	public void OnPVE()
	{
		BaseGameEngine.GetController().OnGotoSpeicalPVE(events);
	}

	public void OnSystem()
	{
		BaseGameEngine.GetController().OnGotoSystem();
	}
	
	public void OnMain()
	{
		// The action follows the layout: from other screens this returns to the main menu, and on
		// the main menu, where the button shows the events icon, it opens the events board.
		if(isMain)
		{
			BaseGameEngine.GetController().OnGotoMain();
		}
		else
		{
			BaseGameEngine.GetController().OpenBoard(events);
		}
	}
	
	public void OnMarket()
	{
		BaseGameEngine.GetController().OnGotoShop();
	}

	public void OnSocial()
	{
		BaseGameEngine.GetController().OnGotoFriend(0);
	}
	
	public void OnTownHall()
	{
		BaseGameEngine.GetController().OnGotoTownHall(0);
	}

	public void OnClaim()
	{
		BaseGameEngine.GetController().OnGotoClaim(2);
	}
}
