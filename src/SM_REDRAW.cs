/*
 * Applies the server's answer to a redraw request. It always stores the remaining redraw count. On
 * success it returns the player's whole hand to the deck and queues the redraw animation with the
 * removed card ids.
 */
using System.Collections.Generic;
using UnityEngine;
using message;
using Proto;

public class SM_REDRAW : BaseServerPacket
{
    public const int opCode = 5;
    public const string opCommand = "redraw";

    public int redrawState;
    public int duelId;
    public int redrawCount;
    
    public SM_REDRAW(IPacketReader reader)
    {
        redrawState = reader.ReadSucc();
        duelId = reader.ReadI();
        redrawCount = reader.ReadI();
    }

    public static BaseServerPacket CreatePacket(IPacketReader reader)
    {
        SM_REDRAW p = new SM_REDRAW(reader);
        return p;
    }
    
    public override int GetOpCode()
    {
        return opCode;
    }

    public override void RunImpl(INetEngine n_engine)
    {
        BaseMatchEngine tPngine = n_engine as BaseMatchEngine;
        tPngine.iRedrawCount = redrawCount;
        if (redrawState == 0)
        {
            // For each hand card, a 0 placeholder is appended to the deck and the card is dropped
            // from the card map. The ids are collected before the hand is cleared because the
            // animation still needs them; for example, a 4-card hand adds four zeros to
            // playerDecks.
            int count = tPngine.iPlayers[duelId].playerHands.Count;
           
            int[] redrawCardList = new int[count];
            for (int i = 0; i < count; i++)
            {
                redrawCardList[i] = tPngine.iPlayers[duelId].playerHands[i].matchId;
                tPngine.iPlayers[duelId].playerDecks.Add(0);
                tPngine.iCardMap.Remove(redrawCardList[i]);
            }
            tPngine.iPlayers[duelId].playerHands.Clear();
            tPngine.iActionManager.AddRedraw(duelId, redrawCardList, redrawCount);
        }
        else
        {
            UnityEngine.Debug.LogError("SM_REDRAW error " + redrawState);
        }
    }
}
