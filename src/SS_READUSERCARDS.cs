/*
 * Rebuilds the player's card collection from a protobuf reply. The constructor replaces
 * playerData.cards with a new dictionary keyed by card id, whatever the status, and RunImpl only
 * reports a nonzero status through OnNetError.
 */
using UnityEngine;
using System.Collections.Generic;

public class SS_READUSERCARDS : BaseServerPacket
{
        public const int opCode = 1004;
        public const string opCommand = "loadCards";

        public int succ;

        public SS_READUSERCARDS(IPacketReader reader)
		{
            message.Message protoMsg = ((ProtoPacketReader)reader).GetProto() as message.Message;
            this.succ = protoMsg.succ;
            List<message.protoCard> usercards = protoMsg.cards;
            BaseGameEngine.GetController().playerData.cards = new Dictionary<int, IDataCardContain>();
            for(int i=0; i<usercards.Count; i++)
            {
                GameCard card = new GameCard();
                card.card_id = usercards[i].card_id;
                // card_num is clamped to 255 so it fits the byte cardCount: 300 becomes 255, while
                // 12 stays 12.
                if (usercards[i].card_num > 255)
                {
                    card.cardCount = 255;
                }
                else
                {
                    card.cardCount = (byte)usercards[i].card_num;
                }
                // The indexer overwrites on a repeated card id, so the last entry for an id wins.
                BaseGameEngine.GetController().playerData.cards[card.card_id] = card;
            }
		}
		
		public static BaseServerPacket CreatePacket(IPacketReader reader)
		{
			return new SS_READUSERCARDS(reader);
		}
		
		public override int GetOpCode()
		{
			return opCode;
		}
		
        public override void RunImpl(INetEngine engine)
        {
            if (succ == 0)
            {

            }
            else
            {
                BaseGameEngine.GetController().OnNetError(succ);
            }
        }
}
