using UnityEngine;

/// <summary>
/// One reward of the login strip: the day count it is given on and the reward, or a row of small
/// rewards for a day that gives several. The item has a home x on the strip; ToMove slides it
/// aside and ToHome brings it back, unless SetCheckHome(false) has freed it (today's reward, which
/// flies off).
/// </summary>
public class LoginRewardItemUI : MonoBehaviour
{
	public UITexture BGT;
	public UILabel lblDays;
	public TownHallRewardUI reward;
	public GameObject rewardRoot;
	public GameObject rewardPrefab;
	public float rewardW = 60;
	public float rewardScale = 0.6f;
	public float moveTime = 0.3f;

	public int Days;
	/// <summary>
	/// Set on the highlighted item while no reward animates: a click then lists every login reward.
	/// </summary>
	public bool IsShowAll;
	[System.NonSerialized]
	public LoginRewardUI parent;

	private float iHomePosX;
	private bool iCheckHome = true;

	public void SetData(GameReward aReward, int aNumSize, bool aIsBold)
	{
		NGUITools.SetActive(reward.gameObject, true);
		reward.SetData(aReward, aNumSize, aIsBold);
	}

	/// <summary>
	/// Several rewards side by side around the centre, e.g. two of width 60 at -30 and 30.
	/// </summary>
	public void SetData(GameReward[] aRewards)
	{
		NGUITools.SetActive(reward.gameObject, false);
		float posX = -aRewards.Length * rewardW / 2 + rewardW / 2;
		for (int i = 0; i < aRewards.Length; i++)
		{
			GameObject item = Instantiate(rewardPrefab) as GameObject;
			item.transform.parent = rewardRoot.transform;
			item.transform.localPosition = new Vector3(posX + i * rewardW, 0, 0);
			item.transform.localScale = new Vector3(rewardScale, rewardScale, rewardScale);
			item.SetActive(true);
			item.GetComponent<TownHallRewardUI>().SetData(aRewards[i], 24, false);
		}
	}

	public void SetDays(int aDays)
	{
		Days = aDays;
		lblDays.text = aDays.ToString() + " " + Localization.Get("Days");
	}

	public void SetHomePosX(float aX)
	{
		iHomePosX = aX;
	}

	public void SetCheckHome(bool aCheck)
	{
		iCheckHome = aCheck;
	}

	public void ToHome(bool aImmediately)
	{
		if (!iCheckHome)
		{
			return;
		}
		Vector3 home = new Vector3(iHomePosX, transform.localPosition.y, transform.localPosition.z);
		if (aImmediately)
		{
			// A slide still running would carry the item off again.
			TweenPosition[] tps = gameObject.GetComponents<TweenPosition>();
			for (int i = 0; i < tps.Length; i++)
			{
				tps[i].enabled = false;
			}
			transform.localPosition = home;
		}
		else
		{
			TweenPosition.Begin(gameObject, moveTime, home);
		}
	}

	/// <summary>
	/// Slides the item aDis to the left of its home, making room for the reward shown beside it.
	/// </summary>
	public void ToMove(int aDis)
	{
		if (!iCheckHome)
		{
			return;
		}
		TweenPosition.Begin(gameObject, moveTime, new Vector3(iHomePosX - aDis, transform.localPosition.y, transform.localPosition.z));
	}

	private void OnClick()
	{
		if (parent == null)
		{
			return;
		}
		if (IsShowAll)
		{
			parent.ShowAllReward();
		}
		else
		{
			parent.ShowReward(this);
		}
	}
}
