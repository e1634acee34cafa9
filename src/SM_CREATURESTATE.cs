/// <summary>
/// Overwrites attack, HP, max HP and state for a creature or a player from a server status packet,
/// then queues the matching UI update. Ids above 5000 address a player, found by subtracting 10000.
/// Other ids are looked up in iCardMap.
/// </summary>
public class SM_CREATURESTATE : BaseServerPacket
{
	public int card_id;

	public int att;

	public int hp;

	public int hpMax;

	public int state;

	public const int opCode = 10;

	public const string opCommand = "creatureStatus";

	public SM_CREATURESTATE(IPacketReader reader)
	{
		card_id = reader.ReadI();
		att = reader.ReadI();
		hp = reader.ReadI();
		hpMax = reader.ReadI();
		state = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_CREATURESTATE(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		bool flag = false;
		int playerIndex = 0;
		if (state < 0)
		{
			// Negative states are clamped to 0 before use.
			state = 0;
		}
		if (card_id > 5000)
		{
			// For example, card_id 10001 addresses player 1.
			playerIndex = card_id - 10000;
			MatchPlayer matchPlayer = baseMatchEngine.iPlayers[playerIndex];
			matchPlayer.playerHp = hp;
			matchPlayer.playerMaxHp = hpMax;
			matchPlayer.playerAtt = att;
			matchPlayer.SetCanAttack(state);
		}
		else
		{
			MatchCard matchCard = (baseMatchEngine as NetMatchPEngine).iCardMap[card_id];
			matchCard.attack = att;
			matchCard.hp = hp;
			matchCard.maxHp = hpMax;
			// A card whose low four state bits are all set keeps them. Otherwise those bits are
			// replaced by the new state, so 0x25 with state 3 becomes 0x23; the mask also clears
			// the sign bit.
			if ((matchCard.state & 0xF) != 15)
			{
				matchCard.state = (matchCard.state & 0x7FFFFFF0) + state;
			}
			playerIndex = (matchCard.cardPos & 0xF0000) >> 16;
			matchCard.CheckBloodToken(baseMatchEngine.iActionManager);
		}
		// The flag tells the queued update whether the owner is the current player.
		flag = playerIndex == baseMatchEngine.iCurrentPlayer;
		baseMatchEngine.iActionManager.AddCreatureState(card_id, hp, hpMax, att, flag, 0f);
	}
}
