using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Match engine of the tutorial battles. It speaks the match protocol of NetMatchEEngine and opens
/// the battle script's guide panels over the match. The scripts (lGid002..lGid004, guide battles 1..3
/// of playerStep[1]) are missing; each is kept here as its row of steps. A step's panel opens at its
/// check (the ids SM_PHASE and the queued ActionCheckGuild pass to CheckGuild) once the steps before
/// it are done and the board holds what the panel copies. iStep counts the steps done; the panels
/// that wait for the player's move read it and move it on.
/// </summary>
public class NetMatchTEngine : NetMatchEEngine {
	/// <summary>
	/// CheckGuild ids: the match start (phase 0), a creature summoned, a card drawn, an act phase.
	/// </summary>
	public const int GUILD_START = 1;
	public const int GUILD_SUMMON = 2;
	public const int GUILD_DRAW = 3;
	public const int GUILD_ACT = 5;

	/// <summary>
	/// One step: the check that opens it, its panel (Prefabs/TeachPanel/&lt;panel&gt;, named after its
	/// class as T06001 is GuildUIT06001's), the opponent's creatures, the player's creatures and hand
	/// cards the panel copies, and whether the player's own summon completes it while its panel waits.
	/// </summary>
	class GuideStep {
		public int check;
		public string panel;
		public int oppCreatures;
		public int ownCreatures;
		public int handCards;
		public bool bySummon;

		public GuideStep(int chk, string pnl, int opp = 0, int own = 0, int hand = 0, bool summon = false){
			check = chk;
			panel = pnl;
			oppCreatures = opp;
			ownCreatures = own;
			handCards = hand;
			bySummon = summon;
		}
	}

	// Which check opens a step is not in what the scripts left: the plainest, the player's own act
	// phase, unless said otherwise. The panels' own step numbers (InitUI's step is the step's place,
	// from 1) say which copy what.
	// lGid002: the heroes at the start, the enemy's creature, summoning one (done by the summon),
	// ending the turn, then attacking (B0106 and step 8 wait for it).
	static readonly GuideStep[] GID002 = {
		new GuideStep(GUILD_START, "B001"),
		new GuideStep(GUILD_ACT, "B001", 1),
		new GuideStep(GUILD_ACT, "B001", 0, 0, 1, true),
		new GuideStep(GUILD_SUMMON, "B001"),
		new GuideStep(GUILD_ACT, "B001"),
		new GuideStep(GUILD_ACT, "B0106", 2, 1),
		new GuideStep(GUILD_ACT, "B001"),
		new GuideStep(GUILD_ACT, "B001"),
		new GuideStep(GUILD_ACT, "B001"),
		new GuideStep(GUILD_ACT, "B001"),
		new GuideStep(GUILD_ACT, "B001"),
	};
	// lGid003: GuildUIB002 builds steps 1, 3, 8 and 11 from the hand and the player's creature.
	static readonly GuideStep[] GID003 = {
		new GuideStep(GUILD_ACT, "B002", 0, 0, 1),
		new GuideStep(GUILD_ACT, "B002"),
		new GuideStep(GUILD_ACT, "B002", 0, 1),
		new GuideStep(GUILD_ACT, "B002"),
		new GuideStep(GUILD_ACT, "B002"),
		new GuideStep(GUILD_ACT, "B002"),
		new GuideStep(GUILD_ACT, "B002"),
		new GuideStep(GUILD_ACT, "B002", 0, 0, 1),
		new GuideStep(GUILD_ACT, "B002"),
		new GuideStep(GUILD_ACT, "B002"),
		new GuideStep(GUILD_ACT, "B002", 0, 0, 1),
	};
	// lGid004: GuildUIB003 builds steps 1, 2, 5 (the hero skill), 11, 14 and 17.
	// B0312 waits for iStep 15 in its own Update, so it is the 16th step (its name's 12 is no count kept here).
	static readonly GuideStep[] GID004 = {
		new GuideStep(GUILD_ACT, "B003", 1),
		new GuideStep(GUILD_ACT, "B003", 0, 0, 1),
		new GuideStep(GUILD_ACT, "B003"),
		new GuideStep(GUILD_ACT, "B003"),
		new GuideStep(GUILD_ACT, "B003"),
		new GuideStep(GUILD_ACT, "B003"),
		new GuideStep(GUILD_ACT, "B003"),
		new GuideStep(GUILD_ACT, "B003"),
		new GuideStep(GUILD_ACT, "B003"),
		new GuideStep(GUILD_ACT, "B003"),
		new GuideStep(GUILD_ACT, "B003", 1),
		new GuideStep(GUILD_ACT, "B003"),
		new GuideStep(GUILD_ACT, "B003"),
		new GuideStep(GUILD_ACT, "B003", 0, 0, 1),
		new GuideStep(GUILD_ACT, "B003"),
		new GuideStep(GUILD_ACT, "B0312", 0, 1),
		new GuideStep(GUILD_ACT, "B003"),
	};

