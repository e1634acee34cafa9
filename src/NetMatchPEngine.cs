using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Match engine of an online match: the server plays the rules and the opponent, this engine
/// sends the player's moves and replays the server's packets on the match screen, one packet a
/// frame. NetGameEngine.Update calls Updata every frame while a match engine is set.
/// </summary>
public class NetMatchPEngine : BaseMatchEngine, INetEngine {
	/// <summary>
	/// Seconds between two heartbeats on the match link.
	/// </summary>
	public const float BEAT_TIME = 30f;
	/// <summary>
	/// How long a sent cast may go unanswered before the player may act again.
	/// </summary>
	public const float CAST_WAIT_TIME = 10f;

	private MatchConnection iConnection;
	private MatchProtoPacketFactory iPacketsFactory;
	private List<BaseServerPacket> iPacketQueue;
	private int iResvState;
	private float iBeatTimer;

	public NetMatchPEngine(string ip, int port){
		iUId = GetCurrentUId();
		iCardMap = new Dictionary<int, MatchCard>();
		iPacketQueue = new List<BaseServerPacket>();
		iPacketsFactory = new MatchProtoPacketFactory();
		iResvState = 0;
		iBeatTimer = BEAT_TIME;
		isRoundTime = true;
		mIsGameEnded = 0;

		iConnection = new MatchConnection(ip, port, this);
		iConnection.OnDisconnect = OnLinkLost;
		iConnection.OnConnectFailed = OnConnectFailed;
	}

	/// <summary>
	/// Called by MatchConnection for each whole frame received.
	/// </summary>
	public void OnRecieve(byte[] buff, int offset, int length){
		BaseServerPacket pack = iPacketsFactory.GetPacket(buff, offset, length, ref iResvState);
		if(pack != null){
			iPacketQueue.Add(pack);
		}
	}

	protected void SendPacket(BaseClientPacket packet){
		if(iConnection != null){
			iConnection.SendPacket(packet);
		}
	}

	public override void CoreTracking(string info){
		SendPacket(new CM_TRACKING(info));
	}

	///////////////////////
	//Game LUA Interface
	///////////////////////
	/// <summary>
	/// Logs in to the match server with a deck; SSM_AUTH then enters the match.
	/// </summary>
	public override void Login(int[] decks,int type){
		SendPacket(new CSM_AUTH(decks, type));
	}

	///////////////////////
	//UI Control Interface
	///////////////////////
	public override void EnterMatch(){
		SendPacket(new CM_ENTER(iUId));
	}

	public override void ReEnterMatch(){
		SendPacket(new CM_REENTER(iUId));
	}

	public override void EndTurn(){
		if(iUIMatch != null){
			iUIMatch.SetEndTurn(0);
		}
		SendPacket(new CM_ENDTURN(iUId));
	}

	public override void ReDraw(){
		SendPacket(new CM_REDRAW(iUId));
	}

	public override void ReDrawConfirm(){
		SendPacket(new CM_REDRAWCONFIRM(iUId));
	}

	public override void CancelBattle(int be){
		SendPacket(new CM_CANCELBATTLE(iUId, be));
	}

	/// <summary>
	/// Sends the move the last target selection set up, by iCastType: 1 an attack, 2 a board
	/// card's skill, 3 the hero skill, any other a card played from the hand. A hand card with an
	/// enter effect dropped on the board first asks for the enter target; the tap on it comes back
	/// here with that target.
	/// </summary>
	public override void Cast(int src,int tgt,int act=0,int duel_id = -1){
		if(iCastType != 1 && iCastType != 2 && iCastType != 3
			&& tgt == (int)MatchUITarget.ShowState.IsPlayer && iCardMap.ContainsKey(src)){
			int[] enter = SelectCastWithEnter(iCardMap[src]);
			if(enter != null){
				iUIMatch.SetCanTargetSlot(enter, (int)MatchUITarget.CommandState.UI_MARK_ENTER, src);
				return;
			}
		}
		iLastCastSrc = src;
		iCastState = 1;
		iTimer = CAST_WAIT_TIME;
		if(iCastType == 1){
			SendPacket(new CM_ATTACK(iUId, src, tgt));
		}else if(iCastType == 2){
			SendPacket(new CM_ACT(iUId, src, tgt));
		}else if(iCastType == 3){
			SendPacket(new CM_HEROSKILL(iUId, src, tgt));
		}else{
			SendPacket(new CM_CASTCARD(iUId, src, tgt));
		}
	}

	public override void Surrender(){
		SendPacket(new CM_SURRENDER(iUId));
	}

