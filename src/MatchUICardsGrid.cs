/*
 * Spreads the child MatchUICard objects in a centred horizontal row and sets only each card's x.
 * Cards are gridLen apart, and the whole row is capped at maxLen. A negative maxLen is overwritten
 * with the UIWidget width on first use, and later calls reuse that stored width.
 */
using UnityEngine;

public class MatchUICardsGrid : BaseMatchUIGrid {
    public float maxLen;
    public float gridLen = 360f;

    void OnEnable () {
    }

    [ContextMenu( "Execute" )]
    public override void ReGrid( int flag = 0 )
    {

        if ( transform.childCount > 0)
        {
            float temp_len = gridLen * transform.childCount;
            if ( maxLen < 0 )
            {
                UIWidget t_width = GetComponent<UIWidget>();
                if ( t_width != null )
                {
                    maxLen = t_width.width;
                }
            }
            // There is no cap when maxLen is zero, or still negative because no UIWidget exists. A
            // negative gridLen keeps its sign. For example, 3 cards at 360 make 1080; capped at
            // 900, the cards land at x -300, 0 and 300.
            if ( Mathf.Abs( temp_len ) > maxLen && maxLen > 0 )
            {
                temp_len = maxLen;
                if ( gridLen < 0 )
                {
                    temp_len = -maxLen;
                }
            }

            float temp_card_len = temp_len / transform.childCount;
            float card_len = temp_card_len / 2f - temp_len / 2f;



            for ( int i = 0; i < transform.childCount; i++ )
            {
                MatchUICard t_card = transform.GetChild( i ).GetComponent<MatchUICard>();
                if ( t_card != null )
                {
                    t_card.SetCardPosionX( card_len );

                    card_len += temp_card_len;
                }
            }
        }
    }


}
