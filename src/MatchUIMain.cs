/*
 * Drives the card-battle screen for a match engine: the engine calls in with card match ids and
 * player ids, and this class maps them to pooled card objects, player panels and skill panels,
 * then starts their animations, highlights and effects. Init or TestInit must run first, because
 * they create the card pool and the action manager. Reset then rebuilds the shared lookups:
 * iCardList holds the pooled cards, iCardMap maps a match id to a pool index, iDeckList keeps a
 * stack of face-down card indices for each player, iUISlot holds the non-card targets, and iIdSq
 * maps a player id to a display row. In most methods an id of 5000 or less is looked up as a card,
 * and a larger id is looked up in iUISlot. The drag methods run the targeting flow, from
 * OnSelectedDragStart through OnDragOverTarget and OnDragOutTarget to OnSelectedDragEnd or
 * OnSelectedEnterClick, and send Cast or FirstSkill back to the engine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 对战主界面
/// </summary>
public class MatchUIMain : BaseContainerUI {
	/// <summary>
	/// Turn states: negative values are the opponent's turn, zero is before any draw phase and
	/// positive values are the local player's turn. SetEndTurn enables the end-turn button only
	/// when the state is at least TURN_STATE_SELF_DRAW. Of the values ChangeTurn assigns, only
	/// TURN_STATE_SELF_ACT meets that threshold.
	/// </summary>
	private const int TURN_STATE_OTH_ACT = -2;
	private const int TURN_STATE_OTH = -1;
	private const int TURN_STATE_NONE = 0;
	private const int TURN_STATE_SELF = 1;
	private const int TURN_STATE_SELF_DRAW = 2;
	private const int TURN_STATE_SELF_ACT = 3;
	private Camera iMainCam;                                      // 主摄像机
	//*********各种UI组件**********
	public GameObject matchPanelUI;                               // 对战画面替身
	public GameObject redrawPanelUI;                              // 重抽手牌
	public GameObject redrawOverUI;                               // 重抽结束
	public GameObject middleUI;                                   // 手牌可拖到区域
	public GameObject middleUIMask;                               // 拖费原画遮罩
	public UIButton btnEndTurn;                                   // 结束回合
	public UILabel lblEndTurn;                                    // 按钮文字
	public UIButton BtnGraves;                                    // 墓地按钮
	public UIButton BtnSystem;                                    // 系统按钮
	public MatchUIGravyard gravUI;                                // 墓地查看
	public GameObject systemUI;                                   // 系统菜单
	public GameObject settingUI;                                  // 设置菜单
	public GameObject keyWordUI;                                  // 游戏简介
	public MatchUISelectFlag selectFlag;                          // 选择箭头或连线
	public UIToggle tglSound;                                     // 音效
	public UIToggle tglMusic;                                     // 音乐
	public UIToggle tglCardOrder;                                 // 卡牌手牌排序方式
	public UIToggle tglVibration;                                 // 震动
	public MatchUIGlobeEchant uiGEchant;                          // 全域结界
	public MatchUIPlayer[] uiPlayer;                              // 玩家状态组
	public MatchUIPSkill[] uiPSkill;                              // 玩家技能组
	public MatchUITarget uiCastSelect;                            // 发动对象
	public MatchUITarget uiMainSelect;                            // 对战主对象
	public GameObject uiEnterCancelSelect;                        // 发动中取消选择
	//*******二维数组，玩家组 * 卡片类型组，取得各玩家对应卡片位置的信息*********
	public Transform[] deckCardTrans;                             // [玩家id][牌序]
	public Transform[] handCardTrans;
	public Transform[] creatureCardTrans;
	public Transform[] equipCardTrans;
	public Transform[] echantCardTrans;
	public Transform[] trapCardTrans;
	public Transform[] graveCardTrans;
	public Transform[] shownCardTrans;
	public Transform[] castCardTrans;
	public Transform[] equipShowTrans;
	public Transform[] etShowTrans;
	//***********************************************************************
	public MatchUIHandsSlot[] deckSlots;                          // 设置遮挡牌层次
	public GameObject cardPrefab;                                 // 卡牌预制物
	public Material[] cardMask;                                   // 卡牌遮罩图片
	public GameObject[] prefabEffect;                             // 特效预制物
	//***********************************************************************
	//***************卡名查看组件*********************************************
	public MatchUICard detailCard;                                // 卡牌查看图
	public MatchUITurn uiTurnShown;                               // 回合切换显示
	//提示组件
	public GameUICard startSkillCard;                             // 发动中卡牌状态
	//*******************************************************************
	public UIWidget roundMark;                                    // 回合标志
	public GameObject roundMarkRoot;                              // 回合标志根节点
	public GameObject roundMarkEffectPrefab;                      // 回合标志特效
	public UITexture[] roundOutLine;                              // 回合时间边框
	public UIWidget roundTimer;                                   // 回合时间
	public GameObject battleWardRoot;                             // 战斗结界区
	public GameObject battleWardObj;                              // 战斗结界图
	//***********************效果层***************************************
	public Transform[] effectLayer;                               // 顺序
	public Transform hideLayer;                                   // 隐藏
	//****************图标信息*********************************
	public MatchUILadder[] objLadderInfo;                         // 排位信息
	//***************对话框*********************************
	public MatchUISayDialog[] dialogSaying;                       // 对话显示
	////////////////////////////////////////////////////////////////////////////
	public AnimationCurve[] curves;                               // 移动曲线

	//***********************************************************************
	//****************核心部分**********************************************
	private BaseMatchEngine iMatchEngine;                          // 对战引擎
	/// <summary>
	/// Keys are the fixed IsGEchant, IsPlayer and IsSkill values, each player's matchId, and
	/// matchId - 10000 + IsUPass for that player's skill panel. Reset clears the map and refills
	/// it.
	/// </summary>
	private Dictionary<int, BaseMatchUISlot> iUISlot;              // UI槽容器
	/// <summary>
	/// Update advances the action manager only while this is 0. Reset sets it to 1 while it
	/// rebuilds the cards, then back to 0.
	/// </summary>
	private int iActionState;                                      // UI动作状态
	public ActionManager iActionManager;                           // Action管理器
	//*********具体对象映射对象******
	private List<MatchUICard> iCardList;                           // 卡组
	/// <summary>
	/// Indexed by player id. Each list is a stack of pool indices for deck cards that have no match
	/// id yet, and the last entry is the top: CardFromDeckFst pops it and CardToDeckFst pushes onto
	/// it.
	/// </summary>
	private List<int>[] iDeckList;                                 // 卡库映射
	private Dictionary<int, int> iCardMap;                         // matchId至实例化位置
	//*************************************
	private int[] iIdSq;                                           // 玩家ID到显示层次映射
	/// <summary>
	/// 0 means no drag. The other values are the MatchUICard DRAG_STATE_* constants set by
	/// OnSelectedDragStart and SetCanTargetSlot.
	/// </summary>
	private int iDragState;                                        // 拖动状态
	private int[] iCanSelectSlots;                                 // 可选中UI IDs
	private MatchUICard iDragStartCard;                            // 手牌拖动开始牌
	/// <summary>
	/// iDragStartId is the card or slot being dragged, and iDragOverId is the highlighted target
	/// under the pointer (-1 means none). iEnterId is the source of a cast waiting for a click
	/// target (-1 means none), and it is set when SetCanTargetSlot receives a src.
	/// </summary>
	private int iDragStartId;                                      // 监听目标ID 开始
	private int iDragOverId;                                       // 监听目标ID 结束
	private int iEnterId;                                          // 发动集中 enter ID
	/// <summary>
	/// Set by GameOver and passed on once by OnDeadEnd, which then sets it to -1.
	/// </summary>
	private int iWinState;                                         // 胜负缓存
	private int iTurnState;                                        // 回合状态缓存
	//*********************************************************
	public static int iIsCardOrder;                                // 手牌排序方式
	//***********************特效组件*********************************
	public EffectManager effManager;                               // 特效管理
	//****************************************************************
	private int iUIEffState;                                       // 特殊UI效果状态
	/// <summary>
	/// While iUIEffState is 1, Update counts iTimer down each frame and calls EndEffShake once it
	/// reaches zero.
	/// </summary>
	private float iTimer;                                          // 特效时间
	public float dTime = 0.2f;                                     // 变换时间
	/// <summary>
	/// Z value used for both ends of the shake tween in PlayEffShake.
	/// </summary>
	public float shakeZ = 100f;
	#region 基础方法
	/// <summary>
	/// Anchors the panel to the controller's UI root with zero offsets and starts with the end-turn
	/// button disabled.
	/// </summary>
	private void Start() {
		matchPanelUI.GetComponent<UIWidget>().SetAnchor(BaseGameEngine.GetController().uiRoot, 0, 0, 0, 0);
		SetEndTurn(0);
	}

	private void Update() {
		// Queued actions only advance while Reset is not rebuilding the cards, and only after Init
		// has created the manager.
		if (iActionState == 0 && iActionManager != null) {
			iActionManager.Update();
		}
		if (iUIEffState == 1) {
			iTimer -= Time.deltaTime;
			if (iTimer <= 0) {
				EndEffShake();
			}
		}
		// The round timer bar is redrawn every frame once an engine is attached. OnBtnBack and
		// DestroyUI set the engine to null, which stops the redraw.
		if (iMatchEngine != null) {
			UpdateShowRoundTime();
		}
		// Escape does nothing while a guide overlay is shown. If the system menu is open, Escape
		// closes it; if the settings menu is open, Escape goes back to the system menu.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (GuildUI.shownedUI) {
				return;
			}
			if (systemUI.activeInHierarchy) {
				OnBtnExitSystem();
			}
			if (settingUI.activeInHierarchy) {
				OnBtnSystemBack();
			}
		}
	}

	/// <summary>
	/// Sets up like Init, but builds its own NetMatchPEngine for game_type 1 and logs it in with
	/// the given decks. Unlike Init, it does not load the hand-order preference or hide the round
	/// timer.
	/// </summary>
	public void TestInit(int game_type, int[] base_decks, string ip, int port, Camera mainCam) {
		iMainCam = mainCam;
		bool isMatch = true;
		// Story matches (matchType 2) play their instance's named background track. Any other case
		// picks track 6, 7 or 8, because Random.Range with ints excludes the upper bound.
		if (BaseGameEngine.GetController().lastMatch.matchType == 2) {
			int storeyId = BaseGameEngine.GetController().lastMatch.matchId;
			BaseGameInstance bgi = GameLoader.Instance().GetStoryInstance(storeyId);
			if (!string.IsNullOrEmpty(bgi.name)) {
				MusicController.PlayAudioBg(bgi.name);
				isMatch = false;
			}
		}
		if (isMatch) {
			int randBg = UnityEngine.Random.Range(6, 9);
			MusicController.PlayAudioBg(randBg);
		}
		MatchUICard.SetUICardPrefabe(this, 
			cardMask, 
			deckCardTrans, 
			handCardTrans, 
			creatureCardTrans,
			equipCardTrans,
			echantCardTrans,
			trapCardTrans,
			graveCardTrans,
			shownCardTrans,
			castCardTrans,
			equipShowTrans,
			etShowTrans,
			curves);
		iActionState = 0;
		iCardList = new List<MatchUICard>();
		iActionManager = new ActionManager(this);
		if (game_type == 1) {
			iMatchEngine = new NetMatchPEngine(ip, port);
			iMatchEngine.SetUI(this);
			iMatchEngine.Login(base_decks, game_type);
		}
		uiMainSelect.Init((int)(MatchUITarget.ShowState.IsPlayer));
		uiCastSelect.Init((int)(MatchUITarget.ShowState.IsSkill));
		EffectManager.showLayer = effectLayer;
		EffectManager.transCreatures = creatureCardTrans;
		// Distance between the first two creature slots, stored as EffectManager's reference
		// length.
		EffectManager.standardDist = Vector3.Distance(creatureCardTrans[0].position, creatureCardTrans[1].position);
		EffectManager.hideConst = hideLayer;
		effManager = new EffectManager();
	}

	/// <summary>
	/// Attaches an existing engine and camera, picks music, registers the card transforms with
	/// MatchUICard and EffectManager, and creates a fresh card pool and action manager. It has to
	/// run before Reset.
	/// </summary>
	public void Init(BaseMatchEngine eg, Camera mainCam) {
		iMatchEngine = eg;
		iMainCam = mainCam;
		bool isMatch = true;
		if (BaseGameEngine.GetController().lastMatch != null && BaseGameEngine.GetController().lastMatch.matchType == 2) {
			int storeyId = BaseGameEngine.GetController().lastMatch.matchId;
			BaseGameInstance bgi = GameLoader.Instance().GetStoryInstance(storeyId);
			if(!string.IsNullOrEmpty(bgi.name)) {
				MusicController.PlayAudioBg(bgi.name);
				isMatch = false;
			}
		}
		if (isMatch) {
			int randBg = UnityEngine.Random.Range(6, 9);
			MusicController.PlayAudioBg(randBg);
		}
		MatchUICard.SetUICardPrefabe(this,
			cardMask,
			deckCardTrans,
			handCardTrans,
			creatureCardTrans,
			equipCardTrans,
			echantCardTrans,
			trapCardTrans,
			graveCardTrans,
			shownCardTrans,
			castCardTrans,
			equipShowTrans,
			etShowTrans,
			curves);
		iActionState = 0;
		iCardList = new List<MatchUICard>();
		iActionManager = new ActionManager(this);
		uiMainSelect.Init((int)(MatchUITarget.ShowState.IsPlayer));
		uiCastSelect.Init((int)(MatchUITarget.ShowState.IsSkill));
		EffectManager.hideConst = hideLayer;
		EffectManager.showLayer = effectLayer;
		EffectManager.transCreatures = creatureCardTrans;
		EffectManager.standardDist = Vector3.Distance(creatureCardTrans[0].position, creatureCardTrans[1].position);
		effManager = new EffectManager();
		iIsCardOrder = PlayerPrefs.GetInt("COrder", 0);
		iDragStartCard = null;
		// Matches without a round time limit never show the timer bar.
		if (!iMatchEngine.isRoundTime) {
			NGUITools.SetActive(roundTimer.gameObject, false);
		}
	}

	public Camera GetCamera() {
		return iMainCam;
	}

	/// <summary>
	/// 重新初始化对战UI
	/// </summary>
	/// <param name="players">参与者列表</param>
	/// <param name="p_id">起始ID</param>
	public void Reset(MatchPlayer[] players, int p_id) {
		iTurnState = 0;
		iActionState = 1;
		//初始化拖动相关
		iDragStartId = -1;
		iDragOverId = -1;
		iDragState = 0;
		iEnterId = -1;
		//UI相关
		iTimer = 0f;
		iUIEffState = 0;
		int cPLCnt = players.Length;
		// Only as many players as there are player panels get a row.
		if (cPLCnt > uiPlayer.Length) {
			cPLCnt = uiPlayer.Length;
		}
		iIdSq = new int[players.Length];
		//初始化SlotMap
		if (iUISlot == null) {
			iUISlot = new Dictionary<int, BaseMatchUISlot>();
		} else {
			iUISlot.Clear();
		}
		// The three fixed target widgets are registered again after each clear, so Reset can be
		// called repeatedly.
		iUISlot.Add((int)MatchUITarget.ShowState.IsGEchant, uiGEchant);
		iUISlot.Add((int)MatchUITarget.ShowState.IsPlayer, uiMainSelect);
		iUISlot.Add((int)MatchUITarget.ShowState.IsSkill, uiCastSelect);
		//初始化CardMap，Card对 UICard
		if (iCardMap == null) {
			iCardMap = new Dictionary<int, int>();
		} else {
			iCardMap.Clear();
		}
		iDeckList = new List<int>[cPLCnt];
		//初始化卡组
		int prefabCnt = 0;
		int full_id = p_id;
		// For matchType 6 or 7, the opponent's name, ladder, uid and avatar are copied into
		// lastMatch; if there are several opponents, the last one wins. For types 1 to 4, each
		// opponent's hero value becomes their avatar and the hero is set to -1.
		GameLastMatch glm = BaseGameEngine.GetController().lastMatch;
		if(glm != null) {
			for(int i = 0; i < players.Length; i++) {
				if(glm.matchType == 6 || glm.matchType == 7) {
					if(players[i].playerId != p_id) {
						glm.oppName = players[i].playerName;
						glm.oppLevel = players[i].playerLadder;
						glm.oppId = players[i].uId;
						glm.oppAvatar = players[i].playerAvatar;
					}
				}
				if(glm.matchType >= 1 && glm.matchType <= 4 && players[i].playerId != p_id) {
					players[i].playerAvatar = players[i].playerHero;
					players[i].playerHero = -1;
				}
			}
		}
		// Ladder badges appear only for matchType 6 (SetLadder) and 7 (SetCPVP).
		for (int i = 0; i < cPLCnt; i++) {
			if(glm != null && objLadderInfo[i] != null) {
				if(glm.matchType == 6) {
					NGUITools.SetActive(objLadderInfo[i].gameObject, true);
					objLadderInfo[i].SetLadder(players[full_id]);
				} else if (glm.matchType == 7) {
					NGUITools.SetActive(objLadderInfo[i].gameObject, true);
					objLadderInfo[i].SetCPVP(players[full_id]);
				}
			}
			iIdSq[full_id] = i;
			uiPlayer[i].Init(players[full_id], full_id);
			uiPSkill[i].Init(players[full_id], full_id);
			iUISlot.Add(players[full_id].matchId, uiPlayer[i]);
			// Skill panel key: matchId - 10000 + IsUPass. GetTransform and OnSelectedDragStart
			// undo this by subtracting IsUPass.
			iUISlot.Add(players[full_id].matchId - 10000 + (int)MatchUITarget.ShowState.IsUPass, uiPSkill[i]);
			deckSlots[i].SetPlayerId(players[full_id].matchId);
			iDeckList[full_id] = new List<int>();
			//放入牌库牌
			for (int j = 0; j < players[full_id].playerDecks.Count; j ++) {
				MatchUICard card = GetNewCard(prefabCnt, players[full_id].playerCardBack);
				card.SetToDeck(i, j);
				//先设置牌库
				iDeckList[full_id].Add(prefabCnt);
				prefabCnt++;
			}
			//放入其他组牌（除牌库牌）
			for (int j = (int)GameCardLocal.Zone.HAND; j <= (int)GameCardLocal.Zone.TRAP; j++) {
				for (int k = 0; k < players[full_id].playerCards[j].Count; k++) {
					MatchUICard card = GetNewCard(prefabCnt, players[full_id].playerCardBack);
					MatchCard mc = players[full_id].playerCards[j][k];
					card.InitCard(mc);
					NGUITools.SetActive(card.gameObject, true);
					card.SetToPos(i, j);
					iCardMap.Add(mc.matchId, prefabCnt);
					prefabCnt++;
				}
			}
			full_id ++;
			if (full_id >= players.Length)
				full_id = 0;
		}
		// Pool entries beyond those used this time are destroyed and removed. For example, 60
		// pooled cards with 45 needed leaves indices 0 to 44.
		for (int i = prefabCnt; i < iCardList.Count; i ++) {
			iCardList[i].Destory();
		}
		iCardList.RemoveRange(prefabCnt, iCardList.Count - prefabCnt);
		iActionState = 0;
	}

	public void StartBattleWard() {
		roundMarkRoot.SetActive(false);
		battleWardRoot.SetActive(true);
	}

	public void EnableBattleWard(int echant) {
		uiGEchant.Init(echant, (int)MatchUITarget.ShowState.IsGEchant);
	}

	/// <summary>
	/// 设置卡牌到某位置
	/// </summary>
	/// <param name="card_id"></param>
	/// <param name="p_id"></param>
	/// <param name="pos"></param>
	public void SetCardToPos(int card_id, int p_id, int pos) {
		MatchUICard uc = iCardList[iCardMap[card_id]];
		NGUITools.SetActive(uc.gameObject, true);
		uc.SetToPos(p_id, pos);
	}

	public void ExtraCardSet(int src, int p_id, int pos) {
		iCardList[iCardMap[src]].DerivativeStart(iIdSq[p_id], pos);
	}

	/// <summary>
	/// While more than RoundShowTime remains, the bar fades out by 0.1 alpha per frame and shrinks
	/// to the mark's width. Otherwise it fades in and its width follows the remaining fraction.
	/// </summary>
	private void UpdateShowRoundTime() {
		UIWidget w = matchPanelUI.GetComponent<UIWidget>();
		if(w != null && iMatchEngine.iRoundTimer >= 0f && iMatchEngine.isRoundTime) {
			if(iMatchEngine.iRoundTimer > BaseMatchEngine.RoundShowTime) {
				if(roundTimer.alpha > 0) {
					roundTimer.alpha -= 0.1f;
				} else {
					roundTimer.alpha = 0;
				}
				roundTimer.width = roundMark.width;
			} else {
				if(roundTimer.alpha < 1) {
					roundTimer.alpha += 0.1f;
				} else {
					roundTimer.alpha = 1f;
				}
				// The shown fraction can rise by at most 0.05 per frame but drops at once. Example
				// with panel width 1000, mark width 100 and half the time left: val is 0.5 and the
				// bar at 100 gives uiVal 0. That becomes 0.05, so the width is 100 + 900 × 0.05 =
				// 145, and the bar grows 45 more each frame after that.
				float val = iMatchEngine.iRoundTimer / BaseMatchEngine.RoundShowTime;
				float uiVal = (float)(roundTimer.width - roundMark.width) / (w.width - roundMark.width);
				if(uiVal < val) {
					uiVal += 0.05f;
				}
				if(uiVal < val) {
					val = uiVal;
				}
				roundTimer.width = (int)((w.width - roundMark.width) * val + roundMark.width);
				if(roundOutLine != null) {
					for(int i = 0; i < roundOutLine.Length; i++) {
						// Each outline gets half the free width (integer division) and fills by
						// the same fraction as the bar.
						roundOutLine[i].width = (w.width - roundMark.width) / 2;
						roundOutLine[i].fillAmount = val;
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays the mark animation, and spawns the mark effect only if a prefab is set and the mark
	/// root is active. StartBattleWard hides the mark root, which stops this effect.
	/// </summary>
	private void PlayEndTurn(int turn) {
		PlayMarkAnimation(turn);
		if(roundMarkEffectPrefab != null && roundMarkRoot.activeSelf) {
			GameObject eff = (GameObject) Instantiate(roundMarkEffectPrefab);
			eff.transform.parent = roundMark.transform.parent;
			eff.transform.localPosition = roundMarkRoot.transform.localPosition + new Vector3(0, 120, 3911);
			NGUITools.SetActive(eff, true);
		}
	}

	private void PlayMarkAnimation(int turn) {
		Animator anim = roundMarkRoot.GetComponent<Animator>();
		if(anim == null) {
			return;
		}
		// Turn 0 plays the clip forward from its start; any other value plays the back clip.
		if(turn == 0) {
			anim.Play("HuiHeAnNiu", 0, 0f);
		} else {
			anim.Play("HuiHeAnNiuBack", 0, 0f);
		}
	}

	/// <summary>
	/// 从列表中获取新实例化卡牌
	/// </summary>
	/// <param name="n"></param>
	/// <returns></returns>
	private MatchUICard GetNewCard(int n, int back) {
		MatchUICard card;
		if (n >= iCardList.Count) {
			GameObject gb = Instantiate(cardPrefab) as GameObject;
			NGUITools.SetActiveSelf(gb, true);
			card = gb.GetComponent<MatchUICard>();
			card.texBack.mainTexture = GameLoader.Instance().LoadResTexture("Card/KP_" + back);
			if (card.texBack.mainTexture == null) {
				card.texBack.mainTexture = GameLoader.Instance().LoadResTexture("Card/KP_1");
			}
			card.StartInit();
			iCardList.Add(card);
		} else {
			card = iCardList[n];
		}
		return card;
	}

	/// <summary>
	/// 使玩家出现
	/// </summary>
	/// <param name="p_id"></param>
	public void SetPlayer(int p_id) {
		uiPlayer[iIdSq[p_id]].SetPlayer();
	}

	/// <summary>
	/// 设置技能状态
	/// </summary>
	/// <param name="p_id"></param>
	/// <param name="state"></param>
	/// <param name="max"></param>
	public void SetPlayerSkill(int p_id, int state, int max = 0) {
		// Only the default max of 0 changes the panel: state 0 closes the door and anything else
		// opens it.
		if (max == 0) {
			if (state == 0) {
				uiPSkill[iIdSq[p_id]].CloseDoor();
			}
			else {
				uiPSkill[iIdSq[p_id]].OpenDoor();
			}
		}
	}

	/// <summary>
	/// 演示发第一张牌
	/// </summary>
	/// <param name="p_id"></param>
	/// <param name="card"></param>
	public void DrawCardShown(int p_id, MatchUICard card) {
		NGUITools.SetActive(middleUI, true);
		card.DoDrawCardShown(iIdSq[p_id]);
	}

	/// <summary>
	/// 查找卡牌（Assert中的matchId)发牌
	/// </summary>
	/// <param name="cm_id"></param>
	/// <param name="p_id"></param>
	/// <returns></returns>
	public MatchUICard CardToDeckFst(int cm_id, int p_id) {
		int c_idx = -1;
		if (iCardMap.ContainsKey(cm_id)) {
			c_idx = iCardMap[cm_id];
			iCardMap.Remove(cm_id);
		}
		else {
			Debug.LogError("card not found redraw card match id");
			return null;
		}
		List <int> dlist = iDeckList[p_id];
		dlist.Add(c_idx);
		return iCardList[c_idx];
	}

	/// <summary>
	/// 构造里发牌
	/// </summary>
	/// <param name="card"></param>
	/// <param name="p_id"></param>
	/// <returns></returns>
	public MatchUICard CardFromDeckFst(MatchCard card, int p_id) {
		List<int> dlist = iDeckList[p_id];
		int c_idx = dlist[dlist.Count - 1];
		dlist.RemoveAt(dlist.Count - 1);
		iCardMap.Add(card.matchId, c_idx);
		NGUITools.SetActive(iCardList[c_idx].gameObject, true);
		return iCardList[c_idx];
	}

	/// <summary>
	/// 产生衍生卡
	/// </summary>
	/// <param name="p_id"></param>
	/// <param name="card"></param>
	public void CreateExtraCard(int p_id, MatchCard card) {
		// Derived cards get a new object appended to the pool, outside deck order, and stay
		// inactive here. The next Reset destroys them, because they sit past the indices it
		// reuses.
		GameObject cObj = Instantiate(cardPrefab) as GameObject;
		NGUITools.SetActiveSelf(cObj, false);
		MatchUICard ucard = cObj.GetComponent<MatchUICard>();
		ucard.StartInit();
		ucard.InitCard(card);
		ucard.SetToExtra(iIdSq[p_id]);
		int idx = iCardList.Count;
		iCardList.Add(ucard);
		iCardMap.Add(ucard.iMatchId, idx);
	}

	/// <summary>
	/// 为卡牌设置数据
	/// </summary>
	/// <param name="p_id"></param>
	public void SetCardData(int p_id, MatchCard card) {
		if (iCardMap.ContainsKey(card.matchId)) {
			iCardList[iCardMap[card.matchId]].InitCard(card);
		}
	}

	/// <summary>
	/// 发牌
	/// </summary>
	/// <param name="p_id"></param>
	/// <param name="cards"></param>
	public void CardToDeck(MatchUICard card, int p_id) {
		// Aims at the last deck position, so call it after CardToDeckFst has pushed the card.
		card.DoCardToDeck(iIdSq[p_id], iDeckList[p_id].Count - 1);
	}

	/// <summary>
	/// 抽卡
	/// </summary>
	/// <param name="cm_id"></param>
	/// <param name="p_id"></param>
	public void CardToHand(int cm_id, int p_id) {
		// Unknown match ids only log and return, while most other card methods here throw on a
		// missing key.
		int c_idx = -1;
		if (iCardMap.ContainsKey(cm_id)) {
			c_idx = iCardMap[cm_id];
		}
		else {
			Debug.Log("card not found");
			return;
		}
		iCardList[c_idx].DoCardToHand(iIdSq[p_id]);
	}

	/// <summary>
	/// 重抽按钮
	/// </summary>
	public void OnBtnRedraw() {
		// Hides the redraw panel before asking the engine to redraw.
		NGUITools.SetActive(redrawPanelUI, false);
		iMatchEngine.ReDraw();
	}

	/// <summary>
	/// 重抽完毕
	/// </summary>
	public void OnBtnRedrawConfirm() {
		NGUITools.SetActive(redrawPanelUI, false);
		NGUITools.SetActive(redrawOverUI, true);
		iMatchEngine.ReDrawConfirm();
	}

	/// <summary>
	/// 回合结束点击
	/// </summary>
	public void OnBtnEndTurn() {
		SetEndTurn(0);
		iMatchEngine.EndTurn();
	}

	/// <summary>
	/// 设置结束按钮效果
	/// </summary>
	/// <param name="state"></param>
	public void SetEndTurn(int state) {
		if (state == 0) {
			btnEndTurn.isEnabled = false;
		}
		else {
			if (iTurnState >= TURN_STATE_SELF_DRAW) {
				btnEndTurn.isEnabled = true;
			}
		}
		if (state == 1) {
			btnEndTurn.normalSprite = "N_d_end_4";
			btnEndTurn.pressedSprite = "N_d_end_5";
		} else if (state == 2) {
			btnEndTurn.normalSprite = "N_d_end_1";
			btnEndTurn.pressedSprite = "N_d_end_2";
		} else if (state == 3) {
			btnEndTurn.normalSprite = "N_d_end_6";
			btnEndTurn.pressedSprite = "N_d_end_7";
		}
	}

	/// <summary>
	/// 发动抽卡
	/// </summary>
	/// <param name="p_id"></param>
	/// <param name="card"></param>
	public void DrawSelfCard(int p_id, MatchUICard card) {
		//设置手牌区为可交互
		NGUITools.SetActive(middleUI, true);
		// Removes the mask so hand cards can be dragged onto the middle area.
		NGUITools.SetActive(middleUIMask, false);
		//动作为抽卡显示，显示后，执行下一步：自动产生到手牌动作
		card.DoDrawSelfCard(iIdSq[p_id]);
	}

	/// <summary>
	/// 对手抽卡不显示
	/// </summary>
	/// <param name="p_id"></param>
	/// <param name="card"></param>
	public void DrawOtherCard(int p_id, MatchUICard card) {
		card.DoDrawOtherCard(iIdSq[p_id]);
	}

	/// <summary>
	/// 牌库堆叠
	/// </summary>
	/// <param name="cards"></param>
	public void DeckToGrave(int p_id, List<MatchUICard> cards) {
		for (int i = 0; i < cards.Count; i ++) {
			cards[i].DoCardDeckToGrave(iIdSq[p_id]);
		}
	}

	/// <summary>
	/// 手牌使用到使用中
	/// </summary>
	/// <param name="cm_id"></param>
	/// <param name="s_pos"></param>
	public void CardToShown(int cm_id, int s_pos) {
		// s_pos goes to the card unmapped, with no player row involved.
		iCardList[iCardMap[cm_id]].DoCardToShown(s_pos);
	}

	/// <summary>
	/// 移动到新位置
	/// </summary>
	/// <param name="cm_id"></param>
	/// <param name="p_id"></param>
	/// <param name="pos"></param>
	public float CardTransfer(int cm_id, int p_id, int pos) {
		// Returns whatever the card's transfer method returns, using the mapped row for p_id.
		return iCardList[iCardMap[cm_id]].DoCardTransTo(iIdSq[p_id], pos);
	}

	/// <summary>
	/// 卡牌堆到墓地
	/// </summary>
	/// <param name="p_id"></param>
	/// <param name="c_id"></param>
	public float CardToGrave(int p_id, int c_id, int pos) {
		return iCardList[iCardMap[c_id]].DoCardToGrave(iIdSq[p_id], pos);
	}

	/// <summary>
	/// 检查死亡卡，并设置墓地显示
	/// </summary>
	/// <param name="cards"></param>
	public void CheackDeadCards(int[] cards) {
		// Ids without a card mapping are skipped, and each mapped card jumps straight to the
		// grave.
		for (int i = 0; i < cards.Length; i ++) {
			if (iCardMap.ContainsKey(cards[i])) {
				iCardList[iCardMap[cards[i]]].DoCardToGraveInstant();
			}
		}
	}

	/// <summary>
	/// 衍生物销毁
	/// </summary>
	/// <param name="c_id"></param>
	public void DestroyCard(int c_id) {
		// The map entry is removed, but the object stays in iCardList, inactive, until Reset trims
		// the pool or DestroyUI runs. An unknown id throws.
		int n = iCardMap[c_id];
		iCardMap.Remove(c_id);
		iCardList[n].Destory();
		NGUITools.SetActiveSelf(iCardList[n].gameObject, false);
	}

	/// <summary>
	/// 设置卡牌最新费用
	/// </summary>
	/// <param name="c_id"></param>
	/// <param name="cost"></param>
	public void SetCardCostNow(int c_id, int cost) {
		iCardList[iCardMap[c_id]].SetCardCostNow(cost);
	}

	/// <summary>
	/// 设置生物状态
	/// </summary>
	/// <param name="c_id"></param>
	/// <param name="hp"></param>
	/// <param name="att"></param>
	/// <param name="hpmax"></param>
	/// <param name="turn"></param>
	public void SetCreatureState(int c_id, int hp, int att, int hpmax, bool turn) {
		// Ids above 5000 are player panels, which get hp, attack and max hp but ignore the turn
		// flag.
		if (c_id > 5000) {
			((MatchUIPlayer)iUISlot[c_id]).SetPlayerState(hp, att, hpmax);
		}
		else {
			iCardList[iCardMap[c_id]].DoCreatureShow(turn, hp, att, hpmax);
		}
	}

	/// <summary>
	/// 防御状态切换
	/// </summary>
	/// <param name="c_id"></param>
	/// <param name="is_d"></param>
	public void SetCeatureDefence(int c_id, bool is_d) {
		iCardList[iCardMap[c_id]].DoCreatureDefence(is_d);
	}

	/// <summary>
	/// 设置玩家法力
	/// </summary>
	/// <param name="c_id"></param>
	/// <param name="mp"></param>
	/// <param name="mpmax"></param>
	public void SetPlayerMp(int c_id, int mp, int mpmax) {
		// Only player ids above 5000 are handled; card ids are ignored.
		if (c_id > 5000) {
			((MatchUIPlayer)iUISlot[c_id]).SetPlayerMp(mp, mpmax);
		}
	}

	/// <summary>
	/// 攻击指定目标
	/// </summary>
	/// <param name="c_id"></param>
	/// <param name="c_id2"></param>
	public float DoBattle(int c_id, int c_id2) {
		BaseMatchUISlot goSlot = null;
		// Player attackers use a fixed 1.2 seconds, and card attackers return their own animation
		// time. The target can be a panel or a card.
		float waitTime = 1.2f;
		if (c_id2 > 5000) {
			goSlot = iUISlot[c_id2];
		} else {
			goSlot = iCardList[iCardMap[c_id2]];
		}
		if (c_id > 5000) {
			((MatchUIPlayer)iUISlot[c_id]).DoBattleAnim(goSlot.transform);
		} else {
			waitTime = iCardList[iCardMap[c_id]].DoBattleAnim(goSlot.transform);
		}
		return waitTime;
	}

	/// <summary>
	/// 设置某卡发动完毕
	/// </summary>
	public void DoCastEnd(int c_id) {
		// Player sources skip the card reset, but the floating skill card is hidden either way.
		if (c_id <= 5000) {
			iCardList[iCardMap[c_id]].SetStartSkillCancel();
			iCardList[iCardMap[c_id]].SetCastEnd();
		}
		NGUITools.SetActive(startSkillCard.gameObject, false);
	}

	/// <summary>
	/// 当发动出错
	/// </summary>
	/// <param name="c_id"></param>
	public void OnCastError(int c_id) {
		// Same as DoCastEnd, but it also ends the card's drag first.
		if (c_id <= 5000) {
			MatchUICard mcard = iCardList[iCardMap[c_id]];
			mcard.SetDragEnd();
			mcard.SetCastEnd();
			mcard.SetStartSkillCancel();
		}
		NGUITools.SetActive(startSkillCard.gameObject, false);
	}

	/// <summary>
	/// 发动中收到取消信息
	/// </summary>
	public void OnCastCancel() {
		// Ends a card drag that is in progress and clears a pending click-target cast on a card.
		// Neither step resets iDragState or iEnterId.
		if (iDragState > 0 && iDragStartId <= 5000) {
			MatchUICard st = iCardList[iCardMap[iDragStartId]];
			st.SetDragEnd();
		}
		if (iEnterId >= 0 && iEnterId <= 5000) {
			MatchUICard st = iCardList[iCardMap[iEnterId]];
			st.SetCastEnd();
			st.SetStartSkillCancel();
			st.RemoveContEffect(MatchUICard.CONSTANT_SKILL_EFFECT_END_ID);
			NGUITools.SetActive(startSkillCard.gameObject, false);
		}
	}

	public void TrapStart(int c_id, bool is_turn) {
		iCardList[iCardMap[c_id]].DoTrapStart(is_turn);
	}

	public void ShowSayDialog(int p_id, string text, float dur = 0f) {
		dialogSaying[iIdSq[p_id]].Show(text, dur);
	}

	public void HideSayDialog(int p_id) {
		dialogSaying[iIdSq[p_id]].Hide();
	}

	/// <summary>
	/// 添加持续效果
	/// </summary>
	/// <param name="c_id"></param>
	/// <param name="token"></param>
	public void AddToken(int c_id, int token, int eff_set, int step) {
		// Ids above 5000 add the token to a player panel, and lower ids add it as a continuous
		// effect on the card.
		if (c_id > 5000) {
			((MatchUIPlayer)iUISlot[c_id]).AddToken(token, eff_set, step);
		} else {
			iCardList[iCardMap[c_id]].AddContEffect(token, eff_set, step);
		}
	}

	/// <summary>
	/// 移除持续效果
	/// </summary>
	/// <param name="c_id"></param>
	public void RemoveToken(int c_id, int t_index) {
		if (c_id > 5000) {
			((MatchUIPlayer)iUISlot[c_id]).RemoveToken(t_index);
		} else {
			iCardList[iCardMap[c_id]].RemoveContEffect(t_index);
		}
	}

	/// <summary>
	/// 清除持续效果
	/// </summary>
	/// <param name="c_id"></param>
	public void ClearToken(int c_id) {
		// Player ids do nothing here; only cards clear their effects.
		if (c_id > 5000) {
			;
		} else {
			iCardList[iCardMap[c_id]].ClearContEff();
		}
	}

	/// <summary>
	/// 显示效果表现
	/// </summary>
	/// <param name="slot"></param>
	/// <param name="token"></param>
	/// <returns></returns>
	public float ShowEffect(int slot, int types, int step, GameObject eff_inst, int slot2 = -1, GameObject eff_next = null) {
		BaseMatchUISlot s = null;
		if (slot > 5000) {
			s = iUISlot[slot];
		} else {
			if (iCardMap.ContainsKey(slot)) {
				s = iCardList[iCardMap[slot]];
			} else {
				Debug.LogWarning("Not find card in ui: " + slot);
			}
			
		}
		BaseMatchUISlot t = null;
		if (slot2 >= 0) {
			if (slot2 > 5000) {
				t = iUISlot[slot2];
			} else {
				t = iCardList[iCardMap[slot2]];
			}
		}
		if(s != null)
		{
			float dur = s.DoEffectImm(types, step, t != null ? t.transform : null, eff_inst, eff_next);
			if (dur > 0.2f) {
				return dur - 0.1f;
			}
			return dur;
		}
		return 0f;
	}

	/// <summary>
	/// 显示伤害
	/// </summary>
	/// <param name="c_id"></param>
	/// <param name="val"></param>
	public void ShowDamage(int slot, int val, int val2 = 0) {
		BaseMatchUISlot s = null;
		if (slot > 5000) {
			s = iUISlot[slot];
		} else {
			s = iCardList[iCardMap[slot]];
		}
		s.ShowTextChange(val, val2);
	}

	public void CheckGuild(int guild_id) {
		iMatchEngine.CheckGuild(guild_id);
	}

	/// <summary>
	/// The mark animation starts at once, and the coroutine shows the turn banner one second later.
	/// </summary>
	public void ShowTurn(int type) {
		PlayEndTurn(type);
		StartCoroutine(ShowTurnLog(type));
	}

	IEnumerator ShowTurnLog(int type) {
		yield return new WaitForSeconds(1f);
		NGUITools.SetActive(uiTurnShown.gameObject, true);
		uiTurnShown.ShowTurn(type);
	}

	/// <summary>
	/// 切换回合显示
	/// </summary>
	/// <param name="p_id"></param>
	/// <param name="type"></param>
	public void ChangeTurn(int p_id, int phase) {
		bool isCur = iMatchEngine.iPlayerId == p_id;
		int matchPhase = phase;
		//清除各种正在选择的东西
		if (iEnterId >= 0 && iEnterId <= 5000) {
			MatchUICard st = iCardList[iCardMap[iEnterId]];
			st.SetCastEnd();
			st.SetStartSkillCancel();
			st.RemoveContEffect(MatchUICard.CONSTANT_SKILL_EFFECT_END_ID);
			NGUITools.SetActive(startSkillCard.gameObject, false);
		}
		//设置回合显示
		if (matchPhase < (int)MatchConst.MatchPhase.SELFDRAW) {
			iTurnState = TURN_STATE_NONE;
		} else {
			if (isCur && matchPhase == (int) MatchConst.MatchPhase.ACT) {
				iTurnState = TURN_STATE_SELF_ACT;
				SetEndTurn(-1); // 可结束状态显示
				if (iDragState == 0 && iEnterId < 0) {
					SetCanSelectSlot();
				}
			} else {
				SetEndTurn(0);
				CancelSelected(1);
				if (isCur) {
					iTurnState = TURN_STATE_SELF;
				} else {
					if (matchPhase == (int) MatchConst.MatchPhase.ACT) {
						iTurnState = TURN_STATE_OTH_ACT;
					} else {
						iTurnState = TURN_STATE_OTH;
					}
				}
			}
		}
	}

	/// <summary>
	/// Each loser id must be a player key in iUISlot. The win state is kept so that OnDeadEnd can
	/// report it after the death animation.
	/// </summary>
	public void GameOver(int win_s, int[] loser) {
		iWinState = win_s;
		for (int i = 0; i < loser.Length; i ++) {
			MatchUIPlayer pl = iUISlot[loser[i]] as MatchUIPlayer;
			pl.ShowDie();
		}
		BaseGameEngine.GetController().ReConnection();
	}

	/// <summary>
	/// 死亡动画结束
	/// </summary>
	public void OnDeadEnd() {
		// Reports the result only once, because iWinState is set to -1 afterwards.
		if (iWinState >= 0) {
			// 结束MATCH界面
			BaseGameEngine.GetController().OnMatchEnd(iWinState);
			iWinState = -1;
		}
	}

	/// <summary>
	/// Clears highlights and shows the stored selectable slots again, but only during the local
	/// player's act phase.
	/// </summary>
	public void ReSetCanSelectSlot() {
		CancelSelected(1);
		if (iTurnState == TURN_STATE_SELF_ACT) {
			SetCanSelectSlot();
		}
	}
	/// <summary>
	/// 设置各单位可选中状态
	/// </summary>
	/// <param name="cSlots"></param>
	public void SetCanSelectSlot(int[] slot_ids) {
		// Always stored. It is applied at once only when no drag or pending cast is running;
		// otherwise the next SetCanSelectSlot call uses it.
		iCanSelectSlots = slot_ids;
		if (iDragState == 0 && iEnterId < 0) {
			CancelSelected(1);
			if (iTurnState == TURN_STATE_SELF_ACT) {
				SetCanSelectSlot();
			}
		}
	}

	/// <summary>
	/// 可选中状态设定
	/// </summary>
	public void SetCanSelectSlot() {
		iDragOverId = -1;
		iEnterId = -1;
		for (int i = 0; i < iCanSelectSlots.Length; i ++) {
			SetSlot(iCanSelectSlots[i], (int)MatchUITarget.CommandState.UI_MARK_SELECT);
		}
	}

	/// <summary>
	/// 取消所有可选中状态
	/// </summary>
	public void CancelSelected(int flag = 1) {
		if (iDragState == 0) {
			iEnterId = -1;
		}
		iDragOverId = -1;
		for (int i = 0; i < iCardList.Count; i ++) {
			iCardList[i].SetCommandState(flag);
		}
		for (int i = 0; i < uiPlayer.Length; i ++) {
			uiPlayer[i].SetCommandState(0);
			uiPSkill[i].SetCommandState(flag);
		}
		uiMainSelect.SetCommandState(0);
		uiCastSelect.SetCommandState(0);
		NGUITools.SetActive(uiEnterCancelSelect, false);
	}

	/// <summary>
	/// 选中可选中目标
	/// </summary>
	/// <param name="cSlots"></param>
	/// <param name="state"></param>
	/// <param name="src"></param>
	public void SetCanTargetSlot(int[] slot_ids, int state = (int)MatchUITarget.CommandState.UI_MARK_POINT, int src= -1) {
		iDragOverId = -1;
		if (src >= 0) {
			iEnterId = src;
			NGUITools.SetActive(uiEnterCancelSelect, true);
			if(src < 5000)
			{
				MatchUICard st = iCardList[iCardMap[src]];
				st.SetStartSkillPos(startSkillCard.transform.position);
				startSkillCard.InitCard(st.GetCardData().cBase.id);
				NGUITools.SetActive(startSkillCard.gameObject, true);
			}
			iDragState = MatchUICard.DRAG_STATE_OTHERS;
		}
		for (int i = 0; i < slot_ids.Length; i ++) {
			SetSlot(slot_ids[i], state);
		}
	}

	/// <summary>
	/// 取消Enter
	/// </summary>
	public void CancelEnter() {
		// Resets the waiting card, tells the engine to go back to its first skill for
		// iDragStartId, and shows the normal selectable slots again.
		if (iEnterId < 5000 && iEnterId >= 0) {
			MatchUICard st = iCardList[iCardMap[iEnterId]];
			st.SetCastEnd();
			st.RemoveContEffect(MatchUICard.CONSTANT_SKILL_EFFECT_END_ID);
			st.SetStartSkillCancel();
		}
		NGUITools.SetActive(startSkillCard.gameObject, false);
		iMatchEngine.FirstSkill(iDragStartId);
		CancelSelected(1);
		SetCanSelectSlot();
		iDragState = MatchUICard.DRAG_STATE_NONE;
	}

	/// <summary>
	/// 设置可选目标区域状态
	/// </summary>
	/// <param name="slot_id"></param>
	/// <param name="state"></param>
	private void SetSlot(int slot_id, int state) {
		// Ids above 5000 are looked up in iUISlot and lower ids through iCardMap. A missing id
		// only logs a warning.
		BaseMatchUISlot o = null;
		if (slot_id > 5000) {
			if (!iUISlot.ContainsKey(slot_id)) {
			} else {
				o = iUISlot[slot_id];
			}
		} else {
			if (iCardMap.ContainsKey(slot_id)) {
				o = iCardList[iCardMap[slot_id]];
			}
		}
		if (o != null) {
			o.SetCommandState(state);
		} else {
			Debug.LogWarning("Can't Find id: " + slot_id);
		}
	}

	/// <summary>
	/// 发动选择中手牌拖动开始
	/// </summary>
	/// <param name="drID"></param>
	public void OnSelectedDragStart(int drID, Vector3 dragStart, Vector3 dragEnd) {
		CancelSelected(0);
		iDragStartId = drID;
		int[] cSlots = null;
		if (drID > 5000) {
			cSlots = iMatchEngine.SelectCanTarget(drID);
			// Skill panel keys carry the IsUPass bits. Removing them leaves the matchId - 10000
			// value that GetPlayer receives.
			if ((drID & (int)MatchUITarget.ShowState.IsUPass) == (int)MatchUITarget.ShowState.IsUPass) {
				int idx = drID - (int)MatchUITarget.ShowState.IsUPass;
				int cost = iMatchEngine.GetPlayer(idx).playerSkill.skillBase.price;
				uiPlayer[0].lblMP.AddHighlight(cost);
			}
		} else {
			cSlots = iMatchEngine.SelectCanTarget(iCardList[iCardMap[drID]].GetCardData());
			if (iMatchEngine.iCastType == (int)MatchPlayer.CastType.CARD) {
				int cost = iCardList[iCardMap[drID]].GetCardData().cost;
				uiPlayer[0].lblMP.AddHighlight(cost);
			}
		}
		SetCanTargetSlot(cSlots, (int)MatchUITarget.CommandState.UI_MARK_POINT, -1);
		if (cSlots != null && cSlots.Length == 1 && cSlots[0] == (int)MatchUITarget.ShowState.IsPlayer) {//如果可选中为玩家0， 不需要箭头
			if (iDragStartId < 5000) {
				MatchUICard st = iCardList[iCardMap[iDragStartId]];
				if (iMatchEngine.iCastType == (int)MatchPlayer.CastType.SKILL) {//如果发动的是技能
					NGUITools.SetActive(selectFlag.gameObject, true);
					selectFlag.Init(dragStart, dragEnd, 1);
					st.AddContEffect(MatchUICard.CONSTANT_SKILL_EFFECT_END_ID, 1005, 1);
					iDragState = MatchUICard.DRAG_STATE_ARROW;
				} else {
					if(st.GetCardBPos() < 2) {
						iDragState = MatchUICard.DRAG_STATE_CARD;
					} else {
						iDragState = MatchUICard.DRAG_STATE_DECK;
					}
				}
			} else {
				iDragState = MatchUICard.DRAG_STATE_DECK;
			}
		} else {
			iDragState = MatchUICard.DRAG_STATE_ARROW;//将箭头状态设为拖动中
			int arrowType = 0;
			if (iMatchEngine.iCastType == (int)MatchPlayer.CastType.SKILL) {
				arrowType = 1;
			}
			NGUITools.SetActive(selectFlag.gameObject, true);
			selectFlag.Init(dragStart, dragEnd, arrowType);
		}
	}

	/// <summary>
	/// 发动选择中手牌拖动中
	/// </summary>
	/// <param name="drID"></param>
	/// <param name="dragStart"></param>
	/// <param name="dragEnd"></param>
	public void OnSelectedDrag(int drID, Vector3 dragStart, Vector3 dragEnd) {
		if (iDragState == MatchUICard.DRAG_STATE_ARROW) {
			selectFlag.OnMove(dragEnd);
		} else if(iDragState == MatchUICard.DRAG_STATE_CARD) {
			iCardList[iCardMap[drID]].transform.position = dragEnd;
			// The card follows the pointer and turns by (x × 2 - 1) × 10 degrees: x 0 gives -10,
			// 0.5 gives 0 and 1 gives 10.
			iCardList[iCardMap[drID]].transform.localRotation = Quaternion.Euler(0, (dragEnd.x * 2f - 1f) * 10f, 0); 
		}
	}

	/// <summary>
	/// 选择对象
	/// <see cref="OnSelectedDragEnd"/>
	/// </summary>
	public void OnSelectedEnterClick(int t) { //拖动结束，选中目标
		// Reads iEnterId before CancelSelected, which may reset it, then casts that source at the
		// clicked target.
		int src = iEnterId;
		CancelSelected(1);
		iMatchEngine.Cast(src, t, 0, -1);
		NGUITools.SetActive(startSkillCard.gameObject, false);
		if (src < 5000 && src >= 0) {
			MatchUICard st = iCardList[iCardMap[src]];
			st.SetOnCast();
			st.RemoveContEffect(MatchUICard.CONSTANT_SKILL_EFFECT_END_ID);
		}
		iDragState = MatchUICard.DRAG_STATE_NONE;
	}

	/// <summary>
	/// 发动选择中发动牌拖动结束
	/// 处理3类情况：
	///   1.牌结束拖动，选择对象
	///   2.牌结束拖动，取消整个操作（此时输入1为玩家0）
	///   3.发动类型牌结束拖动，收录选择对象，不取消整个操作
	/// </summary>
	public void OnSelectedDragEnd(int drID) {
		// With no target highlighted, the engine goes back to the first skill and the selectable
		// slots return; otherwise the source is cast at the highlighted target. A skill panel
		// released over itself whose only target is the IsPlayer widget is also cast directly.
		int select = iDragOverId;
		NGUITools.SetActive(selectFlag.gameObject, false);
		CancelSelected(1);
		uiPlayer[0].lblMP.ClearHighlight();
		if (select < 0) {
			iMatchEngine.FirstSkill(drID);
			SetCanSelectSlot();
			if (drID < 5000) {
				MatchUICard st = iCardList[iCardMap[drID]];
				st.RemoveContEffect(MatchUICard.CONSTANT_SKILL_EFFECT_END_ID);
				st.SetDragEnd();
				iEnterId = -1;
			}
		} else {
			iMatchEngine.Cast(drID, select, 0, -1);
			if (drID < 5000 && iEnterId == -1) {
				MatchUICard st = iCardList[iCardMap[drID]];
				st.RemoveContEffect(MatchUICard.CONSTANT_SKILL_EFFECT_END_ID);
				st.SetOnCast();
				iEnterId = -1;
			}
		}
		// UICamera.currentTouch.last is the object the touch ended on, so this check only passes
		// when the release happens on the same skill panel.
		if ((drID & (int)MatchUITarget.ShowState.IsUPass) == (int)MatchUITarget.ShowState.IsUPass && UICamera.currentTouch.last == iUISlot[drID].gameObject) {//技能目标如果是玩家才需要检查是否松开
			int[] cSlots = iMatchEngine.SelectCanTarget(drID);
			if (cSlots != null && cSlots.Length == 1 && cSlots[0] == (int)MatchUITarget.ShowState.IsPlayer) {//如果只能选中自己
				//drID技能作用于自己后直接执行
				iMatchEngine.Cast(drID, cSlots[0], 0, -1);
			}
		}
		iDragStartCard = null;
		iDragState = MatchUICard.DRAG_STATE_NONE;
	}

	/// <summary>
	/// 设置手牌拖到整体目标
	/// </summary>
	/// <param name="slot"></param>
	/// <param name="dragStart"></param>
	public void OnDragStartCard(MatchUICard slot) {
		// Keeps the first dragged hand card; later calls are ignored until OnSelectedDragEnd
		// clears it.
		if (iDragStartCard == null) {
			iDragStartCard = slot;
		}
		else {
			return;
		}
	}

	/// <summary>
	/// 设置手牌交换分类
	/// </summary>
	/// <param name="slot"></param>
	public void OnDragOverHandCard(MatchUICard slot) {
		if (iDragStartCard != null) {
			iDragStartCard.SetDragMatchCard(slot);
		}
	}

	/// <summary>
	/// 设置目标层级
	/// </summary>
	/// <param name="slot"></param>
	public void OnDragOverTarget(BaseMatchUISlot slot) {
		// Hovering the skill widget switches to the engine's next skill. It re-marks the new
		// targets, shows the cast effect on a card source and records the skill widget as the
		// hovered target.
		if (slot.iMatchId == (int)MatchUITarget.ShowState.IsSkill) {
			int wid = iDragStartId;
			CancelSelected(1);
			iDragStartId = wid;
			int[] cSlots = iMatchEngine.NextSkill(iDragStartId);
			if (cSlots != null) {
				selectFlag.ChangeArrowType(1);
				SetCanTargetSlot(cSlots, (int)MatchUITarget.CommandState.UI_MARK_POINT, -1);
				//show 白雾
				if (iDragStartId < 5000) {
					MatchUICard st = iCardList[iCardMap[iDragStartId]];
					st.AddContEffect(MatchUICard.CONSTANT_SKILL_EFFECT_END_ID, 1005, 1);
				}
				iDragOverId = (int)MatchUITarget.ShowState.IsSkill;
			}
		}
		int state = slot.GetCommandState();
		// Only slots marked as targets react. The first one becomes POINTED. Moving to another one
		// puts the previous slot back to POINT and points the new one.
		if (state == (int)MatchUITarget.CommandState.UI_MARK_POINT) {
			if (iDragOverId < 0) {
				iDragOverId = slot.iMatchId;
				slot.SetCommandState((int)MatchUITarget.CommandState.UI_MARK_POINTED);
				//可选中的目标物改变状态
				//发动者：(发动类型的为白雾,其他为墨滴满黑），自身状态显示为墨滴,zorder减5
				if (iDragState == MatchUICard.DRAG_STATE_ARROW) {
					//选中对象
					selectFlag.TargetShow(true);
				} else if (iDragState == MatchUICard.DRAG_STATE_CARD) {
					iCardList[iCardMap[iDragStartId]].SetSelFlag(true, 2); //自身归类
				}
			} else if (iDragOverId != slot.iMatchId) {
				SetSlot(iDragOverId, (int)MatchUITarget.CommandState.UI_MARK_POINT);
				iDragOverId = slot.iMatchId;
				slot.SetCommandState((int)MatchUITarget.CommandState.UI_MARK_POINTED);
			}
		}
	}

	/// <summary>
	/// 脱离选中对象
	/// </summary>
	public void OnDragOutTarget(BaseMatchUISlot slot) {
		// Leaving the highlighted target un-points it and hides the arrow's target mark or the
		// card's select flag.
		if (iDragOverId == slot.iMatchId) {
			iDragOverId = -1;
			slot.SetCommandState((int)MatchUITarget.CommandState.UI_MARK_POINT);
			//可选中的目标物改变状态
			if (iDragState == MatchUICard.DRAG_STATE_ARROW) {
				//选中对象
				selectFlag.TargetShow(false);
			} else if (iDragState == MatchUICard.DRAG_STATE_CARD) {
				iCardList[iCardMap[iDragStartId]].SetSelFlag(false, 0); //自身归类
			}
		}
	}

	/// <summary>
	/// 打开墓地按钮
	/// </summary>
	public void OnGravyardBtn() {
		MatchPlayer[] mp = new MatchPlayer[iMatchEngine.iPlayers.Length];
		// Entry i receives the engine player at index iIdSq[i].
		for (int i = 0; i < iMatchEngine.iPlayers.Length; i ++) {
			mp[i] = iMatchEngine.iPlayers[iIdSq[i]];
		}
		gravUI.EnterUI(mp);
		NGUITools.SetActive(gravUI.gameObject, true);
	}

	/// <summary>
	/// 设置物件是否显示
	/// </summary>
	/// <param name=""></param>
	public void SetObjOctive(GameObject obj, bool is_act) {
		NGUITools.SetActive(obj, is_act);
	}

	/// <summary>
	/// 展示卡牌细节
	/// </summary>
	/// <param name="card"></param>
	public void ShowCardDetail(MatchCard card, Vector3 clickPos) {
		detailCard.InitCard(card);
		NGUITools.SetActiveSelf(detailCard.gameObject, true);
	}

	/// <summary>
	/// 关闭卡牌细节确认
	/// </summary>
	/// <param name="card"></param>
	public void ShowCardDetailEnd(MatchCard card) {
		NGUITools.SetActiveSelf(detailCard.gameObject, false);
	}

	/// <summary>
	/// 获取玩家牌库牌数
	/// </summary>
	/// <param name="player_id"></param>
	/// <returns></returns>
	public int GetPlayerDeckCardsCount(int player_id) {
		return iMatchEngine.iPlayers[player_id].playerDecks.Count;
	}
	public int GetPlayerHandCardsCount(int player_id) {
		return iMatchEngine.iPlayers[player_id].playerHands.Count;
	}

	public MatchUICard GetUICard(int match_id) {
		// Card ids return their pooled object, and larger ids return null.
		if (match_id <= 5000) {
			MatchUICard uc = iCardList[iCardMap[match_id]];
			return uc;
		}
		else {
			return null;
		}
	}

	public static class UserActionState { public const int None = (int)MatchConst.UserActionState.NONE; }

	public int GetUserActionState() {
		// Checked in priority order: the card detail view first, then a pending click-target cast,
		// then any drag.
		if (NGUITools.GetActive(detailCard.gameObject)) {
			return (int)MatchConst.UserActionState.CARD_DETAIL;
		}
		else if (iEnterId >= 0) {
			return (int)MatchConst.UserActionState.CAST_ENTER;
		}
		else if(iDragState != 0) {
			return (int)MatchConst.UserActionState.CAST_ON_SELECT;
		}
		return (int)MatchConst.UserActionState.NONE;
	}

	/// <summary>
	/// 返回按钮
	/// </summary>
	public void OnBtnBack() {
		// Closes the engine and ends the match with result 0. Clearing iMatchEngine also stops the
		// timer updates in Update.
		BaseGameEngine.GetController().CloseMatchEngine();
		iMatchEngine = null;
		BaseGameEngine.GetController().OnMatchEnd(0);
	}

	/// <summary>
	/// 系统按钮
	/// </summary>
	public void OnBtnSystem() {
		NGUITools.SetActiveSelf(systemUI, true);
	}

	/// <summary>
	/// 退出系统界面
	/// </summary>
	public void OnBtnExitSystem() {
		NGUITools.SetActiveSelf(systemUI, false);
	}

	/// <summary>
	/// 继续游戏
	/// </summary>
	public void OnBtnSystemContinue() {
		NGUITools.SetActiveSelf(systemUI, false);
		if (settingUI != null) {
			NGUITools.SetActiveSelf(settingUI, false);
		}
	}

	/// <summary>
	/// 设置返回
	/// </summary>
	public void OnBtnSystemBack() {
		NGUITools.SetActiveSelf(systemUI, true);
		if (settingUI != null) {
			NGUITools.SetActiveSelf(settingUI, false);
		}
	}

	/// <summary>
	/// 设置界面
	/// </summary>
	public void OnBtnSystemSetting() {
		NGUITools.SetActiveSelf(systemUI, false);
		if (settingUI != null) {
			NGUITools.SetActiveSelf(settingUI, true);
			// The toggles are refreshed from PlayerPrefs each time the menu opens, with 1 (on) as
			// the default. Hand order comes from the static field.
			int music = PlayerPrefs.GetInt("music", 1);
			int sound = PlayerPrefs.GetInt("sound", 1);
			int vibration = PlayerPrefs.GetInt("vibration", 1);
			tglSound.value = (sound != 0);
			tglMusic.value = (music != 0);
			tglCardOrder.value = (iIsCardOrder != 0);
			tglVibration.value = (vibration != 0);
		}
	}

	/// <summary>
	/// 游戏简介
	/// </summary>
	public void OnBtnSystemKeyWord() {
		NGUITools.SetActiveSelf(systemUI, false);
		if (keyWordUI != null) {
			NGUITools.SetActiveSelf(keyWordUI, true);
		}
	}

	public void OnBtnKeyWordUIBack() {
		NGUITools.SetActiveSelf(systemUI, true);
		if (keyWordUI != null) {
			NGUITools.SetActiveSelf(keyWordUI, false);
		}
	}

	/// <summary>
	/// 取消墓地查看
	/// </summary>
	public void OnExitGraveUI() {
		NGUITools.SetActive(gravUI.gameObject, false);
	}

	/// <summary>
	/// 退出设置界面
	/// </summary>
	public void OnExitSettingUI() {
		NGUITools.SetActive(settingUI, false);
	}

	/// <summary>
	/// 退出简介界面
	/// </summary>
	public void OnExitkeyWordUI() {
		NGUITools.SetActive(keyWordUI, false);
	}

	/// <summary>
	/// 开关音效
	/// </summary>
	public void OnTglSound() {
		MusicController.SetSound(tglSound.value ? 1 : 0);
	}

	/// <summary>
	/// 开关音乐
	/// </summary>
	public void OnTglMusic() {
		MusicController.SetMusic(tglMusic.value ? 1 : 0);
	}

	/// <summary>
	/// 开关震动
	/// </summary>
	public void OnTglVibration() {
		MusicController.SetVibration(tglVibration.value);
	}

	/// <summary>
	/// 开关手牌排列
	/// </summary>
	public void OnTglCOrder() {
		// Only an actual change is saved to "COrder" and regrids every hand.
		int cOrder = tglCardOrder.value ? 1 : 0;
		if (cOrder != iIsCardOrder) {
			iIsCardOrder = cOrder;
			PlayerPrefs.SetInt("COrder", iIsCardOrder);
			foreach (Transform tf in handCardTrans) {
				tf.GetComponent<BaseMatchUIGrid>().ReGrid(0);
			}
		}
	}

	/// <summary>
	/// 投降按钮
	/// </summary>
	public void OnBtnSurrender() {
		NGUITools.SetActiveSelf(systemUI, false);
		iMatchEngine.Surrender();
	}

	/// <summary>
	/// 显示震动特效
	/// </summary>
	/// <param name="time"></param>
	public void PlayEffShake(float time) {
		iTimer = time;
		iUIEffState = 1;
		TweenPosition tp = GetComponent<TweenPosition>();
		if (tp == null) {
			tp = gameObject.AddComponent<TweenPosition>();
		}
		tp.from = new Vector3(50f, -50f, shakeZ);
		tp.to = new Vector3(-50f, 50f, shakeZ);
		tp.duration = 0.05f;
		tp.style = UITweener.Style.PingPong;
		tp.ResetToBeginning();
		tp.PlayForward();
		MusicController.PlayVibration();
	}

	/// <summary>
	/// 结束效果震动
	/// </summary>
	public void EndEffShake() {
		TweenPosition tp = GetComponent<TweenPosition>();
		if (tp != null) {
			tp.enabled = false;
		}
		// Puts the panel back at its resting position after the tween is disabled.
		transform.localPosition = Vector3.zero;
		iTimer = 0;
		iUIEffState = 0;
	}

	/// <summary>
	/// 开始测试前端
	/// </summary>
	/// <param name="attrs"></param>
	public void TestInitUI(params System.Object[] attrs) {
		// Expects the arguments in the order game type, deck ids, host, port and camera.
		TestInit((int)attrs[0], (int[])attrs[1], (string)attrs[2], (int)attrs[3], (Camera)attrs[4]);
	}

	/// <summary>
	/// 开始前端
	/// </summary>
	/// <param name="attrs"></param>
	public override void InitUI(params System.Object[] attrs) {
		base.InitUI(attrs);
		// attrs[0] must be the engine and attrs[1] the camera. The info and system bars are hidden
		// for the whole match.
		Init((BaseMatchEngine)attrs[0], (Camera)attrs[1]);
		BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_INFOBAR, false);
		BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_SYSBAR, false);
	}

	/// <summary>
	/// 网络判定开始按钮反应
	/// </summary>
	public void SetBtnDisabled() {
		BtnGraves.isEnabled = false;
		BtnSystem.isEnabled = false;
	}

	/// <summary>
	/// 获取触控物的实际位置，处理三种情况：技能预览区，角色底部，手牌
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public Transform GetTransform(int id) { 
		// Skill keys are matchId - 10000 + IsUPass, so removing IsUPass leaves the player id.
		// Player ids here are treated as 10000 plus the player id; iIdSq maps it to its panel.
		if(id > 1048576) {//技能
			// Ids above 1048576 are skill panel keys.
			id -= (int)MatchUITarget.ShowState.IsUPass;
			return uiPSkill[iIdSq[id]].transform;
		} else if(id > 6000) {//角色
			// Ids above 6000 are player panels.
			id -= 10000;
			return uiPlayer[iIdSq[id]].transform;
		} else {//手牌
			// Anything lower is a card and must be in iCardMap.
			return iCardList[iCardMap[id]].transform;
		} 
	}
	#endregion

	/// <summary>
	/// 销毁时调用
	/// </summary>
	public override void DestroyUI() {
		BaseGameEngine.GetController().CloseMatchEngine();
		iMatchEngine = null;
		if (iCardList != null) {		
			for (int i = 0; i < iCardList.Count; i ++) {
				iCardList[i].Destory();
			}
		}
		iCardList = null;
		for (int i = 0; i < uiPlayer.Length; i ++) {
			uiPlayer[i].Destory();
		}
		//销毁特效总管
		effManager.Destory();
		effManager = null;
		iActionManager = null;
		iUISlot = null;
		iCardMap = null;
		iDeckList = null;
	}

}
