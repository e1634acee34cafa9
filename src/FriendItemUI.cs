/*
 * Drives one friend row in an NGUI table: SetFriend fills the name, avatar, VIP and grade sprites,
 * card and status text from a GameFriend, and clicks on the background and the three buttons are
 * passed on to delegates that the owning list assigns. Each frame Update slides friendDetail
 * between y 26 and y -55 depending on the highlight flag, and moves the chat sprite's bottom
 * anchor between 10 and -264 depending on the chat flag. Every step of either motion sets
 * parentTable.repositionNow so the table lays its rows out again. SetHighlight(false) also closes
 * chat, and SetChat re-arms the one-time notice that the chat panel has fully opened.
 */
using UnityEngine;

public class FriendItemUI:MonoBehaviour {
	
	public delegate void CommandSetFriendDelegate(FriendItemUI aFI);
	public delegate void CommandDualDelegate(FriendItemUI aFI);
	public delegate void CommandChatDelegate(FriendItemUI aFI,bool aIsChat);
	public delegate void CommandDeleteDelegate(FriendItemUI aFI);
	
	public GameFriend friendData;
	public UITable parentTable;
	
	public UISprite bg;
	public UISprite bgMark;
	/// <summary>
	/// Sprite names switched by SetOnline, and by SetHighlight for the open/closed mark.
	/// </summary>
	public string bgNoraml="FriendListBG01";
	public string bgHighlight="FriendListBG02";
	public string bgMarkOpen="FriendOpen";
	public string bgMarkClose="FriendClose";
	private bool isOnline=false;
	
	public UITexture friendAvatar;
	public UILabel friendName;
	public UILabel friendStatus;
	public UISprite friendVip;
	public UISprite friendGrade;

	public UISprite newMessage;
	
	public GameUICard friendCard;
	public GameObject friendChatButton;
	public GameObject friendDualButton;
	public GameObject friendDeleteButton;
	
	private bool isHighlight=false;
	public GameObject friendDetail;
	
	public const float expandTime=0.2f;//展开时间
	public const int expandChatSpeed=20;//展开速度
	
	private bool isChat=false;
	/// <summary>
	/// Set once the chat panel reaches -264, so CommandChat(this,true) fires only once per opening;
	/// SetChat clears it on every change.
	/// </summary>
	private bool openChat=false;//已打开
	public UISprite friendChat;
	
	public CommandSetFriendDelegate CommandSetFriend;
	public CommandDualDelegate CommandDual;
	public CommandChatDelegate CommandChat;
	public CommandDeleteDelegate CommandDelete;
	
	void Start () {
		friendDetail.transform.localScale=Vector3.one;
		isHighlight=false;
		isChat=false;
		// Assigning onClick replaces any handler already on these objects instead of adding
		// another.
		UIEventListener.Get(bg.gameObject).onClick=ViewSet;
		UIEventListener.Get(friendChatButton).onClick=ViewChat;
		UIEventListener.Get(friendDualButton).onClick=ViewDual;
		UIEventListener.Get(friendDeleteButton).onClick=ViewDelete;
    }
    void Update () {
		if(isHighlight){
			//当 friendDetail的 localPosition.y 大于 -55
			if(friendDetail.transform.localPosition.y>-55)
			{
				friendDetail.transform.localPosition=new Vector3(0,friendDetail.transform.localPosition.y-400*Time.deltaTime,0);
				parentTable.repositionNow=true;
			}
			else
				friendDetail.transform.localPosition=new Vector3(0,-55,0);
			// While the row is expanded, the duel button is re-checked every frame, so it is
			// enabled only while status is above zero.
			UIButton btn=friendDualButton.GetComponent<UIButton>();
			if(btn!=null)
			{
				if(friendData.status>0)
				{
					btn.isEnabled=true;
				}
				else
				{
					btn.isEnabled=false;
				}
				
			}	
		}	
		else{
		//当 friendDetail的 localPosition.y 小于 26
			if(friendDetail.transform.localPosition.y<26){
				friendDetail.transform.localPosition=new Vector3(0,friendDetail.transform.localPosition.y+400*Time.deltaTime,0);
				parentTable.repositionNow=true;
			}
			else
				friendDetail.transform.localPosition=new Vector3(0,26,0);
		}
		if(isChat){
			if(friendChat.bottomAnchor.absolute>-264 ){
				// Moves 20 units per frame, not per second. From -250 the step would give -270,
				// past the limit, so the else branch pins it at -264 and sends the open notice.
				if(friendChat.bottomAnchor.absolute-expandChatSpeed>=-264){
					friendChat.bottomAnchor.Set(friendChat.bottomAnchor.relative,friendChat.bottomAnchor.absolute-expandChatSpeed);
				}else{
					//展开后
					if(!openChat){
						openChat=true;
						if(CommandChat!=null){
							CommandChat(this,true);
						}
					}				
					friendChat.bottomAnchor.Set(friendChat.bottomAnchor.relative,-264);
				}
				parentTable.repositionNow=true;
			}
		}else{
			if(friendChat.bottomAnchor.absolute<10){
			// The closing step only runs while the result stays at or below 0, so from -4 it jumps
			// straight to 10 instead of going to 16.
			if(friendChat.bottomAnchor.absolute+expandChatSpeed<=0){
					friendChat.bottomAnchor.Set(friendChat.bottomAnchor.relative,friendChat.bottomAnchor.absolute+expandChatSpeed);
				}else{
					friendChat.bottomAnchor.Set(friendChat.bottomAnchor.relative,10);
				}
				parentTable.repositionNow=true;
			}
		}
	}
	
