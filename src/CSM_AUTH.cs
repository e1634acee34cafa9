/*
 * Builds the protobuf login packet for a match. The constructor fixes hero, skill and opponent ids
 * at 1 and picks an avatar. WriteImpl fills the shared proto message with the player's uid, the
 * match session, the game type and a single deck built from the given cards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using message;

public class CSM_AUTH : BaseClientPacket
{
    public const Int32 opCode = 2002;
    public const String opCommand = "coreLogin";
		
	public Int32[] baseCards;
	public Int32 gameType;
    public Int32 heroId;
    public Int32 skillId;
    public Int64 oppId;
    public Int32 avatar;

    public CSM_AUTH(Int32[] baseCards 
        , Int32 g_type 
        )
    {
        this.baseCards = baseCards; 
        this.gameType = g_type;
        this.heroId = 1;
        this.skillId = 1;
        this.oppId = 1;
        // The integer overload of Random.Range excludes its upper bound, so avatar falls between 1
        // and 30.
        this.avatar = (int)UnityEngine.Random.Range(1, 31);//随机头像
    }

    protected override void WriteImpl()
    {
        Message packet = ((ProtoPacketWriter)this.iPacketWriter).GetProto();
        packet.cmd = opCode;
        packet.uid = BaseGameEngine.GetController().playerData.uId;
        packet.session = BaseGameEngine.GetController().matchSession;
        packet.p_int_1 = gameType;
        protoDeck buildDeck = new protoDeck();
        buildDeck.deck_id = 1;
        buildDeck.deck_name = "Deck";
        buildDeck.hero_id = heroId;
        buildDeck.deck_cards.AddRange(baseCards);
        packet.decks.Add(buildDeck);
        packet.p_int_2 = skillId;
        packet.p_int_3 = avatar;
        packet.p_ll_1 = oppId;
        packet.p_string_1 = "P1";
    }
}
