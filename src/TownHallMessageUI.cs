/*
 * Shows one mail row in a town-hall list. SetData fills in the title and builds a centred row of
 * reward icons from the mail's packet. Clicking the background switches the highlighted state.
 * Update then grows the background by 15 per frame toward a target height, or shrinks it back to
 * the sprite's own height, and asks the parent UITable to reposition each time. Once the expansion
 * settles, LateUpdate calls UpdateContent so the full text or rewards appear. The get button
 * passes the mail to CommandGetReward.
 */
using System;
using UnityEngine;
public class TownHallMessageUI : MonoBehaviour
{
	public delegate void CommandGetRewardDelegate(Mail aMail);
	public const int ShowMaxLength = 35;
	public const bool IsKeep = true;
	/// <summary>
	/// Expanded height; Update adds RewardHeight on top when the mail carries a reward packet.
	/// </summary>
	public const int HighlightHeight = 220;
	public const int RewardHeight = 90;
	public const int expandSpeed = 15;
	public const int EventType = 10;
	public UISprite bg;
	public UISprite bgMark;
	public UISprite bgTop;
	public UISprite bgBottom;
	public string bgNoraml = string.Empty;
	public string bgHighlight = string.Empty;
	public string bgMarkOpen = string.Empty;
	public string bgMarkClose = string.Empty;
	public UILabel title;
	public UILabel content;
	public GameObject rewardPrefab;
	public GameObject reward;
	public GameObject rewardGrid;
	public GameObject rewardGetButton;
	public float rewardW = 90f;
	public UIEventForward.OnStandCallback rewardCardDetail;
	/// <summary>
	/// When true, the row expands; Update reads this every frame to choose the animation direction.
	/// </summary>
	private bool isHighlight;
	private Mail data;
	public UITable parentTable;
	/// <summary>
	/// Set when the expansion reaches its target; LateUpdate uses it to refresh content once, then
	/// clears it.
	/// </summary>
	private bool isNeedUpdate;
	public TownHallMessageUI.CommandGetRewardDelegate CommandGetReward;
	
	private void Start()
	{
		UIEventListener.Get(this.bg.gameObject).onClick = new UIEventListener.VoidDelegate(this.ViewSet);
		UIEventListener.Get(this.rewardGetButton).onClick = new UIEventListener.VoidDelegate(this.ViewGet);
	}
	
	private void Update()
	{
		if (this.isHighlight)
		{
			int num = 220;
			if (this.data.packet != null)
			{
				num += 90;
			}
			// Growing 100 toward 220 lands exactly on 220 after 8 steps, and the extra 7 then
			// makes it 227. The next frame takes the branch below, which clamps it to 220 and sets
			// isNeedUpdate. Starting at 90, 9 steps give 225 and reach the same branch.
			if (this.bg.height < num)
			{
				this.bg.height += 15;
				if (this.bg.height == num)
				{
					this.bg.height += 7;
				}
				this.parentTable.repositionNow = true;
			}
			else if (this.bg.height > num)
			{
				this.isNeedUpdate = true;
				this.bg.height = num;
			}
		}
		else if (this.bg.height > this.bg.GetAtlasSprite().height)
		{
			this.bg.height -= 15;
			this.parentTable.repositionNow = true;
		}
		else
		{
			this.bg.height = this.bg.GetAtlasSprite().height;
		}
	}
	
	private void LateUpdate()
	{
		if (this.isHighlight && this.isNeedUpdate)
		{
			this.UpdateContent();
			this.isNeedUpdate = false;
		}
	}
	
	/// <summary>
	/// An explicit title wins. Type 10 formats key "RWT100" with the event name in quotes.
	/// Otherwise the key is "RWT" plus type plus subType, e.g. type 3 and subType 2 give "RWT32",
	/// formatted with param1 only when param2 is 0. A null mail gives an empty string.
	/// </summary>
	public static string GetMailTitle(Mail aMail)
	{
		string result = string.Empty;
		if (aMail == null)
		{
			return result;
		}
		if (!string.IsNullOrEmpty(aMail.title))
		{
			result = aMail.title;
			return result;
		}
		if (aMail.type == 10)
		{
			string arg = string.Empty;
			GameEvent @event = GameLoader.Instance().GetEvent(aMail.subType);
			if (@event != null)
			{
				arg = "\"" + @event.name + "\"";
			}
			result = string.Format(Localization.Get("RWT" + aMail.type + "0"), arg);
		}
		else if (aMail.param2 != 0)
		{
			result = Localization.Get("RWT" + aMail.type + aMail.subType);
		}
		else
		{
			result = string.Format(Localization.Get("RWT" + aMail.type + aMail.subType), aMail.param1);
		}
		return result;
	}
	
