/*
 * One deck slot in the deck editor. InitDeck binds a GameDeck and shows the closed slot, with its
 * own collider taking clicks. OpenDeck stores the DecksUIDecks editor, swaps colliders, shows
 * controls and plays the cover tween. Save, cancel, OK and reset then go to that editor, so
 * OpenDeck must come before them. Clearing goes through a confirm popup: ClearDeck sends an
 * emptied deck to the controller, and ClearDeckEnd then empties the local copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameUIDeck : MonoBehaviour {
	public UILabel lblName;
	public UISprite sprProf;
	public GameObject btnContainer;
	public UIButton btnBack;
	public UIButton btnSave;
	public UIButton btnProfOk;
	public TweenPosition coverTween;
	public Collider iptCollider;

	public UIButton btnClear;
	
	/// <summary>
	/// Parent captured at InitDeck, which ResetParent restores after the slot has been moved
	/// elsewhere.
	/// </summary>
	private Transform iInitedParent; 
	
	private GameDeck iDeckData;
	
	public bool selHero;
	
	public UIEventForward.OnPressCallback onPressFunc;
	public UIEventForward.OnDragCallback onDragFunc;
	public UIEventForward.OnStandCallback onClickFunc;
	public UIEventForward.OnStandCallback onDragStartFunc;
	public UIEventForward.OnStandCallback onDragEndFunc;
	public UIEventForward.OnStandCallback onDragOverFunc;
	public UIEventForward.OnStandCallback onDragOutFunc;

	private DecksUIDecks iUIDeckEditor;

	/// <summary>
	/// Looks up the deck by its position in the player's deck list, then uses the GameDeck
	/// overload.
	/// </summary>
	public void InitDeck(int index, GameObject btnClear){
		GameDeck deck = BaseGameEngine.GetController().playerData.decks[index];
		InitDeck(deck, btnClear);
	}
	
	public void InitDeck(GameDeck deck, GameObject obj_clear = null){
		// Reset first, so a slot initialized without a clear button drops any button from an
		// earlier call.
		btnClear = null;
		if(obj_clear != null)
			btnClear = obj_clear.GetComponent<UIButton>();

		iDeckData = deck;
		lblName.text = iDeckData.name;
		NGUITools.SetActive(btnProfOk.gameObject,false);
		NGUITools.SetActive(btnContainer,false);
		// hero above 0 marks a deck with a chosen hero, shown as "KZ_camp_"+hero; for example,
		// hero 3 gives "KZ_camp_3". Only then is clearing enabled. In both branches OnBtnClear is
		// added to the clear button's onClick.
		if(iDeckData.hero>0){
			NGUITools.SetActive(sprProf.gameObject,true);
			sprProf.spriteName =
				"KZ_camp_"+iDeckData.hero;
			btnBack.isEnabled = true;
			if(btnClear!=null){
				btnClear.isEnabled = true;
				EventDelegate ed = new EventDelegate(OnBtnClear);
				btnClear.onClick.Add(ed);
			}
		}else{
			NGUITools.SetActive(sprProf.gameObject,false);
			if(btnClear!=null){
				btnClear.isEnabled = false;
				EventDelegate ed = new EventDelegate(OnBtnClear);
				btnClear.onClick.Add(ed);
			}
		}
		// Closed state: the slot collider takes clicks and the input collider is off. OpenDeck and
		// CloseDeck swap these.
		iptCollider.enabled = false;
		collider.enabled = true;
		iInitedParent = transform.parent;
	}

	public void OpenDeck(DecksUIDecks deck_ed){
		iUIDeckEditor = deck_ed;
		// With a hero, the save/back container shows. Without one, only the OK button shows, so a
		// hero is picked first; selHero records which case applies.
		if(iDeckData.hero>0){
			NGUITools.SetActive(btnContainer,true);
			selHero = true;
		}else{
			NGUITools.SetActive(btnProfOk.gameObject,true);
			selHero = false;
		}
		iptCollider.enabled = true;
		collider.enabled = false;
		coverTween.PlayForward();
	}

	public void ResetDeck(){
		lblName.text = iDeckData.name;
		NGUITools.SetActive(btnProfOk.gameObject,false);
		if(iDeckData.hero>0){
			NGUITools.SetActive(btnContainer,true);
			NGUITools.SetActive(sprProf.gameObject,true);
			sprProf.spriteName =
				"KZ_camp_"+iDeckData.hero;
			// Also sets the button's normal sprite, so the button state shows the hero sprite
			// rather than an older one.
			sprProf.GetComponent<UIButton>().normalSprite =
				sprProf.spriteName;
			btnBack.isEnabled = true;
			if(btnClear!=null){
				btnClear.isEnabled = true;
				EventDelegate.Add(btnClear.onClick, OnBtnClear);
			}
		}
		iUIDeckEditor.OnBtnReset();
	}

	public void OnBtnClear(){
		BaseGameEngine.ShowPop(string.Format(Localization.Get("S000008"),iDeckData.name),2,
		                       Localization.Get("OK"),
		                       ClearDeck,
		                       Localization.Get("CANCEL"),
		                       null
		);
	}

	/// <summary>
	/// Only the id is kept. The local iDeckData is left unchanged here, and ClearDeckEnd applies
	/// the empty state.
	/// </summary>
	public void ClearDeck(){
		GameDeck deck = new GameDeck();
		deck.name = string.Empty;
		deck.hero = 0;
		deck.id = iDeckData.id;
		// validState 2 marks an empty deck; SaveDeckEnd disables clearing for it.
		deck.validState = 2;
		deck.cards = null;
		BaseGameEngine.GetController().OnSaveDeck(deck.id,deck.name,deck.hero,deck.cards,deck.validState);
		EventTracking.Event(EventTracking.GameEvent.ClearDeck);
	}
	public void ClearDeckEnd(){
		iDeckData.name = string.Empty;
		iDeckData.hero = 0;
		iDeckData.validState = 2;
		iDeckData.cards = new List<int>();
		lblName.text = iDeckData.name;
		NGUITools.SetActive(sprProf.gameObject,false);
		if(btnClear!=null){
			btnClear.isEnabled = false;
		}
	}
	public void SaveDeckEnd(){
		if(iDeckData.validState == 2){
			if(btnClear!=null){
				btnClear.isEnabled = false;
			}	
		}else{
			if(btnClear!=null){
				btnClear.isEnabled = true;
			}	
		}
	}
	public GameDeck GetDecks(){
		return iDeckData;
	}

	public void OnSaveDeck(){
		iUIDeckEditor.SaveDeck();
	}

	public void OnCancelDeck(){
		lblName.text = iDeckData.name;
		iUIDeckEditor.OnBtnCancel();
	}

	/// <summary>
	/// Hides the editing controls and turns the input collider off. The slot collider comes back in
	/// CloseDeck.
	/// </summary>
	public void DoSaveDeck(){
		NGUITools.SetActive(btnContainer,false);
		NGUITools.SetActive(btnProfOk.gameObject,false);
		iptCollider.enabled = false;
	}

	public void OnBtnOk(){
		// The camp number comes from the editor's selHero, an int there, not this bool field.
		int camp = iUIDeckEditor.selHero;
		selHero = true;
		NGUITools.SetActive(sprProf.gameObject,true);
		sprProf.spriteName = "KZ_camp_"+camp;
		NGUITools.SetActive(btnContainer,true);
		NGUITools.SetActive(btnProfOk.gameObject,false);
		NGUITools.SetActive(sprProf.gameObject,true);
		iUIDeckEditor.OnProfSelOk();
	}

	public void ResetParent(){
		transform.parent = iInitedParent;
	}
	public void CloseDeck(){
		coverTween.PlayReverse();
		collider.enabled = true;
	}

	private void OnClick(){
		if(onClickFunc != null){
			onClickFunc(gameObject);
		}
	}
	private void OnDragStart(){
		if(onDragStartFunc != null){
			onDragStartFunc(gameObject);
		}
	}
	private void OnDrag(Vector2 delta){
		if(onDragFunc != null){
			onDragFunc(gameObject,delta);
		}
	}
	private void OnPress(bool isDown){
		if(onPressFunc != null){
			onPressFunc(gameObject,isDown);
		}
	}
	private void OnDragEnd(){
		if(onDragEndFunc != null){
			onDragEndFunc(gameObject);
		}
	}
	private void OnDragOver(){
		if(onDragOverFunc!=null){
			onDragOverFunc(gameObject);
		}
	}
	private void OnDragOut(){
		if(onDragOutFunc!=null){
			onDragOutFunc(gameObject);
		}
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
