/*
 * A deck-list row shows one card template's name, price, count and artwork, and turns touch input
 * on the row into a small state machine held in iState. A press starts a hold timer. Update turns
 * a press held for half a second into a detail popup. Horizontal drag movement turns into card
 * dragging and vertical movement into page scrolling. On release, a plain tap, or a card dragged
 * far enough, lowers the count and asks the owning DecksUI to remove the card. Every release
 * resets the state, touch id and timer, so each press starts again from state 0.
 */
using UnityEngine;
public class DeckUIEditCard : MonoBehaviour
{
	/// <summary>
	/// These are the iState values, with 0 meaning idle; ACTION_ONPRESSEDCARD is also passed to
	/// DecksUI.StartEffect as an effect code.
	/// </summary>
	const int ACTION_ONPRESSEDCARD = 1;
	const int ACTION_ONLONGPRESSEDCARD = 2;
	const int ACTION_ONDRAGCARD = 3;
	const int ACTION_ONDRAGPAGE = 4;
	
	public UILabel lblCardName;
	public UILabel lblCardCast;
	public UILabel lblCardNum;
	public UIMaskedTexture texIllussion;
	public UISprite back;

	int iCardTempId;
	DecksUI iDeckUI;
	int iCardNum = 0;
	float iPressedTimer = 0;
	int iState;
	Vector3 iTouchOffset;
	float iTouchZ;
	Vector2 iTouchDelta;
	
	/// <summary>
	/// int.MinValue means no touch is owned; OnDrag ignores movement from any touch other than the
	/// one that started the press.
	/// </summary>
	int mTouchID = int.MinValue;
	public int movedXLimit = -10;
	/// <summary>
	/// While edit panel 3 is closed, a dragged card whose preview rises above this local y counts
	/// as dragged out of the deck.
	/// </summary>
	public int movedYLimit = -300;
	
	public int cardTId
	{
		get{ return iCardTempId;}
	}
	
	public int cardCount
	{
		get{ return iCardNum;}
		set
		{
			iCardNum = value;
			lblCardNum.text = string.Empty + iCardNum;
		}
	}

	/// <summary>
	/// Cards with the same template id compare equal; otherwise they sort by price ascending, then
	/// by name with string.Compare, then by id. For example, prices 3 and 5 give -1, so the price-3
	/// card comes first.
	/// </summary>
	public static int Sort(DeckUIEditCard aC1, DeckUIEditCard aC2)
	{
		CardTemplate gc1 = GameLoader.Instance().GetGameCard(aC1.cardTId);
		CardTemplate gc2 = GameLoader.Instance().GetGameCard(aC2.cardTId);

		if (gc1.id == gc2.id)
		{
			return 0;
		}
		if (gc1 != null && gc2 != null)
		{
			if (gc1.price > gc2.price)
				return 1;
			if (gc1.price < gc2.price)
				return -1;
			int ret = string.Compare(gc1.name, gc2.name);
			if (ret != 0)
				return ret;
			if (gc1.id > gc2.id)
				return 1;
			if (gc1.id < gc2.id)
				return -1;
		}
		return 0;
	}
	