	public int iStep;

	private int iBattle;
	private GuideStep[] iScript;
	private int iCheck;
	private List<MatchCard> iOwnCreatures = new List<MatchCard>();
	private bool isHandKept;

	/// <summary>
	/// idIndex is the tutorial battle: playerStep[1] during the tutorial, or instance id - 90000 + 50.
	/// </summary>
	public NetMatchTEngine(string ip, int port, string scriptName, int idIndex) : base(ip, port, scriptName){
		iStep = 0;
		iBattle = idIndex;
	}

	/// <summary>
	/// A script without steps kept here (a story instance's) opens no panel.
	/// </summary>
	public override void SetLua(string lua){
		if(lua == "lGid002"){
			iScript = GID002;
		}else if(lua == "lGid003"){
			iScript = GID003;
		}else if(lua == "lGid004"){
			iScript = GID004;
		}else{
			iScript = null;
		}
	}

	/// <summary>
	/// While a panel shows, only a summon of the player's own that its step waits for counts (it moves
	/// iStep on; the panel then closes itself and passes the check on). Otherwise the check may open
	/// the next step.
	/// The opening hand is kept once it is drawn: the guide battles show no redraw panel.
	/// </summary>
	public override void CheckGuild(int guild_id){
		if(guild_id == GUILD_DRAW && iMatchState == MATCH_STATE_TURNINIT && !isHandKept){
			isHandKept = true;
			ReDrawConfirm();
		}
		if(iScript == null || iStep >= iScript.Length){
			return;
		}
		if(GuildUI.shownedUI){
			if(guild_id == GUILD_SUMMON && iScript[iStep].bySummon && IsNewCreature()){
				iStep++;
			}
			return;
		}
		iCheck = guild_id;
		OpenStep();
	}

	/// <summary>
	/// Opens the panel of step iStep if the last check is its check and the board holds what it copies.
	/// The board waits under the panel (the teach state) until the panel releases it or is done.
	/// </summary>
	private void OpenStep(){
		GuideStep step = iScript[iStep];
		if(step.check != iCheck || (iCheck == GUILD_ACT && iCurrentPlayer != iPlayerId)){
			return;
		}
		if(iPlayers[1].playerCreaters.Count < step.oppCreatures || iPlayers[0].playerCreaters.Count < step.ownCreatures
			|| iPlayers[0].playerHands.Count < step.handCards){
			return;
		}
		GuildUI ui = BaseGameEngine.GetController().StartTeach(step.panel);
		if(ui == null){
			return;
		}
		ui.SetMatchUI(iUIMatch);
		ui.SetUiPlayer();
		ui.SetMatchPlayer(iPlayers);
		iOwnCreatures.Clear();
		iOwnCreatures.AddRange(iPlayers[0].playerCreaters);
		iActionManager.SetTeachState(1);
		ui.InitUI(this, iBattle, iStep + 1);
	}

	/// <summary>
	/// A panel still waiting for the player's move when the match ends goes with the match.
	/// </summary>
	public override void CloseEngine(){
		base.CloseEngine();
		if(GuildUI.shownedUI){
			GuildUI.shownedUI = false;
			BaseGameEngine.GetController().ClearTeach();
		}
	}

	/// <summary>
	/// Whether the player has a creature that was not on the board when the panel opened.
	/// </summary>
	private bool IsNewCreature(){
		for(int i=0;i<iPlayers[0].playerCreaters.Count;i++){
			if(!iOwnCreatures.Contains(iPlayers[0].playerCreaters[i])){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A panel has shown its last page: the step is done, the board goes on, and the same check may
	/// open the next step at once.
	/// </summary>
	public override void GuildOverCallBack(GuildUI ui){
		base.GuildOverCallBack(ui);
		iActionManager.SetTeachState(0);
		iUIMatch.ReSetCanSelectSlot();
		iStep++;
		if(iScript != null && iStep < iScript.Length){
			OpenStep();
		}
	}
}
