/*
 * Top bar that redraws the player's gold, money and resource counts every frame, and shows red-dot
 * notices, a queue of temporary messages and a single clickable floating message. ButtonClick
 * alternates between opening the PlayerInfo panel (refreshing it through InitUI) and closing it,
 * tracked by the parity of the counter i. Temporary messages wait in tempInfoContent; only the
 * head is on screen, Update counts down its time, and closing it removes it and shows the next. A
 * floating message appears only when none is showing, otherwise it is dropped; clicking it reports
 * to the controller and may open the PvP prepare screen.
 */
using UnityEngine;

using System.Collections.Generic;

public class PlayerInfoBar : MonoBehaviour {

	/// <summary>
	/// Read by PlayerInfo.TweenReverse to reach the bar's border tween and ButtonClick.
	/// </summary>
	public static PlayerInfoBar instance = null;

	// Set in editor
	public UILabel lblMoney;
	public UILabel lblGold;
	public UILabel lblTime;
	
	public GameObject border;
	
	public UISprite btnToDown;
	public UISprite btnToUp;
	
	public PlayerInfo playerInfo;

	public UILabel[] lblResourse;

	public GameObject gold;
	public GameObject resourse;
	public GameObject message;
	public GameObject time;
	public UISprite sprFriInfo;			//	朋友界面的精灵
	public UISprite sprSysReward;		//	奖励界面精灵
	public GameObject btnCover;			//大厅按钮盖板

	//临时信息栏
	public GameObject tempInfoPrefab;
	public GameObject tempInfoRoot;
	public GameObject currentTempInfo;
	/// <summary>
	/// Index 0 is the message currently on screen; later entries wait their turn.
	/// </summary>
	List<PlayerTempInfo> tempInfoContent;
	/// <summary>
	/// Seconds left for the shown message; 0 means no countdown is running.
	/// </summary>
	float tempShowTime;
	
	//漂浮信息栏
	public GameObject fmInfoRoot;
	public GameObject fmInfoPrefab;
	public GameObject currentFMInfo;

	public class PlayerTempInfo
	{
		public int		id;							// ID
		public int		type;						// 类型
		public string	content;					// 文本
		public string	spriteName;					// 图集名称
		public string	texturePath;				// 图片路径
		public float	showTime;					// 显示时间
	}
	int fmId;
	int fmType;
	/// <summary>
	/// Both PvP float types are dropped while the PvP prepare or loading screen is current.
	/// </summary>
	public static int FLOATMESSAGE_PVP_LADDER = 1;
	public static int FLOATMESSAGE_PVP_BAR    = 2;
	float fmShowTime;

	/// <summary>
	/// When false, ShowFloatMessage ignores every request.
	/// </summary>
	public static bool iIsAttraction = true;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnEnable()
	{
		TweenPosition tp=GetComponent<TweenPosition>();
		// TempMessage does nothing while the bar is inactive, so enabling it resumes any queued
		// message.
		tp.PlayForward();

		TempMessage();
	}

