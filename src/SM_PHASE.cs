/*
 * Drives the client through the match phases the server announces. Phase 0 starts the match. Any
 * other new, positive phase first closes out the phase being left, then records the new one in the
 * static BaseMatchEngine.iMatchState and runs its entry step. Finally it queues a phase-change
 * display for the current player. A phase equal to the stored one is ignored, so duplicate
 * messages do not restart timers or turns.
 */
using UnityEngine;
using message;
using Proto;

public class SM_PHASE : BaseServerPacket
{
    public const int opCode = 3;
    public const string opCommand = "phase";
	
	public short phase;
	public long timeStamp;
	
	public SM_PHASE(IPacketReader reader)
	{
		phase = (short)reader.ReadI();
		timeStamp = reader.ReadL();
	}
	
	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SM_PHASE p = new SM_PHASE(reader);
		return p;
	}
	
	public override int GetOpCode()
    {
        return opCode;
    }

    public override void RunImpl(INetEngine n_engine)
    {
        BaseMatchEngine tPngine = n_engine as BaseMatchEngine;

        // Phase 0 never passes the check below, so it leaves iMatchState unchanged and only starts
        // the match and runs CheckGuild(1).
        if (phase == 0)
        {
            BaseGameEngine.GetController().OnMatchStart();
			tPngine.CheckGuild(1);
        }

        if (phase != BaseMatchEngine.iMatchState && phase > 0)
        {
            // The exit handling reads the old iMatchState, so it must run before the assignment
            // below. Leaving phase 0 ends the redraw with the local hand's match ids; leaving
            // phase 3 on the local turn calls SetEndTurn(0).
            if (BaseMatchEngine.iMatchState == 0)
            {
                int[] changeCardIds = new int[tPngine.iPlayers[tPngine.iPlayerId].playerHands.Count];
                for (int i = 0; i < changeCardIds.Length; i++)
                {
                    changeCardIds[i] = tPngine.iPlayers[tPngine.iPlayerId].playerHands[i].matchId;
                }
                tPngine.iActionManager.AddRedrawEnd(tPngine.iPlayerId, changeCardIds, 0.001f);
				tPngine.iActionManager.AddCheckGuild(8);
            }
            else if (BaseMatchEngine.iMatchState == 3)
            {
                if (tPngine.iCurrentPlayer == tPngine.iPlayerId)
                {
                    tPngine.iUIMatch.SetEndTurn(0);
                }
            }


            BaseMatchEngine.iMatchState = phase;
            
            // Entering phase 3 sets the round timer to RoundMaxTime, or to 0 when round time is
            // off. It then starts the local or the remote turn depending on iCurrentPlayer.
            if (BaseMatchEngine.iMatchState == 3)
            {
                if (tPngine.isRoundTime)
                {
                    tPngine.iRoundTimer = BaseMatchEngine.RoundMaxTime;
                }
                else
                {
                    tPngine.iRoundTimer = 0;
                }
                
                tPngine.iActionManager.AddCheckGuild(5);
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
            else if (BaseMatchEngine.iMatchState == 1)
            {
                // Entering phase 1 runs SetDenfence on every creature of each player except the
                // one whose turn it is. A defence marker is queued only where that call returns
                // true. Entering phase 4 mirrors this with ClearDenfence.
                for (int i = 0; i < tPngine.iPlayerCount; i++)
                {
                    if (i != tPngine.iCurrentPlayer)
                    {
                        for (int j = 0; j < tPngine.iPlayers[i].playerCreaters.Count;j++)
                        {
                            bool isCanDef = tPngine.iPlayers[i].playerCreaters[j].SetDenfence();
                            if (isCanDef)
                            {
                                tPngine.iActionManager.AddSetCardDefence(tPngine.iPlayers[i].playerCreaters[j].matchId, true);
                            }
                        }
                    }
                }
            }
            else if (BaseMatchEngine.iMatchState == 4)
            {
                
                for (int i = 0; i < tPngine.iPlayerCount; i++)
                {
                    if (i != tPngine.iCurrentPlayer)
                    {
                        for (int j = 0; j < tPngine.iPlayers[i].playerCreaters.Count; j++)
                        {
                            bool isCanDef = tPngine.iPlayers[i].playerCreaters[j].ClearDenfence();
                            if (isCanDef)
                            {
                                tPngine.iActionManager.AddSetCardDefence(tPngine.iPlayers[i].playerCreaters[j].matchId, false);
                            }
                        }
                    }
                }
            }
            // Queued for every accepted change, including phases with no entry step.
            tPngine.iActionManager.AddChangePhase(tPngine.iCurrentPlayer, BaseMatchEngine.iMatchState, 0f);
        }
    }
}
