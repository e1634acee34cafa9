/*
 * Draws a card from a template id. InitCard looks up the CardTemplate and sets its name;
 * InitCardType fills art, frames, faction, stats, cost, quality, token icons and enchant art.
 * Until that lookup succeeds, only the id shows. SetCardNum, SetCardLock and SetCardNew adjust
 * overlays later, and SetCardNum reuses the stored id. NGUI input events go to whichever callbacks
 * are assigned. When isAdv is set, Update animates a hue shift.
 */
using UnityEngine;

public class GameUICard : MonoBehaviour {
	public GameObject faceObj;

	public int cardTemplateID;
	public UILabel cardName;
	public UISprite cardQuality;
	public UITexture cardIllustration;

	public UILabel cardSkill;
	public UILabel cardDesc;
	public UILabel cardRace;
	public UILabel cardOccupation;
	
	public MatchUIAttrib cardAttObj;
	public MatchUIAttribExtra cardDefObj;
	public MatchUIAttrib cardCastObj;
	public UISprite[] mFrames;
	public UILabel cardNum;
	public GameObject gToken;
	
	public GameObject[] tokens;
	public UISprite[] profFrames;
	public UISprite aPFrame;
	public GameObject uniqueFlag;
	public GameObject echantTrapFrame;
	public UITexture echantFlag;
	public GameObject lockObj;
	public GameObject newObj;
	
	/// <summary>
	/// Indexed by (int)ct.baseType, so only base types 0 to 2 have a frame prefix here.
	/// </summary>
	private static readonly string[] FRAME_SPR_NAME = new string[]{
		"K_b_shw","KP_zhb","KP_fsh"};
	
	public bool isAdv;
	public bool isAdvOpen;
	public float advShiftSpeed = 360.0f;
	public float advShiftHue = 0.0f;
	public float advShiftInterval = 0.5f;
	
	public UIEventForward.OnPressCallback onPressFunc;
	public UIEventForward.OnDragCallback onDragFunc;
	public UIEventForward.OnStandCallback onClickFunc;
	public UIEventForward.OnStandCallback onDragStartFunc;
	public UIEventForward.OnStandCallback onDragEndFunc;
	public UIEventForward.OnStandCallback onDragOverFunc;
	public UIEventForward.OnStandCallback onDragOutFunc;
	// deal with dismantled card button
	public UIEventForward.OnPressCallback OnDismantledCardPressedFunc;
	public UIEventForward.OnDragCallback OnDismantledCardDragFunc;

	/// <summary>
	/// Stays -1 until InitCard. SetCardNum looks the template up again by this id.
	/// </summary>
	private int iCTempId = -1;
	