	/// <summary>
	/// The count is applied only when ui is not null; the drag preview is initialised with null
	/// (see OnDrag), so its count label is left as it was.
	/// </summary>
	public void Init(int card_id, DecksUI ui, int card_num = 0)
	{
		iState = 0;
		iPressedTimer = 0;
		iCardTempId = card_id;
		iDeckUI = ui;
		CardTemplate gamecard = GameLoader.Instance().GetGameCard(iCardTempId);
		lblCardName.text = gamecard.name;
		lblCardCast.text = (string.Empty + gamecard.price);

		if(texIllussion != null)
		{
			// When no artwork exists for the face id, the generic RICARD texture is used with a
			// fixed crop.
			texIllussion.mainTexture = GameLoader.Instance().LoadResTexture("RI/"+gamecard.faceId);
			if(texIllussion.mainTexture == null)
			{
				texIllussion.mainTexture = GameLoader.Instance().LoadResTexture("RI/RICARD");
				texIllussion.uvRect = new Rect(0.006f, 0.748f, 0.745f, 0.184f);
			}
			else
			{
			GameIllusionSet gis = GameLoader.Instance().GetIllusionSet(gamecard.faceId.ToString());
			if(gis != null && texIllussion.mainTexture != null)
			{
				float nods_width = 420;
				float nods_height = 560;
				// Illusion-set coordinates are pixels in a 420×560 layout, or in a 768×1024 layout
				// when the texture is at least 1024 high; dividing maps them into 0–1 UV space.
				if(texIllussion.mainTexture.height >= 1024)
				{
					nods_width = 768;
					nods_height = 1024;
				}
				float x = gis.illX / nods_width;
				// UV y starts at the bottom while illY is measured from the top, so the crop's
				// bottom edge is flipped. For example, illY 100 and illH 200 on 560 give 1 -
				// 300/560 ≈ 0.464.
				float y = 1 - (gis.illY + gis.illH) / nods_height;
				float w = gis.illW / nods_width;
				// A negative width marks a mirrored crop, so the width is made positive and the
				// sprite is flipped instead.
				if(w<0)
				{
					w = -w;
					texIllussion.flip = UIBasicSprite.Flip.Horizontally;
				}
				else
				{
					texIllussion.flip = UIBasicSprite.Flip.Nothing;
				}
				float h = gis.illH / nods_height;
				texIllussion.uvRect = new Rect(x, y,w ,h);
			}
			else
			{
				texIllussion.uvRect = new Rect(0.006f, 0.748f, 0.745f, 0.184f);
			}
			}
		}

		if(iDeckUI != null)
		{
			iCardNum = card_num;
			lblCardNum.text = string.Empty + iCardNum;
		}
		iState = 0;
	}
	
	void OnClick()
	{
	}
	
