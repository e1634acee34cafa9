/*
 * Stacks every child card at the origin and changes only the layer order. By default the first
 * child gets index childCount - 1; bit 0 of flag keeps child order instead.
 */
using UnityEngine;

public class MatchUIGraveGrid : BaseMatchUIGrid {
    public override void ReGrid( int flag = 0 )
    {
        for ( int i = 0; i < transform.childCount; i++ )
        {
            MatchUICard t_card = transform.GetChild( i ).GetComponent<MatchUICard>();
            if ( t_card != null )
            {
                int iii = i;
                if ( ( flag & 1 ) == 0 )
                {
                    iii = (transform.childCount - i - 1);
                }
                t_card.SetCardPosInLayer( iii );
                t_card.SetCardPosion( Vector3.zero );
            }
        }
    }
}