	private void InitCardType(CardTemplate ct){
		cardTemplateID = ct.id;
		// Art is loaded from "RI/"+faceId. If nothing loads, the generic "RI/RICARD" texture is
		// used.
		cardIllustration.mainTexture =
			GameLoader.Instance().LoadResTexture("RI/"+ct.faceId);
		if(cardIllustration.mainTexture == null){
			cardIllustration.mainTexture =
				GameLoader.Instance().LoadResTexture("RI/RICARD");
		}
		if(cardDesc!=null){
			cardDesc.text = ct.desc;
		}
		// Frame slot i gets the prefix plus "_"+(i+1). For example, baseType 1 with slot 0 gives
		// "KP_zhb_1". Null slots are skipped.
		for(int i = 0;i<mFrames.Length;i++){
			if(mFrames[i] != null){
				mFrames[i].spriteName =
					FRAME_SPR_NAME[(int)ct.baseType]+"_"+(i+1);
			}
		}
		if(aPFrame != null){
			if(ct.side>0){
				aPFrame.spriteName = "ZY_"+ct.side;
			}else{
				aPFrame.spriteName = "ZY_0";
			}
		}
		if(ct.baseType == EBaseType.CARDBT_HERO){
			if(cardRace!=null){
				NGUITools.SetActive(cardRace.gameObject,true);
				// When cardRace is set, cardOccupation must also be set, because only cardRace is
				// null-checked.
				NGUITools.SetActive(cardOccupation.gameObject,true);
				cardRace.text = GameLoader.Instance().GetRaceStr(ct.childType);
				cardOccupation.text = GameLoader.Instance().GetOccupationStr(ct.childType1);
			}
		}else if(cardRace!=null){
			NGUITools.SetActive(cardRace.gameObject,false);
			NGUITools.SetActive(cardOccupation.gameObject,false);
		}
		// Base types up to creature show attack and defense from the first skill's val1 and val2.
		// This needs skills to have at least one entry.
		if(ct.baseType <= EBaseType.CARDBT_CREAT){
			cardAttObj.Set(ct.skills[0].val1);
			cardDefObj.Set(ct.skills[0].val2);
			
			NGUITools.SetActive(cardAttObj.gameObject,true);
			NGUITools.SetActive(cardDefObj.gameObject,true);
		}else{
			NGUITools.SetActive(cardAttObj.gameObject,false);
			NGUITools.SetActive(cardDefObj.gameObject,false);
		}
		cardCastObj.Set((int)ct.price,(int)ct.price);
		int qua = ct.quality;
		// A quality below 1 is raised to 1, so quality 0 shows "SHX_xyd_1".
		if(qua<1){
			qua = 1;
		}
		cardQuality.spriteName = "SHX_xyd_"+qua;
		//token
		if(ct.baseType < EBaseType.CARDBT_WEAPON){
			if(gToken != null){
				NGUITools.SetActive(gToken,true);
			}
			// A non-null first token is used as the sign that the token slots are wired. All
			// tokens are hidden before the skill-based ones are turned on.
			if(tokens.Length>0 &&
			   tokens[0]!=null){
				for(int i = 0;i<tokens.Length;i++){
					NGUITools.SetActive(tokens[i],false);
				}
				for(int i = 0;i<ct.skills.Length;i++){
					// Maps each skill's effect code to a token slot. 1001 to 1004 give 0 to 3,
					// 1006 and 1007 give 0 and 1, and 1005 gives -1 and is skipped. 3000 to 3999
					// give 2, and 4000 to 4999 give 3. Any other code gives -1 and shows no token.
					int j = ct.skills[i].GetSkillContEff();
					if(j>1000 && j<1008){
						j-=1001;
						if(j>3){
							j-=5;
						}
					}else if(j>=3000 && j<4000){
						j = 2;
					}else if(j>=4000 && j<5000){
						j = 3;
					}else{
						j = -1;
					}
					if(j>=0)
						NGUITools.SetActive(tokens[j],true);
				}
			}
			if(echantTrapFrame!=null){
				NGUITools.SetActive(echantTrapFrame,false);
			}
		}else{
			if(gToken != null){
				NGUITools.SetActive(gToken,false);
			}
			if(echantTrapFrame!=null){
				// baseType1 0 shows the enchant frame and switches the fourth frame to its "_4_0"
				// sprite, so mFrames needs at least four entries. The art comes from
				// "RI/Enchants/E"+faceId, falling back to E3.
				if(ct.baseType1 == 0){
					mFrames[3].spriteName = FRAME_SPR_NAME[(int)ct.baseType]+"_4_0";
					NGUITools.SetActive(echantTrapFrame,true);
					echantFlag.mainTexture =
					GameLoader.Instance().LoadResTexture("RI/Enchants/E"+ct.faceId);
					if(echantFlag.mainTexture == null){
						echantFlag.mainTexture =
							GameLoader.Instance().LoadResTexture("RI/Enchants/E3");
					}
				}else{
					NGUITools.SetActive(echantTrapFrame,false);
				}
			}
		}
	}

