/*
 * Drives the main menu. InitUI resets the selection, may start the first tutorial step, and opens
 * the board panel on the first visit to the main menu. Clicking a menu entry highlights it;
 * clicking the same entry again confirms it and starts a LOADING_TIME countdown. While the
 * countdown runs, Update moves this transform forward in z, first with quadratic acceleration and
 * then at a fixed speed. When the countdown reaches zero it opens the screen for the chosen index.
 * Update also sends the Escape key to the board panel, closing its innermost open view first.
 */
using UnityEngine;
public class MainMenuUI : BaseContainerUI
{
	const float LOADING_TIME = 1.3f;
	
	public MainMenuUIItem[] menuItem;
	
	public UITweener tweenMask;
	public UITweener tweenOver;
	public GameObject loadingEff;
	public GameObject mainContainer;
	public Collider midCol;
	public UITexture blurMask;
	
	public UISetTexture xingyun;
	
	public GameObject parXY;

	
	public GameObject starS;
	public UILabel tipTextBox;
	/// <summary>
	/// Index into menuItem of the highlighted entry; -1 means none. OnOkClicked indexes menuItem
	/// with it, so it must be valid by then.
	/// </summary>
	int iCurIndex = -1;
	/// <summary>
	/// Seconds left in the confirm countdown. Update animates only while this is above zero.
	/// </summary>
	float iTimer;
	/// <summary>
	/// Grows on each frame of the accelerating phase. It is set back to zero as the marker that the
	/// constant-speed phase has begun.
	/// </summary>
	float iMoSpeed;
	
	
	/// <summary>
	/// Set when the tutorial starts in InitUI, so that the first visit skips opening the board. It
	/// is cleared straight after.
	/// </summary>
	bool isCloseBorad = false;
	public GameObject UIBoard ;
	bool isGuide ;//是否在新手教学中  
	public override void InitUI(params System.Object[] attrs)
	{
		base.InitUI(attrs);
		
		NGUITools.SetActive(mainContainer, true);
		
		iCurIndex = -1;
		
		midCol.enabled = false;
		
		
		if(tweenOver == null) {
			tweenOver = GetComponent<UITweener>();
		}
		
		NGUITools.SetActive(blurMask.gameObject, false);
		
		NGUITools.SetActive(starS, false);

		int step = 0;//判断读取新手教学第几阶段    第一阶段为新手教学
		step = BaseGameEngine.GetController().GetGuideStep(0, 0);		
		
		// A guide step of 0 starts teaching script "TMain001" (the format pads 1 to three digits)
		// with no event handlers attached.
		if(step == 0){
		
			isCloseBorad = true;
		
			string ta=string.Format("TMain{0:D3}", 1);
			GuildUI aGuildUI = BaseGameEngine.GetController().StartTeach(ta);
			if (aGuildUI != null)
			{
				aGuildUI.SetEventHandler(null,null,null,null);
				aGuildUI.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
				aGuildUI.uiIndex = 0;
				aGuildUI.uiBit = 0;
			}
			
		}
		//判断是否第一进入游戏
		
	    if(BaseGameEngine.GetController().firstMain == 0)
		{
			if(!isCloseBorad)
			{
				OpenBoard();
			}
			else
			{
				isCloseBorad = false;
			}
			// Setting firstMain to 1 makes later InitUI calls hide the board instead of opening
			// it.
			BaseGameEngine.GetController().firstMain = 1;
		}
		else{
			NGUITools.SetActive(UIBoard,false);
		}

	}
	