	/// <summary>
	/// op is the failed request's error code (12002: match login refused), shown as ERR&lt;op&gt;.
	/// </summary>
	public override void OnError(int op,int error){
		Debug.LogError("Match error " + op + "/" + error);
		BaseGameEngine.GetController().OnNetError(op);
	}

	public override void CloseEngine(){
		if(iConnection != null){
			iConnection.OnDisconnect = null;
			iConnection.OnConnectFailed = null;
			iConnection.Closed();
			iConnection = null;
		}
		iPacketQueue.Clear();
	}

	/// <summary>
	/// The opponent is played on the server; its moves arrive as packets.
	/// </summary>
	public override void DoAITurn(int last_err=0){
	}

	/// <summary>
	/// Marks what the player may use now. Only during the player's own act phase and while no
	/// cast is waiting for its answer.
	/// </summary>
	public override void DoHumanTurn(){
		if(iUIMatch == null || iMatchState != MATCH_STATE_TURNACT || iCurrentPlayer != iPlayerId || iCastState != 0){
			return;
		}
		int[] slots = SelectCanCast();
		iUIMatch.SetCanSelectSlot(slots);
	}

	protected override long GetCurrentUId(){
		return BaseGameEngine.GetController().playerData.uId;
	}

	/////////////////////////
	/// FPS Functions
	////////////////////////
	/// <summary>
	/// Reads the link, runs one queued packet, then keeps the heartbeat, the cast wait and the
	/// turn timer.
	/// </summary>
	public override void Updata(){
		if(iConnection == null){
			return;
		}
		iConnection.TimedSocketCheck();

		if(iPacketQueue.Count > 0){
			BaseServerPacket pack = iPacketQueue[0];
			iPacketQueue.RemoveAt(0);
			pack.RunImpl(this);
		}
		if(iConnection == null){
			return;
		}

		if(iConnection.GetConnState() == AConnection.ConnState.CONNECTED){
			iBeatTimer -= Time.deltaTime;
			if(iBeatTimer <= 0f){
				iBeatTimer = BEAT_TIME;
				SendPacket(new CM_BEATHEART(iUId));
			}
		}

		// The answer to a cast (SM_CASTCARD, SM_ACT, ...) sets state 2 and a short timer; when it
		// runs out and the packets it brought are played, the player may act again.
		if(iCastState > 0){
			iTimer -= Time.deltaTime;
			if(iTimer <= 0f && iPacketQueue.Count == 0){
				iCastState = 0;
				DoHumanTurn();
			}
		}

		if(isRoundTime && iMatchState == MATCH_STATE_TURNACT && iRoundTimer > 0f){
			iRoundTimer -= Time.deltaTime;
			if(iRoundTimer <= 0f && iCurrentPlayer == iPlayerId){
				EndTurn();
			}
		}
	}

	public override void FixedUpdata(){
	}

	public override bool IsAIReCard(){
		return false;
	}

	/// <summary>
	/// Moves the top card of player p_id's deck to the hand as card c_m_id. An opponent's card may
	/// come without its template (c_t_id 0).
	/// </summary>
	public override void DrawCard(ref MatchCard card, int c_m_id, int c_t_id, int p_id){
		if(c_t_id > 0){
			card.TestInit(c_m_id, c_t_id, p_id);
		}else{
			card.TestInit(c_m_id, p_id);
		}
		iPlayers[p_id].DrawCard(card);
		iCardMap[card.matchId] = card;
	}

	public override void DrawCard(int count, ref MatchCard[] cards, SMS_DRAWCARD[] s_cards, int p_id){
		for(int i=0;i<count;i++){
			cards[i] = new MatchCard();
			DrawCard(ref cards[i], s_cards[i].drawIndex, s_cards[i].drawCardId, p_id);
		}
	}

	/// <summary>
	/// The link dropped. After the game is over the server closes it, which is expected.
	/// </summary>
	private void OnLinkLost(){
		if(mIsGameEnded != 2){
			Debug.LogWarning("Match link lost");
			BaseGameEngine.ShowPop(Localization.Get("Disconnect"), 1, Localization.Get("OK"));
		}
	}

	private void OnConnectFailed(AConnection conn){
		Debug.LogWarning("Match server not reached");
		BaseGameEngine.ShowPop(Localization.Get("Disconnect"), 1, Localization.Get("OK"));
	}

	///////////////////////
	//INetEngine
	///////////////////////
	/// <summary>
	/// A guide panel opened over the match has shown its last step.
	/// </summary>
	public virtual void GuildOverCallBack(GuildUI ui){
		BaseGameEngine.GetController().CloseTeach(ui);
	}

	/// <summary>
	/// SS_CHALLENGEEXIT may come on the match link too.
	/// </summary>
	public void OnChanllengeExited(){
		BaseGameEngine.GetController().OnChanllengeExited();
	}
}