	//设置
	public void ViewSet(GameObject aGO){
		if(CommandSetFriend!=null){
			CommandSetFriend(this);
		}
	}
	//聊天
	public void ViewChat(GameObject aGO){
		// Opening is only announced later by Update, once the panel is fully expanded; closing is
		// announced here straight away.
		SetChat(!isChat);
		if(CommandChat!=null&&!isChat){
			CommandChat(this,isChat);
		}
	}
	//对战
	public void ViewDual(GameObject aGO){
		if(CommandDual!=null){
			CommandDual(this);
		}
	}
	//删除
	public void ViewDelete(GameObject aGO){
		if(CommandDelete!=null){
			CommandDelete(this);
		}
	}
	//设置列表某条数据
	public void SetFriend(GameFriend aData){
		// A null entry hides the whole row and leaves the earlier friendData in place.
		if(aData==null){
			//没有数据移除列表
			this.gameObject.SetActive(false);
		}else{
			friendData=aData;
			SetOnline(friendData.status);
			
			friendName.text=friendData.name;
			// If no texture is found for the avatar id, the shared fallback texture is used.
			friendAvatar.mainTexture=GameLoader.Instance().LoadResTexture("RTA/TA"+friendData.avatar);
			if(friendAvatar.mainTexture==null){
				friendAvatar.mainTexture=GameLoader.Instance().LoadResTexture("RTA/RTATEMP");
			}
			
			friendVip.spriteName="VIP_" + friendData.vipLevel;
			friendVip.MakePixelPerfect();
			
			if(friendGrade!=null){
				if(friendData.grade>0)
				{
					NGUITools.SetActive(friendGrade.gameObject,true);
					friendGrade.spriteName="TTlv_x_"+friendData.grade;
				}
				else
				{
					NGUITools.SetActive(friendGrade.gameObject,false);
				}
			}
			// A card id of zero or less hides the card.
			if(friendData.friendCardTID<=0){
				friendCard.gameObject.SetActive(false);
			}else{
				friendCard.gameObject.SetActive(true);
				friendCard.InitCard(friendData.friendCardTID);
			}
			
			SetFriendStauts(aData);
			// Resets every refreshed row to collapsed; if it was expanded, this also closes chat
			// and sends CommandChat(this,false).
			SetHighlight(false);
		}
	}
	
	public void SetFriendStauts(GameFriend aData){
		string[] statusStr = new string[] { "UNKNOWN",
									  "MAINMENU", 
									  "GROUPOFCARD",
									  "BPREPARE",
									  "BPREPARE",
									  "BATTLE",
									  "BEND",
									  "PVE",
									  "Shop",
									  "OpenCard",
									  "SOCIAL",
									  "NEWGAME",
									  "Guide",
									  "Guide" };
		// A lastDoing outside the array falls back to index 0. For example, 5 picks "BATTLE",
		// which is shown localized if a translation exists and as the raw key otherwise.
		int index=aData.lastDoing;
		if(index<0||index>=statusStr.Length){
			index=0;
		}
		if(Localization.Exists(statusStr[index]))
		{
			friendStatus.text=Localization.Get(statusStr[index]);
		}
		else
		{
			friendStatus.text=statusStr[index];
		}
	}
	
	public void SetNewMessage(bool aIsNew)
	{
		if(aIsNew)
		{
			newMessage.gameObject.SetActive(true);
		}
		else
		{
			newMessage.gameObject.SetActive(false);
		}
	}
	
	//判断列表customTable是否选中到某条数据
	public bool IsHighlight(){
		return isHighlight;
	}
	//列表customTable选中某条数据（改变列表item的状态UI）
	public void SetHighlight(bool aIsHighlight){
		// Does nothing unless the state actually changes, so repeated calls send no duplicate
		// notices, requests or sounds.
		if(isHighlight!=aIsHighlight){
			isHighlight=aIsHighlight;
			if(!isHighlight){
				bgMark.spriteName=bgMarkClose;
				SetChat(false);
				if(CommandChat!=null){
					CommandChat(this,false);
				}
			}else{
				bgMark.spriteName=bgMarkOpen;
				// The state is sent only when Time.time is more than 120 ahead of the friend's
				// lastDoingTime.
				if(Time.time-friendData.lastDoingTime > 120)
				{
					BaseGameEngine.GetController().OnPlayerSendState(friendData.uId,(int)BaseGameEngine.PlayerState.GamingSocial);
				}
				MusicController.Play("SU9",1.0f);//播放好友点击声音
			}
		}
	}
	//设置在线-离线状态
	public void SetOnline(int aStatus){
		// Any non-zero status counts as online, including negative values, which still leave the
		// duel button disabled.
		if(aStatus==0)
		{
			isOnline=false;
		}else{
			isOnline=true;
		}
		
		if(isOnline)
		{
			bg.spriteName=bgHighlight;
		}else{
			bg.spriteName=bgNoraml;
		}
	}
	//点击聊天
	public void SetChat(bool aIsChat){
		if(isChat!=aIsChat){
			isChat=aIsChat;
			openChat=false;
		}
	}
}