	public void SetData(Mail aData)
	{
		this.data = aData;
		if (this.data != null)
		{
			this.title.text = TownHallMessageUI.GetMailTitle(this.data);
			this.title.pivot = UIWidget.Pivot.Center;
			this.title.transform.localPosition = new Vector3(0f, this.title.transform.localPosition.y, this.title.transform.localPosition.z);
			if (this.data.packet != null)
			{
				// Offset of the first icon so the row centres on 0: 3 rewards at width 90 give
				// -135 + 45 = -90, so the icons sit at -90, 0 and 90.
				float num = (float)(-(float)this.data.packet.Length) * this.rewardW / 2f + this.rewardW / 2f;
				for (int i = 0; i < this.data.packet.Length; i++)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate(this.rewardPrefab) as GameObject;
					gameObject.transform.parent = this.rewardGrid.transform;
					gameObject.transform.localPosition = new Vector3(num + (float)i * this.rewardW, 0f, 0f);
					gameObject.transform.localScale = Vector3.one;
					TownHallRewardUI component = gameObject.GetComponent<TownHallRewardUI>();
					component.Card.onClickFunc = this.rewardCardDetail;
					// The added UIWidget at depth 2 gives each reward card a depth of its own
					// inside the row.
					UIWidget uIWidget = component.Card.gameObject.AddComponent<UIWidget>();
					uIWidget.depth = 2;
					component.SetData(this.data.packet[i], 30, false);
				}
			}
			this.UpdateContent();
		}
	}
	
	public Mail GetData()
	{
		return this.data;
	}
	
	public void SetHighlight(bool aIsHighlight)
	{
		// Only a change of state takes effect. Collapsing refreshes the content at once, while
		// expanding waits for LateUpdate after the height animation.
		if (this.isHighlight != aIsHighlight)
		{
			this.isHighlight = aIsHighlight;
			if (this.isHighlight)
			{
				this.bgMark.spriteName = this.bgMarkOpen;
				this.bg.spriteName = this.bgHighlight;
			}
			else
			{
				this.bgMark.spriteName = this.bgMarkClose;
				this.bg.spriteName = this.bgNoraml;
				this.UpdateContent();
			}
		}
	}
	
	/// <summary>
	/// data must be set before this runs. Highlighted rows show the full text or the rewards. A
	/// collapsed row with no packet stores up to 35 characters of text but hides the content label,
	/// and a collapsed row with a packet hides its rewards.
	/// </summary>
	public void UpdateContent()
	{
		if (this.data.packet == null)
		{
			this.reward.SetActive(false);
		}
		else if (string.IsNullOrEmpty(this.title.text))
		{
		}
		this.content.text = string.Empty;
		if (this.isHighlight)
		{
			if (this.data.packet == null)
			{
				NGUITools.SetActive(this.content.gameObject, true);
				this.content.text = this.data.content;
			}
			else
			{
				this.reward.SetActive(true);
			}
		}
		else if (this.data.packet == null)
		{
			string text = string.Empty;
			if (this.data.content != null)
			{
				text = TownHallMessageUI.OmitContent(this.data.content, 35, true);
			}
			this.content.text = text;
			NGUITools.SetActive(this.content.gameObject, false);
		}
		else
		{
			this.reward.SetActive(false);
		}
	}
	
	public void ViewSet(GameObject aGO)
	{
		this.SetHighlight(!this.isHighlight);
	}
	
	public void ViewGet(GameObject aGO)
	{
		if (this.CommandGetReward != null)
		{
			this.CommandGetReward(this.data);
		}
	}
	
	/// <summary>
	/// With aMax 8, "Hello, world" is cut to "Hello, w". The last break character at index 1 or
	/// more is the space at 6, so the result is "Hello," + "...". If no break character qualifies,
	/// only the final character is dropped. Text of aMax characters or fewer is returned unchanged.
	/// </summary>
	public static string OmitContent(string aData, int aMax, bool aIsKeepComplete)
	{
		string result = string.Empty;
		if (aData.Length <= aMax)
		{
			result = aData;
		}
		else
		{
			result = aData.Substring(0, aMax);
			if (aIsKeepComplete)
			{
				char[] array = new char[]
				{
					' ',
					'\u3000',
					',',
					'，',
					'.',
					'。',
					';',
					'；',
					':',
					'：',
					'?',
					'？',
					'!',
					'！'
				};
				int num = 0;
				for (int i = 0; i < array.Length; i++)
				{
					int num2 = result.LastIndexOf(array[i]);
					// Index 0 is ignored so a cut never leaves an empty string before the
					// ellipsis.
					if (num2 >= 1 && num2 > num)
					{
						num = num2;
					}
				}
				if (num <= 0)
				{
					num = result.Length - 1;
				}
				result = result.Substring(0, num);
			}
			result += "...";
		}
		return result;
	}
}
