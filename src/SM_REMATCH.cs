/*
 * Restores a whole duel from a protobuf snapshot. The constructor copies the turn, phase, duel
 * type, duelist list and global enchant out of the Message. RunImpl rebuilds the players and card
 * map from scratch and resets the match UI. It then replays persistent effects, tokens and
 * creature stats through the action manager, restarts the turn if the phase is 3, and queues the
 * phase display.
 */
using System.Collections.Generic;
using UnityEngine;
using message;
using Proto;

public class SM_REMATCH : BaseServerPacket
{
    public const int opCode = 58;
	
    public const string opCommand = "reMatch";

    public long timeStamp;

    /// <summary>
    /// There is one record per duelist; each duel_id must be a valid index into the players array
    /// built in RunImpl.
    /// </summary>
    private List<protoRestoreDuelist> duelist;

    public short phase;
    public int duelId;
    public int duelType;

    /// <summary>
    /// A card_index below 0 means no global enchant is in play.
    /// </summary>
    private protoRestoreCard globEchant;

	
	public SM_REMATCH(IPacketReader reader)
	{
        // The reader must be a ProtoPacketReader, since the direct cast throws otherwise; a proto
        // that is not a Message leaves p null.
        Message p = ((ProtoPacketReader)reader).GetProto() as Message;

		timeStamp = p.p_ll_1;
        duelist = p.restore_duel.duelist;
        phase = (short)(p.restore_duel.phase);
        duelId = p.restore_duel.whose_turn;
        duelType = p.restore_duel.duel_type;
        globEchant = p.restore_duel.global_enchant;
        // This static flag is set when the packet is parsed, before RunImpl runs.
        BaseMatchEngine.mIsGameEnded = 1;

	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_REMATCH p = new SM_REMATCH(reader);
		
		return p;
	}
	
	public override int GetOpCode()
    {
        return opCode;
    }
	
