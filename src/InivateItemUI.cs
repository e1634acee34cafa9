/*
 * Shows one incoming friend request and forwards the player's choice. SetData keeps the
 * GameFriendApply and fills the localized name line, the VIP sprite and the avatar, using a
 * fallback texture when loading fails. The Accept and Refuse buttons pass that same stored object
 * to their delegates.
 */
using UnityEngine;

public class InivateItemUI : MonoBehaviour {
	
	public delegate void CommandAcceptDelegate(GameFriendApply aFA);
	public delegate void CommandRefuseDelegate(GameFriendApply aFA);
	
	private GameFriendApply applyData;
	
	public UITexture userAvatar;
	public UILabel userName;
	public UISprite userVIP;
		
	public UIButton AcceptButton;
	public UIButton RefuseButton;
	
	public CommandAcceptDelegate CommandAccept;
	public CommandRefuseDelegate CommandRefuse;
	
	void Start () {
		UIEventListener.Get(AcceptButton.gameObject).onClick=ViewAccept;
		UIEventListener.Get(RefuseButton.gameObject).onClick=ViewRefuse;
	}

	//设置好友邀请数据
	public void SetData(GameFriendApply aApply){
		applyData=aApply;
		
		// With null, the labels from the earlier data stay on screen, while the clicks below stop
		// forwarding.
		if(applyData!=null){
			userName.text=string.Format(Localization.Get("M0803"),applyData.name);
			if(userVIP!=null)
			{
				userVIP.spriteName="VIP_"+applyData.vipLevel;
			}
			if(userAvatar!=null){
				userAvatar.mainTexture=GameLoader.Instance().LoadResTexture("RTA/TA"+aApply.avatar);
				if(userAvatar.mainTexture==null){
					userAvatar.mainTexture=GameLoader.Instance().LoadResTexture("RTA/RTATEMP");
				}
			}
		}
	}
	//获取邀请数据
	public GameFriendApply GetData(){
		return applyData;
	}
	//接受邀请
	public void ViewAccept(GameObject aGO){
		// Nothing is sent unless both a handler and request data are present.
		if(CommandAccept!=null&&applyData!=null){
			CommandAccept(applyData);
		}
	}
	//拒绝邀请
	public void ViewRefuse(GameObject aGO){
		if(CommandRefuse!=null&&applyData!=null){
			CommandRefuse(applyData);
		}
	}
}
