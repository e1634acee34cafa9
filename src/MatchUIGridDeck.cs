/*
 * Lays out the deck pile from the last child backward. Only the last maxShown children are shown
 * and placed; earlier children are hidden. ReGrid animates the x positions with staggered timing,
 * while ReGridNoAnim sets them directly. Both turn on effNoCard only when there are no children.
 * maxLen works as in the other grids: a negative value is replaced once by the widget width, and
 * zero disables the cap.
 */
using UnityEngine;

public class MatchUIGridDeck : BaseMatchUIGrid {
    public GameObject effNoCard;
    public float maxLen = 3200f;
    public float gridLen = -80f;
    public int maxShown = 4;

    public override void ReGrid( int flag = 0 )
    {
        if ( transform.childCount > 0 )
        {
            ShowEmptyEffect( false );
            float temp_len = gridLen * transform.childCount;
            if ( maxLen < 0 )
            {
                UIWidget t_width = GetComponent<UIWidget>();
                if ( t_width != null )
                {
                    maxLen = t_width.width;
                }
            }
            // With the defaults, 10 cards at -80 make -800, well under 3200, so the spacing stays
            // -80.
            if ( Mathf.Abs( temp_len ) > maxLen && maxLen > 0 )
            {
                temp_len = maxLen;
                if ( gridLen < 0 )
                {
                    temp_len = -maxLen;
                }
            }

            float temp_card_len = temp_len / transform.childCount;
            // The row starts at 0 rather than being centred, so it grows from the origin in the
            // direction of gridLen's sign.
            float card_len = 0;



            for ( int i = transform.childCount - 1; i >= 0; i-- )
            {
                // Counts from 1 at the last child, so the last maxShown children pass the test.
                int iii = transform.childCount - i;
                MatchUICard t_card = transform.GetChild( i ).GetComponent<MatchUICard>();
                if ( t_card != null )
                {
                    if ( iii <= maxShown )
                    {
                        NGUITools.SetActive( t_card.gameObject, true );
                        t_card.SetCardPosInLayer( i );
                        // The last child goes one step before the origin. With spacing -80, ReGrid
                        // sends the shown cards to 80, -80, -160 and -240, while ReGridNoAnim
                        // places them at 0, -80, -160 and -240.
                        if ( iii == 1 )
                        {
                            t_card.SetCardPosionAnimX( card_len - temp_card_len, 0.1f, 0.2f );
                        }
                        else
                        {
                            // The second argument grows by 0.1 per card: 0.2, 0.3 and 0.4 for the
                            // second to fourth shown cards, against 0.1 for the last child.
                            t_card.SetCardPosionAnimX( card_len, iii * 0.1f, 0.2f );
                        }
                        card_len += temp_card_len;
                    }
                    else
                    {
                        NGUITools.SetActive( t_card.gameObject, false );
                        // card_len is not advanced here, so every hidden card shares the x that
                        // follows the last shown card.
                        t_card.SetCardPosionX( card_len );
                    }
                    
                }
            }
        }
        else
        {
            ShowEmptyEffect( true );
        }
    }

    public void ReGridNoAnim()
    {
        if ( transform.childCount > 0 )
        {
            ShowEmptyEffect( false );
            float temp_len = gridLen * transform.childCount;
            if ( maxLen < 0 )
            {
                UIWidget t_width = GetComponent<UIWidget>();
                if ( t_width != null )
                {
                    maxLen = t_width.width;
                }
            }
            if ( Mathf.Abs( temp_len ) > maxLen && maxLen > 0 )
            {
                temp_len = maxLen;
                if ( gridLen < 0 )
                {
                    temp_len = -maxLen;
                }
            }

            float temp_card_len = temp_len / transform.childCount;
            float card_len = 0;



            for ( int i = transform.childCount - 1; i >= 0; i-- )
            {
                int iii = transform.childCount - i;
                MatchUICard t_card = transform.GetChild( i ).GetComponent<MatchUICard>();
                if ( t_card != null )
                {
                    if ( iii <= maxShown )
                    {
                        NGUITools.SetActive( t_card.gameObject, true );
                        t_card.SetCardPosInLayer( i );
                        t_card.SetCardPosionX( card_len );
                        card_len += temp_card_len;
                    }
                    else
                    {
                        NGUITools.SetActive( t_card.gameObject, false );
                        t_card.SetCardPosionX( card_len );
                    }

                }
            }
        }
        else
        {
            ShowEmptyEffect( true );
        }
    }

    void ShowEmptyEffect( bool is_no_card )
    {
        NGUITools.SetActive( effNoCard, is_no_card );
    }
}