	public override void RunImpl(INetEngine n_engine)
	{
        BaseGameEngine.GetController().OnDuelStart();
        BaseMatchEngine tPngine = n_engine as BaseMatchEngine;
        // whose_turn becomes iCurrentPlayer; the local seat is found separately below by matching
        // uid.
        tPngine.iCurrentPlayer = duelId;
        BaseMatchEngine.iMatchState = phase;

        // The players array is sized by the duelist count and filled by duel_id, so duel ids must
        // run from 0 to count - 1. Clearing the card map drops every card known before the
        // restore.
        tPngine.iPlayerCount = duelist.Count;
        tPngine.iPlayers = new MatchPlayer[tPngine.iPlayerCount];
        tPngine.iCardMap.Clear();

        // Board cards (creatures, equipment, enchants and traps, but not hand or grave cards) are
        // kept here for a second pass after the UI reset.
        List<protoRestoreCard> allCreates = new List<protoRestoreCard>();

        for (int i = 0; i < duelist.Count; i++)
        {
            int tPid = duelist[i].duel_id;
            tPngine.iPlayers[tPid] = CreatePlayer(duelist[i]);
            
            if (duelist[i].uid == tPngine.iUId)
            {
                tPngine.iPlayerId = tPid;
                
                BaseGameEngine.GetController().lastMatch.headId = duelist[i].hero_id;
                BaseGameEngine.GetController().lastMatch.matchSkill = duelist[i].skill_id;

                for (int j = 0; j < duelist[i].hand.Count; j++)
                {
                    // Local hand cards get their template ids. Opponent hand cards below pass
                    // false, so they get a template only when IsAIReCard returns true.
                    MatchCard tCard = CreateCard(duelist[i].hand[j], tPid, tPngine, true);
                    
                    tPngine.iPlayers[tPid].playerHands.Add(tCard);
                    // Hand positions put the player in bits 16–19, zone 1 as 512 and the slot in
                    // the low bits: player 1, slot 2 gives 65536 + 512 + 2 = 66050.
                    tCard.cardPos = (tCard.cardPos & 0X0FF0F000) + (tPid << 16) + 512 + j;
                    tPngine.iCardMap.Add(tCard.matchId, tCard);
                }
            }
            else
            {
				
				
                for (int j = 0; j < duelist[i].hand.Count; j++)
                {
                    MatchCard tCard = CreateCard(duelist[i].hand[j], tPid, tPngine,false);
                    tPngine.iPlayers[tPid].playerHands.Add(tCard);
                    tCard.cardPos = (tCard.cardPos & 0X0FF0F000) + (tPid << 16) + 512 + j;
                    tPngine.iCardMap.Add(tCard.matchId, tCard);
                }
            }

            for (int j = 0; j < duelist[i].creature.Count; j++)
            {
                // No flag is passed here, so need_reset defaults to true and board cards always
                // get their template id.
                MatchCard tCard = CreateCard(duelist[i].creature[j], tPid, tPngine);

                tPngine.iPlayers[tPid].playerCreaters.Add(tCard);
                SetCard(duelist[i].creature[j], tCard, tPid, 2, j);
                allCreates.Add(duelist[i].creature[j]);
                tPngine.iCardMap.Add(tCard.matchId, tCard);
            }

            for (int j = 0; j < duelist[i].equipment.Count; j++)
            {
                MatchCard tCard = CreateCard(duelist[i].equipment[j], tPid, tPngine);
                tPngine.iPlayers[tPid].playerEquipmets.Add(tCard);
                SetCard(duelist[i].equipment[j], tCard, tPid, 3, j);
                allCreates.Add(duelist[i].equipment[j]);
                tPngine.iCardMap.Add(tCard.matchId, tCard);
            }
            for (int j = 0; j < duelist[i].enchant.Count; j++)
            {
                MatchCard tCard = CreateCard(duelist[i].enchant[j], tPid, tPngine);
                tPngine.iPlayers[tPid].playerEnchants.Add(tCard);
                SetCard(duelist[i].enchant[j], tCard, tPid, 4, j);
                allCreates.Add(duelist[i].enchant[j]);
                tPngine.iCardMap.Add(tCard.matchId, tCard);
            }
            for (int j = 0; j < duelist[i].trap.Count; j++)
            {
                MatchCard tCard = CreateCard(duelist[i].trap[j], tPid, tPngine);
                tPngine.iPlayers[tPid].playerTraps.Add(tCard);
                SetCard(duelist[i].trap[j], tCard, tPid, 5, j);
                allCreates.Add(duelist[i].trap[j]);
                tPngine.iCardMap.Add(tCard.matchId, tCard);
            }
            for (int j = 0; j < duelist[i].grave.Count; j++)
            {
                MatchCard tCard = CreateCard(duelist[i].grave[j], tPid, tPngine);
                tPngine.iPlayers[tPid].playerGraveyades.Add(tCard);

                // Grave cards use 0x0C00, zone 6 under the same 9-bit shift, plus their slot; no
                // stats are copied for them.
                tCard.cardPos = (tCard.cardPos & 0X0FF0F000) + (tPid << 16) + 0X0C00 + j;
                tPngine.iCardMap.Add(tCard.matchId, tCard);
            }
        }

        // The UI is reset only after every player and card exists. The pass below also depends on
        // the cards being in iCardMap.
        tPngine.iUIMatch.Reset(tPngine.iPlayers, tPngine.iPlayerId);
        if (globEchant.card_index >= 0)
        {
            tPngine.iGlobeEchantId = globEchant.card_index;
            tPngine.iGlobeEchantTempId = globEchant.card_id;
            tPngine.iActionManager.AddSetGlobeEchant(0.8f);
            tPngine.iActionManager.AddEnableGlobeEchant(globEchant.card_id, 1f);
        }

        // In this second pass, summon-sick cards get continuous effect 0, cards of baseType 0 get
        // their permanent effects, and snapshot tokens are replayed. Stats are then queued with a
        // flag that compares the owner in bits 16–19 with the player whose turn it is, not with
        // the local seat.
        for (int i = 0; i < allCreates.Count; i++)
        {
            MatchCard tCard = tPngine.iCardMap[allCreates[i].card_index];
            if (allCreates[i].summon_sick == 1)
            {
                tCard.AddContEff(0, 0, 0, tPngine.iActionManager);
            }
            if (tCard.cBase.baseType == 0)
            {
                tCard.CardToPermanentEff(tPngine.iActionManager);
            }

            for (int j = 0; j < allCreates[i].tokens.Count; j++)
            {
                protoRestoreToken tToken = allCreates[i].tokens[j];
                tCard.AddToken(tToken.token_id, tToken.token_amount, tToken.token_param, tToken.token_type, tToken.token_global_id, 0, tPngine.iActionManager);
            }

            int playerId = (tCard.cardPos & 0X000F0000) >> 16;
            bool playerIsMy = (playerId == tPngine.iCurrentPlayer);

            tPngine.iActionManager.AddCreatureState(tCard.matchId, tCard.hp, tCard.maxHp, tCard.attack, playerIsMy);
        }
        

        for (int i = 0; i < duelist.Count; i++)
        {
            // Hero tokens come from hero[0], which every duelist must have because CreatePlayer
            // also reads it. They are applied to iPlayers[i] by list position.
            for (int j = 0; j < duelist[i].hero[0].tokens.Count; j++)
            {
                protoRestoreToken tToken = duelist[i].hero[0].tokens[j];
                tPngine.iPlayers[i].AddToken(tToken.token_id, tToken.token_amount, tToken.token_param, tToken.token_type, tToken.token_global_id, 0, tPngine.iActionManager);
            }
        }

        // Only phase 3 hands control to the local or remote turn routine here, as SM_PHASE does on
        // entering phase 3.
        if (BaseMatchEngine.iMatchState == 3)
        {
            if (tPngine.iCurrentPlayer == tPngine.iPlayerId)
            {
                tPngine.iUIMatch.SetEndTurn(-1);
                tPngine.DoHumanTurn();
            }
            else
            {
                tPngine.DoAITurn();
            }
        }
		
        BaseGameEngine.GetController().OnMatchStart();
        tPngine.iActionManager.AddChangePhase(tPngine.iCurrentPlayer, BaseMatchEngine.iMatchState, 0f);
	}