	public void InitCard(int cardTemp){
		iCTempId = cardTemp;
		CardTemplate ct = GameLoader.Instance().GetGameCard(cardTemp);
		
		if(ct!=null){
			if(cardName!=null){
				cardName.text = ct.name;
			}
			InitCardType(ct);
		}else{
			if(cardName!=null){
				// With no template for this id, the name label shows the raw number.
				cardName.text = "" + iCTempId;
			}
		}
	}
	public void SetCardNum(int used,int count,bool masked=false){
		// With a count of zero or less, the label is hidden and, when masked, the panel is dimmed
		// to half alpha. Otherwise alpha goes back to 1.
		if(count<=0){
			NGUITools.SetActive(cardNum.gameObject,false);
			if(masked){
				
				GetComponent<UIPanel>().alpha = 0.5f;
			}
		}else{
			NGUITools.SetActive(cardNum.gameObject,true);
			GetComponent<UIPanel>().alpha = 1.0f;
			cardNum.text = string.Empty;
			if(used>0){
				CardTemplate ct =
					GameLoader.Instance().GetGameCard(iCTempId);
				// With limit 3 and count 3: used 2 gives "2/3", used 3 gives "MAX/3", and used 0
				// gives just "3".
				if(used>=ct.limit){
					cardNum.text += "MAX";
				}else{
					cardNum.text += used;
				}
				cardNum.text += "/";
			}
			cardNum.text += count;
		}
	}

	public int GetCardId(){
		return iCTempId;
	}

	public void SetCardLock(bool aIsLock)
	{
		if (lockObj != null) 
		{
			if(aIsLock)
			{
				NGUITools.SetActive(lockObj,true);
			}
			else
			{
				NGUITools.SetActive(lockObj,false);
			}
		}
	}
	public void SetCardNew(bool aIsNew)
	{
		if (newObj != null) 
		{
			if(aIsNew)
			{
				NGUITools.SetActive(newObj,true);
			}
			else
			{
				NGUITools.SetActive(newObj,false);
			}
		}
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
	/// <summary>
	/// The drag is forwarded to both the general drag callback and the dismantle drag callback.
	/// </summary>
	private void OnDrag(Vector2 delta){
		if(onDragFunc != null){
			onDragFunc(gameObject,delta);
		}

		if (OnDismantledCardDragFunc != null) {
			OnDismantledCardDragFunc(gameObject, delta);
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

		// Drag end is also reported to the dismantle callback as a press with isDown true.
		if(OnDismantledCardPressedFunc!=null){
			OnDismantledCardPressedFunc(gameObject, true);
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
		if(isAdv){
			if(isAdvOpen){
				advShiftHue += Time.deltaTime*advShiftSpeed;
				// The hue climbs by advShiftSpeed per second and wraps to 0 past
				// 360+speed*interval. With the defaults, that wrap point is 540.
				if(advShiftHue > 360.0f+advShiftSpeed*advShiftInterval){
					advShiftHue = 0.0f;
				}
				cardIllustration.material.SetFloat("_ShiftHue",advShiftHue);
				if(cardIllustration.drawCall!=null && cardIllustration.drawCall.dynamicMaterial!=null){
					// Between 360 and the wrap point, the draw call material holds 0. With the
					// defaults this gives a pause of about 0.5 seconds per cycle, while the
					// widget's own material keeps the raw value.
					if(advShiftHue>360.0f){
						cardIllustration.drawCall.dynamicMaterial.SetFloat("_ShiftHue",0.0f);
					}else{
						cardIllustration.drawCall.dynamicMaterial.SetFloat("_ShiftHue",advShiftHue);
					}
				}
			}else{
				advShiftHue = 0;
				if(cardIllustration.drawCall!=null && cardIllustration.drawCall.dynamicMaterial!=null){
					cardIllustration.drawCall.dynamicMaterial.SetFloat("_ShiftHue",0.0f); //quick fix for a bug with clicking a card quickly
				}
			}
		}
	}
}
