/*
 * Ends the match and records its results. The constructor does most of the work: it sets the ended
 * flag, copies level, experience, money, gold, rewards, ladder and hero data into the controller's
 * lastMatch, and reports each reward as a resource change. RunImpl sets the match state to 5 and
 * uses state and the winner or loser id to decide how the match ended for the local user. It then
 * queues the game-over action with the matching players and stores winState.
 */
using message;

public class SM_GAMEOVER : BaseServerPacket
{
	public int state;

	public long winnerId;

	public long loserId;

	public const int opCode = 18;

	public const string opCommand = "gameEnd";

	public SM_GAMEOVER(IPacketReader reader)
	{
		// Set while parsing, so the flag is already 2 before RunImpl runs.
		BaseMatchEngine.mIsGameEnded = 2;
		GameLastMatch lastMatch = BaseGameEngine.GetController().lastMatch;
		Message proto = ((ProtoPacketReader)reader).GetProto() as Message;
		state = proto.p_int_1;
		lastMatch.level = proto.p_int_2;
		lastMatch.exp = proto.p_int_3;
		lastMatch.type = proto.p_int_4;
		lastMatch.nextBattle = proto.p_int_5;
		winnerId = proto.p_ll_1;
		loserId = proto.p_ll_2;
		// The 64-bit values are cast to int, which keeps only their low 32 bits.
		lastMatch.money = (int)proto.p_ll_3;
		lastMatch.gold = (int)proto.p_ll_4;
		BaseGameEngine.GetController().session = proto.session;
		// Each reward list is replaced rather than appended to, so it holds only this packet's
		// rewards. Every item is also reported through OnResourceChange as it is read.
		lastMatch.rewards = new System.Collections.Generic.List<GameReward>();
		foreach (protoItem rewardItem in proto.reward)
		{
			GameReward item = new GameReward
			{
				rewardType = rewardItem.reward_type,
				rewardSubtype = rewardItem.reward_subtype,
				rewardAmount = rewardItem.reward_amount
			};
			lastMatch.rewards.Add(item);
			BaseGameEngine.GetController().OnResourceChange(item);
		}
		lastMatch.spRewards = new System.Collections.Generic.List<GameReward>();
		foreach (protoItem specialItem in proto.special_reward)
		{
			GameReward item = new GameReward
			{
				rewardType = specialItem.reward_type,
				rewardSubtype = specialItem.reward_subtype,
				rewardAmount = specialItem.reward_amount
			};
			lastMatch.spRewards.Add(item);
			BaseGameEngine.GetController().OnResourceChange(item);
		}
		lastMatch.missionRewards = new System.Collections.Generic.List<GameReward>();
		foreach (protoItem missionItem in proto.mission_reward)
		{
			GameReward item = new GameReward
			{
				rewardType = missionItem.reward_type,
				rewardSubtype = missionItem.reward_subtype,
				rewardAmount = missionItem.reward_amount
			};
			lastMatch.missionRewards.Add(item);
			BaseGameEngine.GetController().OnResourceChange(item);
		}
		// Ladder fields are overwritten only when the message carries ladder data; otherwise
		// earlier values stay.
		if (proto.ladder_info != null)
		{
			lastMatch.ladderVersion = proto.ladder_info.ladder_version;
			lastMatch.ladderGrade = proto.ladder_info.ladder_grade;
			lastMatch.ladderLevel = proto.ladder_info.ladder_level;
			lastMatch.ladderWinStreak = proto.ladder_info.cwins;
			lastMatch.ladderHideScore = proto.ladder_info.score;
		}
		// Only the first hero entry is used.
		if (proto.hero_info != null && proto.hero_info.Count > 0)
		{
			lastMatch.heroInfo = new GameHero
			{
				heroId = proto.hero_info[0].hero_id,
				heroLevel = proto.hero_info[0].hero_level,
				heroExp = proto.hero_info[0].hero_exp,
				winCount = proto.hero_info[0].win_count,
				loseCount = proto.hero_info[0].lose_count,
				drawCount = proto.hero_info[0].draw_count,
				heroSkills = proto.hero_info[0].skills
			};
		}
		// playerData.ticket is updated only when matchType is 3.
		if (lastMatch.matchType == 3)
		{
			BaseGameEngine.GetController().playerData.ticket = proto.instance_ticket;
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_GAMEOVER(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine.iMatchState = 5;
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		GameLastMatch lastMatch = BaseGameEngine.GetController().lastMatch;
		// Collects the match ids passed to the game-over action.
		System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
		// States 1, 2 and 5 decide by the winner id, and 4 and 6 by the loser id. State 3 lists
		// every player. Any other state queues nothing and leaves winState unchanged.
		if (state == 1 || state == 2 || state == 5)
		{
			if (winnerId == baseMatchEngine.iUId)
			{
				// On a win the list holds every player whose playerAllay differs from the local
				// player's; with two players on different sides, that is just the opponent.
				for (int i = 0; i < baseMatchEngine.iPlayers.Length; i++)
				{
					if (baseMatchEngine.iPlayers[i].playerAllay != baseMatchEngine.iPlayers[baseMatchEngine.iPlayerId].playerAllay)
					{
						list.Add(baseMatchEngine.iPlayers[i].matchId);
					}
				}
				baseMatchEngine.iActionManager.AddGameOver(1, list.ToArray(), 2f);
				lastMatch.winState = 1;
			}
			else
			{
				// On a loss the list holds the local player's side, including the local player.
				for (int j = 0; j < baseMatchEngine.iPlayers.Length; j++)
				{
					if (baseMatchEngine.iPlayers[j].playerAllay == baseMatchEngine.iPlayers[baseMatchEngine.iPlayerId].playerAllay)
					{
						list.Add(baseMatchEngine.iPlayers[j].matchId);
					}
				}
				baseMatchEngine.iActionManager.AddGameOver(0, list.ToArray(), 2f);
				lastMatch.winState = 2;
			}
		}
		else if (state == 3)
		{
			for (int k = 0; k < baseMatchEngine.iPlayers.Length; k++)
			{
				list.Add(baseMatchEngine.iPlayers[k].matchId);
			}
			baseMatchEngine.iActionManager.AddGameOver(0, list.ToArray(), 2f);
			lastMatch.winState = 3;
		}
		else if (state == 4 || state == 6)
		{
			// Here any local user who is not the loser is treated as the winner.
			if (loserId != baseMatchEngine.iUId)
			{
				for (int l = 0; l < baseMatchEngine.iPlayers.Length; l++)
				{
					if (baseMatchEngine.iPlayers[l].playerAllay != baseMatchEngine.iPlayers[baseMatchEngine.iPlayerId].playerAllay)
					{
						list.Add(baseMatchEngine.iPlayers[l].matchId);
					}
				}
				baseMatchEngine.iActionManager.AddGameOver(1, list.ToArray(), 2f);
				lastMatch.winState = 1;
			}
			else
			{
				for (int m = 0; m < baseMatchEngine.iPlayers.Length; m++)
				{
					if (baseMatchEngine.iPlayers[m].playerAllay == baseMatchEngine.iPlayers[baseMatchEngine.iPlayerId].playerAllay)
					{
						list.Add(baseMatchEngine.iPlayers[m].matchId);
					}
				}
				baseMatchEngine.iActionManager.AddGameOver(0, list.ToArray(), 2f);
				lastMatch.winState = 2;
			}
		}
	}
}
