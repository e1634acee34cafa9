/*
 * Shows one GameReward as an icon and an amount. SetData picks the plain or bold amount label and
 * sets its font size, then calls Refresh. Refresh hides every icon variant, then shows the one
 * matching rewardType and loads its texture through GameLoader. A negative amount is shown as "?".
 */
using UnityEngine;
public class TownHallRewardUI : MonoBehaviour
{
	public GameReward Reward;
	public UITexture IconT;
	public UISprite IconS;
	public GameUICard Card;
	public UITexture CardBack;
	public GameUIDeck Deck;
	public UILabel NumBold;
	public UILabel Num;
	public UILabel Name;
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	public void SetData(GameReward aData, int aUINumSize = 24, bool aIsBold = false)
	{
		this.Reward = aData;
		if (aIsBold && this.NumBold != null)
		{
			this.NumBold.gameObject.SetActive(true);
			this.Num.gameObject.SetActive(false);
			// Num now refers to the bold label, so later SetData and Refresh calls on this
			// instance write to NumBold.
			this.Num = this.NumBold;
		}
		else
		{
			if (this.NumBold != null)
			{
				this.NumBold.gameObject.SetActive(false);
			}
			this.Num.gameObject.SetActive(true);
		}
		this.Num.fontSize = aUINumSize;
		this.Refresh();
	}
	
	/// <summary>
	/// Reward must be set first. Types not listed below leave every icon hidden and keep the
	/// previous amount text.
	/// </summary>
	public void Refresh()
	{
		if (this.IconT != null)
		{
			this.IconT.gameObject.SetActive(false);
		}
		if (this.IconS != null)
		{
			this.IconS.gameObject.SetActive(false);
		}
		if (this.Card != null)
		{
			this.Card.gameObject.SetActive(false);
		}
		if (this.CardBack != null)
		{
			this.CardBack.gameObject.SetActive(false);
		}
		if (this.Deck != null)
		{
			this.Deck.gameObject.SetActive(false);
		}
		if (this.Reward.rewardType == 1)
		{
			if (this.Reward.rewardAmount >= 0)
			{
				this.Num.text = this.Reward.rewardAmount.ToString();
			}
			else
			{
				this.Num.text = "?";
			}
			this.IconT.gameObject.SetActive(true);
			// The subtype is offset by one in the path, so subtype 3 loads "OpenCards/icon_cl_2".
			this.IconT.mainTexture = GameLoader.Instance().LoadResTexture(string.Format("OpenCards/icon_cl_{0:D}", this.Reward.rewardSubtype - 1));
		}
		else if (this.Reward.rewardType == 4)
		{
			if (this.Reward.rewardAmount >= 0)
			{
				this.Num.text = this.Reward.rewardAmount.ToString();
			}
			else
			{
				this.Num.text = "?";
			}
			this.IconT.gameObject.SetActive(true);
			this.IconT.mainTexture = GameLoader.Instance().LoadResTexture("OpenCards/icon_god_0");
		}
		else if (this.Reward.rewardType == 6)
		{
			if (this.Reward.rewardAmount >= 0)
			{
				this.Num.text = this.Reward.rewardAmount.ToString();
			}
			else
			{
				this.Num.text = "?";
			}
			this.IconT.gameObject.SetActive(true);
			this.IconT.mainTexture = GameLoader.Instance().LoadResTexture("OpenCards/icon_god_1");
		}
		else if (this.Reward.rewardType == 5)
		{
			if (this.Reward.rewardAmount >= 0)
			{
				this.Num.text = this.Reward.rewardAmount.ToString();
			}
			else
			{
				this.Num.text = "?";
			}
			this.IconS.gameObject.SetActive(true);
			// Type 5 shows the sprite with an empty sprite name.
			this.IconS.spriteName = string.Empty;
		}
		else if (this.Reward.rewardType == 3)
		{
			if (this.Reward.rewardAmount >= 0)
			{
				this.Num.text = this.Reward.rewardAmount.ToString();
			}
			else
			{
				this.Num.text = "?";
			}
			this.Card.gameObject.SetActive(true);
			// Type 3 draws a full card from the subtype as its card id.
			this.Card.InitCard(this.Reward.rewardSubtype);
		}
		else if (this.Reward.rewardType == 8)
		{
			if (this.Reward.rewardAmount >= 0)
			{
				this.Num.text = this.Reward.rewardAmount.ToString();
			}
			else
			{
				this.Num.text = "?";
			}
			this.IconT.gameObject.SetActive(true);
			// Types 8 and 9 load the same texture family, again with the subtype minus one.
			this.IconT.mainTexture = GameLoader.Instance().LoadResTexture(string.Format("OpenCards/T_ZZ_{0:D}", this.Reward.rewardSubtype - 1));
		}
		else if (this.Reward.rewardType == 9)
		{
			if (this.Reward.rewardAmount >= 0)
			{
				this.Num.text = this.Reward.rewardAmount.ToString();
			}
			else
			{
				this.Num.text = "?";
			}
			this.IconT.gameObject.SetActive(true);
			this.IconT.mainTexture = GameLoader.Instance().LoadResTexture(string.Format("OpenCards/T_ZZ_{0:D}", this.Reward.rewardSubtype - 1));
		}
		else if (this.Reward.rewardType == 11)
		{
			this.Num.text = string.Empty;
			this.CardBack.gameObject.SetActive(true);
			// Card-back rewards use the subtype as is in the path and show no amount.
			this.CardBack.mainTexture = GameLoader.Instance().LoadResTexture(string.Format("Card/KP_{0:D}", this.Reward.rewardSubtype));
		}
		else if (this.Reward.rewardType == 10)
		{
			this.Num.text = string.Empty;
			// Deck rewards only switch on the deck object; nothing is set from the reward here.
			this.Deck.gameObject.SetActive(true);
		}
		else if (this.Reward.rewardType == 12)
		{
			if (this.Reward.rewardAmount >= 0)
			{
				this.Num.text = this.Reward.rewardAmount.ToString();
			}
			else
			{
				this.Num.text = "?";
			}
			this.IconT.gameObject.SetActive(true);
			this.IconT.mainTexture = GameLoader.Instance().LoadResTexture("OpenCards/icon_menpiao_1");
		}
	}
}