	void OnDisable()
	{
		if(currentFMInfo != null)
		{
			// Only the floating message is destroyed; queued temporary messages are kept.
			Destroy(currentFMInfo);
			currentFMInfo = null;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if(BaseGameEngine.GetController() != null)
		{
			lblGold.text = string.Empty + BaseGameEngine.GetController().playerData.gold;
			lblMoney.text = string.Empty + BaseGameEngine.GetController().playerData.money;
			if(lblTime != null)
			{
				lblTime.text = string.Empty;
			}

			// 资源
			for(int i = 0; i < lblResourse.Length; i++)
			{
				// Labels beyond the end of playResouce show "0".
				if(i < BaseGameEngine.GetController().playerData.playResouce.Length)
				{
					lblResourse[i].text = string.Empty + BaseGameEngine.GetController().playerData.playResouce[i];
				}
				else
				{
					lblResourse[i].text = "0";
				}
			}
			float width = resourse.GetComponent<UIWidget>().width;
			for(int i = 0; i < resourse.transform.childCount; i++)
			{
				// Children are spaced width/4 apart, e.g. width 400 gives x = -144, -44, 56, 156.
				resourse.transform.GetChild(i).localPosition = new Vector3(width/4*i - width/4 - 44, 0, 0);
			}
			// 消息显示
			if(!resourse.activeInHierarchy)
			{
				// Red dots are refreshed only while the resource group is hidden.
				ShowMessage();
			}

			if(currentTempInfo != null)
			{
				// CloseTempMessage zeroes the timer, so this branch can't close the same message
				// twice.
				if(tempShowTime > 0)
				{
					tempShowTime -= Time.deltaTime;
					if(tempShowTime <= 0)
					{
						CloseTempMessage();
					}
				}
			}
			if(currentFMInfo != null)
			{
				if(fmShowTime > 0)
				{
					fmShowTime -= Time.deltaTime;
					if(fmShowTime <= 0)
					{
						CloseFloatMessage();
					}
				}
			}
		}
		// Z and X switch between the gold and resource groups.
		if(Input.GetKeyUp(KeyCode.Z))
		{
			ShowGold();
		}
		if(Input.GetKeyUp(KeyCode.X))
		{
			ShowRes();
		}
	}

	/// <summary>
	/// Even means the panel is closed. The loop variables named i in Update and ShowMessage are
	/// locals that hide this field.
	/// </summary>
	int i=0;
	public void ButtonClick()
	{
		
		if(i % 2 == 0)
		{
			// The open path refreshes the panel contents before swapping the arrows.
			playerInfo.InitUI();
			NGUITools.SetActive(btnToDown.gameObject, false);
			NGUITools.SetActive(btnToUp.gameObject, true);
			if(resourse.activeSelf)
			{
				NGUITools.SetActive(btnCover, false);
			}
			i++;
			EventTracking.Event(EventTracking.GameEvent.LookPlayerInfo);
		}
		else
		{
			NGUITools.SetActive(btnToUp.gameObject, false);
			NGUITools.SetActive(btnToDown.gameObject, true);
			if(resourse.activeSelf)
			{
				NGUITools.SetActive(btnCover, true);
			}
			// The close path doesn't play the panel tween itself; PlayerInfo.TweenReverse plays it
			// and then calls here, and this callback reselects the first tab.
			TweenPosition tp = playerInfo.GetComponent<TweenPosition>();
			tp.SetOnFinished(delegate()
			             {
				playerInfo.tglType[0].value = true;
			});
			i--;
		}

	}

	#region 临时信息栏
	public void ShowTempMessage(string aTemp, string aTexture = null, string aSprite = null, float aTime = 2f)
	{
		if(tempInfoContent == null)
		{
			tempInfoContent = new List<PlayerTempInfo>();
		}

		PlayerTempInfo temp = new PlayerTempInfo();
		temp.content = aTemp;
		temp.texturePath = aTexture;
		temp.spriteName = aSprite;
		temp.showTime = aTime;
		// A zero or negative time becomes 1 second.
		if(temp.showTime <= 0)
		{
			temp.showTime = 1;
		}
		tempInfoContent.Add(temp);

		TempMessage();
	}
	
	private void TempMessage()
	{
		//显示下一姑且信息
		if(this.gameObject.activeSelf && tempInfoContent != null && tempInfoContent.Count > 0)
		{
			// Only one temporary message is on screen at a time; CloseTempMessageFinished calls
			// this again for the next one.
			if(currentTempInfo == null)
			{
				PlayerTempInfo aTemp = tempInfoContent[0];
				GameObject currentInfo = Instantiate(tempInfoPrefab) as GameObject;
				currentInfo.transform.parent = tempInfoRoot.transform;
				currentInfo.transform.localPosition = Vector3.zero;
				currentInfo.transform.localScale = Vector3.one;
				UIWidget widget = currentInfo.GetComponent<UIWidget>();
				widget.width = tempInfoRoot.GetComponent<UIWidget>().width;
				UILabel aLabel = currentInfo.GetComponentInChildren<UILabel>();
				if(aLabel != null)
				{
					aLabel.text = aTemp.content;
				}

				// Slides down from y = 50 to 0 over 0.2 seconds.
				TweenPosition aTween = TweenPosition.Begin(currentInfo, 0.2f, new Vector3(0, 0, 0));
				aTween.from = new Vector3(0, 50, 0);
				aTween.value = aTween.from;

				currentTempInfo = currentInfo;
				tempShowTime = aTemp.showTime;
			}
		}
	}
	
	public void CloseTempMessage()
	{
		if(currentTempInfo != null)
		{
			tempShowTime = 0;
			TweenPosition currentTween = currentTempInfo.GetComponent<TweenPosition>();
			currentTween.PlayReverse();
			currentTween.SetOnFinished(delegate(){
				CloseTempMessageFinished();
			});
		}
	}
	
	private void CloseTempMessageFinished()
	{
		if(currentTempInfo != null)
		{
			Destroy(currentTempInfo);
			currentTempInfo = null;
			// The head is removed only after its object is destroyed, so index 0 always matches
			// what is shown.
			tempInfoContent.RemoveAt(0);
		}
		if(tempInfoContent != null && tempInfoContent.Count > 0)
		{
			TempMessage();
		}
	}
	#endregion

	#region 消息提示栏
	//玩家的红点 【不存档】
	public void ShowMessage()
	{
		int fSum = BaseGameEngine.GetController().playerData.friendsApplyData.Count;
		int tSum = BaseGameEngine.GetController().playerData.townhallSysPrize.Count;
		bool fNewFlag = BaseGameEngine.GetController().playerData.isNewFriendsMessage;

		// The area hides when there is no new-friend flag, no applications and no prizes;
		// otherwise each dot shows for its own condition.
		if(!fNewFlag && fSum <= 0 && tSum <= 0)
		{
			message.SetActive(false);
		}
		else
		{
			message.SetActive(true);

			
			if(!fNewFlag && fSum <= 0)
			{
				sprFriInfo.gameObject.SetActive(false);
			}
			else
			{
				sprFriInfo.gameObject.SetActive(true);
			}
			
			if(tSum <= 0)
			{
				sprSysReward.gameObject.SetActive(false);
			}
			else
			{
				sprSysReward.gameObject.SetActive(true);
			}

			int j = 0;
			for(int i = 0; i < message.transform.childCount; i++)
			{
				if(message.transform.GetChild(i).gameObject.activeInHierarchy)
				{
					// Active dots are packed left to right, 50 units apart, starting at x = -50.
					message.transform.GetChild(i).localPosition = new Vector3(-50 + j*50, -2, 0);
					j++;
				}
			}
		}
	}
	#endregion

	#region 浮动信息栏
	/// <summary>
	/// Shows the float message.
	/// </summary>
	/// <param name="aTemp">A temp.</param>
	/// <param name="aType">Type.</param>
	/// <param name="aTexture">A texture.</param>
	/// <param name="aSprite">A sprite.</param>
	/// <param name="aIsButton">If set to <c>true</c> a is button.</param>
	/// <param name="aIsCancel">If set to <c>true</c> a is cancel.</param>
	/// <param name="aTime">A time.</param>
	public void ShowFloatMessage(int aID, int aType, string aTemp, string aTexture = null, string aSprite = null, bool aIsButton = false, bool aIsCancel = false, float aTime = 5f)
	{
		if(!iIsAttraction)
		{
			return;
		}
		if(aType == FLOATMESSAGE_PVP_BAR || aType == FLOATMESSAGE_PVP_LADDER)
		{
			if (BaseGameEngine.GetController().iCurrentUI == BaseGameEngine.UI_SET.UI_PVPPREPARE || BaseGameEngine.GetController().iCurrentUI == BaseGameEngine.UI_SET.UI_PVPLOADING)
			{
				return;
			}
		}
		//显示下一姑且信息
		if(this.gameObject.activeSelf)
		{
			// A request that arrives while another float message is showing is dropped, not
			// queued.
			if(currentFMInfo == null)
			{
				fmId = aID;
				fmType = aType;
				
				GameObject currentInfo = Instantiate(fmInfoPrefab) as GameObject;
				currentInfo.transform.parent = fmInfoRoot.transform;
				currentInfo.transform.localPosition = Vector3.zero;
				currentInfo.transform.localScale = Vector3.one;
				UIWidget widget = currentInfo.GetComponent<UIWidget>();
				widget.width = fmInfoRoot.GetComponent<UIWidget>().width;
				UILabel aLabel = currentInfo.GetComponentInChildren<UILabel>();
				if(aLabel != null)
				{
					aLabel.text = aTemp;
				}
				
				// Slides across from x = -width/2 to width/2 at y = -70 over 0.2 seconds.
				TweenPosition aTween = TweenPosition.Begin(currentInfo, 0.2f, new Vector3(widget.width/2, -70, 0));
				aTween.from = new Vector3(-widget.width/2, -70, 0);
				aTween.value = aTween.from;
				
				// The click handler is added at run time and reaches FloatMessageClick by method
				// name.
				UIButton button = currentInfo.AddComponent<UIButton>();
				EventDelegate ed = new EventDelegate();
				ed.target = this;
				ed.methodName = "FloatMessageClick";
				button.onClick.Add(ed);
				
				currentFMInfo = currentInfo;
				fmShowTime = aTime;
			}
		}
	}
	
	public void FloatMessageClick()
	{
		BaseGameEngine.GetController().OnAttractionReception(fmId, fmType);
		if(fmType == FLOATMESSAGE_PVP_BAR || fmType == FLOATMESSAGE_PVP_LADDER)
		{
			// The PvP prepare screen gets 6 for ladder messages and 7 for bar messages.
			int state = 7;
			if(fmType == FLOATMESSAGE_PVP_LADDER)
			{
				state = 6;
			}
			BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_PVPPREPARE, true, new object[]{state, 0});
		}
		CloseFloatMessage();
	}
	
	/// <summary>
	/// Closes the float message.
	/// </summary>
	public void CloseFloatMessage()
	{
		if(currentFMInfo != null)
		{
			TweenPosition currentTween = currentFMInfo.GetComponent<TweenPosition>();
			currentTween.PlayReverse();
			currentTween.SetOnFinished(delegate(){
				CloseFloatMessageFinished();
			});
		}
	}
	
	/// <summary>
	/// Closes the float message finished.
	/// </summary>
	private void CloseFloatMessageFinished()
	{
		if(currentFMInfo != null)
		{
			Destroy(currentFMInfo);
			currentFMInfo = null;
		}
	}
	#endregion
	/// <summary>
	/// ShowGold and ShowRes are opposites: each shows one group and hides the other, and the cover
	/// follows the resource group.
	/// </summary>
	public void ShowGold()
	{
		resourse.SetActive(false);
		gold.SetActive(true);
		message.SetActive(true);
		time.SetActive(true);
		btnCover.SetActive(false);
	}
	public void ShowRes()
	{
		gold.SetActive(false);
		message.SetActive(false);
		time.SetActive(false);
		resourse.SetActive(true);
		btnCover.SetActive(true);
	}


}
