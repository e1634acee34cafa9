/*
 * Drives the card-collection screen, which pages through cards eight per page and switches between
 * deck management, deck editing, filtering, forging and friend-card modes. One int, iState, holds
 * the mode in bits 0xF00, an animation flag in bit 0x1000 and the current touch action in the low
 * four bits, and most handlers branch on it. InitUI builds the card list and count map, the first
 * Update calls Create, and after that SetFilter, DoCardSortPage and Refresh rebuild and redraw
 * three recycled page objects. Multi-step transitions chain through iTime and iNextFunc, which
 * Update counts down and fires, while iNextFunc2 holds a button action that waits until the editor
 * panel has closed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class DecksUI : BaseContainerUI
{
	/// <summary>
	/// Modes live in bits 0xF00 of iState, and manage is 0, so a cleared mode field reads as
	/// manage. Handlers compare these values after masking with 0xF00, or with 0xFFFF0, which also
	/// keeps the animation bit.
	/// </summary>
	const int DECKUI_DECK_MANAGE				= 0x00000000;
	const int DECKUI_DECK_EDITOR				= 0x00000100;
	const int DECKUI_DECK_EDITOR_OPEN			= 0x00000200;
	const int DECKUI_DECK_FILTER				= 0x00000400;
	const int DECKUI_DECK_FORGE					= 0x00000300;
	public const int DECKUI_DECK_FRIENDCARD		= 0x00000500;

	/// <summary>
	/// Set while a transition runs. Buttons check (iState &amp; 0xF000) == 0 and do nothing
	/// mid-animation, and compares against the 0xFFFF0 mask fail while the bit is set.
	/// </summary>
	const int DECKUI_ACTION_ANIMATE				= 0x00001000;
	/// <summary>
	/// Touch actions use the low four bits. The press handlers OR in drag|pressed, and because 1|3
	/// and 2|3 both equal 3, a fresh press always reads as ONPRESSEDCARD until a drag or the
	/// long-press timer replaces it.
	/// </summary>
	const int DECKUI_ACTION_ONDRAGCARD			= 0x00000001;
	const int DECKUI_ACTION_ONDRAGPAGE			= 0x00000002;
	const int DECKUI_ACTION_ONPRESSEDCARD		= 0x00000003;
	const int DECKUI_ACTION_ONLONGPRESSEDCARD	= 0x00000004;
	const int DRAGCARD_CHANGE_LIMIT_X			= 70;
	/// <summary>
	/// A dragged proxy whose local y falls below -300 counts as dropped onto the lower panel.
	/// </summary>
	const int DRAGCARD_CHANGE_LIMIT_Y			= -300;
	/// <summary>
	/// Minimum horizontal travel before a drag counts; DRAG_LIMIT_Y is the vertical one.
	/// DRAG_LIMIT_Y is 15 (0x0F), so the expression `iState &amp; DRAG_LIMIT_Y` used elsewhere
	/// extracts the low action bits.
	/// </summary>
	const int DRAG_LIMIT_X						= 10;
	const int DRAG_LIMIT_Y						= 15;
	/// <summary>
	/// A horizontal drag must be at least twice the vertical one. An accumulated (12, 5) qualifies
	/// because 12 ≥ 10, while (12, 7) does not because 12 &lt; 14.
	/// </summary>
	const float DRAG_XY_RATIO					= 2.0f;

	/// <summary>
	/// Seven sprite names each, the same count as the groups in CARD_ROL_SIDE_SET.
	/// </summary>
	public static readonly string[] TYPE_PROFESSION_ICON =new string[]{"SHX_xyd_5","SHX_zhy_1","SHX_zhy_2","SHX_zhy_5","SHX_zhy_3","SHX_zhy_4","SHX_xyd_4"};
	public static readonly string[] TYPE_PROFESSION_FLAG =new string[]{"N_bq_1","N_bq_1","N_bq_1","N_bq_1","N_bq_1","N_bq_1","N_bq_1"};
	
	public GameObject				scrollPageView;
	public GameObject				scrollPageCent;
	public GameObject				cardShownView;
	public GameObject				prefabPage;
	/// <summary>
	/// Three page objects are recycled as a ring: iShownPage is the centred one, and its neighbours
	/// modulo 3 hold the previous and next pages.
	/// </summary>
	private DecksUIPage[]			 iPages;
	public UIButton					backButton;
	public UILabel					funcFilterLab;
	public UIButton					filterButton;
	public GameObject				filterButtonHighlight;
	public UILabel					funcForgeLab;
	public UIButton					forgeButton;
	public GameObject				forgeButtonHighlight;
	public UILabel					funcFriendCardLab;
	public UIButton					friendCardButton;
	public GameObject				friendCardButtonHighlight;
	public UILabel					funcDecksLab;
	public UIButton					decksButton;
	public GameObject				decksButtonHighlight;
	public UISprite					arrowUp;
	public UISprite					arrowDown;
	public UILabel					lblDesc;
	public DeckUITopFilter			topFilter;
	
	public GameObject				filterView;
	public GameObject				forgeView;
	public GameObject				decksView;
	public GameObject				editorView;
	public GameObject				editorEffectRoot;
	public GameObject				friendcardView;
	
	public Transform				decksTransferOver;
	public Transform				decksTransfer;
	
	public GameUICard				detailCard;
	public GameUICard				detailCard2;
	public GameObject				transCard;
	public GameUICard				transerCard;
	public DeckUIEditCard			transerEditCard;
	
	public UITexture				maxIllu;
	public UILabel					maxDesc;
	public UILabel					maxAuthor;
	public GameObject				maxIllObj;
	
	public GameObject				preCardEff0;
	public GameObject				preCardEff2;
	
	public UIScrollBar				cardsScro;
	public UILabel 					cardsScroLabel;
	public TweenPosition			twEditorPBack;
	public UILabel					lblEmpty;
	
	/// <summary>
	/// iCurrentPage is the logical page number across the whole card list; iShownPage is the ring
	/// slot (0..2) that currently displays it.
	/// </summary>
	int					iCurrentPage;
	int					iShownPage;
	/// <summary>
	/// Recorded at press time: the card's world position, plus the offset and screen depth used to
	/// turn later touch points back into world positions.
	/// </summary>
	Vector3				iDragStartPos;
	Vector3				iTouchOffset;
	float				iTouchZ;
	float				iTime;
	/// <summary>
	/// Next step of a timed transition; Update calls it once iTime has counted down to zero.
	/// </summary>
	EventDelegate.Callback
						iNextFunc;
	/// <summary>
	/// Button action that runs after EditClosePanel3, so pressing filter, forge or friend card
	/// while the editor panel is open closes the panel first.
	/// </summary>
	EventDelegate.Callback
						iNextFunc2;
	
	/// <summary>
	/// int.MinValue means no touch is tracked. The drag handlers act only for the touch ID stored
	/// at press.
	/// </summary>
	int					mTouchID = int.MinValue;
	int					iState;
	/// <summary>
	/// Mode requested by InitUI. Update calls Create while this is non-negative and then sets it to
	/// -1, so Create runs once.
	/// </summary>
	int					iDefState = -1;
	
	/// <summary>
	/// Drag delta summed since the press and compared against the limits to tell a page swipe from
	/// a card drag.
	/// </summary>
	Vector2				iDragCardDelta;
	float				iPageWidth;
	/// <summary>
	/// Card template IDs in display order. After DoCardSortPage it can contain 0 entries, inserted
	/// as padding so that each group starts on a new page.
	/// </summary>
	List<int>			iCardList;
	
	/// <summary>
	/// Indexed by group row of CARD_ROL_SIDE_SET: the group's first page, and how many cards (not
	/// pages) the group holds.
	/// </summary>
	int[]				iCardClassStartPage;
	int[]				iCardClassCountPage;
	/// <summary>
	/// Rows are {role, side, third value}. GetCardSideRole matches a card's role and side against
	/// the first two columns, and the {0,0,…} row is the fallback group.
	/// </summary>
	public int[][]		CARD_ROL_SIDE_SET;
	
	/// <summary>
	/// Per card ID: [0] owned count, [1] count placed in the current deck or selection, and [2] and
	/// [3] starting at -1. The map is passed to pages and views.
	/// </summary>
	Dictionary<int, int[]>				iCardNumMap;

	/// <summary>
	/// Card source that SetFilter reads. iBaseFilter is the hero value, and -1 means no hero
	/// restriction.
	/// </summary>
	int					iBaseCardsType;
	int					iBaseFilter;
	
	bool				iCardDragStarted;
	/// <summary>
	/// Seconds the current press has lasted; Update turns a press longer than 0.5 s into a long
	/// press.
	/// </summary>
	float				iCardPressedTimer;
	
	/// <summary>
	/// A queued card effect: target object, effect type (0 for a collection card, 1 for a deck
	/// entry), start time, and whether to parent it under editorEffectRoot.
	/// </summary>
	private struct DeckEffectSet
	{
		public GameObject transPos;
		public int type;
		public float startTime;
		public bool posParent;
	}
	/// <summary>
	/// Created on the first delayed effect. Update starts at most the head entry each frame.
	/// </summary>
	private List<DeckEffectSet> iDEffectArray;
	
	/// <summary>
	/// Reads the owned cards into iCardList and iCardNumMap, hooks up the filter bar, sorts and
	/// pages the list, and may start a tutorial. The page objects are only built later, in Create.
	/// </summary>
	public override void InitUI (params object[] attrs)
	{
		base.InitUI(attrs);
		
		CARD_ROL_SIDE_SET = new int[][]{
			new int[]{0,1,6},
			new int[]{1,1,1},
			new int[]{2,1,2},
			new int[]{0,0,5},
			new int[]{4,2,4},
			new int[]{3,2,3},
			new int[]{0,2,7}
			};
		
		// Sized to the number of groups, so each group gets a start page and a card count.
		iCardClassStartPage = new int[CARD_ROL_SIDE_SET.Length];
		iCardClassCountPage = new int[CARD_ROL_SIDE_SET.Length];
		
		// The first argument, if any, is the mode to open in. It is cast straight to int, so it
		// must be a boxed int such as DECKUI_DECK_FRIENDCARD.
		if (attrs == null || attrs.Length <= 0) {
			iDefState = DECKUI_DECK_MANAGE;
		} else {
			iDefState = (int)attrs[0];
		}
		iTime = 0.0f;
		iNextFunc = null;
		iNextFunc2 = null;
		twEditorPBack.GetComponent<Collider>().enabled = false;
		
		iCardPressedTimer = 0.0f;
		iCardNumMap = new Dictionary<int, int[]>();
		iBaseCardsType = (int)Const.BASE_CARDS_TYPE.TYPE_BASE;
		iBaseFilter = -1;
		
		iDragCardDelta = Vector2.zero;
		iCardList = new List<int>();
		// Only cards with a positive count enter the map. ID 0 stays out of iCardList because
		// DoCardSortPage uses 0 as padding.
		foreach (GameCard card in BaseGameEngine.GetController().playerData.cards.Values) {
			if (card.cardCount <= 0) {
				continue;
			}
			if (card.card_id != 0) {
				iCardList.Add(card.card_id);
			}
			iCardNumMap.Add(card.card_id, new int[]{
				card.cardCount,
				0,
				-1,
				-1
			});
		}
		
		// DoCardSortPage reads and sets topFilter.profession, so the filter bar is initialised and
		// its callbacks attached before the first sort.
		topFilter.Init(new int[]{0,1,2,3,4,5,6});
		topFilter.profession.OnProfessionSelected = new DeckUITopFilterProfession.ProfessionSelectedDelegate(SetSideRoleSelect);
		topFilter.OnSetFilter = new DeckUITopFilter.SetFilterDelegate(SelFilterN);
		DoCardSortPage();
		
		// Tutorials run only when the screen opens without arguments. Each check tests one bit of
		// the step value and returns once it has started a tutorial, so at most one starts per
		// opening. The key format turns 5 and 1 into "T05001".
		if (attrs == null || attrs.Length <= 0) {
			// 第一次选择精灵币
			int ct = BaseGameEngine.GetController().GetGuideStep(5);
			if ((ct&1) == 0) {
				string key = string.Format("T{0:D2}{1:D3}", 5, 1);
				GuildUI gui = BaseGameEngine.GetController().StartTeach(key);
				if (gui != null) {
					gui.SetEventHandler(null, null, null, null);
					gui.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
					gui.uiIndex = 5;
					gui.uiBit = 0;
				}
				return;
			}
			// This tutorial needs at least one friend in the player data.
			if ((ct&(1<<2)) == 0) {
				int num = BaseGameEngine.GetController().playerData.friendsData.Count;
				if (num > 0) {
					string key = string.Format("T{0:D2}{1:D3}", 5, 4);
					GuildUI gui = BaseGameEngine.GetController().StartTeach(key);
					if (gui != null) {
						gui.SetEventHandler(null, null, null, null);
						gui.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
						gui.uiIndex = 5;
						gui.uiBit = (1<<1);
					}
					return;
				}
			}
			// This tutorial wires OnBtnForge as its handler. It runs only when GetGuideStep(14, 2)
			// is non-zero and GetGuideStep(5, 1) is zero, and it does not return.
			if ((ct&(1<<1)) == 0) {
				int v1 = BaseGameEngine.GetController().GetGuideStep(5, 1);
				int v2 = BaseGameEngine.GetController().GetGuideStep(14, 2);
				if (v2 != 0 && v1 == 0) {
					string key = string.Format("T{0:D2}{1:D3}", 5, 2);
					GuildUI gui = BaseGameEngine.GetController().StartTeach(key);
					if (gui != null) {
						gui.SetEventHandler(OnBtnForge, null, null, null);
						gui.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
						gui.uiIndex = 5;
						gui.uiBit = (1<<0);
					}
				}
			}
		}
	}
	
	public override void Reset(params object[] attrs)
	{
	}
	public override void DestroyUI()
	{
	}

	/// <summary>
	/// Called from the first Update rather than from InitUI. Builds the three-page ring sized to
	/// this widget's width and the card view's height, then enters friend-card or manage mode.
	/// </summary>
	void Create()
	{
		iCurrentPage = 0;
		iShownPage = 1;
		float width = GetComponent<UIWidget>().width;
		float height = cardShownView.GetComponent<UIWidget>().height;
		Vector4 ff = scrollPageView.GetComponent<UIPanel>().baseClipRegion;
		scrollPageView.GetComponent<UIPanel>().baseClipRegion = new Vector4(ff.x, ff.y, width, ff.w);
		iPageWidth = width;
		iPages = new DecksUIPage[3];
		
		// The centring callback drives every page change, whether it comes from a swipe or an
		// arrow click.
		scrollPageCent.GetComponent<UICenterOnChild>().onCenter = OnPageCenterCallback;
		for (int i = 0; i < 3; i++) {
			GameObject ob = GameObject.Instantiate(prefabPage) as GameObject;
			iPages[i] = ob.GetComponent<DecksUIPage>();
			ob.transform.parent = scrollPageCent.transform;
			ob.transform.localPosition = Vector3.zero;
			ob.transform.localScale = Vector3.one;
			ob.GetComponent<UIWidget>().width = (int)width;
			ob.GetComponent<UIWidget>().height = (int)height;
			iPages[i].Init(width, height);
		}
		
		decksView.GetComponent<DecksUIGroup>().StartShow(transform, null);
		decksView.GetComponent<DecksUIGroup>().SetClickFunc(OnClickDeckToEdit);
		
		detailCard.GetComponent<GameUICard>().onClickFunc = OnDetailCardClicked;
		
		// The full illustration tweens to screen width with a 4:3 height, so a width of 720 gives
		// 960.
		maxIllu.GetComponent<TweenWidth>().to = (int)GetComponent<UIWidget>().width;
		maxIllu.GetComponent<TweenHeight>().to = (int)GetComponent<UIWidget>().width *4 /3;
		
		filterView.GetComponent<DeckUIFilter>().InitBaseFilter(this, -1);
		// Opening in friend-card mode switches the card source to friend cards and refreshes with
		// lock checks on.
		if (iDefState == DECKUI_DECK_FRIENDCARD) {
			iState = DECKUI_DECK_FRIENDCARD;
			
			SetBaseFilter((int)Const.BASE_CARDS_TYPE.TYPE_FRIEND, -1, null);
			NGUITools.SetActive(decksTransfer.gameObject, false);
			NGUITools.SetActive(decksView, false);
			NGUITools.SetActive(friendcardView, true);
			
			forgeButton.isEnabled = true;
			
			friendcardView.GetComponent<DeckUIFriendCard>().Init(BaseGameEngine.GetController().playerData.friendCard, this, DECKUI_DECK_MANAGE);
			Refresh(true, true, false);
		} else {
			iState = DECKUI_DECK_MANAGE;
			
			NGUITools.SetActive(decksView, true);
			NGUITools.SetActive(maxIllObj, false);
			NGUITools.SetActive(decksTransfer.gameObject, false);
			NGUITools.SetActive(arrowUp.gameObject, false);
			NGUITools.SetActive(arrowDown.gameObject, false);
			NGUITools.SetActive(lblDesc.gameObject, false);
			funcForgeLab.text = Localization.Get("WORKSHOP");
			
			friendCardButton.isEnabled = true;
			
			Refresh(true, false, false);
		}
	}
	
	/// <summary>
	/// Redraws the three ring pages around iCurrentPage. is_f is passed to each page, is_check_lock
	/// turns on lock checks (used in friend-card mode), and is_check_side moves the profession tab
	/// to the group that contains the current page.
	/// </summary>
	void Refresh(bool is_f, bool is_check_lock = false, bool is_check_side = true)
	{
		// The previous ring slot wraps, so slot 0's previous is slot 2.
		int lNum = iShownPage-1;
		if (lNum < 0) {
			lNum += iPages.Length;
		}
		
		// The page count is the card count divided by 8, rounded up: 17 cards give 2, plus 1 for
		// the remainder, so 3 pages.
		int count = iCardList.Count >> 3;
		if ((iCardList.Count&0x07) > 0) {
			count ++;
		}
		
		if (count >= 1) {
			NGUITools.SetActive(cardsScroLabel.gameObject, true);
			NGUITools.SetActive(cardsScro.gameObject, true);
			NGUITools.SetActive(lblEmpty.gameObject, false);
			cardsScroLabel.text = "Page "+(iCurrentPage+1);
			// The scroll bar value is (page + 1) / (count + 1): page 0 of 3 gives 0.25, and the
			// last page gives 0.75.
			float f = iCurrentPage+1.0f;
			f /= count+1.0f;
			cardsScro.value = f;
		} else {
			NGUITools.SetActive(cardsScro.gameObject, false);
			NGUITools.SetActive(cardsScroLabel.gameObject, false);
			NGUITools.SetActive(lblEmpty.gameObject, true);
		}
		
		// Neighbours are placed one page width left and right of the centred page's current x, so
		// the ring stays contiguous wherever the scroll view has moved it.
		float offsetX = iPages[iShownPage].transform.localPosition.x-iPageWidth;
		iPages[lNum].Refresh(iCurrentPage-1, iCardList, iCardNumMap, count, is_f, is_check_lock);
		iPages[lNum].transform.localPosition = new Vector3(offsetX, 0.0f);
		offsetX += iPageWidth;
		iPages[iShownPage].Refresh(iCurrentPage, iCardList, iCardNumMap, count, is_f, is_check_lock);
		SetDeckCardEventFunc(iPages[iShownPage]);
		offsetX += iPageWidth;
		
		lNum = iShownPage+1;
		if (lNum >= iPages.Length) {
			lNum -= iPages.Length;
		}
		iPages[lNum].Refresh(iCurrentPage+1, iCardList, iCardNumMap, count, is_f, is_check_lock);
		iPages[lNum].transform.localPosition = new Vector3(offsetX, 0.0f);

		// Walks down while the current page comes before the group's start, then up while the next
		// group's start is not past it. This leaves np as the group whose page range contains
		// iCurrentPage.
		if (is_check_side) {
			int np = topFilter.profession.CurrentProfession;
			while (iCurrentPage < iCardClassStartPage[np] && np > 0) {
				np--;
			}
			
			while (np < CARD_ROL_SIDE_SET.Length-1) {
				if (iCurrentPage >= iCardClassStartPage[np+1]) {
					np ++;
				} else {
					break;
				}
			}
			
			if (np != topFilter.profession.CurrentProfession) {
				topFilter.profession.CurrentProfession = np;
			}
		}
	}
	
	/// <summary>
	/// The centred page's number minus iCurrentPage shifts the ring slot. With slot 1 showing page
	/// 4 and page 5 centred, diff is 1 and the slot becomes 2; going past 2 wraps to 0.
	/// </summary>
	void OnPageCenterCallback(GameObject centeredObject)
	{
		DecksUIPage ui = centeredObject.GetComponent<DecksUIPage>();
		int cur = ui.GetPageNum();
		if (iCurrentPage != cur) {
			int diff = cur-iCurrentPage;
			iShownPage += diff;
			if (iShownPage >= iPages.Length) {
				iShownPage -= iPages.Length;
			} else if (iShownPage < 0) {
				iShownPage += iPages.Length;
			}
			
			iCurrentPage = cur;
			
			// While the friend-card view is visible, lock checks stay on.
			if (friendcardView.activeSelf) {
				Refresh(false, true);
			} else {
				Refresh(false, false);
			}
			SetDeckCardEventFunc(ui);
		}
	}
	
	/// <summary>
	/// Picks per-card callbacks for the current mode. Card-level press and drag, which move cards
	/// somewhere, apply in forge, in friend card, and in the editor when a hero is selected;
	/// page-level press and drag apply otherwise. The 0xF00 mask ignores the animation bit.
	/// </summary>
	void SetDeckCardEventFunc(DecksUIPage page)
	{
		if ((iState&0x00000f00) == DECKUI_DECK_EDITOR || (iState&0x00000f00) == DECKUI_DECK_EDITOR_OPEN) {
			if (editorView.GetComponent<DecksUIDecks>().uiDeck != null && editorView.GetComponent<DecksUIDecks>().uiDeck.selHero) {
				page.SetCardCallBack(OnDeckCardPressed, OnDeckCardDrag, iCardNumMap);
			} else {
				page.SetCardCallBack(OnDeckPagePress, OnDeckPageDrag, null);
			}
		} else if ((iState&0x00000f00) == DECKUI_DECK_FORGE) {
			page.SetCardCallBack(OnDeckCardPressed, OnDeckCardDrag, iCardNumMap);
		} else if ((iState&0x00000f00) == DECKUI_DECK_MANAGE) {
			page.SetCardCallBack(OnDeckPagePress, OnDeckPageDrag, null);
		} else if ((iState&0x00000f00) == DECKUI_DECK_FRIENDCARD) {
			page.SetCardCallBack(OnDeckCardPressed, OnDeckCardDrag, iCardNumMap);
		} else if ((iState&0x00000f00) == DECKUI_DECK_FILTER) {
			page.SetCardCallBack(OnDeckPagePress, OnDeckPageDrag, null);
		} else {
			page.SetCardCallBack(null, null, null);
		}
	}
	
	// for new card tips
	public void OnListCardClicked(GameObject obj)
	{
		GameUICard ui = obj.GetComponent<GameUICard>();
		int card_id = ui.GetCardId();
		ShowDetailCard(card_id, true);
	}
	
	/// <summary>
	/// Fills the detail card and shows it. With close_new, a card flagged as new has the flag
	/// cleared and the pages redrawn.
	/// </summary>
	public void ShowDetailCard(int card_id, bool close_new = false)
	{
		detailCard.InitCard(card_id);
		
		if (close_new && BaseGameEngine.GetController().playerData.cards.ContainsKey(card_id) && ((GameCard)BaseGameEngine.GetController().playerData.cards[card_id]).cardNew) {
			((GameCard)BaseGameEngine.GetController().playerData.cards[card_id]).cardNew = false;
			if ((iState&0x00000f00) == DECKUI_DECK_FRIENDCARD) {
				Refresh(true, true);
			} else {
				Refresh(true);
			}
		}
		
		NGUITools.SetActive(detailCard.gameObject, true);
	}
	
	void OnDetailCardClicked(GameObject obj)
	{
		NGUITools.SetActive(detailCard.gameObject, false);
	}
	
	public void CloseDetailCard()
	{
		NGUITools.SetActive(detailCard.gameObject, false);
	}
	
	/// <summary>
	/// Opens the enlarged illustration for the card in the detail card, reusing that card's texture
	/// and taking the text from the card template.
	/// </summary>
	public void ShowIllCard()
	{
		CardTemplate template = GameLoader.Instance().GetGameCard(detailCard.GetCardId());
		NGUITools.SetActive(detailCard.gameObject, false);
		NGUITools.SetActive(maxIllObj, true);
		maxIllu.mainTexture = detailCard.cardIllustration.mainTexture;
		maxDesc.text = template.backDesc;
		maxAuthor.text = template.artist;
		maxIllObj.GetComponent<UIPlayTween>().Play(true);
	}
	
	public void CloseIllCard()
	{
		NGUITools.SetActive(maxIllObj, false);
	}
	
	/// <summary>
	/// Sums the drag for the tracked touch. Once horizontal travel passes 10 and is at least twice
	/// the vertical, the action becomes a page drag, and a long-press detail card (action 4) closes
	/// at that moment. Every drag is still forwarded to the scroll view.
	/// </summary>
	void OnDeckPageDrag(GameObject obj, Vector2 delta)
	{
		if (mTouchID == UICamera.currentTouchID) {
			iDragCardDelta += delta;
			int pTouch = (iState&DRAG_LIMIT_Y);
			if (Mathf.Abs(iDragCardDelta.x) >= Mathf.Abs(iDragCardDelta.y)*DRAG_XY_RATIO &&
				Mathf.Abs(iDragCardDelta.x) > DRAG_LIMIT_X) {
				if (pTouch == 4) { // CLOSE MESSGE
					CloseDetailCard();
				}
				iCardPressedTimer = 0.0f;
				iState &= ~0x0000000F;
				iState |= DECKUI_ACTION_ONDRAGPAGE;
			}
		}
		scrollPageView.GetComponent<UIScrollView>().Drag();
	}
	
	/// <summary>
	/// Press handling in page mode. A press sets action 3 and loads the detail card without showing
	/// it, so a long press can reveal it. A release clears the touch, the action and the timer. The
	/// press is always forwarded to the scroll view.
	/// </summary>
	void OnDeckPagePress(GameObject obj, bool is_pressed)
	{
		GameUICard ui = obj.GetComponent<GameUICard>();
		int card_id = ui.GetCardId();
		if (is_pressed) {
			if ((iState&DRAG_LIMIT_Y) == 0) {
				iState |= DECKUI_ACTION_ONDRAGPAGE|DECKUI_ACTION_ONPRESSEDCARD;
				iCardPressedTimer = 0.0f;
			}
			detailCard.InitCard(card_id);
			// Only the first touch is recorded, so a second finger does not replace the tracked
			// start position.
			if (mTouchID == int.MinValue) {
				iDragCardDelta = Vector2.zero;
				iDragStartPos = obj.transform.position;
				mTouchID = UICamera.currentTouchID;
                // Screen depth of this UI, reused to convert touch points back to world space at
                // the same depth.
                Vector3 v = BaseGameEngine.GetController().mainCam.WorldToScreenPoint(transform.position);
				iTouchZ = v.z;
				iTouchOffset = transform.position - BaseGameEngine.GetController().mainCam.ScreenToWorldPoint(
					new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, iTouchZ));
			}
		} else {
			mTouchID = int.MinValue;
			int pTouch = (iState&DRAG_LIMIT_Y);
			iState &= ~0x0000000F;
			iCardPressedTimer = 0.0f;
		}
		scrollPageView.GetComponent<UIScrollView>().Press(is_pressed);
	}
	
	/// <summary>
	/// Press and release in card mode. A release while the action is still 3 counts as a tap. A tap
	/// in the editor adds the card if the owned count, used count and template limit allow it, and
	/// in forge or friend card it drops the card. A drag released with the proxy below local y -300
	/// does the same.
	/// </summary>
	void OnDeckCardPressed(GameObject obj, bool is_pressed)
	{
		GameUICard ui = obj.GetComponent<GameUICard>();
		int card_id = ui.GetCardId();
		
		scrollPageView.GetComponent<UIScrollView>().Press(is_pressed);
		iCardDragStarted = false;
		if (is_pressed) {
			if ((iState&DRAG_LIMIT_Y) == 0) {
				iState |= DECKUI_ACTION_ONDRAGCARD|DECKUI_ACTION_ONPRESSEDCARD;
				iCardPressedTimer = 0.0f;
			}
			detailCard.InitCard(card_id);
			if (mTouchID == int.MinValue) {
				iDragCardDelta = Vector2.zero;
				iDragStartPos = obj.transform.position;
				mTouchID = UICamera.currentTouchID;
                Vector3 v = BaseGameEngine.GetController().mainCam.WorldToScreenPoint(transform.position);
				iTouchZ = v.z;
				iTouchOffset = transform.position - BaseGameEngine.GetController().mainCam.ScreenToWorldPoint(
					new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, iTouchZ));
				
				// The proxy starts at the pressed card, so a later drag begins from it.
				transCard.transform.position = iDragStartPos;
			}
		} else {
			mTouchID = int.MinValue;
			// The action before it is cleared decides between a tap and a drag.
			int pTouch = (iState&DRAG_LIMIT_Y);
			iState &= ~0x0000000F;
			iCardPressedTimer = 0.0f;
			NGUITools.SetActive(transCard.gameObject, false);
			// A refused tap (no owned copies left, limit reached, or card not allowed as a friend
			// card) plays a sound and zeroes pTouch, so the drop below does not treat it as an
			// add.
			if (pTouch == DECKUI_ACTION_ONPRESSEDCARD) {
				// The 0xFFFF0 mask keeps the animation bit, so nothing is added or dropped while a
				// transition runs.
				if ((iState&0x000ffff0) == DECKUI_DECK_EDITOR) {
					if (!iCardNumMap.ContainsKey(card_id) ||
						iCardNumMap[card_id][1] >= iCardNumMap[card_id][0] ||
						iCardNumMap[card_id][1] >= GameLoader.Instance().GetGameCard(card_id).limit) {
						if (!iCardDragStarted) {
							MusicController.Play("SU2");
							iCardDragStarted = true;
							pTouch = 0;
						}
					} else {
						StartEffect(obj, 0);
					}
				} else if ((iState&0x000ffff0) == DECKUI_DECK_FRIENDCARD) {
					if (!BaseGameEngine.GetController().IsCardCanBeFriend(card_id)) {
						if (!iCardDragStarted) {
							MusicController.Play("SU2");
							iCardDragStarted = true;
							pTouch = 0;
						}
					} else {
						StartEffect(obj, 0);
					}
				} else if ((iState&0x000ffff0) == DECKUI_DECK_FORGE) {
					StartEffect(obj, 0);
				}
			}
			// With owned 2, used 1 and limit 2, a tap raises used to 2 and shows 2/2. A second tap
			// is then refused above.
			if ((iState&0x000ffff0) == DECKUI_DECK_EDITOR) {
				if (transCard.transform.localPosition.y < DRAGCARD_CHANGE_LIMIT_Y ||
				    pTouch == DECKUI_ACTION_ONPRESSEDCARD) {
					if (iCardNumMap.ContainsKey(card_id)) {
						iCardNumMap[card_id][1] ++;
						ui.SetCardNum(iCardNumMap[card_id][1], iCardNumMap[card_id][0]);
						GameObject cardU = editorView.GetComponent<DecksUIDecks>().AddCard(card_id);
						
						// A tap queues the deck-entry effect 0.1 s later, while a drag drop starts
						// it at once.
						bool isDelay = pTouch == DECKUI_ACTION_ONPRESSEDCARD;
						StartEffect(cardU, 1, isDelay, true);
					}
				}
			} else if ((iState&0x000ffff0) == DECKUI_DECK_FORGE) {
				if (transCard.transform.localPosition.y < DRAGCARD_CHANGE_LIMIT_Y ||
				    pTouch == DECKUI_ACTION_ONPRESSEDCARD) {
					forgeView.GetComponent<DeckUIForge>().OnDropInCard(card_id, iCardNumMap);
				}
			} else if ((iState&0x000ffff0) == DECKUI_DECK_FRIENDCARD) {
				// A friend-card drop also needs the proxy at local x > 0.
				if ((transCard.transform.localPosition.y < DRAGCARD_CHANGE_LIMIT_Y && 
				     transCard.transform.localPosition.x > 0) || 
				    pTouch == DECKUI_ACTION_ONPRESSEDCARD) {
					friendcardView.GetComponent<DeckUIFriendCard>().OnDropInCard(card_id, iCardNumMap);
				}
			}
		}
	}
	
	/// <summary>
	/// Drag in card mode. In the editor and in friend card, refused cards only scroll the page.
	/// Otherwise, from idle or pressed, a horizontal swipe becomes a page drag, and a vertical one
	/// (|x| &lt; 2|y|, |y| &gt; 15) starts a card drag with the proxy. After that the proxy follows
	/// the pointer.
	/// </summary>
	void OnDeckCardDrag(GameObject obj, Vector2 delta)
	{
		if (mTouchID == UICamera.currentTouchID) {
			Vector3 v = new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, iTouchZ);
			// v is this object's position plus the pointer's world travel since the press. Adding
			// the pressed card's start x and y then places the proxy.
			v = BaseGameEngine.GetController().mainCam.ScreenToWorldPoint(v)+iTouchOffset;
			

			if ((iState&0x000ffff0) == DECKUI_DECK_EDITOR) {
				int card_id = obj.GetComponent<GameUICard>().GetCardId();
				if (!iCardNumMap.ContainsKey(card_id) ||
					iCardNumMap[card_id][1] >= iCardNumMap[card_id][0] ||
					iCardNumMap[card_id][1] >= GameLoader.Instance().GetGameCard(card_id).limit) {
					if (!iCardDragStarted) {
						MusicController.Play("SU2");
						iCardDragStarted = true;
					}
					scrollPageView.GetComponent<UIScrollView>().Drag();
					return;
				}
			} else if ((iState&0x000ffff0) == DECKUI_DECK_FRIENDCARD) {
				int card_id = obj.GetComponent<GameUICard>().GetCardId();
				if (!BaseGameEngine.GetController().IsCardCanBeFriend(card_id)) {
					if (!iCardDragStarted) {
						MusicController.Play("SU2");
						iCardDragStarted = true;
					}
					scrollPageView.GetComponent<UIScrollView>().Drag();
					return;
				}
			}
			
			iDragCardDelta += delta;
			int pTouch = (iState&DRAG_LIMIT_Y);
			// pTouch ≥ 3 covers both pressed and long-pressed.
			if (pTouch == 0 || pTouch >= DECKUI_ACTION_ONPRESSEDCARD) {
				if (Mathf.Abs(iDragCardDelta.x) >= Mathf.Abs(iDragCardDelta.y)*DRAG_XY_RATIO &&
                	Mathf.Abs(iDragCardDelta.x) > DRAG_LIMIT_X) {
					if (pTouch == 4) { // CLOSE MESSGE
						CloseDetailCard();
					}
					iCardPressedTimer = 0.0f;
					iState &= ~0x0000000F;
					iState |= DECKUI_ACTION_ONDRAGPAGE;
				} else if (Mathf.Abs(iDragCardDelta.x) < Mathf.Abs(iDragCardDelta.y)*DRAG_XY_RATIO &&
                	Mathf.Abs(iDragCardDelta.y) > DRAG_LIMIT_Y) {
					if (pTouch == 4) { // CLOSE MESSGE
						CloseDetailCard();
					}
					transerCard.InitCard(obj.GetComponent<GameUICard>().GetCardId());
					transerEditCard.Init(obj.GetComponent<GameUICard>().GetCardId(), null);
					NGUITools.SetActive(detailCard.gameObject, false);
					NGUITools.SetActive(transCard.gameObject, true);
					NGUITools.SetActive(transerEditCard.gameObject, false);
					InitTransCard();
					transCard.transform.position = v+new Vector3(iDragStartPos.x, iDragStartPos.y);
					iCardPressedTimer = 0.0f;
					iState &= ~0x0000000F;
					iState |= DECKUI_ACTION_ONDRAGCARD;
					// 拖拽加载
					StartEffect(obj, 0);
				}
			} else if (pTouch == DECKUI_ACTION_ONDRAGCARD) { // DRAG CARD
				transCard.transform.position = v+new Vector3(iDragStartPos.x, iDragStartPos.y);
				// In the editor the proxy switches to the deck-row look below y -300 and back to
				// the full card above it, toggling only when the state changes.
				if ((iState&0x000ffff0) == DECKUI_DECK_EDITOR) {			
					if (transCard.transform.localPosition.y < DRAGCARD_CHANGE_LIMIT_Y) {
						if (!NGUITools.GetActive(transerEditCard.gameObject)) {
							NGUITools.SetActive(transerEditCard.gameObject, true);
						}
						if (NGUITools.GetActive(transerCard.gameObject)) {
							NGUITools.SetActive(transerCard.gameObject, false);
						}
					} else {
						if (NGUITools.GetActive(transerEditCard.gameObject)) {
							NGUITools.SetActive(transerEditCard.gameObject, false);
						}
						if (!NGUITools.GetActive(transerCard.gameObject)) {
							NGUITools.SetActive(transerCard.gameObject, true);
						}
					}
				}
			} else if (pTouch == DECKUI_ACTION_ONDRAGPAGE) { // DRAG PAGE
				scrollPageView.GetComponent<UIScrollView>().Drag();
			}
		}
	}
	
	/// <summary>
	/// Type 0 is the effect on a collection card and type 1 the effect on a deck entry. is_delay
	/// queues the effect to start 0.1 s later through Update, and is_not_p parents the edit effect
	/// under editorEffectRoot instead of the target.
	/// </summary>
	public void StartEffect(GameObject obj, int type, bool is_delay = false, bool is_not_p=false)
	{
		if (!is_delay) {
			if (type == 0) {
				StartDeckCardEffect(obj);
			} else if (type == 1) {
				StartEditCardEffect(obj, is_not_p);
			}
		} else {
			if (iDEffectArray == null) {
				iDEffectArray = new List<DeckEffectSet>();
			}
			DeckEffectSet des;
			des.transPos = obj;
			des.type = type;
			des.startTime = Time.time+0.1f;
			des.posParent = is_not_p;
			iDEffectArray.Add(des);
		}
	}
	
	void StartDeckCardEffect(GameObject obj)
	{
		GameObject o = GameObject.Instantiate(preCardEff0) as GameObject;
		o.transform.parent = obj.transform;
		o.transform.localPosition = Vector3.zero;
		o.transform.localEulerAngles = Vector3.zero;
		// Dividing by the parent's x scale keeps the effect at unit size: a parent at 0.5 gives a
		// scale of 2.
		o.transform.localScale = Vector3.one/obj.transform.localScale.x;
		NGUITools.SetActive(o, true);
	}
	
	void StartEditCardEffect(GameObject obj, bool is_not_p=false)
	{
		GameObject o = GameObject.Instantiate(preCardEff2) as GameObject;
		if (is_not_p) {
			o.transform.parent = editorEffectRoot.transform;
			o.transform.position = obj.transform.position;
			DeckUIEditCard ue = obj.GetComponent<DeckUIEditCard>();
			if (ue != null) {
				Vector3 offset = Vector3.zero;
				// Narrow deck rows (back width up to 450) shift the effect 40 to the right, and
				// wider ones shift it 5 to the left, in editorEffectRoot's local units.
				if (ue.back.width <= 450) {
					offset = new Vector3(40, 0, 0);
				} else {
					offset = new Vector3(-5, 0, 0);
				}
				o.transform.localPosition = o.transform.localPosition+offset;
			}
		} else {
			o.transform.parent = obj.transform;
			o.transform.localPosition = Vector3.zero;
		}
		o.transform.localEulerAngles = Vector3.zero;
		o.transform.localScale = Vector3.one/obj.transform.localScale.x;
		NGUITools.SetActive(o, true);
	}
	
	public void OnDismantledCardPressed(GameObject obj, bool is_pressed)
	{
		GameUICard ui = obj.GetComponent<GameUICard>();
		int card_id = ui.GetCardId();
		
		scrollPageView.GetComponent<UIScrollView>().Press(is_pressed);
		iCardDragStarted = false;
		if (!is_pressed) {
		} else {
			mTouchID = int.MinValue;
			iState &= ~0x0000000F;
			NGUITools.SetActive(transCard.gameObject, false);
			// A forge drop needs the proxy below local y -300 and to the right of x 70.
			if ((iState&0x000ffff0) == DECKUI_DECK_FORGE) {
				iDragCardDelta = Vector2.zero;
				if (transCard.transform.localPosition.y < DRAGCARD_CHANGE_LIMIT_Y) {
					if (transCard.transform.localPosition.x > 70) {
						forgeView.GetComponent<DeckUIForge>().OnDropInCard(card_id, iCardNumMap);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Drag for dismantled cards. There is no touch ID check, and a drag starts once |x| + |y|
	/// passes 10 in any direction; (6, 5) is enough.
	/// </summary>
	public void OnDismantledCardDrag(GameObject obj, Vector2 delta)
	{
		Vector3 v = new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, iTouchZ);
		v = BaseGameEngine.GetController().mainCam.ScreenToWorldPoint(v)+iTouchOffset;
		iDragCardDelta += delta;
		if ((iState&DRAG_LIMIT_Y) == 0) {
			if (Mathf.Abs(iDragCardDelta.x)+Mathf.Abs(iDragCardDelta.y) > DRAG_LIMIT_X) {
				transerCard.InitCard(obj.GetComponent<GameUICard>().GetCardId());
				transerEditCard.Init(obj.GetComponent<GameUICard>().GetCardId(), null);
				NGUITools.SetActive(detailCard.gameObject, false);
				NGUITools.SetActive(transCard.gameObject, true);
				NGUITools.SetActive(transerEditCard.gameObject, false);
				InitTransCard();
				transCard.transform.position = v+new Vector3(iDragStartPos.x, iDragStartPos.y);
				iState |= DECKUI_ACTION_ONDRAGCARD;
			}
		} else if ((iState&DRAG_LIMIT_Y) == DECKUI_ACTION_ONDRAGCARD) { // DRAG CARD
			transCard.transform.position = v+new Vector3(iDragStartPos.x, iDragStartPos.y);
		}
	}
	
	/** 当卡片回到收集页面，使用的函数 */
	public void RemoveCardFromDeck(DeckUIEditCard ed_card, bool is_eff_d=false)
	{
		iCardNumMap[ed_card.cardTId][1] = ed_card.cardCount;
		Refresh(true);
		GameObject re = iPages[iShownPage].FindObj(ed_card.cardTId);
		if (re != null) {
			StartEffect(re, 0, is_eff_d);
		}
		editorView.GetComponent<DecksUIDecks>().RemoveCard(ed_card);
	}
	
	public void SetSideRoleSelect()
	{
		DoSetSideRoleSelect(topFilter.profession.CurrentProfession);
	}
	
	/// <summary>
	/// Jumps to the first page of group sel; out-of-range values do nothing. The redraw keeps lock
	/// checks in the friend-card view and skips group detection, since the page was chosen from the
	/// group.
	/// </summary>
	private void DoSetSideRoleSelect(int sel)
	{
		if (sel >= 0 && sel < CARD_ROL_SIDE_SET.Length) {
			iCurrentPage = iCardClassStartPage[sel];
			if (friendcardView.activeSelf) {
				Refresh(false, true, false);
			} else {
				Refresh(false, false, false);
			}
		}
	}
	
	/// <summary>
	/// Acts only when sel differs from the current tab.
	/// </summary>
	public void SetSideRoleSelect(int sel)
	{
		if (sel != topFilter.profession.CurrentProfession) {
			topFilter.profession.CurrentProfession = sel;
			DoSetSideRoleSelect(sel);
		}
	}
	
	/// <summary>
	/// Switches the card source and hero, resets the tab to group 0 and clears all filters. Then
	/// refills the used counts: zero for each card in the new list, then each deck entry's count.
	/// </summary>
	public void SetBaseFilter(int maptype, int hero, List<DeckUIEditCard> deck_list)
	{
		topFilter.profession.CurrentProfession = 0;
		iBaseCardsType = maptype;
		iBaseFilter = hero;
		topFilter.ClearFilter();
		// -1 has every bit set, so all five masks let every card through.
		SetFilter(new int[]{-1,-1,-1,-1,-1});
		for (int i=0; i<iCardList.Count; i++) {
			if (iCardNumMap.ContainsKey(iCardList[i])) {
				iCardNumMap[iCardList[i]][1] = 0;
			}
		}
		if (deck_list != null) {
			for (int i=0; i<deck_list.Count; i++) {
				if (iCardNumMap.ContainsKey(deck_list[i].cardTId)) {
					iCardNumMap[deck_list[i].cardTId][1] = deck_list[i].cardCount;
				}
			}
		}
		filterView.GetComponent<DeckUIFilter>().InitBaseFilter(this, hero);
	}
	
	/// <summary>
	/// Turns the filter panel's selections into masks: [2] quality (shifted by one), [3] cost, [4]
	/// base type. [0] role and [1] side stay -1 until SetFilter narrows them by hero. Blank
	/// keywords are dropped, and an all-blank list becomes null.
	/// </summary>
	public void SelFilterN(int[] cost, int[] cls, int[] quality, string[] keyword)
	{
		int[] sel_filter = new int[]{-1,-1,-1,-1,-1};
		sel_filter[2] = GetBitFilter(quality, 1);
		sel_filter[3] = GetBitFilter(cost);
		sel_filter[4] = GetBitFilter(cls);
		
		string[] keys = null;
		if (keyword != null) {
			List<string> lst = new List<string>();
			for (int i=0; i<keyword.Length; i++) {
				if (!string.IsNullOrEmpty(keyword[i])) {
					lst.Add(keyword[i]);
				}
			}
			if (lst.Count > 0) {
				keys = lst.ToArray();
			}
		}
		
		SetFilter(sel_filter, keys);
	}
	
	/// <summary>
	/// ORs 1 &lt;&lt; ((v + added) &amp; 31) for each value: cost {0, 2} gives 5, and quality {0}
	/// with added 1 gives 2. No values gives 0, which is returned as -1 so everything passes.
	/// </summary>
	int GetBitFilter(int[] nf, int added = 0)
	{
		int y = 0;
		for (int i=0; i<nf.Length; i++) {
			y |= (1<<((nf[i]+added)&0x1f));
		}
		if (y == 0) {
			y = -1;
		}
		return y;
	}
	
	/// <summary>
	/// Rebuilds iCardList from the source: compose formats in forge mode, owned cards otherwise. A
	/// template is kept only if its role, side, quality, capped price, base type and keywords all
	/// pass. FilterCheck then re-sorts and repages. The masks in sel_fliter are changed in place.
	/// </summary>
	public void SetFilter(int[] sel_fliter, string[] keyword = null)
	{
		iCardList = new List<int>();
		Dictionary<int, IDataCardContain> dcard = new Dictionary<int, IDataCardContain>();
		if (iBaseCardsType == (int)Const.BASE_CARDS_TYPE.TYPE_FORGE) {
			dcard = GameLoader.Instance().GetComposeFormats();
		} else {
			foreach (GameCard card in BaseGameEngine.GetController().playerData.cards.Values) {
				if (card.cardCount <= 0) {
					continue;
				}
				dcard.Add(card.card_id, card);
			}
		}
		
		if (iBaseFilter > 0) {
			// With a hero, the role mask keeps the hero bit plus bit 0, and the side mask keeps
			// bit (hero − 1) / 2 + 1 plus bit 0. Hero 3 gives a role mask of 9 and a side mask of
			// 5.
			sel_fliter[0] &= ((1<<(iBaseFilter&0x1f))|0x01);
			sel_fliter[1] &= ((1<<((iBaseFilter-1)/2+1))|0x01);
		}
		foreach (IDataCardContain dc in dcard.Values) {
			int card_temp_id = dc.GetCardTempId();
			if (card_temp_id == 0) {
				continue;
			}
			CardTemplate ct = GameLoader.Instance().GetGameCard(card_temp_id);
			if (ct == null) {
				continue;
			}
			if ((1<<ct.role&sel_fliter[0]) == 0) continue;
			if ((1<<ct.side&sel_fliter[1]) == 0) continue;
			if ((1<<ct.quality&sel_fliter[2]) == 0) continue;
			// Prices above 8 share bit 8, so selecting cost 8 matches every price from 8 up.
			int q = ct.price;
			if (q > 8) q = 8;
			if ((1 << q & sel_fliter[3]) == 0) continue;
			if ((1 << ct.baseType & sel_fliter[4]) == 0) continue;
			if (!KewordFilter(ct, keyword)) continue;
			iCardList.Add(dc.GetCardTempId());
		}
		
		FilterCheck();
	}
	
	/// <summary>
	/// Returns true when there is no card or no keyword. Otherwise returns true if any keyword
	/// appears, ignoring case, in the name, description, base-type text, race and occupation (base
	/// type 0), child type (base types 1 and 2), or side name.
	/// </summary>
	bool KewordFilter(CardTemplate aCard, string[] aKeyward)
	{
		// 姓名
		// 种族 = 派系
		// Basetype childetpe
		// 效果说明
		// 职能
		if (aCard != null && aKeyward != null && aKeyward.Length > 0) {
			List<string> lstString = new List<string>();
			
			if (!string.IsNullOrEmpty(aCard.name)) {
				lstString.Add(aCard.name);
			}
			
			if (!string.IsNullOrEmpty(aCard.desc)) {
				lstString.Add(aCard.desc);
			}

			string bttext = GameLoader.Instance().GetBasetypeStr(aCard.baseType);
			if (!string.IsNullOrEmpty(bttext)) {
				lstString.Add(bttext);
			}
			
			if (aCard.baseType == 0) {	// 随从
				string cTypeName = GameLoader.Instance().GetRaceStr(aCard.childType);
				if (!string.IsNullOrEmpty(cTypeName)) {
					lstString.Add(cTypeName);
				}
				
				string pTypeName = GameLoader.Instance().GetOccupationStr(aCard.childType1);
				if (!string.IsNullOrEmpty(pTypeName)) {
					lstString.Add(pTypeName);
				}
			} else if (aCard.baseType == 1) { // 法术
				string ctName = GameLoader.Instance().GetChildtypeStr(aCard.baseType, aCard.baseType1);
				if (!string.IsNullOrEmpty(ctName)) {
					lstString.Add(ctName);
				}
			} else if (aCard.baseType == 2) {
				string ctName = GameLoader.Instance().GetChildtypeStr(aCard.baseType, aCard.baseType1);
				if (!string.IsNullOrEmpty(ctName)) {
					lstString.Add(ctName);
				}
			}
			
			string sideName = GameLoader.Instance().GetSideStr(aCard.side);
			if (!string.IsNullOrEmpty(sideName)) {
				lstString.Add(sideName);
			}
			
			for (int i=0; i<aKeyward.Length; i++) {
				if (!string.IsNullOrEmpty(aKeyward[i])) {
					for (int j=0; j<lstString.Count; j++) {
						if (lstString[j].IndexOf(aKeyward[i], System.StringComparison.OrdinalIgnoreCase) >= 0) {
							return true;
						}
					}
				}
			}
			
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Shows the forge result, then adds each used_count to the owned count of the matching used
	/// card; used_count must be at least as long as used_cards. Redraws only when some card was
	/// used.
	/// </summary>
	public void OnComposeOver(int card_id, int count, List<int> used_cards, List<int> used_count)
	{
		forgeView.GetComponent<DeckUIForge>().OnForgeResult(card_id, count);
		if (used_cards != null && used_cards.Count > 0) {
			for (int i=0; i<used_cards.Count; i++) {
				if (iCardNumMap.ContainsKey(used_cards[i])) {
					iCardNumMap[used_cards[i]][0] += used_count[i];
				}
			}
			Refresh(true);
		}
	}
	
	/// <summary>
	/// Adds count to the owned count, creating {count, 0, -1, -1} for a new ID, and redraws. With
	/// isContinue and a positive owned total, drops the same card back into the forge and returns
	/// true.
	/// </summary>
	public bool ForgeFinished(int card_id, int count, bool isContinue = false)
	{
		int num = 0;
		if (iCardNumMap.ContainsKey(card_id)) {
			iCardNumMap[card_id][0] += count;
		} else {
			iCardNumMap.Add(card_id, new int[]{count,0,-1,-1});
		}
		Refresh(true);
		if (iCardNumMap.ContainsKey(card_id)) {
			num = iCardNumMap[card_id][0];
		}
		if (isContinue && num > 0) {
			forgeView.GetComponent<DeckUIForge>().OnDropInCard(card_id, iCardNumMap, false);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// A state of 0 means success. In the editor modes success is reported to the editor, and
	/// either way the screen animates back to the deck list. In manage mode, success clears that
	/// deck in the group.
	/// </summary>
	public void OnSaveDeckOver(int state, int deck)
	{
		if ((iState&0x00000f00) == DECKUI_DECK_EDITOR_OPEN ||
		    (iState&0x00000f00) == DECKUI_DECK_EDITOR) {
			DecksUIDecks udd = editorView.GetComponent<DecksUIDecks>();
			if (state == 0) {
				udd.SaveDeckSucced();
			}
			EditToDeckStep1();
		} else if ((iState&0x00000f00) == DECKUI_DECK_MANAGE) {
			if (state == 0) {
				DecksUIGroup group = decksView.GetComponent<DecksUIGroup>();
				group.OnClearEnd(deck);
			}
		}
	}
	
	#region Response Function
	/// <summary>
	/// First of three steps back to the deck list: hide the editor; after 0.5 s show the deck list
	/// fading in; after another 0.5 s move the deck and restore manage mode.
	/// </summary>
	public void EditToDeckStep1()
	{
		NGUITools.SetActive(editorView, false);
		iTime = 0.5f;
		iNextFunc = EditToDeckStep2;
	}
	
	void EditToDeckStep2()
	{
		NGUITools.SetActive(decksView, true);
		decksView.GetComponent<TweenAlpha>().PlayReverse();
		iTime = 0.5f;
		iNextFunc = EditToDeckStep3;
	}
	
	void EditToDeckStep3()
	{
		GameUIDeck ui = editorView.GetComponent<DecksUIDecks>().uiDeck;
		NGUITools.SetActive(ui.gameObject, false);
		ui.transform.parent = decksView.transform;
		NGUITools.SetActive(decksTransfer.gameObject, false);
		NGUITools.SetActive(ui.gameObject, true);
		ui.ResetParent();
		NGUITools.SetActive(transCard.gameObject, false);
		
		// Slides the deck entry by the gap to its clear button over 0.1 s when that gap is 5 or
		// more. The tween destroys itself when it finishes.
		float w = (ui.btnClear.transform.localPosition.x-ui.transform.localPosition.x);
		if (Mathf.Abs(w) >= 5) {
			TweenPosition tTP = ui.gameObject.AddComponent<TweenPosition>();
			tTP.from = ui.transform.localPosition; 
			tTP.to = new Vector3(ui.transform.localPosition.x+w, 0, 0);
			tTP.duration = 0.10f;
			tTP.SetOnFinished(new EventDelegate(delegate() {
				UnityEngine.Component.Destroy(tTP);
			}));
		}
		
		DecksUIGroup group = decksView.GetComponent<DecksUIGroup>();
		ui.GetComponent<UIDragScrollView>().scrollView = group.scrollPageView.GetComponent<UIScrollView>();
		decksView.GetComponent<DecksUIGroup>().SetClickFunc(OnClickDeckToEdit);
		
		SetBaseFilter((int)Const.BASE_CARDS_TYPE.TYPE_BASE, -1, null);
		
		twEditorPBack.GetComponent<Collider>().enabled = false;
		friendCardButton.isEnabled = true;
		forgeButton.isEnabled = true;
		iState = DECKUI_DECK_MANAGE;
		Refresh(true, false, false);
		iTime = 0.0f;
		iNextFunc = null;
		
		// Starts tutorial "T05003" when GetGuideStep(2, 1) is zero.
		int ct = BaseGameEngine.GetController().GetGuideStep(2, 1);
		if (ct == 0) {
			string key = string.Format("T{0:D2}{1:D3}", 5, 3);
			GuildUI gui = BaseGameEngine.GetController().StartTeach(key);
			if (gui != null) {
				gui.SetEventHandler(null, null, null, null);
				gui.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
				gui.uiIndex = 2;
				gui.uiBit = (1<<0);
			}
		}
	}
	
	/// <summary>
	/// Toggles the editor's lower panel. Opening needs editor mode, no animation running, and a
	/// selected hero.
	/// </summary>
	public void OnEditOpenClick()
	{
		if ((iState&0x00000f00) == DECKUI_DECK_EDITOR && 
		    (iState&0x0000f000) == 0 && 
		    editorView.GetComponent<DecksUIDecks>().uiDeck != null && 
		    editorView.GetComponent<DecksUIDecks>().uiDeck.selHero) {
			EditOpenPanel();
		} else if ((iState&0x00000f00) == DECKUI_DECK_EDITOR_OPEN && (iState&0x0000f000) == 0) {
			EditClosePanel();
		}
	}
	
	/// <summary>
	/// Opening sets the animation bit and fades out the card view; 0.5 s later the panel slides up,
	/// and 0.5 s after that editor-open mode begins. Assigning iState in step 3 drops the animation
	/// bit.
	/// </summary>
	void EditOpenPanel()
	{
		if ((iState&0x00000f00) == DECKUI_DECK_EDITOR && (iState&0x0000f000) == 0) {
			iState |= DECKUI_ACTION_ANIMATE;
			twEditorPBack.GetComponent<Collider>().enabled = false;
			cardShownView.GetComponent<TweenAlpha>().PlayForward();
			iTime = 0.5f;
			iNextFunc = EditOpenPanel2;
		}
	}
	
	void EditOpenPanel2()
	{
		NGUITools.SetActive(cardShownView.gameObject, false);
		twEditorPBack.PlayForward();
		iTime = 0.5f;
		NGUITools.SetActive(arrowUp.gameObject, false);
		NGUITools.SetActive(arrowDown.gameObject, true);
		NGUITools.SetActive(lblDesc.gameObject, true);editorView.GetComponent<DecksUIDecks>().RefreshEmptyInfo(false);
		iNextFunc = EditOpenPanel3;
	}
	
	void EditOpenPanel3()
	{
		iState = DECKUI_DECK_EDITOR_OPEN;
		twEditorPBack.GetComponent<Collider>().enabled = true;
		iTime = 0.0f;
		iNextFunc = null;
		editorView.GetComponent<DecksUIDecks>().scrCardList.GetComponent<UIScrollView>().ResetPosition();
		
		
		// Both the step query and uiIndex are given DRAG_LIMIT_Y, whose value is 15.
		int ct = BaseGameEngine.GetController().GetGuideStep(DRAG_LIMIT_Y, 0);
		if (ct == 0) {
			string key = string.Format("T{0:D2}{1:D3}", 6, 2);
			GuildUI gui = BaseGameEngine.GetController().StartTeach(key);
			if (gui != null) {
				gui.SetEventHandler(null, null, null, null);
				gui.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
				gui.uiIndex = DRAG_LIMIT_Y;
				gui.uiBit = 0;
			}
		}
	}
	
	/// <summary>
	/// Closing mirrors opening. Step 3 returns to editor mode and runs any deferred button action.
	/// </summary>
	void EditClosePanel()
	{
		if ((iState&0x00000f00) == DECKUI_DECK_EDITOR_OPEN && (iState&0x0000f000) == 0) {
			NGUITools.SetActive(cardShownView.gameObject, true);
			twEditorPBack.GetComponent<Collider>().enabled = false;
			iState |= DECKUI_ACTION_ANIMATE;
			twEditorPBack.PlayReverse();
			iTime = 0.5f;
			iNextFunc = EditClosePanel2;
		}
	}
	
	void EditClosePanel2()
	{
		cardShownView.GetComponent<TweenAlpha>().PlayReverse();
		iTime = 0.5f;
		arrowUp.flip = UIBasicSprite.Flip.Horizontally;
		NGUITools.SetActive(arrowUp.gameObject, true);
		NGUITools.SetActive(arrowDown.gameObject, false);
		editorView.GetComponent<DecksUIDecks>().RefreshEmptyInfo(true);
		iNextFunc = EditClosePanel3;
	}
	
	void EditClosePanel3()
	{
		iTime = 0.0f;
		iNextFunc = null;
		iState = DECKUI_DECK_EDITOR;
		twEditorPBack.GetComponent<Collider>().enabled = true;
		editorView.GetComponent<DecksUIDecks>().scrCardList.GetComponent<UIScrollView>().ResetPosition();
		// iNextFunc is cleared before this, so the deferred action can start its own timed
		// sequence.
		if (iNextFunc2 != null) {
			iNextFunc2();
			iNextFunc2 = null;
		}
	}
	
	/// <summary>
	/// Compares the whole state, so it returns false while the animation bit or any touch action is
	/// set.
	/// </summary>
	public bool IsEditPanel3Open()
	{
		if(iState==DECKUI_DECK_EDITOR_OPEN)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Toggles the filter view. From editor-open it defers itself until the panel closes. Entering
	/// records the mode to return to in the filter view, and leaving restores it, with editor-open
	/// coming back as plain editor. Both directions do nothing while an animation runs.
	/// </summary>
	public void OnBtnFliter()
	{
		if ((iState&0x00000f00) == DECKUI_DECK_EDITOR_OPEN) {
			iNextFunc2 = OnBtnFliter;
			EditClosePanel();
			return;
		} else if ((iState&0x00000f00) != DECKUI_DECK_FILTER && (iState&0x0000f000) == 0) {
			friendCardButton.isEnabled = true;
			twEditorPBack.GetComponent<Collider>().enabled = false;
			
			NGUITools.SetActive(editorView, false);
			NGUITools.SetActive(decksView, false);
			NGUITools.SetActive(filterView, true);
			NGUITools.SetActive(forgeView, false);
			NGUITools.SetActive(friendcardView, false);
			NGUITools.SetActive(decksTransfer.gameObject, false);
			
			funcFilterLab.text = Localization.Get("BACK");
			NGUITools.SetActive(filterButtonHighlight, false);
			funcForgeLab.text = Localization.Get("WORKSHOP");
			
			filterView.GetComponent<DeckUIFilter>().lastState = iState&0x00000f00;
			iState = DECKUI_DECK_FILTER;
		} else if ((iState&0x0000f000) == 0) {
			int st = filterView.GetComponent<DeckUIFilter>().lastState;
			bool isrefresh = false;
			NGUITools.SetActive(filterView, false);
			if (st == DECKUI_DECK_MANAGE) {
				NGUITools.SetActive(decksView, true);
				funcForgeLab.text = Localization.Get("WORKSHOP");
				iState = st;
				friendCardButton.isEnabled = true;
			} else if (st == DECKUI_DECK_EDITOR || st == DECKUI_DECK_EDITOR_OPEN) {
				if (st == DECKUI_DECK_EDITOR) {
					twEditorPBack.GetComponent<Collider>().enabled = true;
				}
				NGUITools.SetActive(decksTransfer.gameObject, true);
				NGUITools.SetActive(editorView, true);
				funcForgeLab.text = Localization.Get("WORKSHOP");
				iState = DECKUI_DECK_EDITOR;
			} else if (st == DECKUI_DECK_FORGE) {
				NGUITools.SetActive(forgeView, true);
				int h = forgeView.GetComponent<DeckUIForge>().GetLastState();
				if (h == DECKUI_DECK_MANAGE) {
					funcForgeLab.text = Localization.Get("DECKS");
				} else if (h == DECKUI_DECK_EDITOR || h == DECKUI_DECK_EDITOR_OPEN) {
					funcForgeLab.text = Localization.Get("EDITOR");
				}
				iState = st;
			} else if (st == DECKUI_DECK_FRIENDCARD) {
				NGUITools.SetActive(friendcardView, true);
				funcForgeLab.text = Localization.Get("WORKSHOP");
				iState = st;
				friendCardButton.isEnabled = true;
				isrefresh = true;
			}
			funcFilterLab.text = Localization.Get("FILTER");
			NGUITools.SetActive(filterButtonHighlight, false);
			Refresh(true, isrefresh, false);
		}
		// The deferred path returns earlier, so tracking fires only when the call actually acts.
		EventTracking.Event(EventTracking.GameEvent.FilterCard);
	}
	
	public void OnFliterDone()
	{
		funcFilterLab.text = Localization.Get("DONE");
		NGUITools.SetActive(filterButtonHighlight, true);
	}
	
	/// <summary>
	/// Enters forge. lastState resolves through any friend-card or filter view to the screen behind
	/// it, so the forge knows where to return: editor, then filter, then forge gives editor.
	/// </summary>
	public void OnBtnForge()
	{
		if ((iState&0xf00) == DECKUI_DECK_EDITOR_OPEN) {
			iNextFunc2 = OnBtnForge;
			EditClosePanel();
		} else if ((iState&0xf00) != DECKUI_DECK_FORGE && (iState&0x0000f000) == 0) {
			friendCardButton.isEnabled = true;
			twEditorPBack.GetComponent<Collider>().enabled = false;
			
			int lastState = iState&0x00000f00;
			if ((iState&0x00000f00) == DECKUI_DECK_FRIENDCARD) {
				lastState = friendcardView.GetComponent<DeckUIFriendCard>().GetLastState();
			}
			
			NGUITools.SetActive(decksTransfer.gameObject, false);
			NGUITools.SetActive(editorView, false);
			NGUITools.SetActive(decksView, false);
			NGUITools.SetActive(filterView, false);
			NGUITools.SetActive(forgeView, true);
			NGUITools.SetActive(friendcardView, false);
			if (lastState == DECKUI_DECK_FILTER) {
				lastState = filterView.GetComponent<DeckUIFilter>().lastState&0x00000f00;
				if (lastState == DECKUI_DECK_FORGE) {
					lastState = forgeView.GetComponent<DeckUIForge>().GetLastState();
				}
			}
			forgeView.GetComponent<DeckUIForge>().Init(lastState&0x00000f00, this);
			
			int hero = -1;
			List<DeckUIEditCard> deck_list = null;
			// Coming from the editor, the hero and deck list let the forge filter by hero and show
			// deck counts.
			if (lastState == DECKUI_DECK_EDITOR || lastState == DECKUI_DECK_EDITOR_OPEN) {
				DecksUIDecks ddc = editorView.GetComponent<DecksUIDecks>();
				hero = ddc.selHero;
				deck_list = ddc.GetDeckList();
			}
			iState = DECKUI_DECK_FORGE;
			SetBaseFilter((int)Const.BASE_CARDS_TYPE.TYPE_FORGE, hero, deck_list);
		}
	}
	
	/// <summary>
	/// Returns from forge, friend card or filter to the screen recorded behind them, and does
	/// nothing in manage or editor mode. Coming from filter, st stays 0, which is manage.
	/// </summary>
	public void OnBtnDecks()
	{
		if ((iState&0x00000f00) == DECKUI_DECK_MANAGE ||
			(iState&0x00000f00) == DECKUI_DECK_EDITOR ||
			(iState&0x00000f00) == DECKUI_DECK_EDITOR_OPEN) {
			return;
		}
		int st = 0;
		if ((iState&0x00000f00) == DECKUI_DECK_FRIENDCARD) {
			st = friendcardView.GetComponent<DeckUIFriendCard>().GetLastState();
		} else if ((iState&0x00000f00) == DECKUI_DECK_FORGE) {
			st = forgeView.GetComponent<DeckUIForge>().GetLastState();
		}

		NGUITools.SetActive(editorView, false);
		NGUITools.SetActive(filterView, false);
		NGUITools.SetActive(forgeView, false);
		NGUITools.SetActive(friendcardView, false);
		
		if (st == DECKUI_DECK_MANAGE) {
			NGUITools.SetActive(decksView, true);
			iState = st;
			SetBaseFilter((int)Const.BASE_CARDS_TYPE.TYPE_BASE, -1, null);
		} else if (st == DECKUI_DECK_EDITOR || st == DECKUI_DECK_EDITOR_OPEN) {
			if (st == DECKUI_DECK_EDITOR) {
				twEditorPBack.GetComponent<Collider>().enabled = true;
			}
			NGUITools.SetActive(decksTransfer.gameObject, true);
			DecksUIDecks ddc = editorView.GetComponent<DecksUIDecks>();
			NGUITools.SetActive(editorView, true);
			iState = DECKUI_DECK_EDITOR;
			SetBaseFilter((int)Const.BASE_CARDS_TYPE.TYPE_BASE, ddc.selHero, ddc.GetDeckList());
		} else {
			NGUITools.SetActive(decksView, true);
			iState = DECKUI_DECK_MANAGE;
			SetBaseFilter((int)Const.BASE_CARDS_TYPE.TYPE_BASE, -1, null);
		}
	}
	
	/// <summary>
	/// Opens a deck for editing, but does nothing while any SpringPanel on the deck list is
	/// enabled. Disables the side buttons, sets the animation bit, moves the deck to the transfer
	/// layer and starts a 0.5 + 1.0 + 0.5 s chain that ends in editor mode.
	/// </summary>
	public void OnClickDeckToEdit(GameObject obj)
	{
		
		SpringPanel[] sps = decksView.GetComponent<DecksUIGroup>().scrollPageView.GetComponents<SpringPanel>();
		if (sps != null && sps.Length > 0) {
			for (int i=0; i<sps.Length; i++) {
				if (sps[i] != null && sps[i].enabled) {
					return;
				}
			}
		}
		
		friendCardButton.isEnabled = false;
		forgeButton.isEnabled = false;
		iState |= DECKUI_ACTION_ANIMATE;
		twEditorPBack.GetComponent<Collider>().enabled = false;
		decksView.GetComponent<DecksUIGroup>().SetClickFunc(null);
		editorView.GetComponent<DecksUIDecks>().Init(obj.GetComponent<GameUIDeck>(), this);
		obj.transform.parent = decksTransferOver;
		iTime = 0.5f;
		TweenAlpha ta = decksView.GetComponent<TweenAlpha>();
		ta.PlayForward();
		iNextFunc = DeckToEditStep01;
		
		NGUITools.SetActive(decksTransfer.gameObject, true);
		NGUITools.SetActive(decksTransferOver.gameObject, true);
		NGUITools.SetActive(arrowUp.gameObject, true);
		NGUITools.SetActive(arrowDown.gameObject, false);
		NGUITools.SetActive(lblDesc.gameObject, true);
	}
	
	/// <summary>
	/// Slides the deck to the transfer origin after a 0.5 s delay and fades the deck list, then
	/// hands over to DeckToEditStep1 after 1.0 s.
	/// </summary>
	void DeckToEditStep01()
	{
		GameUIDeck ui = editorView.GetComponent<DecksUIDecks>().uiDeck;
		ui.transform.parent = decksTransfer;
		TweenPosition tp = ui.GetComponent<TweenPosition>();
		tp.from = ui.transform.localPosition;
		tp.to = Vector3.zero;
		tp.delay = 0.5f;
		tp.PlayForward();
		
		iTime = 1.0f;
		TweenAlpha ta = decksView.GetComponent<TweenAlpha>();
		ta.PlayForward();
		iNextFunc = DeckToEditStep1;
		
		NGUITools.SetActive(decksTransfer.gameObject, false);
		NGUITools.SetActive(decksTransfer.gameObject, true);
		NGUITools.SetActive(decksTransferOver.gameObject, false);
	}
	
	void DeckToEditStep1()
	{
		NGUITools.SetActive(decksView, false);
		editorView.GetComponent<DecksUIDecks>().uiDeck.OpenDeck(editorView.GetComponent<DecksUIDecks>());
		iTime = 0.5f;
		iNextFunc = DeckToEditStep2;
	}
	
	/// <summary>
	/// Refresh binds the page callbacks under the old state, so they are bound again once iState
	/// becomes editor, which gives card handlers when a hero is selected.
	/// </summary>
	void DeckToEditStep2()
	{
		friendCardButton.isEnabled = true;
		forgeButton.isEnabled = true;
		NGUITools.SetActive(editorView, true);
		Refresh(true, false, false);
		iState = DECKUI_DECK_EDITOR;
		twEditorPBack.GetComponent<Collider>().enabled = true;
		SetDeckCardEventFunc(iPages[iShownPage]);
		editorView.GetComponent<DecksUIDecks>().scrCardList.GetComponent<UIScrollView>().ResetPosition();
		iTime = 0.0f;
		iNextFunc = null;
	}
	#endregion
	
	/// <summary>
	/// Run after the list changes: go back to ring slot 1, repage, jump to the selected group's
	/// first page, reset the page positions, redraw and centre the middle page.
	/// </summary>
	public void FilterCheck()
	{
		iShownPage = 1;
		
		DoCardSortPage();
		int np = topFilter.profession.CurrentProfession;
		iCurrentPage = iCardClassStartPage[np];
		int lastsate = filterView.GetComponent<DeckUIFilter>().lastState&0x00000f00;
		for (int i=0; i<3; i++) {
			iPages[i].transform.localPosition = Vector3.zero;
		}
		if ((iState&0x00000f00) == DECKUI_DECK_FRIENDCARD) {
			Refresh(true, true, false);
		} else {
			Refresh(true, false, false);
		}
		scrollPageCent.GetComponent<UICenterOnChild>().CenterOn(iPages[iShownPage].transform);
	}
	
	int GetCardSideRole(int card_id)
	{
		CardTemplate ct = GameLoader.Instance().GetGameCard(card_id);
		return GetCardSideRole(ct);
	}

	/// <summary>
	/// Returns the first row whose role and side match. With no match it returns the last {0,0}
	/// row, index 3 in this table, and -1 for a null template. Role 4, side 2 gives 4; role 5, side
	/// 1 gives 3.
	/// </summary>
	private int GetCardSideRole(CardTemplate ct)
	{
		if (ct == null) {
			return -1;
		}
		int x=0;
		for (int i=0; i<CARD_ROL_SIDE_SET.Length; i++) {
			if (ct.role == CARD_ROL_SIDE_SET[i][0] && ct.side == CARD_ROL_SIDE_SET[i][1]) {
				return i;
			} else if (CARD_ROL_SIDE_SET[i][0] == 0 && CARD_ROL_SIDE_SET[i][1] == 0) {
				x = i;
			}
		}
		return x;
	}
	
	/// <summary>
	/// Orders cards by group index, then price, then name, then ID. A missing template compares as
	/// equal.
	/// </summary>
	public int CardCastSorter(int c1, int c2)
	{
		CardTemplate ct1 = GameLoader.Instance().GetGameCard(c1);
		CardTemplate ct2 = GameLoader.Instance().GetGameCard(c2);
		if (ct1 != null && ct2 != null) {
			int r1 = GetCardSideRole(ct1);
			int r2 = GetCardSideRole(ct2);
			if (r1 > r2) {
				return 1;
			} else if (r1 < r2) {
				return -1;
			} else {
				if (ct1.price > ct2.price) {
					return 1;
				} else if (ct1.price < ct2.price) {
					return -1;
				} else {
					int x = string.Compare(ct1.name, ct2.name);
					if (x != 0) {
						return x;
					} else {
						if (ct1.id > ct2.id) {
							return 1;
						} else if (ct1.id < ct2.id) {
							return -1;
						} else {
							return 0;
						}
					}
				}
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Sorts, then pads with 0 IDs so each group begins on a multiple of 8. With 3 cards in group 0
	/// and 10 in group 1, the slot at 8 holds a group-1 card. Group 0 closes with count 3 and five
	/// 0s fill slots 3..7, so group 1 starts at 8, on page 1.
	/// </summary>
	private void DoCardSortPage()
	{
		iCardList.Sort(CardCastSorter);
		
		int curr_rs = 0;
		int index = 0;
		List<int> start_index = new List<int>();
		int pre_index = 0;
		List<int> count_index = new List<int>();
		List<int> show_index = new List<int>();
		while (index < iCardList.Count) {
			// A card outside curr_rs here means the group is empty: its count is recorded as 0 and
			// the next group is tried without advancing index.
			if (GetCardSideRole(iCardList[index]) == curr_rs) {
				int ft = index-pre_index;
				index += 8;
				int c_idx = index;
				if (c_idx >= iCardList.Count) {
					c_idx = iCardList.Count-1;
				}
				// Checks the card at the next page start, or the last card. A different group
				// there means the current group ends within this page.
				if (GetCardSideRole(iCardList[c_idx]) != curr_rs) {
					start_index.Add(pre_index);
					// Counts this group's cards on this page; entries whose group lookup gives -1
					// are counted too.
					while (GetCardSideRole(iCardList[pre_index+ft])==curr_rs||GetCardSideRole(iCardList[pre_index+ft])==-1) {
						ft ++;
					}
					count_index.Add(ft);
					while (pre_index+ft < index) {
						iCardList.Insert(pre_index+ft, 0);
						ft ++;
					}
					curr_rs ++;
					pre_index = index;
				}
			} else {
				start_index.Add(pre_index);
				count_index.Add(0);
				curr_rs ++;
			}
		}
		
		// The group still open when the loop ends gets all remaining entries.
		start_index.Add(pre_index);
		count_index.Add(iCardList.Count-pre_index);
		
		
		// Groups never reached start at page index >> 3 with a count of 0. A tab sitting on an
		// empty recorded group is pushed to the next index.
		for (int i=0; i<iCardClassStartPage.Length; i++) {
			if (i < start_index.Count) {
				iCardClassStartPage[i] = start_index[i]>>3;
			} else {
				iCardClassStartPage[i] = index>>3;
			}
			if (i < count_index.Count) {
				iCardClassCountPage[i] = count_index[i];
				if (count_index[i] > 0) {
					show_index.Add(i);
				} else if (topFilter.profession.CurrentProfession == i) {
					topFilter.profession.CurrentProfession ++;
				}
			} else {
				iCardClassCountPage[i] = 0;
			}
		}
		
		topFilter.profession.SetShowProfession(show_index.ToArray());
		int np = topFilter.profession.CurrentProfession;
		// Falls back to the first non-empty group, or to 0 when every group is empty.
		if (np < 0 || np >= count_index.Count || count_index[np] <= 0) {
			if (show_index.Count > 0) {
				topFilter.profession.CurrentProfession = show_index[0];
			} else {
				topFilter.profession.CurrentProfession = 0;
			}
		}
	}
	
	/// <summary>
	/// Enters friend-card mode, deferred from editor-open like filter. Hides the current view,
	/// switches the source to friend cards, and passes the screen to return to; coming from forge,
	/// that is forge's own last state.
	/// </summary>
	public void OnBtnFriendCard()
	{
		if ((iState&0x00000f00) == DECKUI_DECK_EDITOR_OPEN) {
			iNextFunc2 = OnBtnFriendCard;
			EditClosePanel();
		} else if ((iState&0x00000f00) != DECKUI_DECK_FRIENDCARD) {
			int lastState = iState&0x00000f00;
			if ((iState&0x00000f00) == DECKUI_DECK_FORGE) {
				lastState = forgeView.GetComponent<DeckUIForge>().GetLastState();
			}
			
			if ((iState&0x00000f00) == DECKUI_DECK_MANAGE) {
				NGUITools.SetActive(decksView, false);
			} else if ((iState&0x00000f00) == DECKUI_DECK_EDITOR) {
				NGUITools.SetActive(decksTransfer.gameObject, false);
				NGUITools.SetActive(editorView, false);
			} else if ((iState&0x00000f00) == DECKUI_DECK_FORGE) {
				NGUITools.SetActive(forgeView, false);
			} else if ((iState&0x00000f00) == DECKUI_DECK_FILTER) {
				NGUITools.SetActive(filterView, false);
			}
			
			NGUITools.SetActive(friendcardView, true);
			
			SetBaseFilter((int)Const.BASE_CARDS_TYPE.TYPE_FRIEND, -1, null);
			
			forgeButton.isEnabled = true;
			
			friendcardView.GetComponent<DeckUIFriendCard>().Init(BaseGameEngine.GetController().playerData.friendCard, this, lastState);
			iState = DECKUI_DECK_FRIENDCARD;
			Refresh(true, true, false);
		}
	}
	
	/// <summary>
	/// Centres the ring slot diff steps away; OnPageCenterCallback then updates the page numbers.
	/// </summary>
	void ChangePage(int diff)
	{
		int cNum = iShownPage+diff;
		if (cNum < 0) {
			cNum += iPages.Length;
		} else if (cNum >= iPages.Length) {
			cNum -= iPages.Length;
		}
		scrollPageView.GetComponentInChildren<UICenterOnChild>().CenterOn(iPages[cNum].transform);
	}
	
	public void OnLeftArrawClick()
	{
		if (iCurrentPage > 0) {
			ChangePage(-1);
		}
	}
	
	/// <summary>
	/// Uses the same rounded-up count as Refresh, so the right arrow stops at the last page.
	/// </summary>
	public void OnRightArrawClick()
	{
		int count = iCardList.Count >> 3;
		if ((iCardList.Count&0x07) > 0) {
			count ++;
		}
		
		if (iCurrentPage < count-1) {
			ChangePage(1);
		}
	}
	
	/// <summary>
	/// In the editor modes with unsaved changes, asks for confirmation before leaving for the main
	/// menu. CloseShareUI runs straight away in every case.
	/// </summary>
	public void OnBtnBack()
	{
		MusicController.Play("SU3");
		if ((iState&0x000f00) == DECKUI_DECK_EDITOR || (iState&0x000f00) == DECKUI_DECK_EDITOR_OPEN) {
			if (editorView.GetComponent<DecksUIDecks>().IsDirty) {
				string msg = Localization.Get("S000007");
				int type= 2;
				string btn_name = Localization.Get("OK");
				BaseGameEngine.ShowPop(msg, type, btn_name, delegate() {
					BaseGameEngine.GetController().Change(BaseGameEngine.UI_SET.UI_MAINMENU, true, AbsRenderTransition.RenderType.Vortex, 0);
				}, Localization.Get("CANCEL"), null);
			} else {
				BaseGameEngine.GetController().Change(BaseGameEngine.UI_SET.UI_MAINMENU, true, AbsRenderTransition.RenderType.Vortex, 0);
			}
		} else {
			BaseGameEngine.GetController().Change(BaseGameEngine.UI_SET.UI_MAINMENU, true, AbsRenderTransition.RenderType.Vortex, 0);
		}
		BaseGameEngine.CloseShareUI();
	}

	/// <summary>
	/// Resets the proxy's scale and removes leftover scale and position tweens before the pointer
	/// starts positioning it.
	/// </summary>
	private void InitTransCard()
	{
		transCard.transform.localScale = Vector3.one;
		TweenScale ts = transCard.GetComponent<TweenScale>();
		if (ts != null) {
			UnityEngine.Object.Destroy(ts);
		}
		TweenPosition tp = transCard.GetComponent<TweenPosition>();
		if (tp != null) {
			UnityEngine.Object.Destroy(tp);
		}
	}
	
	void Start() 
	{
	}
	
	void Update() 
	{
		if (iDefState >= 0) {
			Create();
			iDefState = -1;
		}
		// Drops the touch-action bits but keeps the animation bit, so manage mode with an
		// animation running (0x1000) lights no button.
		int tmpState = iState&0x7ffffff0;
		if (tmpState != DECKUI_DECK_EDITOR && tmpState != DECKUI_DECK_EDITOR_OPEN) {
			if (!decksButton.gameObject.activeSelf) {
				decksButton.gameObject.SetActive(true);
			}
		} else {
			if (decksButton.gameObject.activeSelf) {
				decksButton.gameObject.SetActive(false);
			}
		}
		if (tmpState == DECKUI_DECK_MANAGE) {
			if (!decksButtonHighlight.activeSelf) {
				decksButtonHighlight.SetActive(true);
			}
		} else {
			if (decksButtonHighlight.activeSelf) {
				decksButtonHighlight.SetActive(false);
			}
		}
		if (tmpState == DECKUI_DECK_FORGE) {
			if (!forgeButtonHighlight.activeSelf) {
				forgeButtonHighlight.SetActive(true);
			}
		} else {
			if (forgeButtonHighlight.activeSelf) {
				forgeButtonHighlight.SetActive(false);
			}
		}
		if (tmpState == DECKUI_DECK_FRIENDCARD) {
			if (!friendCardButtonHighlight.activeSelf) {
				friendCardButtonHighlight.SetActive(true);
			}
		} else {
			if (friendCardButtonHighlight.activeSelf) {
				friendCardButtonHighlight.SetActive(false);
			}
		}
		
		// 卡片长按查看功能
		int pTouch = (iState&DRAG_LIMIT_Y);
		// A press held for more than 0.5 s shows the card loaded at press and becomes action 4,
		// which a later swipe closes.
		if (pTouch == DECKUI_ACTION_ONPRESSEDCARD) {
			iCardPressedTimer += Time.deltaTime;
			if (iCardPressedTimer > 0.5f) {
				ShowDetailCard(detailCard.cardTemplateID, true);
				iState &= ~0x0000000F;
				iState |= DECKUI_ACTION_ONLONGPRESSEDCARD;
				iCardPressedTimer = 0.0f;
			}
		}
		
		// key event function
		if (Input.GetKeyUp(KeyCode.Escape) && IsNeedEscapeKey()) {
			if (maxIllObj != null && maxIllObj.activeSelf) {
				CloseIllCard();
			} else if (detailCard != null && detailCard.gameObject.activeSelf) {
				CloseDetailCard();
			} else if (backButton.isEnabled) {
				OnBtnBack();
			}
		}
		
		// Only the head entry is checked, so effects start in queue order, at most one per frame.
		if (iDEffectArray != null && iDEffectArray.Count > 0) {
			DeckEffectSet des = iDEffectArray[0];
			if (des.startTime < Time.time) {
				StartEffect(iDEffectArray[0].transPos, iDEffectArray[0].type, false, iDEffectArray[0].posParent);
				iDEffectArray.RemoveAt(0);
			}
		}
		
		// Fires the pending step once. Each step sets iTime again to chain the next one.
		if (iTime > 0.0f) {
			iTime -= Time.deltaTime;
			if (iTime <= 0.0f) {
				iTime = 0.0f;
				if (iNextFunc != null) {
					iNextFunc();
				}
			}
		}
	}
}