	void OnDrag(Vector2 delta)
	{
		if(mTouchID == UICamera.currentTouchID)
		{
			Vector3 touchscreenpos = new Vector3(UICamera.lastTouchPosition.x,UICamera.lastTouchPosition.y,iTouchZ);
			// The finger's world position plus the offset captured at press keeps the card under
			// the same grab point while it follows the finger.
			Vector3 point = BaseGameEngine.GetController().mainCam.ScreenToWorldPoint(touchscreenpos) + iTouchOffset;

			// The delta accumulates from the press. More than 30 horizontally starts a card drag;
			// otherwise more than 5 vertically starts page scrolling. Horizontal is tested first,
			// so a move of (40, 10) becomes a card drag.
			iTouchDelta += delta;
			float delta_value = Mathf.Abs(iTouchDelta.x);
			if(iState < ACTION_ONDRAGCARD)
			{
				if(delta_value > 30)
				{
					if(iState == ACTION_ONLONGPRESSEDCARD)
					{
						iDeckUI.CloseDetailCard();
					}
					
					iPressedTimer = 0;
					iState = ACTION_ONDRAGCARD;
					NGUITools.SetActive(iDeckUI.transCard.gameObject, true);
					// Turning off UIDragScrollView stops the list from scrolling while the card is
					// dragged; OnPress turns it back on at release.
					GetComponent<UIDragScrollView>().enabled = false;
					
					iDeckUI.transCard.transform.position = point;
					iDeckUI.transerCard.InitCard(iCardTempId);
					// There are two previews: transerEditCard looks like this row and transerCard
					// shows the full card. The drag starts with the row look.
					iDeckUI.transerEditCard.Init(iCardTempId,null,0);
					NGUITools.SetActive(iDeckUI.transerCard.gameObject, false);
					NGUITools.SetActive(iDeckUI.transerEditCard.gameObject, true);

					iDeckUI.StartEffect(gameObject, ACTION_ONPRESSEDCARD, false, true);
				}
				else
				{
					delta_value = Mathf.Abs(iTouchDelta.y);
					if(delta_value > 5)
					{
						if(iState == ACTION_ONLONGPRESSEDCARD)
						{
							iDeckUI.CloseDetailCard();
						}
						iPressedTimer = 0;
						iState = ACTION_ONDRAGPAGE;
					}
				}
			}
			else if(iState == ACTION_ONDRAGPAGE)
			{
			
			}
			else if(iState == ACTION_ONDRAGCARD)
			{
				iDeckUI.transCard.transform.position = point;
				// This repeats the release test in OnPress, so the full card shows exactly when
				// letting go would remove the card; both tests must stay in step.
				if(delta_value > 150 || (!iDeckUI.IsEditPanel3Open() && iDeckUI.transCard.transform.localPosition.y > movedYLimit))
				{
					if(NGUITools.GetActive(iDeckUI.transerEditCard.gameObject))
					{
						NGUITools.SetActive(iDeckUI.transerEditCard.gameObject, false);
					}
					if(!NGUITools.GetActive(iDeckUI.transerCard.gameObject))
					{
						NGUITools.SetActive(iDeckUI.transerCard.gameObject, true);
					}
				}
				else
				{
					if(!NGUITools.GetActive(iDeckUI.transerEditCard.gameObject))
					{
						NGUITools.SetActive(iDeckUI.transerEditCard.gameObject, true);
					}
					if(NGUITools.GetActive(iDeckUI.transerCard.gameObject))
					{
						NGUITools.SetActive(iDeckUI.transerCard.gameObject, false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A press is only taken from the idle state, and only the first touch is recorded.
	/// </summary>
	void OnPress(bool isDown)
	{
		if(isDown)
		{
			if(iState == 0)
			{
				iPressedTimer = 0;
				iState = ACTION_ONPRESSEDCARD;
				
				if(mTouchID == int.MinValue)
				{
					mTouchID = UICamera.currentTouchID;
					{
						Vector3 screenpos = BaseGameEngine.GetController().mainCam.WorldToScreenPoint(transform.position);
						// Keeping the card's screen depth makes ScreenToWorldPoint land on the
						// card's own plane, so the grab offset stays valid while dragging.
						iTouchZ = screenpos.z;
						
						iTouchOffset = transform.position - BaseGameEngine.GetController().mainCam.ScreenToWorldPoint(new Vector3(UICamera.lastTouchPosition.x,UICamera.lastTouchPosition.y,iTouchZ));
						iTouchDelta = Vector2.zero;
					}
				}
			}
		}
		else
		{
			if(iState == ACTION_ONDRAGCARD)
			{
				GetComponent<UIDragScrollView>().enabled = true;
				
				NGUITools.SetActive(iDeckUI.transCard.gameObject, false);

				float delta_value = Mathf.Abs(iTouchDelta.x);
				// The card is removed when it has moved more than 150 horizontally, or when it is
				// above movedYLimit while panel 3 is closed; otherwise the drop changes nothing.
				if(delta_value > 150 || (!iDeckUI.IsEditPanel3Open() && iDeckUI.transCard.transform.localPosition.y > movedYLimit))
				{
					iCardNum--;
					lblCardNum.text = string.Empty + iCardNum;
					iDeckUI.RemoveCardFromDeck(this, false);
				}
			}
			else if(iState == ACTION_ONPRESSEDCARD)
			{
				// This is a tap released before the hold timer ran out and before either drag
				// threshold was passed, so one copy is removed at once.
				iCardNum--;
				lblCardNum.text = string.Empty + iCardNum;
				iDeckUI.StartEffect(gameObject, ACTION_ONPRESSEDCARD, false, true);
				iDeckUI.RemoveCardFromDeck(this, true);
			}
			mTouchID = int.MinValue;
			iPressedTimer = 0;
			iState = 0;
		}
	}

	public void OnShare()
	{
		BaseGameEngine.ShowShare(0, Localization.Get("Share"), Localization.Get("ShareCardEdit"), null);
	}
	
	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		// The timer runs only in the pressed state. Drags reset it, and a later drag closes the
		// popup opened here.
		if(iState == ACTION_ONPRESSEDCARD)
		{
			iPressedTimer += Time.deltaTime;
			if(iPressedTimer > 0.5f)
			{
				iDeckUI.ShowDetailCard(iCardTempId, false);
				iState = ACTION_ONLONGPRESSEDCARD;
				iPressedTimer = 0;
			}
		}
	}
}
