/*
 * Builds a paged grid of deck slots, four columns by two rows per page, sized to the widget on the
 * transform passed to StartShow. Init runs once, creates a slot for each of the player's decks and
 * pads with empty slots (id -1) to fill the last page. SetClickFunc wires every existing slot to
 * OnSelectDeck, which moves the highlight to the clicked deck and reports its id; OnSetDeck
 * selects a slot by deck id. SetClickFunc only reaches slots already built, so it needs StartShow
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrepareDeckListUI : MonoBehaviour {

    public delegate void SelectDeckDelegate(int deck_id);
    public const int PAGE_COLUMES = 4;
    public const int PAGE_ROWS = 2;
    public const float PAGE_SCALE = 0.7f;

    public GameObject prepareDeckPrefab;
    public GameObject scrollPageView;
    public GameObject scrollPageCent;
    public UISprite scrollPageBG;
    public UIButton btnLeft;
    public UIButton btnRight;

    private int iCurrentPage;
    public PrepareDeckUI currentDeck = null;
    private List<PrepareDeckUI> iUIDecks;
    public SelectDeckDelegate SelectDeck;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void Init(Transform p) {
        currentDeck = null;

        float bgWidth = p.GetComponent<UIWidget>().width;
        float bgHeight = p.GetComponent<UIWidget>().height;


        UIPanel pUIP = scrollPageView.GetComponent<UIPanel>();
        Vector4 t = pUIP.baseClipRegion;
        // The clip region keeps its position and height but takes the background's width, so
        // exactly one page of width bgWidth is visible.
        pUIP.baseClipRegion = new Vector4(t.x, t.y, bgWidth, t.w);

        List<GameDeck> decks = BaseGameEngine.GetController().playerData.decks;

        iCurrentPage = 0;

        int aIndex = 0;
        float pageLeftStart = 0;

        UIWidget pageNode = NGUITools.AddWidget<UIWidget>(scrollPageCent);
        pageNode.name = "Page";
        pageNode.width = (int)bgWidth;

        // With bgWidth 800 and bgHeight 420, columns are 200 apart starting at x -300 (-300, -100,
        // 100, 300), the top row sits at y 100 and the bottom row at y -100.
        float nodeStartX = bgWidth / PAGE_COLUMES;
        float nodeX = (nodeStartX - bgWidth) / 2;
        float nodeY = (bgHeight - 20) / 2 / 2;
        int all_cards = decks.Count;
        // Pads the slot count up to a multiple of eight: 10 decks leave 2 over, so 6 empty slots
        // are added for 16 slots on two pages; with 0 decks no slots are made and only the first
        // page node exists.
        int left_cards = decks.Count % (PAGE_COLUMES * PAGE_ROWS);
        if (left_cards > 0) {
            all_cards += (PAGE_COLUMES * PAGE_ROWS) - left_cards;
        }
        iUIDecks = new List<PrepareDeckUI>();
        for (int i = 0; i < all_cards; i++) {
            // After eight slots a new page node starts one background width further right, with x
            // and y reset to the top-left cell.
            if (aIndex >= PAGE_COLUMES * PAGE_ROWS) {
                pageLeftStart += bgWidth;
                nodeX = (nodeStartX - bgWidth) / 2;
                nodeY = (bgHeight - 20) / 2 / 2;
                aIndex = 0;
                pageNode = NGUITools.AddWidget<UIWidget>(scrollPageCent);
                pageNode.name = "Page";
                pageNode.width = (int)bgWidth;
                pageNode.transform.localPosition = new Vector3(pageLeftStart, 0.0f);
            }else if(aIndex == PAGE_COLUMES) {
                nodeX = (nodeStartX - bgWidth) / 2;
                nodeY = (-bgHeight + 20) / 2 / 2;
            }
                        
            GameObject obj = Instantiate(prepareDeckPrefab) as GameObject;
            obj.transform.parent = pageNode.transform;
            obj.name = "Deck " + i;
            obj.transform.localPosition = new Vector3(nodeX-1, nodeY);
            obj.transform.localScale = new Vector3(PAGE_SCALE, PAGE_SCALE, PAGE_SCALE);
            PrepareDeckUI deck = obj.GetComponent<PrepareDeckUI>();
            // Slots beyond the real decks get -1, which PrepareDeckUI shows as empty and which
            // OnSelectDeck ignores.
            if(i < decks.Count) {
                deck.SetDeck(decks[i].id);
            }else {
                deck.SetDeck(-1);
            }
            iUIDecks.Add(deck);

            nodeX += nodeStartX;

            aIndex++;
        }
        RefreshScrollMark();
    }

    public void StartShow(Transform p) {
        // The grid is built only on the first call; later calls keep the existing slots and
        // selection.
        if(iUIDecks == null) {
            Init(p);
        }
    }

    private void RefreshScrollMark() {
        NGUITools.SetActive(btnLeft.gameObject, false);
        NGUITools.SetActive(btnRight.gameObject, false);
    }

    public void SetClickFunc(SelectDeckDelegate click) {
        SelectDeck = click;
        if(iUIDecks != null) {
            for(int i = 0; i < iUIDecks.Count; i++) {
                iUIDecks[i].SelectDeck = OnSelectDeck;
            }
        }
    }

    private void OnSelectDeck(PrepareDeckUI aPD) {
        if(aPD == null) {
            return;
        }
        // Empty slots carry a negative id and never take the highlight or report a selection.
        if(aPD.DeckID < 0) {
            return;
        }

        if(currentDeck != null) {
            currentDeck.IsHighlight = false;
        }
        currentDeck = aPD;
        currentDeck.IsHighlight = true;
        if(SelectDeck != null) {
            SelectDeck(currentDeck.DeckID);
        }
    }

    public void OnSetDeck(int aDeckID) {
        if(iUIDecks == null) {
            return;
        }
        for(int i = 0; i < iUIDecks.Count; i++) {
            if(iUIDecks[i].DeckID == aDeckID) {
                OnSelectDeck(iUIDecks[i]);
                break;
            }
        }
    }
}
