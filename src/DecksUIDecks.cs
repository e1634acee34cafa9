/*
 * Edits one deck's card list in the deck builder. Init loads the GameDeck held by a GameUIDeck;
 * AddCard and RemoveCard then keep a row per card id, a total card count, and a count of cards at
 * each cost, which is drawn as progress bars. Rows are pooled: a removed row moves under
 * unUsedCards into iUnusedDeckList, and AddCard reuses it before it instantiates the prefab. A
 * hero must be chosen through the profSel toggles before the list shows, and each hero change
 * passes the hero and current rows to DecksUI.SetBaseFilter. SaveDeck sends a separate GameDeck
 * copy to the controller, and only a later SaveDeckSucced writes that copy back into the loaded
 * deck.
 */
using UnityEngine;
using System.Collections.Generic;


public class DecksUIDecks : MonoBehaviour
{
    /// <summary>
    /// Smallest denominator for the cost bars, so a bar only reaches full once one cost holds this
    /// many cards or more.
    /// </summary>
    public const int MAX_COST_COUNT = 10;
    /// <summary>
    /// Target deck size; it sets the label colours and decides whether saving asks for
    /// confirmation.
    /// </summary>
    public const int MAX_CARD_COUNT = 40;

    GameUIDeck iUIDeck;
    DecksUI iDeckUI;
    GameDeck iDeck;
    List<DeckUIEditCard> iDeckList;
    List<DeckUIEditCard> iUnusedDeckList;

    public UILabel lblCount;
    public UILabel lblMaxCount;

    public UILabel profTitle;
    public UILabel profDesc;
    public UIToggle[] profSel;

    public UIProgressBar[] probarCardsCount;
    /// <summary>
    /// Current denominator for every cost bar; it rises above MAX_COST_COUNT when one cost bucket
    /// grows past it.
    /// </summary>
    int iMaxCostCardsCount = MAX_COST_COUNT;
    /// <summary>
    /// Card count per cost bucket, indexed by the clamped cost from GetCardCost, so
    /// probarCardsCount needs at least ten entries.
    /// </summary>
    int[] iCostCount;
    /// <summary>
    /// Cost bucket that currently sets the denominator, or -1 while the default MAX_COST_COUNT
    /// applies.
    /// </summary>
    int iMaxCost = -1;

    public Transform scrCardList;
    public Transform unUsedCards;
    public GameObject initSet;
    public GameObject edDeckPrefab;

    public UILabel emptyInfo;

    public GameUIDeck uiDeck
    {
        get
        {
            return iUIDeck;
        }
    }
    public int selHero
    {
        get
        {
            return iHero;
        }
    }

    public bool IsDirty
    {
        get
        {
            return iIsDirty;
        }
    }

    Color[] COLORSET = { Color.white, Color.white };

    public float startCardY = 124;

    GameDeck iDeckDummy;

    int iHero = -1;
    int iCount;
    bool iIsDirty;

    /// <summary>
    /// True only while this editor and the list are active and no SpringPanel scroll is running.
    /// </summary>
    public bool CanRemoveEditCard
    {
        get
        {
            if (gameObject.activeSelf && scrCardList != null && scrCardList.gameObject.activeSelf)
            {
                var spring = scrCardList.GetComponent<SpringPanel>();
                return spring == null || !spring.enabled;
            }
            return false;
        }
    }

