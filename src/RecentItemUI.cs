/*
 * Shows one recently met player with an option to send an invite. SetData with null shows a dash
 * placeholder and hides the VIP sprite and invite button. Otherwise it shows the name and avatar,
 * prepares the VIP sprite and binds the invite button, whose click passes the stored GameStranger
 * to CommandInivate.
 */
using UnityEngine;

public class RecentItemUI : MonoBehaviour {
	
	public delegate void CommandInivateDelegate(GameStranger aGS);
	
	private GameStranger iData;
	
	public UITexture userAvatar;
	public UISprite 	BG;
	public UILabel 		Name;
	public UISprite 	VIP;
	public UIButton 	InivateButton;
	
	public CommandInivateDelegate CommandInivate;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	//设置最近玩家数据iData
	//VIP等级、显示名字、是否能发送邀请等
	public void SetData(GameStranger aStranger){
		
		iData=aStranger;
		if(iData==null){
			//没有玩家数据显示
			Name.gameObject.SetActive(true);
			Name.text="----";
			VIP.gameObject.SetActive(false);
			
			InivateButton.gameObject.SetActive(false);
		}else{
			Name.gameObject.SetActive(true);
			Name.text=iData.name;
			if(userAvatar!=null){
				userAvatar.mainTexture=GameLoader.Instance().LoadResTexture("RTA/TA"+aStranger.avatar);
				if(userAvatar.mainTexture==null){
					userAvatar.mainTexture=GameLoader.Instance().LoadResTexture("RTA/RTATEMP");
				}
			}
			// The VIP sprite is named, resized and scaled to 0.8 here, but it stays inactive.
			VIP.gameObject.SetActive(false);
			VIP.spriteName="VIP_"+iData.vip;
			VIP.MakePixelPerfect();
			VIP.transform.localScale=new Vector3(0.8f,0.8f,0.8f);
			InivateButton.gameObject.SetActive(true);
			// Bound again on every non-null call; assigning replaces any earlier handler rather
			// than stacking it.
			UIEventListener.Get(InivateButton.gameObject).onClick=ViewInivateGameStranger;
		}
	}
	//发送邀请
	public void ViewInivateGameStranger(GameObject aGO){
		if(CommandInivate!=null&&iData!=null){
			CommandInivate(iData);
		}
	}
}
