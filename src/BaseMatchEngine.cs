/*
 * Provides the abstract engine for a card match. It holds the shared match state: players, cards
 * keyed by matchId, effect stacks, board limits and packet history. Subclasses supply login, turn
 * flow, drawing, AI and per-frame updates through abstract methods. SetUI must run before the
 * selection helpers, because they reach the UI and the action manager through it. SelectCanCast
 * lists the sources the current player can use and updates the end-turn button. SelectCanTarget
 * then turns a chosen source id into target ids, which may be card or player matchIds, a
 * player-skill id offset by 0x30000000, or the markers 0x10000000 and 0x20000000.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class BaseMatchEngine{
	public const int MATCH_STATE_READY 	= -1;
	public const int MATCH_STATE_TURNINIT 	= 0;
	public const int MATCH_STATE_TURNMAINTAIN 		= 1;
	public const int MATCH_STATE_TURNDRAWCARD     = 2;
	public const int MATCH_STATE_TURNACT     = 3;
	public const int MATCH_STATE_TURNEND     = 4;
	public const int MATCH_STATE_GAMEEND     = 5;
	public const int MATCH_STATE_CLEAN     = 6;
	

	
	public enum E_POS {
		E_POS_DECK = 0,
		E_POS_HAND = 1,
		E_POS_CREATURE = 2,
		E_POS_EQUIP = 3,
		E_POS_ECHANT = 4,
		E_POS_TRAP = 5,
		E_POS_GRAVE = 6,
		E_POS_OUT = 7,
	}



	//UI Interface
	public MatchUIMain iUIMatch;
	public ActionManager iActionManager;
	
	//game param
	public static int iMatchState;
	public long iUId;
	public int iPlayerId;
	public int iPlayerCount;
	public MatchPlayer[] iPlayers;
	public int iCurrentPlayer;
	public int CastState;
	
	
	public int iHandMax		= 10;
	public int iCreatureMax	= 5;
	public int iEnchantMax	= 4;
	public int iTrapMax 	= 4;

	public float			iTimer;
	
	public int   				iCastState;
	public Stack<int> 			iEffSrc;
	public Stack<int> 			iEffSkill;
	public int 				iEffActType;
	
	public bool				isRoundTime;
	public float			iRoundTimer;
	
	/// <summary>
	/// The constructor does not create this map, so it must be assigned before GetCard, GetCardHp,
	/// NextSkill or SelectCanTarget look cards up.
	/// </summary>
	public Dictionary<int,MatchCard> iCardMap;
	
	public int iGlobeEchantId;
	public int iGlobeEchantTempId;

	public int iCastType;
	
	public List<BaseServerPacket> PacketHistory;




	public int iCanCastState;
	public int iRedrawCount;
	public int iLastCastSrc;
	
	public static int mIsGameEnded;
	public static float RoundMaxTime = 90f;



	public static float RoundShowTime = 15f;
	
	public BaseMatchEngine(){

		iMatchState	= MATCH_STATE_READY;
		iCastState	= 0;
		iCanCastState = 0;
		CastState = 0;
		iRedrawCount = 1;
		
		iEffSrc		= new Stack<int>();
		iEffSkill	= new Stack<int>();

		PacketHistory = new List<BaseServerPacket>();

		iGlobeEchantId = -1;
	}
	
	public abstract void CoreTracking(string info);	
	
	public virtual void SetUI(MatchUIMain ui){
		iUIMatch = ui;
		iActionManager = ui.iActionManager;
	}
	
	///////////////////////
	//Game LUA Interface
	///////////////////////  
	public abstract void Login(int[] decks,int type);
	
	///////////////////////
	//UI Control Interface
	///////////////////////  
	public abstract void EnterMatch();
	public abstract void ReEnterMatch();
	public abstract void EndTurn();

	public abstract void ReDraw();
	public abstract void ReDrawConfirm();
	
	public abstract void CancelBattle(int be);
	public abstract void Cast(int src,int tgt,int act=0,int duel_id = -1);
	public abstract void Surrender();
	
	public abstract void OnError(int op,int error);
	public abstract void CloseEngine();

	///////////////////////
	//Commond Invoke
	/////////////////////// 
	//Game Opreation
	public virtual void SecondCast(int src){}
	public virtual void CheckGuild(int guild_id){}
	
	///////////////////////
	//Lua Interface
	///////////////////////    
	public virtual void SetLua(string lua){}
	
	public virtual void DoLua(){}
	
	public abstract void DoAITurn(int last_err=0);
	
	public abstract void DoHumanTurn();
	
	protected abstract long GetCurrentUId();
	
	/////////////////////////
	/// FPS Functions
	////////////////////////
	public abstract void Updata();
	public abstract void FixedUpdata();
	
	
	/// <summary>
	/// Gathers the matchIds of every card in every player's graveyard and hands them to the action
	/// manager in one call with a 0f argument; only the first iPlayerCount players are visited.
	/// </summary>
	public void CheckDiedCard(){
		

		List<int> deadlist = new List<int>();
		
		
		for(int i=0;i<iPlayerCount;i++){
			for(int j=0;j<iPlayers[i].playerGraveyades.Count;j++){
				deadlist.Add(iPlayers[i].playerGraveyades[j].matchId);	
			}
		}				
		
		int[] dead = deadlist.ToArray();
		

		iActionManager.AddCheckDead(dead, 0f);
	}
	
	
	///////////////////
	/// Action
	//////////////////	
	public virtual int[] SelectCanCast(){
		// Sources are collected in this order: the player itself if it can attack, the player's
		// skill if unused, affordable with current mp and valid, then castable hand cards and
		// board cards that can act. Bit 1 of iCanCastState marks castable hand cards and bit 2
		// marks board cards that can act; ShowEndTurn reads both.
		iCanCastState = 0;
		List<int> list = new List<int>();
		
		MatchPlayer me = iPlayers[iCurrentPlayer];
		if(me.GetCanAttack())
			list.Add(me.matchId);
		if(me.playerSkill.actCount==0){
			CardTemplate c_sk = me.playerSkill.skillBase;
			if(c_sk.price<=me.playerMp&&
				c_sk.skills[0].ValidActSkill(this,iCurrentPlayer,me.matchId,MatchSkill.CAST_ATT_TYPE.SKT_SKILL)){
				// The skill entry is 0x30000000 plus matchId minus 10000; SelectCanTarget
				// subtracts 0x30000000 to get a player index, so matchId 10001 gives 0x30000001
				// and index 1.
				list.Add(me.matchId-10000+0x30000000);
			}			
		}


		for(int i=0;i<me.playerHands.Count;i++){
			if(me.playerHands[i].CanCast(this,iCurrentPlayer)){
				list.Add(me.playerHands[i].matchId);
				iCanCastState |= 1;
			}
		}
		
		// Covers positions 2 to 4 (creature, equipment and enchantment); the upper bound leaves
		// traps out.
		for(int i=(int)E_POS.E_POS_CREATURE;i<(int)E_POS.E_POS_TRAP;i++){
			for(int j=0;j<me.playerCards[i].Count;j++){
				MatchCard c = me.playerCards[i][j];
				if((c.state & 0xf) > 0 &&(c.state&        0x10)!=0x10)
			 {//unused state!!!!!(unused or guild only) and attack remain
					int canact = c.CanAct(this,iCurrentPlayer);
					if(canact>0)
					{	
						iCanCastState |= 2;
						list.Add (c.matchId);
					}
				}
			}
		}
		
		ShowEndTurn();
		return list.ToArray();	
	}
	
	/// <summary>
	/// Sets the end-turn button to 0 when it is not the local player's turn, 1 when nothing is
	/// usable, 2 when only hand cards are castable and 3 when any board card can act.
	/// </summary>
	protected void ShowEndTurn(){
		if(iCurrentPlayer==iPlayerId){
			int str = 1;
			if(iCanCastState ==0){
				str = 1;
			}else{
				str=2;
				if((iCanCastState & 2)!=0){
					str = 3;
				}
			}
			iUIMatch.SetEndTurn(str);		
		}else{
			iUIMatch.SetEndTurn(0);	
		}
	}
	
	public virtual int[] SelectCanTarget(int player_id){

		List<int> targets = new List<int>();	
		if((player_id& 10000)==10000){
			int player_index = player_id-0x2710;		
			
			// iCastType records the kind of source: 1 on this attack path, 3 for the player skill,
			// 0 for hand cards and 2 for card skills.
			iCastType = 1;
			for(int i=0;i<iPlayers.Length;i++){
				if(iPlayers[i].playerAllay!=iPlayers[player_index].playerAllay){
					// The attacker's flag is raised to the highest enemy creature flag, but only
					// while the attacker's own flag is above 0. At 3, only flag-3 creatures can be
					// hit; otherwise every creature with a flag above 0 can, and the enemy player
					// only while the flag stays below 2. Attacker flag 1 against creatures flagged
					// 0, 2 and 1 becomes 2, which gives both flagged creatures and not the player.
					int att_flag = iPlayers[player_index].GetAttackTagetFlag();
					int[] creatur_flag = new int[iPlayers[i].playerCreaters.Count];
					
					for(int j=0;j<iPlayers[i].playerCreaters.Count;j++){
						creatur_flag[j] = iPlayers[i].playerCreaters[j].GetAttackFlag();
						if(creatur_flag[j]>att_flag&&att_flag>0)
							att_flag = creatur_flag[j];
					}							
					
					for(int j=0;j<iPlayers[i].playerCreaters.Count;j++){
						if(att_flag==3){
							if(creatur_flag[j] == 3)
								targets.Add(iPlayers[i].playerCreaters[j].matchId);
						}else if(creatur_flag[j]>0){
							targets.Add(iPlayers[i].playerCreaters[j].matchId);
						}
					}
					if(att_flag<2)
						targets.Add(iPlayers[i].matchId);
				}
			}
		}else if((player_id& 0x70000000)==0x30000000){
			int player_index = player_id	-0x30000000;
			iCastType = 3;
			List<int>	tar = iPlayers[player_index].playerSkill.skillBase.skills[0].FindTarget(this,player_index,iPlayers[player_index].matchId,MatchSkill.CAST_ATT_TYPE.SKT_SKILL);
			targets.AddRange(tar);
		}
		else
		if(iCardMap.ContainsKey(player_id))
		{
			MatchCard card = iCardMap[player_id];		
			return SelectCanTarget(card);
		}
		
		return targets.ToArray();
	}
	
	/// <summary>
	/// The owner comes from bits 16–19 of cardPos and the position from bits 9–11, so cardPos
	/// 0x00010400 gives player 1 and position 2 (creature). Hand, creature and the other positions
	/// below trap each have their own rule; traps and later positions give an empty array.
	/// </summary>
	public virtual int[] SelectCanTarget(MatchCard card)
	{
		List<int> targets = new List<int>();
		
		int player_index = (card.cardPos &0x000F0000)>>16;
		int pos_state		 = (card.cardPos &0x00000F00)>>9;

		if(pos_state == (int)E_POS.E_POS_HAND){
			iCastType = 0;
			// Creatures, equipment and spells with baseType1 below 2 return only the 0x10000000
			// marker; other spells ask their selected skill for targets.
			if(card.cBase.baseType == CardTemplate.TB1_CARD_CREATURE){
				targets.Add (0x10000000);
			}else if(card.cBase.baseType == CardTemplate.TB1_CARD_EQUIPMENT){
				targets.Add (0x10000000);
			}else if(card.cBase.baseType == CardTemplate.TB1_CARD_SPELL){
				if(card.cBase.baseType1 < 2){
					targets.Add (0x10000000);
				}else{
					MatchSkill ms = card.GetSelSkill();
					if(ms!=null){
						List<int> tar = ms.FindTarget(this,player_index,card.matchId,MatchSkill.CAST_ATT_TYPE.SKT_SKILL);
						targets.AddRange(tar);
					}
				}
			}
		}else if(pos_state == (int)E_POS.E_POS_CREATURE){
			int skill_count = card.GetSkillCount();
			// Adds the 0x20000000 marker when the card has several skills and IsNotLastSkill
			// holds.
			if(skill_count>1&&card.IsNotLastSkill())
				targets.Add (0x20000000);
			// A selected skill with bitData[1] of 1 or 0x10 uses the same attack filter as the
			// player path, with the card's own attack flag; otherwise the skill supplies the
			// targets.
			if(card.GetSelSkill().bitData[1]==1||card.GetSelSkill().bitData[1]==0x10){
				iCastType = 1;
				for(int i=0;i<iPlayers.Length;i++){
					if(iPlayers[i].playerAllay!=iPlayers[player_index].playerAllay){
						int att_flag = card.GetAttackTagetFlag();
						int[] creatur_flag = new int[iPlayers[i].playerCreaters.Count];
						
						for(int j=0;j<iPlayers[i].playerCreaters.Count;j++){
							creatur_flag[j] = iPlayers[i].playerCreaters[j].GetAttackFlag();
							if(creatur_flag[j]>att_flag&&att_flag>0)
								att_flag = creatur_flag[j];
						}							
						
						for(int j=0;j<iPlayers[i].playerCreaters.Count;j++){
							if(att_flag==3){
								if(creatur_flag[j] == 3)
									targets.Add(iPlayers[i].playerCreaters[j].matchId);
							}else if(creatur_flag[j]>0){
								targets.Add(iPlayers[i].playerCreaters[j].matchId);
							}
						}
						if(att_flag<2)
							targets.Add(iPlayers[i].matchId);
					}
				}	
			}else{
				iCastType = 2;
				List<int> tar = card.GetSelSkill().FindTarget(this,player_index,card.matchId,MatchSkill.CAST_ATT_TYPE.SKT_SKILL);
				targets.AddRange(tar);
				// For cards with several skills, the first 0x10000000 marker from the skill
				// becomes 0x20000000; only the first one is replaced.
				if(skill_count>1){
					for(int i=0;i<targets.Count;i++){
						if(targets[i] == 0x10000000){
							targets[i] = 0x20000000;
							break;
						}
					}
				}
			}
		}else if(pos_state < (int)E_POS.E_POS_TRAP){
			iCastType = 2;
			List<int> tar = card.GetSelSkill().FindTarget(this,player_index,card.matchId,MatchSkill.CAST_ATT_TYPE.SKT_SKILL);
			targets.AddRange(tar);
		}
		
		return targets.ToArray();
	}
	
	/// <summary>
	/// Returns -1 for unknown ids and for the current player's own creatures, otherwise the card's
	/// hp.
	/// </summary>
	public virtual int GetCardHp(int matchid){
		MatchPlayer me = iPlayers[iCurrentPlayer];
		if(iCardMap.ContainsKey(matchid)){
			MatchCard card  = iCardMap[matchid];
			for(int i=0;i<me.playerCreaters.Count;i++){
				if(matchid== me.playerCreaters[i].matchId){
					return -1;
				}
			}
			return card.hp;
		}
		return -1;
	}
	
	public virtual MatchCard GetCard(int matchid){
		if(iCardMap.ContainsKey(matchid)){
			MatchCard card  = iCardMap[matchid];
			return card;
		}
		Debug.LogWarning("Get Card error: "+matchid);
		return null;
	}	
	
	public virtual int GetPlayerIndex(int matchid){

		
		for(int i=0;i<iPlayers.Length;i++){
			if(iPlayers[i].matchId!=matchid){
				return iPlayers[i].matchId;	
			}
		}
		return 0;
	}
	
	public virtual MatchPlayer GetPlayer(int matchid)
	{
		for(int i=0;i<iPlayers.Length;i++){
			if(iPlayers[i].matchId!=matchid){
				return iPlayers[i];	
			}
		}
		return null;		
	}
	
	/// <summary>
	/// Returns a new array without any occurrence of matchid, keeping the order, so {3, 5, 3, 7}
	/// with 3 gives {5, 7}. The copy loop stops once the shorter array is full.
	/// </summary>
	public virtual int[] DeleteItemInArray(int[] css,int matchid)
	{
		int id = 0;
			
		for(int i=0;i<css.Length;i++){
			if(css[i]==matchid)
				id++;
		}
		int[] ccs = new int[css.Length-id];
		
		for(int i=0,j=0;i<ccs.Length;j++){
			if(css[j]!=matchid){
				ccs[i] = css[j];
				i++;
			}
		}
		return ccs;
	}
	
	/// <summary>
	/// Advances the card to its next skill and returns that skill's targets; returns null when the
	/// id is unknown or the card does not advance.
	/// </summary>
	public virtual int[] NextSkill(int src)
	{
		if(iCardMap.ContainsKey(src)){
			MatchCard card  = iCardMap[src];
			if(card.NextSkill()){
				return SelectCanTarget(card);
			}
		}
		return null;		
	}
	
	public virtual void FirstSkill(int src)
	{
		if(iCardMap.ContainsKey(src)){
			MatchCard card  = iCardMap[src];
			card.FirstSkill();
		}
	}
	
	/// <summary>
	/// Only cards with baseType1 below 2 are checked. Skills are tried in order, and the first
	/// non-empty entry-target list is returned; otherwise the result is null.
	/// </summary>
	public virtual int[] SelectCastWithEnter(MatchCard card)
	{
		int player_index = (card.cardPos &0x000F0000)>>16;
		if(card.cBase.baseType1 < 2){
			for(int i=0;i<card.cBase.skills.Length;i++){
				int[] tar = card.cBase.skills[i].FindEnterTarget(this,player_index,card.matchId);
				if(tar!=null&&tar.Length>0)
					return tar;
				
			}
		}
		return null;
	}
	
	
	
    public virtual void CancelSelect()
    {
        iUIMatch.CancelSelected(1);
    }

    public int errorstate = 1;

    public abstract bool IsAIReCard();

    public abstract void DrawCard(ref MatchCard card, int c_m_id, int c_t_id, int p_id);
    public abstract void DrawCard(int count, ref MatchCard[] cards, SMS_DRAWCARD[] s_cards, int p_id);

}