    /// <summary>
    /// Resets the cost histogram and binds to the given deck. Row lists are created on the first
    /// call; later calls send the old rows back to the pool.
    /// </summary>
    public void Init(GameUIDeck ed_deck, DecksUI ui)
    {
        iMaxCostCardsCount = MAX_COST_COUNT;
        iCostCount = new int[probarCardsCount.Length];
        iMaxCost = -1;
        for (int i = 0; i < probarCardsCount.Length; i++)
        {
            iCostCount[i] = 0;
            probarCardsCount[i].value = 0;
        }



        iUIDeck = ed_deck;
        iDeckUI = ui;
        iDeck = ed_deck.GetDecks();
        NGUITools.SetActive(unUsedCards.gameObject, false);
        // The list and the pool are created together, so a non-null iDeckList means ClearCards can
        // recycle rows.
        if (iDeckList == null)
        {
            iDeckList = new List<DeckUIEditCard>();
            iUnusedDeckList = new List<DeckUIEditCard>();
        }
        else
        {
            ClearCards();
        }

        iHero = iDeck.hero;
        // A hero above zero means the deck was already set up, so its cards are loaded at once;
        // otherwise the hero selection panel shows first.
        if (iHero > 0)
        {
            for (int i = 0; i < iDeck.cards.Count; i++)
            {
                AddCard(iDeck.cards[i]);
            }

            NGUITools.SetActive(initSet, false);
            NGUITools.SetActive(scrCardList.gameObject, true);
            RefreshEmptyInfo(true);
        }
        else
        {
            NGUITools.SetActive(initSet, true);
            NGUITools.SetActive(scrCardList.gameObject, false);
            NGUITools.SetActive(emptyInfo.gameObject, false);
            OnProfSelChanged();

        }

        iDeckUI.SetBaseFilter(0, iHero, iDeckList);
        // The AddCard calls above set the dirty flag, so it is cleared here to treat the loaded
        // deck as unchanged.
        iIsDirty = false;

        int stu = BaseGameEngine.GetController().GetGuideStep(15, 1);
        if (stu == 0)
        {
            // Formats to "T06001" to pick the teaching step when guide step (15, 1) has not been
            // done.
            string guide_id = string.Format("T{0:D2}{1:D3}", 6, 1);
            GuildUI gdui = BaseGameEngine.GetController().StartTeach(guide_id);
            if (gdui != null)
            {
                gdui.gameObject.SetActive(false);
                gdui.SetEventHandler(null, null, null, null);
                gdui.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
                // The guide panel stays hidden until the cover tween ends. It is then placed just
                // above the deck name, and the callback removes itself so it runs once.
                iUIDeck.coverTween.SetOnFinished(() =>
                {
                    if (gdui != null)
                    {
                        gdui.gameObject.SetActive(true);
                        gdui.SetPosition(iUIDeck.lblName.transform.position + new Vector3(0f, 0.05f));
                        gdui.uiIndex = 15;
                        gdui.uiBit = 1;
                        iUIDeck.coverTween.onFinished = null;
                    }
                });
            }
        }

    }
    /// <summary>
    /// Looks up the card's price and caps it at 9, so every card above that cost falls into the
    /// last bucket.
    /// </summary>
    int GetCardCost(int c_id)
    {
        var iCard = GameLoader.Instance().GetGameCard(c_id);
        int cost = iCard.price;
        if (cost > 9)
        {
            cost = 9;
        }
        return cost;
    }
    void AddCost(int c_id)
    {
        int cost = GetCardCost(c_id);
        iCostCount[cost]++;

        RefreshCostCount(cost);
    }

    void DecCost(int c_id)
    {
        int cost = GetCardCost(c_id);
        iCostCount[cost]--;
        RefreshCostCount(cost);
    }

    /// <summary>
    /// Recomputes the bar scale after one bucket changes. Example: cost 2 reaching 11 cards beats
    /// the denominator of 10, so every bar is rescaled against 11. When the leading bucket drops
    /// back to 10 or below, the default scale returns.
    /// </summary>
    void RefreshCostCount(int cost)
    {
        int c = iCostCount[cost];
        if (c > iMaxCostCardsCount)
        {
            iMaxCostCardsCount = c;
            iMaxCost = cost;
            for (int i = 0; i < probarCardsCount.Length; i++)
            {
                DoUpdateProbar(i);
            }
        }
        else if (cost == iMaxCost)
        {
            iMaxCostCardsCount = c;
            if (iMaxCostCardsCount <= MAX_COST_COUNT)
            {
                iMaxCost = -1;
            }
            for (int i = 0; i < probarCardsCount.Length; i++)
            {
                DoUpdateProbar(i);
            }
        }
        else
        {
            DoUpdateProbar(cost);
        }
    }

    /// <summary>
    /// Bar fill is the bucket count over the shared denominator, e.g. 5 cards at cost 3 with
    /// denominator 10 gives 0.5.
    /// </summary>
    void DoUpdateProbar(int cost)
    {
        float c = ((float)iCostCount[cost]) / ((float)iMaxCostCardsCount);
        probarCardsCount[cost].value = c;
    }