    /// <summary>
    /// Copies stats from the snapshot and packs the position: player in bits 16–19, zone shifted
    /// left by 9, slot in the low bits. Because cardPos is first set to the small zone number, the
    /// 0x0FF0F000 mask clears it, so player 1, zone 2, slot 3 gives 65536 + 1024 + 3 = 66563. The
    /// low four bits of action_limit are OR'd into state, and summon sickness sets 0x10.
    /// </summary>
    private void SetCard(protoRestoreCard protoCard, MatchCard card,int p_id, int pos, int ind)
    {
        card.attack = protoCard.power;
        card.cardPos = pos;
        card.hp = protoCard.life;
        card.maxHp = protoCard.life_limit;
        card.state |= protoCard.action_limit & 15;
        if (protoCard.summon_sick == 1)
        {
            card.state |= 0x000010;
        }
        card.cardPos = (card.cardPos & 0X0FF0F000) + (p_id << 16) + (pos << 9) + ind;
    }

    /// <summary>
    /// Uses the template id when need_reset is true or IsAIReCard returns true; otherwise the card
    /// is initialised from its index and owner only.
    /// </summary>
    private MatchCard CreateCard(protoRestoreCard protoCard,int p_id,BaseMatchEngine engine,bool need_reset=true)
    {
        MatchCard c = new MatchCard();
		
		if( need_reset || engine.IsAIReCard() )
		{
			c.TestInit(protoCard.card_index, protoCard.card_id, p_id);
		}
		else
		{
			c.TestInit(protoCard.card_index,p_id);
		}
		
        return c;
    }

    /// <summary>
    /// matchId is 10000 plus the duel id, the value other messages treat as a hero target. A card
    /// back of 0 falls back to the locally selected one, and hero life, attack limit and skill
    /// cooldown come from hero[0].
    /// </summary>
    private MatchPlayer CreatePlayer(protoRestoreDuelist protoUser)
    {
        MatchPlayer p = new MatchPlayer(protoUser.deck_size);

        p.uId = protoUser.uid;
        p.playerLadder = protoUser.param_1;
        p.playerName = protoUser.user_name;
        p.playerHp = protoUser.hero[0].life;
        p.playerMaxHp = protoUser.hero[0].life_limit;
        p.playerMp = protoUser.mana;
        p.playerMaxMp = protoUser.mana_limit;
        p.playerId = protoUser.duel_id;
        p.matchId = 10000 + p.playerId;
        p.playerAllay = protoUser.duel_id;
        p.playerAvatar = protoUser.avatar;
        p.playerHero = protoUser.hero_id;

        p.playerCardBack = protoUser.card_back;
        if (p.playerCardBack == 0)
        {
            p.playerCardBack = BaseGameEngine.GetController().playerData.selectedCardBack;
        }

        p.SetCanAttack(protoUser.hero[0].action_limit);
        p.playerSkill = new MatchPlayerSkill();
        p.playerSkill.actCount = protoUser.hero[0].skill_limit;
        p.playerSkill.skillBase = GameLoader.Instance().GetGameSkill(protoUser.skill_id);
        return p;
    }
	
}
