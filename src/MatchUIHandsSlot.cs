/*
 * While pressed, shows a popup labelled "Hands:" with the count that
 * mainUI.GetPlayerDeckCardsCount returns for this slot's player. It hides the popup on release.
 */
using UnityEngine;

public class MatchUIHandsSlot : MonoBehaviour {
    public int playId;
    public GameObject cardCountObj;
    public UILabel lblCardCount;

    public MatchUIMain mainUI;

    public void SetPlayerId( int id )
    {
        playId = id;
    }

    void OnPress( bool is_pressed )
    {
        if ( is_pressed )
        {
            // playId carries a 10000 offset, so playId 10001 queries player 1.
            int card_count = mainUI.GetPlayerDeckCardsCount( playId - 10000 );

            lblCardCount.text = "Hands: " + card_count;
            NGUITools.SetActive( cardCountObj, true );
        }
        else
        {
            NGUITools.SetActive( cardCountObj, false );
        }
    }
}
