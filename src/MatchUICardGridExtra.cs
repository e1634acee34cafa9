/*
 * Lays out the child MatchUICard objects in one of two modes, chosen by MatchUIMain.iIsCardOrder.
 * When that value is 0, the cards fan along an arc of the given radius, and each card is rotated
 * by its angle. The total spread is gridAngel per card, capped at maxAngel. In the other mode the
 * cards sit in a straight, centred, unrotated row gridLen apart, squeezed to fit the UIWidget
 * width. Both modes give each card a layer index. By default that index counts from the last
 * child, and bit 0 of flag keeps child order instead.
 */
using UnityEngine;

public class MatchUICardGridExtra : BaseMatchUIGrid {
    public float maxAngel = 45f;
    public float gridAngel = 15f;
    public float radius = 1800f;
    public float gridLen = 900f;

    void OnEnable () {
    }

    [ContextMenu( "Execute" )]
    public override void ReGrid( int flag = 0 )
    {
        if ( MatchUIMain.iIsCardOrder == 0 )
        {
            float temp_angel = gridAngel * transform.childCount;
            // The cap applies only when maxAngel is positive; zero or a negative value leaves the
            // spread uncapped.
            if ( Mathf.Abs( temp_angel ) > maxAngel && maxAngel > 0 )
            {
                temp_angel = maxAngel;
            }

            // The angles are symmetric around 0. For example, 4 cards at 15 degrees give 60,
            // capped to 45. Each card then gets 11.25 degrees, starting at 5.625 - 22.5 = -16.875
            // and stepping to -5.625, 5.625 and 16.875.
            float temp_card_angel = temp_angel / transform.childCount;
            float card_angel = temp_card_angel / 2f - temp_angel / 2f;

            float card_angel_rad = temp_card_angel * Mathf.Deg2Rad;
            float angel_rad = card_angel * Mathf.Deg2Rad;
            float y = 0f;
            float z = 0f;



            for ( int i = transform.childCount - 1; i >= 0; i-- )
            {
                MatchUICard t_card = transform.GetChild( i ).GetComponent<MatchUICard>();
                if ( t_card != null )
                {
                    int iii = transform.childCount - i - 1;
                    if ( ( flag & 1 ) > 0 )
                    {
                        iii = i;
                    }
                    t_card.SetCardPosInLayer( iii );


                    // Places the card on a circle whose centre lies radius below the origin, so a
                    // card at angle 0 sits at the origin and outer cards drop. For example, at
                    // 16.875 degrees and radius 1800, x is about -522 and y about 1722 - 1800 =
                    // -78.
                    z = Mathf.Sin( angel_rad ) * radius;
                    y = Mathf.Cos( angel_rad ) * radius;
                    t_card.SetCardPosion( new Vector3( -z, y - radius, t_card.transform.localScale.z ) );

                    t_card.SetCardAngel( new Vector3( 0, 0, card_angel ) );
                    card_angel += temp_card_angel;
                    angel_rad += card_angel_rad;
                }
            }
        }
        else
        {
            float temp_len = gridLen * transform.childCount;



            // Clamps the row to the widget width and keeps the sign of gridLen. For example, 5
            // cards at 900 give 4500, clamped to a width of 2000, so the spacing is 400 and the
            // first x is 200 - 1000 = -800.
            if ( Mathf.Abs( temp_len ) > GetComponent<UIWidget>().width )
            {
                temp_len = GetComponent<UIWidget>().width;
                if ( gridLen < 0 )
                {
                    temp_len = -GetComponent<UIWidget>().width;
                }
            }

            float temp_card_len = temp_len / transform.childCount;
            float card_len = temp_card_len / 2f - temp_len / 2f;

            

            for ( int i = 0; i < transform.childCount; i++ )
            {
                MatchUICard t_card = transform.GetChild( i ).GetComponent<MatchUICard>();
                if ( t_card != null )
                {
                    int iii = i;
                    if ( ( flag & 1 ) == 0 )
                    {
                        iii = transform.childCount - i - 1;
                    }

                    t_card.SetCardPosInLayer( iii );
                    t_card.SetCardPosion( new Vector3( card_len, 0f, t_card.transform.localScale.z ) );

                    t_card.SetCardAngel( Vector3.zero );

                    card_len += temp_card_len;
                }
            }
        }
    }
    
   
}
