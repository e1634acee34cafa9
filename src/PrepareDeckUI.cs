/*
 * Shows one deck slot in the deck list. SetDeck acts only when the id changes: a non-negative id
 * shows the slot's parts, fills the name and tints the slot by the deck's valid state, and a
 * negative id hides the parts. The collider is enabled only for decks whose state is VS_OK, so
 * only those can be clicked, and OnClick reports the slot through SelectDeck only when it holds a
 * real deck.
 */
using UnityEngine;

public class PrepareDeckUI : MonoBehaviour
{

    public delegate void SelectDeckDelegate(PrepareDeckUI deck);

    public UISprite border;
    public UISprite cotent;
    public UISprite head;
    public UILabel nameDeck;
    public GameObject tab;
    public UISprite back;
    public GameObject highlightEffect;
    public SelectDeckDelegate SelectDeck;

    /// <summary>
    /// Starts at -2 so the first SetDeck, even with -1 for an empty slot, counts as a change and
    /// sets the slot up.
    /// </summary>
    private int iDeckId = -2;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool IsHighlight {
        get {
            return highlightEffect != null && highlightEffect.activeSelf;
        }
        set {
            if(highlightEffect != null) {
                highlightEffect.SetActive(value);
            }
        }
    }

    public int DeckID {
        get { return iDeckId; }
    }

    public void SetDeck(int deck_id) {
        if(iDeckId != deck_id) {
            iDeckId = deck_id;
            if(iDeckId >= 0) {
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(border.gameObject, true);
                NGUITools.SetActive(cotent.gameObject, true);
                NGUITools.SetActive(tab.gameObject, true);
                // The id is used directly as an index into the player's deck list.
                GameDeck deck = BaseGameEngine.GetController().playerData.decks[deck_id];
                nameDeck.text = deck.name;

                Collider box = GetComponent<Collider>();
                // VS_OK decks get white tints and a live collider; any other state disables the
                // collider and tints the content and border near-black, with an unknown state also
                // turning the name red.
                if (deck.validState == (int)GameDeck.VALID_STATE.VS_OK) {
                    box.enabled = true;
                    nameDeck.color = Color.white;
                    cotent.color = Color.white;
                    cotent.spriteName = "KZ_3";
                    border.color = Color.white;
                }else if(deck.validState == (int)GameDeck.VALID_STATE.VS_NOT_AVALABLE) {
                    Color no_avalible_color = new Color(0.004f,0,0);
                    box.enabled = false;
                    head.color = no_avalible_color;
                    cotent.color = no_avalible_color;
                    cotent.spriteName = "KZ_3";
                    border.color = no_avalible_color;
                }else {
                    Color err_color = new Color(0.004f, 0, 0);
                    box.enabled = false;
                    nameDeck.color = Color.red;
                    cotent.color = err_color;
                    cotent.spriteName = "KZ_3";
                    border.color = err_color;
                }

                // A hero value above 0 picks the camp sprite by appending it to the name, for
                // example 2 gives "KZ_camp_2"; otherwise the head icon is hidden.
                if (deck.hero > 0)
                {
                    NGUITools.SetActive(head.gameObject, true);
                    head.spriteName = "KZ_camp_" + deck.hero;
                }else {
                    NGUITools.SetActive(head.gameObject, false);
                }
            }else {
                SetEmpty();
            }
        }
    }

    public void SetGary()
    {
    }

    public void SetEmpty()
    {
        NGUITools.SetActive(border.gameObject, false);
        NGUITools.SetActive(cotent.gameObject, false);
        NGUITools.SetActive(head.gameObject, false);
        NGUITools.SetActive(tab.gameObject, false);
    }

    void OnClick()
    {
        // Clicks on empty slots, or before a handler is set, do nothing.
        if(iDeckId >= 0 && SelectDeck != null) {
            SelectDeck(this);
        }
    }
}
