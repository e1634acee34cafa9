using UnityEngine;

/// <summary>
/// The UI_RECEPTION overlay holds two panels: the received-items notice (Show: the labels and the
/// reward row) and the share panel (ShowShare). The overlay hides itself once both are closed.
/// </summary>
public class ReceptionUI : BaseContainerUI
{
	public UILabel lblTitle;
	public UILabel lblInfo;
	public UILabel lblInfoSub;
	public UILabel lblRewards;
	public GameObject rewardRoot;
	public GameObject rewardPrefab;
	public float rewardW = 120;
	public GameObject shareUI;

	private float iTimer;
	private bool iIsShown;

	private void Awake()
	{
		// Each panel opens only through its own call; the reward template is only copied.
		SetNoticeActive(false);
		NGUITools.SetActive(shareUI, false);
		NGUITools.SetActive(rewardPrefab, false);
	}

	public override void DestroyUI()
	{
	}

	/// <summary>
	/// Rewards are laid out in one centred row, e.g. three of width 120 at -120, 0 and 120. The
	/// notice closes itself after dur seconds or on OnBtnClose. isGetReward tells rewards just
	/// received (OBTAINED) from rewards only announced (REWARDS).
	/// </summary>
	public void Show(string title, string info, string infoSub, GameReward[] reward, float dur, bool isGetReward)
	{
		SetNoticeActive(true);
		lblTitle.text = title;
		lblInfo.text = info;
		lblInfoSub.text = infoSub;
		if (isGetReward)
		{
			lblRewards.text = Localization.Get("OBTAINED") + ":";
		}
		else
		{
			lblRewards.text = Localization.Get("REWARDS") + ":";
		}
		for (int i = rewardRoot.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(rewardRoot.transform.GetChild(i).gameObject);
		}
		if (reward != null)
		{
			float posX = -reward.Length * rewardW / 2 + rewardW / 2;
			for (int i = 0; i < reward.Length; i++)
			{
				GameObject item = Instantiate(rewardPrefab) as GameObject;
				item.transform.parent = rewardRoot.transform;
				item.transform.localPosition = new Vector3(posX + i * rewardW, 0, 0);
				item.transform.localScale = Vector3.one;
				item.SetActive(true);
				item.GetComponent<TownHallRewardUI>().SetData(reward[i], 24, false);
			}
		}
		iTimer = dur;
	}

	public void ShowShare(int type, string title, string info, Texture2D img)
	{
		NGUITools.SetActive(shareUI, true);
		shareUI.GetComponent<ShareItemUI>().Show(title, info, img);
	}

	public void OnBtnClose()
	{
		iTimer = 0;
		SetNoticeActive(false);
	}

	private void SetNoticeActive(bool state)
	{
		iIsShown = state;
		NGUITools.SetActive(lblTitle.gameObject, state);
		NGUITools.SetActive(lblInfo.gameObject, state);
		NGUITools.SetActive(lblInfoSub.gameObject, state);
		NGUITools.SetActive(lblRewards.gameObject, state);
		NGUITools.SetActive(rewardRoot, state);
	}

	private void Update()
	{
		if (iTimer > 0)
		{
			iTimer -= Time.deltaTime;
			if (iTimer <= 0)
			{
				OnBtnClose();
			}
		}
		if (!iIsShown && !shareUI.activeSelf)
		{
			BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_RECEPTION, false);
		}
	}
}