	public void StartUI()
	{
		NGUITools.SetActive(tweenMask.gameObject, true);
		tweenMask.PlayForward();
		
		BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_INFOBAR, false);
		BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_SYSBAR, false);
	}
	
	public void MaskHidden()
	{
		NGUITools.SetActive(tweenMask.gameObject, false);
		BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_SYSBAR, false);
	}
	
	public override void DestroyUI()
	{
		NGUITools.SetActive(gameObject, false);
	}	
	
	public override void SetLoadState(float load)
	{
		base.SetLoadState(load);
	}
	
	
	/// <summary>
	/// The board is opened and initialised only when it is inactive, so repeated calls do not run
	/// Init again.
	/// </summary>
	public void OpenBoard(int aType = 0)
	{
		if(!UIBoard.activeSelf){
			NGUITools.SetActive(UIBoard,true);
		  BoardUI iu = UIBoard.GetComponent<BoardUI>();
		  iu.Init(aType);
		}
	}
	public void OnOkClicked()
	{
		xingyun.depth = 115;
		
		MusicController.Play("SU8", 1f);
		NGUITools.SetActive(blurMask.gameObject, true);
		blurMask.alpha = 0.3f;
		NGUITools.SetActive(tweenMask.gameObject, false);
		NGUITools.SetActive(midCol.gameObject, true);
		
		// Returns the confirmed entry to state 1, the same state a deselected entry gets. It then
		// starts the countdown that Update consumes.
		menuItem[iCurIndex].SetState(1);
		iTimer = LOADING_TIME;
	}
	
	void OnPveClicked()
	{
		OnItemClicked(1);
	}
	
	void OnPvpClicked()
	{
		OnItemClicked(0);
	}
	
	void OnDeckClicked()
	{
		OnItemClicked(3);
	}
	
	void OnOtherClicked()
	{
		OnItemClicked(2);
	}
	
	/// <summary>
	/// The first click on an entry puts the old entry back to state 1, highlights the new one,
	/// enables midCol, shows the loading effect and plays background track index+2. A second click
	/// on the same entry confirms it. An index outside menuItem still becomes current but shows
	/// nothing.
	/// </summary>
	public void OnItemClicked(int item)
	{
		if(iCurIndex != item) {
			if(iCurIndex >= 0 && iCurIndex < menuItem.Length) {
				menuItem[iCurIndex].SetState(1);
			}
			
			iCurIndex = item;
			
			if(iCurIndex >= 0 && iCurIndex < menuItem.Length) {
				menuItem[iCurIndex].SetState(2);
				midCol.enabled = true;
				
				NGUITools.SetActive(loadingEff, true);
				
				MusicController.PlayAudioBg(iCurIndex + 2);
			}
		} else {
			OnOkClicked();
		}
	}
	
	void Start()
	{
				
	}
	
	void Update()
	{
		if(iTimer > 0f) 
		{
			iTimer -= Time.deltaTime;
			
			Vector3 start = transform.localPosition;
			float s = start.z;
			if (s > -983f)
			{
				// iMoSpeed grows by dt divided by LOADING_TIME cubed. Per frame, z falls by 442
				// times its square and y falls by 35 times its square, so the motion speeds up
				// until z passes -983.
				iMoSpeed += Time.deltaTime / LOADING_TIME / LOADING_TIME / LOADING_TIME;
				blurMask.alpha += (Time.deltaTime);
				float floatA = iMoSpeed * iMoSpeed;
				float floatB = floatA*442;
				float floatC = floatA*-35;
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + floatC,transform.localPosition.z - floatB);
			}
		  else 
		  {
			// On the first frame past -983, iMoSpeed is zeroed so that this block runs only once.
			// starS is shown, and its fade is stretched to fill the rest of the countdown.
			if (iMoSpeed != 0f)
			{
			  iMoSpeed = 0f;
			  NGUITools.SetActive(starS, true);
			  TweenAlpha sta = starS.GetComponent<TweenAlpha>();
			  sta.duration = iTimer;
			  sta.ResetToBeginning();
			} 
			// 320*5 means z then falls at a steady 1600 units per second.
			float dis = Time.deltaTime * 320 *5;
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - dis);
		  }
		  
		  // Runs once, because iTimer is now at or below zero and the outer check fails on later
		  // frames. Index 0 opens PvP prepare with arguments 7 and 0, 1 loads stories, 2 opens
		  // game settings and 3 opens decks. Other indices do nothing.
		  if (iTimer <= 0f)
		  {
			switch (iCurIndex)
			{
			case 0:
			  BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_PVPPREPARE, true, new object[]{7,0});
			  break;
			case 1:
			  BaseGameEngine.GetController().OnLoadStorys(1, -1);
			  break;
			case 2:
			  BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_GAMESET, true);
			  break;
			case 3:
			  BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_DECKS, true);
			  break;
			}
		  }
		}
		// Escape closes the topmost board view: the shown card if there is one, else the detail
		// popup, else the board itself through its click handler.
		if (Input.GetKeyUp(KeyCode.Escape) && this.IsNeedEscapeKey())
        {
            if (BoardUI.instance != null && BoardUI.instance.gameObject.activeSelf)
            {
                if (BoardUI.instance.showCard != null && BoardUI.instance.showCard.gameObject.activeSelf)
                {
                    BoardUI.instance.CloseDetailCard(BoardUI.instance.showCard.gameObject);
                }
                else if (BoardUI.instance.detailUI != null && BoardUI.instance.detailUI.gameObject.activeSelf)
                {
                    BoardUI.instance.detailUI.Close();
                }
                else
                {
                    BoardUI.instance.OnClicked();
                }
            }
        }		
	} 
} 