    /// <summary>
    /// Uses NGUI colour tags: white below the target, orange-red above it, and green on exactly
    /// MAX_CARD_COUNT.
    /// </summary>
    void RefreshCardCount()
    {
        if (iCount < MAX_CARD_COUNT)
        {
            lblCount.text = "[FFFFFF]" + iCount + "[-]";
            lblMaxCount.text = "[FFFFFF]/" + MAX_CARD_COUNT + "[-]";
        }
        else if (iCount > MAX_CARD_COUNT)
        {
            lblCount.text = "[FF3300]" + iCount + "[-]";
            lblMaxCount.text = "[FFFFFF]/" + MAX_CARD_COUNT + "[-]";
        }
        else
        {
            lblCount.text = "[10FF00]" + iCount + "[-]";
            lblMaxCount.text = "[10FF00]/" + MAX_CARD_COUNT + "[-]";
        }

		// Pops the count label from double size back to normal over 0.2 seconds; the finished
		// callback destroys the tween component.
		TweenScale tTS = TweenScale.Begin(lblCount.gameObject, 0.2f, new Vector3 (1f, 1f, 1f));
		tTS.from = new Vector3(2f, 2f, 2f);
		tTS.to = Vector3.one;		
		tTS.SetOnFinished (() => {
			GameObject.Destroy(tTS);
		});
    }

