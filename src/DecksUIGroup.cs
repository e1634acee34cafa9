/*
 * Lays out the player's decks as horizontal pages in a scroll view. Each page is a widget as wide
 * as the parent, holding up to ColCount decks, and each deck gets a clear button below it. The
 * GameUIDeck components are kept so click handlers and clear notices can be sent to them.
 * StartShow builds the pages once, and SetClickFunc and OnClearEnd act on what it built.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecksUIGroup : MonoBehaviour
{
	public GameObject scrollPageView;
	public GameObject scrollPageCent;
	public GameObject prefabeDeck;
	public GameObject prefabeDeckClearBtn;
	public GameObject prefabeDeckEmpty;

	public int ColCount = 4;
	public int LineCount = 2;

	List<GameUIDeck> iUIDecks;

	/// <summary>
	/// Widens the clip region to the parent's width, then places each deck on the current page and
	/// starts a new page, one width further right, once ColCount decks fill it.
	/// </summary>
	void Init(Transform p){

		float w = p.GetComponent<UIWidget>().width;

		Vector4 cr = scrollPageView.GetComponent<UIPanel>().baseClipRegion;
		scrollPageView.GetComponent<UIPanel>().baseClipRegion = new Vector4(cr.x, cr.y, w, cr.w);
		List<GameDeck> decks = BaseGameEngine.GetController().playerData.decks;
		int tCol = 0;
		float curX = 0;
		UIWidget tWdg = NGUITools.AddWidget<UIWidget>(scrollPageCent);
		tWdg.transform.name = "Page";
		tWdg.width = (int)(w);
		// Slots are a quarter of the page width and positions are measured from the page centre,
		// e.g. w = 800 gives x at -300, -100, 100 and 300.
		float stepWidth = w / 4;
		float curWidth = (stepWidth - w) / 2;
		iUIDecks = new List<GameUIDeck>();
		for (int i = 0; i < decks.Count; i++)
		{

			if (tCol >= ColCount)
			{
				curX += w;
				curWidth = (stepWidth - w) / 2;
				tCol = 0;
				tWdg = NGUITools.AddWidget<UIWidget>(scrollPageCent);
				tWdg.transform.name = "Page";
				tWdg.width = (int)(w);
				tWdg.transform.localPosition = new Vector3( curX, 0);
			}

			GameObject go = Instantiate(prefabeDeckClearBtn) as GameObject;
			go.transform.parent = tWdg.transform;
			go.name = "Deck Button " + i;
			go.transform.localPosition = new Vector3(curWidth - 1, -113.5f, 0);
			go.transform.localScale = Vector3.one;
			NGUITools.SetActive(go, true);
			GameObject go1 = Instantiate(prefabeDeck) as GameObject;
			go1.transform.parent = tWdg.transform;
			go1.name = "Deck " + i;
			go1.transform.localPosition = new Vector3(curWidth - 1, 0, 0);
			go1.transform.localScale = Vector3.one;

			GameUIDeck gUID = go1.GetComponent<GameUIDeck>();
			gUID.InitDeck(decks[i], go);
			iUIDecks.Add(gUID);
			curWidth += stepWidth;
			tCol++;
		}
	}

	/// <summary>
	/// Builds the pages only on the first call; later calls keep the existing decks.
	/// </summary>
	public void StartShow(Transform p, GameObject last_edit = null){
		if (iUIDecks == null) {
			Init(p);
		}
	}


	/// <summary>
	/// Reaches only decks already built, so it must follow StartShow.
	/// </summary>
	public void SetClickFunc(UIEventForward.OnStandCallback click){
		if(iUIDecks!=null){
			for (int i = 0; i < iUIDecks.Count; i++) {
				iUIDecks [i].onClickFunc = click;
			}
		}
	}

	/// <summary>
	/// Tells every deck with a matching id that its clear finished; it needs StartShow first, since
	/// the list is null until then.
	/// </summary>
	public void OnClearEnd(int deck_id){
		for (int i = 0; i < iUIDecks.Count; i++) {
			if (iUIDecks [i].GetDecks ().id == deck_id) {
				iUIDecks [i].ClearDeckEnd ();
			}
		}
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}
}
