/*
 * Holds cards in a fixed set of slots placed at the entries of pos, with one door animation per
 * slot in sprDoors. AddCard puts a card into the first empty slot and replays that slot's door
 * from its beginning. RemoveCard clears the card's slot and sets its door to the ending. ReGrid
 * moves each held card to its slot's position. Start must run before the other methods, because it
 * sizes the slot array.
 */
using UnityEngine;

public class MatchUICardsSlotGrid : BaseMatchUIGrid {
    public Vector3[] pos;
    MatchUICard[] iCards;
    public UISpriteAnimExtra[] sprDoors;

    // Use this for initialization
    void Start () {
        iCards = new MatchUICard[pos.Length];
        for(int i = 0; i < iCards.Length; i++)
        {
            iCards[i] = null;
        }
    }

    public override void ReGrid( int flag = 0 )
    {
        for ( int i = 0; i < iCards.Length; i++ )
        {
            if ( iCards[i] != null )
            {
                iCards[i].SetCardPosion( pos[i] );
            }
        }
    }

    public void AddCard( MatchUICard card )
    {
        // When every slot is full, the card is not stored and no door changes. sprDoors needs at
        // least as many entries as pos.
        for ( int i = 0; i < iCards.Length; i++ )
        {
            if ( iCards[i] == null )
            {
                iCards[i] = card;
                NGUITools.SetActive( sprDoors[i].gameObject, true );
                sprDoors[i].ResetToBeginning();
                break;
            }
        }
    }

    public void RemoveCard( MatchUICard card )
    {
        for ( int i = 0; i < iCards.Length; i++ )
        {
            // Clears only the first slot holding this card; a card not held changes nothing.
            if ( iCards[i] == card )
            {
                iCards[i] = null;
                NGUITools.SetActive( sprDoors[i].gameObject, true );
                sprDoors[i].ResetToEnding();
                break;
            }
        }
    }
}
