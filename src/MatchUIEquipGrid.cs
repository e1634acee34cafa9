/*
 * Moves each child card to the entry of pos indexed by its card's baseType1, so cards of one type
 * share a spot. pos needs an entry for every baseType1 value that occurs.
 */
using UnityEngine;

public class MatchUIEquipGrid : BaseMatchUIGrid {
    public Vector3[] pos;
    public override void ReGrid( int flag = 0 )
    {
        for ( int i = 0; i < transform.childCount; i++ )
        {
            MatchUICard t_card = transform.GetChild( i ).GetComponent<MatchUICard>();
            if ( t_card != null )
            {
                t_card.SetCardPosion( pos[(int)t_card.GetCardData().cBase.baseType1] );
            }
        }
    }
}
