/*
 * Username and password form. Type 0 hides the confirm field, and any other type shows it.
 * OnLoginPanelOk checks the fields in order and passes valid values with the type to NewGameUI.
 */
using UnityEngine;

public class LoginPanelUI : MonoBehaviour {
	public UIInput inputUsername;
	public UIInput inputPassword;
	public UIInput inputConfirm;
	public UILabel errorInfo;
	
	private NewGameUI iGameUI;
	private int iPanelType;
	
	public void InitPanelType(int type,NewGameUI starter,
	                          string aDefName = "",
	                          string aDefPW = ""){
		iPanelType = type;
		iGameUI = starter;
		inputUsername.value = aDefName;
		inputPassword.value = aDefPW;
		inputConfirm.value = aDefPW;
		NGUITools.SetActive(errorInfo.gameObject,false);
		if(iPanelType == 0){
			NGUITools.SetActive(inputConfirm.gameObject,false);
		}else{
			NGUITools.SetActive(inputConfirm.gameObject,true);
		}
	}

	public void ShowError(int state){
		// Error keys are built as "SE0001" to "SE0006", so state must be 0 to 5.
		string[] errorTexts = new string[6];
		for(int i = 0;i<errorTexts.Length;i++){
			errorTexts[i] = Localization.Get(string.Format("SE000{0:0}",i+1));
		}
		errorInfo.text = errorTexts[state];
		NGUITools.SetActive(errorInfo.gameObject,true);
		UITweener twn = errorInfo.GetComponent<UITweener>();
		// Restarting the tween replays the error animation on each new error.
		twn.ResetToBeginning();
		twn.PlayForward();
	}

	public void OnLoginPanelOk(){
		if(string.IsNullOrEmpty(inputUsername.value)){
			ShowError(0);
		}else if(string.IsNullOrEmpty(inputPassword.value)){
			ShowError(1);
		}else if(!inputPassword.value.Equals(inputConfirm.value)
		         && iPanelType == 1){
			ShowError(2);
		}else{
			iGameUI.OnLoginPanelOk(inputUsername.value,inputPassword.value,iPanelType);
		}
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
