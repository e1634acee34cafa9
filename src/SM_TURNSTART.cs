/// <summary>
/// Starts a player's turn. It records duelId as the current player, refreshes every player's skill
/// display, and removes a token from the starting player's creatures whose state has bit 0x10 set,
/// then queues the turn banner. When the static match state is 3, it also sets the end-turn control
/// and runs the human or AI turn routine before queuing a phase change.
/// </summary>
public class SM_TURNSTART : BaseServerPacket
{
	public const int opCode = 6;

	public const string opCommand = "turnStart";

	public int duelId;

	public SM_TURNSTART(IPacketReader reader)
	{
		duelId = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_TURNSTART(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = (BaseMatchEngine)n_engine;
		baseMatchEngine.iCurrentPlayer = duelId;
		baseMatchEngine.iActionManager.AddCheckGuild(9);
		for (int i = 0; i < baseMatchEngine.iPlayerCount; i++)
		{
			if (i == baseMatchEngine.iCurrentPlayer)
			{
				// Only the current player's skill shows its actCount; every other player is shown
				// with 1.
				baseMatchEngine.iUIMatch.SetPlayerSkill(i, baseMatchEngine.iPlayers[i].playerSkill.actCount, 0);
			}
			else
			{
				baseMatchEngine.iUIMatch.SetPlayerSkill(i, 1, 0);
			}
			for (int j = 0; j < baseMatchEngine.iPlayers[i].playerCreaters.Count; j++)
			{
				MatchCard matchCard = baseMatchEngine.iPlayers[i].playerCreaters[j];
				// Bits 16–19 of cardPos give the zone's player index, so cardPos 0x20005 yields 2.
				int num = matchCard.cardPos & 0xF0000;
				num >>= 16;
				// A token is removed only when bit 0x10 of state is set and the creature sits in
				// the zone of the player starting the turn; state 0x13 passes the first test,
				// state 0x03 does not.
				if ((matchCard.state & 0x10) == 16 && duelId == num)
				{
					matchCard.RemoveToken(0, 0, baseMatchEngine.iActionManager);
				}
			}
		}
		// AddShowTurn receives 0 on the local player's turn and 1 on another player's.
		if (duelId == baseMatchEngine.iPlayerId)
		{
			baseMatchEngine.iActionManager.AddShowTurn(0, 1f);
			if (BaseMatchEngine.iMatchState == 3)
			{
				baseMatchEngine.iUIMatch.SetEndTurn(-1);
				baseMatchEngine.DoHumanTurn();
				// The phase change is queued after DoHumanTurn, using the current player set at
				// the top of this method.
				baseMatchEngine.iActionManager.AddChangePhase(baseMatchEngine.iCurrentPlayer, BaseMatchEngine.iMatchState, 0f);
			}
		}
		else
		{
			baseMatchEngine.iActionManager.AddShowTurn(1, 1f);
			if (BaseMatchEngine.iMatchState == 3)
			{
				baseMatchEngine.iActionManager.AddShowTurn(1, 1f);
				baseMatchEngine.iUIMatch.SetEndTurn(0);
				baseMatchEngine.DoAITurn(0);
				// As in the local branch, the phase change follows the turn routine, here
				// DoAITurn.
				baseMatchEngine.iActionManager.AddChangePhase(baseMatchEngine.iCurrentPlayer, BaseMatchEngine.iMatchState, 0f);
			}
		}
	}
}
