/*
 * Loading screen. InitUI sets whether a percentage is shown, optionally schedules a delayed cancel
 * button, hides the load label and picks a tip. SetLoadState stores progress, which Update prints
 * each frame.
 */
using UnityEngine;

public class LoadUI : BaseContainerUI {
	public UILabel lblProcess;
	private bool iShowProcess = false;

	public UIWidget lblLoadContainer;
	public UILabel lblLoad;
	public UILabel lblTips;
	public GameObject btnCancel;

	private float iProVal;
	private int iType;
	private float iTimer;
	private float iShowBtnTime = -1;

	public override void InitUI(params object[] attrs){
		// attrs[0] must be a bool. attrs[1], when present, is an int type code.
		iShowProcess = (bool)attrs[0];
		if(iShowProcess){
			NGUITools.SetActive(lblProcess.gameObject,true);
		}else{
			NGUITools.SetActive(lblProcess.gameObject,false);
		}
		iProVal = 0;
		if(attrs.Length>1){
			iType = (int)attrs[1];
			// If bits 4 to 7 equal 1, the low four bits index GameLastMatch.iLCTime for the delay.
			// For example, 0x12 uses entry 2.
			if((iType&0xf0)==0x10){
				iShowBtnTime = GameLastMatch.iLCTime[iType&0x0f];
				iTimer = 0.0f;
			}
		}
		if(lblLoadContainer!=null){
			lblLoadContainer.alpha = 0;
		}
		if(lblTips!=null){
			lblTips.text = GameLoader.Instance().GetTips().content;
		}
		NGUITools.SetActive(btnCancel,false);
	}
	public override void DestroyUI (){

	}
	public override void SetLoadState(float load){
		iProVal = load;
	}
	public void OnBtnCancel(){
		BaseGameEngine.GetController().OnCancelBattle(1);
	}

	public void ShowLoadInfo(string aInfo)
	{
		lblLoad.text = aInfo;
		if (lblLoadContainer.alpha <= 0) 
		{
			TweenAlpha ta = TweenAlpha.Begin(lblLoadContainer.gameObject,1,1.0f);
			ta.from = 0;
			ta.value = 0;
		}
	}
	
	void Start () {
	
	}
	void Update () {
		if(lblProcess!=null && iShowProcess){
			lblProcess.text = ""+iProVal+"%";
		}
		if(iShowBtnTime>0){
			iTimer+=Time.deltaTime;
			if(iTimer>=iShowBtnTime){
				NGUITools.SetActive(btnCancel,true);
				// Setting iShowBtnTime to 0 makes the button appear only once per delay.
				iShowBtnTime = 0;
			}
		}
		// Escape cancels only while the cancel button is visible.
		if(Input.GetKeyUp(KeyCode.Escape) && IsNeedEscapeKey() && btnCancel.activeSelf){
			OnBtnCancel();
		}
	}
}
