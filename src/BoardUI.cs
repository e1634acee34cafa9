using UnityEngine;

/// <summary>
/// The events board on the main menu: the login-reward strip on top and a book of two pages below,
/// the daily quests (page 0) and the notices (page 1). The reward lists open in detailUI and a
/// reward card in showCard.
/// </summary>
public class BoardUI : MonoBehaviour
{
	public static BoardUI instance;

	public BoardDetailUI detailUI;
	public GameUICard showCard;
	public LoginRewardUI loginReward;
	public UIBook book;
	public QuestUI quest;
	public NoticeUI notice;

	private int iPage;

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// aType is the page the board opens on: 0 the daily quests (the first visit of the main menu),
	/// 1 the notices (the events button of the system bar).
	/// </summary>
	public void Init(int aType)
	{
		instance = this;
		NGUITools.SetActive(detailUI.gameObject, false);
		NGUITools.SetActive(showCard.gameObject, false);
		showCard.onClickFunc = CloseDetailCard;
		iPage = aType == 1 ? 1 : 0;
		NGUITools.SetActive(quest.gameObject, iPage == 0);
		NGUITools.SetActive(notice.gameObject, iPage == 1);
		ShowPage(iPage);
	}

	/// <summary>
	/// Turns to the notices. The quests are drawn on the turning page and removed when it is over.
	/// </summary>
	public void OnBtnNext()
	{
		if (iPage != 0 || book.isFlip)
		{
			return;
		}
		iPage = 1;
		book.Next(delegate() {
			NGUITools.SetActive(quest.gameObject, false);
			NGUITools.SetActive(notice.gameObject, true);
			ShowPage(1);
		}, null, quest.CurrentItem());
	}

	/// <summary>
	/// Turns back to the quests. They are built first, since the turning page covers the notices
	/// with them.
	/// </summary>
	public void OnBtnPrevious()
	{
		if (iPage != 1 || book.isFlip)
		{
			return;
		}
		iPage = 0;
		NGUITools.SetActive(quest.gameObject, true);
		ShowPage(0);
		book.Previous(delegate() {
			NGUITools.SetActive(notice.gameObject, false);
		}, quest.CurrentItem(), notice.CurrentItem());
	}

	private void ShowPage(int page)
	{
		if (page == 0)
		{
			quest.ShowQuest();
		}
		else
		{
			notice.ShowNotice();
		}
	}

	public void ShowDetailCard(GameObject go)
	{
		int cardId = go.GetComponent<GameUICard>().GetCardId();
		// A negative id means no card.
		if (cardId >= 0)
		{
			showCard.InitCard(cardId);
			NGUITools.SetActive(showCard.gameObject, true);
		}
	}

	public void CloseDetailCard(GameObject go)
	{
		NGUITools.SetActive(showCard.gameObject, false);
	}

	/// <summary>
	/// The board's close button, and the back key once the card and the detail list are closed.
	/// </summary>
	public void OnClicked()
	{
		MusicController.Play("SU3");
		NGUITools.SetActive(gameObject, false);
	}
}
