/*
 * A menu screen with four entry buttons and a back button. Entries 0 to 3 each call OnPrepare,
 * which records the choice, locks further input and lights that entry's highlight. After 1.5
 * seconds, Update opens the matching UI. InitUI clears the lock and then runs at most one pending
 * tutorial step for this screen.
 */
using UnityEngine;

public class GameSetUI : BaseContainerUI{
	public UIButton btnBack;
	public GameObject[] highlightEff;
	private float iTimer = 0.0f;
	/// <summary>
	/// Index of the chosen entry, or -1 while nothing is chosen. Any value of 0 or more blocks back
	/// and other entries.
	/// </summary>
	private int iClicked = -1;

	void Start(){
	}
	public void OnBtnBack(){
		if(iClicked<0){
			MusicController.Play("SU3",1.0f);
			BaseGameEngine.GetController().Change(BaseGameEngine.UI_SET.UI_MAINMENU,true,AbsRenderTransition.RenderType.WaterWave,0);
		}
	}
	public void OnSocialClicked(){
		OnPrepare(0);
	}
	public void OnMacketClicked(){
		OnPrepare(1);
	}
	public void OnVaultClicked(){
		OnPrepare(2);
	}
	public void OnTownClicked(){
		OnPrepare(3);
	}
	/// <summary>
	/// Only the first click counts until InitUI resets iClicked. ind indexes highlightEff, so that
	/// array needs an element for each index 0 to 3.
	/// </summary>
	private void OnPrepare(int ind){
		if(iClicked<0){
			iClicked = ind;
			iTimer = 0.0f;
			btnBack.isEnabled = false;
			NGUITools.SetActive(highlightEff[ind],true);
		}
	}
	public override void InitUI (params object[] attrs){
		base.InitUI (attrs);
		iClicked = -1;
		btnBack.isEnabled = true;
		InitTeach();
	}
	/// <summary>
	/// Checks guide bits 0, 1 and 2 of guide index 11 in order and starts the first one whose step
	/// is 0, then returns. The teach id is formatted as "T11001", "T11002" or "T11003". The started
	/// guide records index 11 and the bit it covers.
	/// </summary>
	private void InitTeach(){
		int stat = BaseGameEngine.GetController().GetGuideStep(11,0);
		if(stat == 0){
			string id = string.Format("T{0:D2}{1:D3}",11,1);
			GuildUI guild = BaseGameEngine.GetController().StartTeach(id);
			if(guild!=null){
				guild.SetEventHandler(null,null,null,null);
				guild.InitUI((NetGameEngine)BaseGameEngine.GetController(),-1,-1);
				guild.uiIndex = 11;
				guild.uiBit = 0;
			}
			return;
		}
		int stat2 = BaseGameEngine.GetController().GetGuideStep(11,1);
		// Bit 1 is offered only when the player has at least one pack entry above zero. Otherwise
		// the check falls through to bit 2.
		if(stat2 == 0 && stat != 0){
			int[] packs = BaseGameEngine.GetController().playerData.cardPackges;
			bool hasPack = false;
			for(int ipk = 0;ipk<packs.Length;ipk++){
				if(packs[ipk]>0){
					hasPack = true;
					break;
				}
			}
			if(hasPack){
				string id = string.Format("T{0:D2}{1:D3}",11,2);
				GuildUI guild = BaseGameEngine.GetController().StartTeach(id);
				if(guild!=null){
					guild.SetEventHandler(null,null,null,null);
					guild.InitUI((NetGameEngine)BaseGameEngine.GetController(),-1,-1);
					guild.uiIndex = 11;
					guild.uiBit = 1;
				}
				return;
			}
		}
		int stat3 = BaseGameEngine.GetController().GetGuideStep(11,2);
		if(stat3 == 0){
			string id = string.Format("T{0:D2}{1:D3}",11,3);
			GuildUI guild = BaseGameEngine.GetController().StartTeach(id);
			if(guild!=null){
				guild.SetEventHandler(null,null,null,null);
				guild.InitUI((NetGameEngine)BaseGameEngine.GetController(),-1,-1);
				guild.uiIndex = 11;
				guild.uiBit = 2;
			}
			return;
		}
	}
	public override void DestroyUI (){

	}
	public override void SetLoadState(float load){
		base.SetLoadState(load);
	}
	void Update(){
		if(Input.GetKeyUp(KeyCode.Escape) && IsNeedEscapeKey()){
			OnBtnBack();
		}
		if(iClicked>=0){
			iTimer += Time.deltaTime;
			// Example: at 60 fps, about 90 frames after the click. Case 1 also passes the bill
			// controller to the shop UI.
			if(iTimer>=1.5f){
				switch(iClicked){
				case 0:
					BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_FRIEND,
					                                        true,0);
					break;
				case 1:
					BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_SHOP,true,
					                                        BaseGameEngine.GetController().billController);
					break;
				case 2:
					BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_OPENCARD,
					                                        true);
					break;
				case 3:
					BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_TOWNHALL,
					                                        true,0);
					break;
				}
			}
		}
	}
}
