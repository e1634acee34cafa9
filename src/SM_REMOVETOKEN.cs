/*
 * Removes a token from a hero or a card as the server instructs. matchId names the token and is
 * passed to that hero's or card's RemoveToken together with the action manager.
 */
using UnityEngine;
using message;
using Proto;

public class SM_REMOVETOKEN : BaseServerPacket
{
    public const int opCode = 43;
    public const string opCommand = "removeToken";
    public int duelId;
    public int cardId;
    public int cardTemp;
    public int matchId;

    public SM_REMOVETOKEN(IPacketReader reader)
    {
        duelId = reader.ReadI();
        cardId = reader.ReadI();
        cardTemp = reader.ReadI();
        matchId = reader.ReadI();
    }

    public static BaseServerPacket CreatePacket(IPacketReader reader)
    {
        SM_REMOVETOKEN p = new SM_REMOVETOKEN(reader);
        return p;
    }

    public override int GetOpCode()
    {
        return opCode;
    }

    public override void RunImpl(INetEngine n_engine)
    {
        BaseMatchEngine tPngine = n_engine as BaseMatchEngine;
        if (cardId > 5000)
        {
            // Ids above 5000 are heroes. The low four bits give the player index because 10000 is
            // a multiple of 16, so 10001 & 0xF = 1.
            int pId = cardId & 0XF;
            tPngine.iPlayers[pId].RemoveToken(matchId, tPngine.iActionManager);
        }
        else
        {
            MatchCard tCard = ((NetMatchPEngine)tPngine).iCardMap[cardId];
            tCard.RemoveToken(cardId, matchId, tPngine.iActionManager);
        }
    }
}
