/*
 * Sets up a new duel from the server's duelist list. The constructor copies each protoDuelist into
 * an SMS_USER. RunImpl resets the match state and clears the card map, then builds a MatchPlayer
 * per user at the index of its duelId. It also finds the local user and hands the players to the
 * match UI.
 */
using message;
using System.Collections.Generic;

public class SM_DUELSTART : BaseServerPacket
{
	public long timeStamp;

	public SMS_USER[] users;

	public const int opCode = 2;

	public const string opCommand = "duelStart";

	public SM_DUELSTART(IPacketReader reader)
	{
		Message message = ((ProtoPacketReader)reader).GetProto() as Message;
		timeStamp = message.p_ll_1;
		List<protoDuelist> duelists = message.duelists;
		int count = duelists.Count;
		users = new SMS_USER[count];
		for (int i = 0; i < count; i++)
		{
			users[i] = new SMS_USER(duelists[i]);
		}
		// Set to 1 while parsing, before RunImpl runs; SM_GAMEOVER later sets it to 2.
		BaseMatchEngine.mIsGameEnded = 1;
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_DUELSTART(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine.iMatchState = 0;
		BaseGameEngine.GetController().OnDuelStart();
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		baseMatchEngine.iPlayerCount = users.Length;
		// Players are stored by duelId, so each duelId must lie between 0 and the user count minus
		// one.
		baseMatchEngine.iPlayers = new MatchPlayer[baseMatchEngine.iPlayerCount];
		baseMatchEngine.iCardMap.Clear();
		for (int i = 0; i < users.Length; i++)
		{
			baseMatchEngine.iPlayers[users[i].duelId] = users[i].CreatePlayer();
			// If no user matches iUId, iPlayerId keeps its previous value.
			if (users[i].uId == baseMatchEngine.iUId)
			{
				baseMatchEngine.iPlayerId = users[i].duelId;
				BaseGameEngine.GetController().lastMatch.headId = users[i].heroId;
			}
			baseMatchEngine.iPlayers[users[i].duelId].SetPlayerType(users[i].duelType);
		}
		baseMatchEngine.iUIMatch.Reset(baseMatchEngine.iPlayers, baseMatchEngine.iPlayerId);
	}
}
