/*
 * Lays out the cards revealed by one opening. Init fills up to cards.Length slots from a list of
 * card ids and hides the unused slots. It also places a quality glow behind each card above
 * quality 1. Clicking a card shows an enlarged copy in showCard, and BeforeCardsClose removes the
 * glows and slides every card toward endCardPos. Start records each card's home position, which
 * Init uses to put cards back after an earlier slide.
 */
using UnityEngine;

public class OpenCardUICards : MonoBehaviour {
	
	public GameUICard[] cards;
    public GameUICard showCard;
	public Transform endCardPos;

    /// <summary>
    /// Holds one glow position per slot, indexed the same way as cards.
    /// </summary>
    private static readonly Vector3[] posQuaEff = { new Vector3(-607f, -584f), new Vector3(-395f, 325f), new Vector3(395f, 325f), new Vector3(607f, -584f), new Vector3(0, -1390) };
    
    private Vector3[] iCardsStartPos = null;
    private GameObject[] quaEffect;
	public Transform cardEffPos;
	public GameObject[] prefabQuaEff;

    public void Init(int[] card_temp)
    {
		if (quaEffect == null)
		{
			quaEffect = new GameObject[5];
		}
        for (int i = 0; i < cards.Length; i++)
        {
            // The array is null until Start has run, so an Init before Start leaves the card
            // positions as they are.
            if (iCardsStartPos != null)
            {
                cards[i].transform.localPosition = iCardsStartPos[i];
            }
			// A glow left from the previous opening is destroyed before the slot is filled again.
			if (quaEffect[i] != null)
			{
				NGUITools.Destroy(quaEffect[i]);
				quaEffect[i] = null;
			}
            if (i < card_temp.Length)
            {
				CardTemplate card = GameLoader.Instance().GetGameCard(card_temp[i]);
				quaEffect[i] = null;
				// Quality 2 uses prefabQuaEff[0], quality 3 uses prefabQuaEff[1], and so on;
				// quality 1 or below gets no glow.
				if (card.quality > 1)
				{
					quaEffect[i] = Instantiate(prefabQuaEff[card.quality - 2]) as GameObject;
					quaEffect[i].transform.parent = cardEffPos;
					quaEffect[i].transform.localScale = Vector3.one;
					quaEffect[i].transform.localEulerAngles = Vector3.zero;
					quaEffect[i].transform.localPosition = posQuaEff[i];
					NGUITools.SetActive(quaEffect[i], true);
				}
                NGUITools.SetActiveSelf(cards[i].gameObject, true);
                cards[i].InitCard(card_temp[i]);
                cards[i].onClickFunc = OnCardClickStart;
            } else {
                NGUITools.SetActiveSelf(cards[i].gameObject, false);
            }
        }
    }

    private void OnCardClickStart(GameObject obj)
    {
        GameUICard card = obj.GetComponent<GameUICard>();
        showCard.InitCard(card.GetCardId());
        NGUITools.SetActiveSelf(showCard.gameObject, true);
    }
    public void OnCardClickEnd()
    {
        NGUITools.SetActiveSelf(showCard.gameObject, false);
    }

    public void BeforeCardsClose()
    {
        for (int i = 0; i < cards.Length; i++)
        {
			if (quaEffect != null && quaEffect[i] != null)
			{
				NGUITools.SetActive(quaEffect[i], false);
				NGUITools.Destroy(quaEffect[i]);
				quaEffect[i] = null;
			}
			TweenPosition tw = cards[i].GetComponent<TweenPosition>();
			// The tween is built only the first time; later calls replay it with the same from and
			// to.
			if (tw == null)
			{
				tw = cards[i].gameObject.AddComponent<TweenPosition>();
				tw.from = iCardsStartPos[i];
				tw.to = endCardPos.localPosition;
				// Delay and duration add up to 0.3 s for every slot: slot 0 starts at once and
				// runs 0.3 s, slot 2 waits 0.1 s and runs 0.2 s, so all cards arrive together.
				tw.delay = 0.05f * i;
				tw.duration = 0.3f - tw.delay;
			}
			tw.ResetToBeginning();
            tw.PlayForward();
        }
    }

	// Use this for initialization
	void Start () {
		iCardsStartPos = new Vector3[cards.Length];
        for (int i = 0; i < iCardsStartPos.Length; i++)
        {
            iCardsStartPos[i] = cards[i].transform.localPosition;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