    /// <summary>
    /// The empty hint shows only when no cards remain and aShow is true.
    /// </summary>
    public void RefreshEmptyInfo(bool aShow = true)
    {
        if (iCount <= 0 && aShow != false)
        {
            NGUITools.SetActive(emptyInfo.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(emptyInfo.gameObject, false);
        }
    }

    /// <summary>
    /// Marks the deck dirty and updates the counters first. A card id that already has a row only
    /// raises that row's cardCount. A new id takes a pooled row if there is one, else a new prefab
    /// instance, starts it at count 1 and re-sorts. toShow scrolls the row into view. Returns the
    /// row's GameObject.
    /// </summary>
    public GameObject AddCard(int c_id, bool toShow = false)
    {
        iIsDirty = true;
        iCount++;
        RefreshCardCount();
        RefreshEmptyInfo();
        AddCost(c_id);
        for (int i = 0; i < iDeckList.Count; i++)
        {
            if (iDeckList[i].cardTId == c_id)
            {
                iDeckList[i].cardCount += 1;
                if (toShow)
                {
                    ToShowListCard(iDeckList[i]);
                }
                return iDeckList[i].gameObject;
            }
        }
        DeckUIEditCard eC;
        if (iUnusedDeckList.Count > 0)
        {
            eC = iUnusedDeckList[0];
            eC.Init(c_id, iDeckUI, 1);
            eC.transform.parent = scrCardList;
            NGUITools.SetActive(eC.gameObject, true);

            iUnusedDeckList.RemoveAt(0);
            iDeckList.Add(eC);
        }
        else
        {
            GameObject go = Instantiate(edDeckPrefab) as GameObject;
            eC = go.GetComponent<DeckUIEditCard>();
            eC.Init(c_id, iDeckUI, 1);
            eC.transform.parent = scrCardList;
            eC.transform.localScale = Vector3.one;
            NGUITools.SetActive(eC.gameObject, true);

            iDeckList.Add(eC);
        }
        SortCard();

        if (toShow)
        {
            ToShowListCard(eC);
        }

        return eC.gameObject;
    }

    /// <summary>
    /// Scrolls the list only when the row lies wholly outside the panel's clip region; a partly
    /// visible row gives h = 0 and no scroll.
    /// </summary>
    void ToShowListCard(DeckUIEditCard eC)
    {
        if (eC == null)
        {
            return;
        }
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(eC.transform);

        float top = eC.transform.localPosition.y + bounds.size.y / 2;
        float btm = eC.transform.localPosition.y - bounds.size.y / 2;
        UIPanel p = scrCardList.GetComponent<UIPanel>();
        // The clip region is centred on clipOffset.y, and baseClipRegion.w is its height.
        float ctop = p.clipOffset.y + p.baseClipRegion.w/2;
        float cbtm = p.clipOffset.y - p.baseClipRegion.w/2;
        float h = 0;
        // Example: clip centre 0 and height 400 give a bottom of -200. A row at y -300 and 40 high
        // has top -280 and bottom -320, so h = 120 and the panel springs up 120.
        if (top < cbtm)
        {
            h = cbtm - btm;
        }
        else if (btm > ctop)
        {
            h = ctop - top;
        }
        if (h != 0)
        {
            SpringPanel.Begin(scrCardList.gameObject, scrCardList.gameObject.transform.localPosition + new Vector3(0, h, 0), 10);
        }
    }

    /// <summary>
    /// Lowers the total and the cost bucket but leaves ed_card.cardCount unchanged. The row is
    /// recycled into the pool only when its cardCount is already zero or below.
    /// </summary>
    public void RemoveCard(DeckUIEditCard ed_card)
    {
        iIsDirty = true;
        iCount--;
        RefreshCardCount();
        RefreshEmptyInfo();
        DecCost(ed_card.cardTId);
        if (ed_card.cardCount <= 0)
        {
            iDeckList.Remove(ed_card);
            ed_card.transform.parent = unUsedCards;
            NGUITools.SetActive(ed_card.gameObject, false);
            iUnusedDeckList.Add(ed_card);
            SortCard();
        }
    }

    /// <summary>
    /// Sorts rows with DeckUIEditCard.Sort and stacks them down from startCardY in 49-unit steps,
    /// picking the background colour by the parity of the index.
    /// </summary>
    public void SortCard()
    {
        iDeckList.Sort(DeckUIEditCard.Sort);
        float startY = startCardY;
        for (int i = 0; i < iDeckList.Count; i++)
        {
            iDeckList[i].transform.localPosition = new Vector3(0, startY);
            startY -= 49f;
            iDeckList[i].back.color = COLORSET[i & 0x01];
        }
    }

    /// <summary>
    /// The first toggle that is on sets the hero to its index plus one. If no toggle is on, the
    /// previous hero stays. The deck is marked dirty on every call, but the filter is rebuilt only
    /// when the hero changes.
    /// </summary>
    public void OnProfSelChanged()
    {
        iIsDirty = true;
        int thero = iHero;
        for (int i = 0; i < profSel.Length; i++)
        {
            if (profSel[i].value == true)
            {
                iHero = i + 1;
                break;
            }
        }
        if (iHero > 0)
        {
            var herolist = GameLoader.Instance().GetHeroList();
            // Hero ids are 1-based, so the hero list is read at iHero - 1.
            profTitle.text = herolist[iHero - 1].name;
            profDesc.text = herolist[iHero - 1].desc;
        }

        if (thero != iHero)
        {
            iDeckUI.SetBaseFilter(0, iHero, iDeckList);
        }
    }
    /// <summary>
    /// Resets counts and bars to their defaults and parks every active row in the pool; it does not
    /// change the empty hint or the hero.
    /// </summary>
    void ClearCards()
    {

        iCount = 0;
        RefreshCardCount();
        iMaxCostCardsCount = MAX_COST_COUNT;
        iMaxCost = -1;
        for (int i = 0; i < probarCardsCount.Length; i++)
        {
            iCostCount[i] = 0;
            probarCardsCount[i].value = 0;
        }
        for (int i = 0; i < iDeckList.Count; i++)
        {
            DeckUIEditCard eC = iDeckList[i];
            eC.transform.parent = unUsedCards;
            NGUITools.SetActive(eC.gameObject, false);
            iUnusedDeckList.Add(eC);
        }
        iDeckList.Clear();
    }
    /// <summary>
    /// Throws away edits by reloading the cards of the stored deck.
    /// </summary>
    public void OnBtnReset()
    {
        if (iDeckList == null)
        {
            iDeckList = new List<DeckUIEditCard>();
            iUnusedDeckList = new List<DeckUIEditCard>();
        }
        else
        {
            ClearCards();
        }

        iHero = iDeck.hero;
        if (iHero > 0)
        {
            NGUITools.SetActive(initSet, false);
            NGUITools.SetActive(scrCardList.gameObject, true);
            for (int i = 0; i < iDeck.cards.Count; i++)
            {
                AddCard(iDeck.cards[i]);
            }
        }
        iDeckUI.SetBaseFilter(0, iHero, iDeckList);
    }
    /// <summary>
    /// Empties the list and goes back to hero selection; OnProfSelChanged re-reads the toggles to
    /// set the hero.
    /// </summary>
    public void OnClear()
    {
        ClearCards();
        iDeckUI.SetBaseFilter(0, iHero, iDeckList);
        NGUITools.SetActive(initSet, true);
        NGUITools.SetActive(scrCardList.gameObject, false);
        OnProfSelChanged();

    }

    /// <summary>
    /// Confirms the chosen hero and shows the card list, with the empty hint while no cards exist.
    /// </summary>
    public void OnProfSelOk()
    {
        NGUITools.SetActive(initSet, false);
        NGUITools.SetActive(scrCardList.gameObject, true);
        RefreshEmptyInfo();
        iDeckUI.SetBaseFilter(0, iHero, iDeckList);
    }
    /// <summary>
    /// Any card count other than MAX_CARD_COUNT asks for confirmation first; OK in the popup
    /// continues with SaveDeck.
    /// </summary>
    public void OnBtnSave()
    {
        if (iCount != MAX_CARD_COUNT)
        {
            BaseGameEngine.ShowPop(Localization.Get("S000006"), 2, Localization.Get("OK"), SaveDeck, Localization.Get("CANCEL"), null);
        }
        else
        {
            SaveDeck();
        }
    }

    /// <summary>
    /// Builds a copy of the deck to send rather than changing iDeck, so a failed save leaves the
    /// loaded deck unchanged.
    /// </summary>
    public void SaveDeck()
    {
        iUIDeck.DoSaveDeck();

        iDeckDummy = new GameDeck();
        // Uses the typed input when present, else the label's current text.
        if (string.IsNullOrEmpty(iUIDeck.lblName.GetComponent<UIInput>().value))
        {
            iDeckDummy.name = iUIDeck.lblName.text;
        }
        else
        {
            iDeckDummy.name = iUIDeck.lblName.GetComponent<UIInput>().value;
        }
        iDeckDummy.hero = iHero;
        iDeckDummy.id = iDeck.id;
		// A deck without exactly MAX_CARD_COUNT cards is sent with validState 3; otherwise the
		// GameDeck default is kept.
		if (iCount != MAX_CARD_COUNT) 
		{
			iDeckDummy.validState = 3;
		}
        iDeckDummy.cards = new List<int>();
        // Expands rows back into one id per copy, e.g. a row with cardCount 3 adds its id three
        // times.
        for (int i = 0; i < iDeckList.Count; i++)
        {
            for (int j = 0; j < iDeckList[i].cardCount; j++)
            {
                iDeckDummy.cards.Add(iDeckList[i].cardTId);
            }
        }
        BaseGameEngine.GetController().OnSaveDeck(iDeckDummy.id, iDeckDummy.name, iDeckDummy.hero, iDeckDummy.cards, iDeckDummy.validState);
    }
    /// <summary>
    /// Asks for confirmation only when there are unsaved edits.
    /// </summary>
    public void OnBtnCancel()
    {
        if (iIsDirty)
        {
            BaseGameEngine.ShowPop(Localization.Get("S000007"), 2, Localization.Get("OK"), OnPanelCanelOK, Localization.Get("CANCEL"), null);
        }
        else
        {
            OnPanelCanelOK();
        }
    }

    /// <summary>
    /// When the stored deck has no hero, the profession sprite is hidden before going back to the
    /// deck list step.
    /// </summary>
    public void OnPanelCanelOK()
    {
        iUIDeck.DoSaveDeck();
        if (iDeck.hero <= 0)
        {
            NGUITools.SetActive(iUIDeck.sprProf.gameObject, false);
        }
        iDeckUI.EditToDeckStep1();
        EventTracking.Event(EventTracking.GameEvent.CancelEditDeck);
    }

    /// <summary>
    /// Commits the copy built by SaveDeck into the loaded deck, so it needs a SaveDeck first; it
    /// then clears the copy.
    /// </summary>
    public void SaveDeckSucced()
    {
        iDeck.hero = iDeckDummy.hero;
        iDeck.name = iDeckDummy.name;
		iDeck.validState = iDeckDummy.validState;
        iDeck.cards = iDeckDummy.cards;
        iDeckDummy = null;
        iUIDeck.SaveDeckEnd();
    }

    /// <summary>
    /// Returns the live row list that this editor keeps changing.
    /// </summary>
    public List<DeckUIEditCard> GetDeckList()
    {
        return iDeckList;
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
