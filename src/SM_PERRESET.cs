/*
 * Resets the action state of a hero or a creature from the server. Negative states are clamped to
 * 0, hero ids set the player's attack ability, and card ids overwrite the low four bits of the
 * card's state.
 */
using UnityEngine;
using message;
using Proto;

public class SM_PERRESET : BaseServerPacket
{
    public const int opCode = 15;
   
    public const string opCommand = "reset";
    public int duelId;
    public int cardId;
    public int cardTemp;
    public int state;
    public int skill;

    public SM_PERRESET(IPacketReader reader)
    {
        duelId = reader.ReadI();
        cardId = reader.ReadI();
        cardTemp = reader.ReadI();
        state = reader.ReadI();
        skill = reader.ReadI();
    }

    public static BaseServerPacket CreatePacket(IPacketReader reader)
    {
        SM_PERRESET p = new SM_PERRESET(reader);
        return p;
    }

    public override int GetOpCode()
    {
        return opCode;
    }

    public override void RunImpl(INetEngine n_engine)
    {
        BaseMatchEngine tPngine = n_engine as BaseMatchEngine;
        if (state < 0)
        {
            state = 0;
        }
        // Ids of 10000 and up are heroes, stored as 10000 plus the player index; cardId 10001
        // resets player 1.
        if (cardId >= 10000)
        {
            int playerId = cardId - 10000;
            tPngine.iPlayers[playerId].SetCanAttack(state);
        }
        else
        {
            MatchCard tCard = ((NetMatchPEngine)tPngine).iCardMap[cardId];
            // Masking with 0x7FFFFFF0 keeps the higher flags, such as the 0x10 bit, while
            // replacing bits 0–3: a state of 0x13 with a new value of 2 becomes 0x12.
            tCard.state = (tCard.state & 0x7FFFFFF0) + state;
        }
    }
}
