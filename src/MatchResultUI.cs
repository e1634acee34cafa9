/*
 * Drives the end-of-match results screen using the controller's lastMatch and playerData. InitUI
 * sets the win or loss visuals, advances the playerStep counters, snapshots and updates ladder
 * data, and totals rewards through BattlResult. It then builds two parallel arrays, stepTimer and
 * testTransform, which Update walks one step at a time to reveal each widget through PlayTweener.
 * Update also runs an iState machine: 0 is the opening delay, 4 slides the ladder icons, 5 fills a
 * level pip, 6 fades one, and 1 means clicks are accepted. OnClick then leaves, rematches or opens
 * the ladder view. InitUI has to run before the first Update, because both arrays are created
 * there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The iState values used here are 0, 1, 4, 5 and 6. iTimer is the countdown for whichever state is
/// current. OnClick does nothing unless iState is 1.
/// </summary>
public class MatchResultUI : BaseContainerUI
{
	/// <summary>
	/// attrs[0] must be a boxed int and attrs[1] a boxed bool, or the casts throw. The int indexes
	/// flagTex, and later descEff, so it has to be a valid index into both. The bool decides
	/// whether the video button is shown once the reveal ends.
	/// </summary>
	public override void InitUI(params object[] attrs)
	{
		this.iState = 0;
		// In state 0, Update counts this 2.4 second delay down before it turns on the win or loss
		// effects.
		this.iTimer = 2.4f;
		this.iWinState = (int)attrs[0];
		this.iIsCamed = (bool)attrs[1];
		BaseGameEngine.GetController().OnCloseMatchSysAndGraves();
		GameLastMatch lastMatch = BaseGameEngine.GetController().lastMatch;
		// The portrait path comes from the hero id, so headId 12 loads "Heros/TH12". A fixed
		// texture is used if that load returns null.
		this.head.mainTexture = GameLoader.Instance().LoadResTexture(string.Format("Heros/TH{0:D}", lastMatch.headId));
		if (this.head.mainTexture == null)
		{
			this.head.mainTexture = GameLoader.Instance().LoadResTexture("RTA/TH1");
		}
		this.flag.mainTexture = this.flagTex[this.iWinState];
		this.flagEff.mainTexture = this.flagTex[this.iWinState];
		NGUITools.SetActive(this.standUI, true);
		NGUITools.SetActive(this.ladderUI, false);
		if (lastMatch.matchType == 4 && (BaseGameEngine.GetController().playerData.playerStep[0] & 15) <= 1)
		{
			EventTracking.Event(EventTracking.GameEvent.MatchGuideFinished, new object[]
			{
				BaseGameEngine.GetController().playerData.playerStep[1],
				this.iWinState
			});
		}
		// Only 0 and 1 are handled. Any other value keeps the portrait, label colour and sprite as
		// they were set in the scene.
		switch (this.iWinState)
		{
		case 0:
			this.headSet.alpha = 0f;
			this.head.color = Color.black;
			this.lblLV.color = Color.gray;
			this.textState.spriteName = "zhdjs_4";
			break;
		case 1:
			// The tutorial starts only when the masked step equals 2, the match type is 1 and
			// guide slot (0, 1) is still 0. The new GuildUI gets that same pair through uiIndex
			// and uiBit.
			if ((BaseGameEngine.GetController().playerData.playerStep[0] & 15) == 2 && lastMatch.matchType == 1)
			{
				int guideStep = BaseGameEngine.GetController().GetGuideStep(0, 1);
				if (guideStep == 0)
				{
					string str = string.Format("T{0:D2}{1:D3}", 2, 5);
					GuildUI guildUI = BaseGameEngine.GetController().StartTeach(str);
					if (guildUI != null)
					{
						guildUI.SetEventHandler(null, null, null, null);
						guildUI.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
						guildUI.uiIndex = 0;
						guildUI.uiBit = 1;
					}
				}
			}
			if (lastMatch.matchType == 4 || lastMatch.matchType == 3 || lastMatch.matchType == 1)
			{
				// A win with no follow-up battle marks the story entry as selectable. If the
				// loader has no entry for matchId, one is created and registered with
				// AddHideStory, so later GetStoryInstance calls can find it.
				if (lastMatch.nextBattle == 0)
				{
					BaseGameInstance baseGameInstance = GameLoader.Instance().GetStoryInstance(lastMatch.matchId);
					if (baseGameInstance != null)
					{
						baseGameInstance.SetCanSelect(lastMatch.matchId);
					}
					else
					{
						baseGameInstance = new GameInstanceItem();
						baseGameInstance.id = lastMatch.matchId;
						baseGameInstance.SetCanSelect(lastMatch.matchId);
						GameLoader.Instance().AddHideStory(baseGameInstance);
					}
					if (lastMatch.matchType == 3)
					{
						int guideStep2 = BaseGameEngine.GetController().GetGuideStep(14, 2);
						if (guideStep2 == 0)
						{
							string str2 = string.Format("T{0:D2}{1:D3}", 2, 6);
							GuildUI guildUI2 = BaseGameEngine.GetController().StartTeach(str2);
							if (guildUI2 != null)
							{
								guildUI2.SetEventHandler(null, null, null, null);
								guildUI2.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
								guildUI2.uiIndex = 14;
								guildUI2.uiBit = 2;
							}
						}
					}
				}
			}
			this.headSet.alpha = 1f;
			this.head.color = Color.white;
			this.lblLV.color = new Color(0.535f, 0.32f, 0.109f);
			this.textState.spriteName = "zhdjs_3";
			break;
		}
		// The counter in playerStep[1] moves only on a win or when it is still 0. Example:
		// playerStep {1, 3, ...} plus a win gives [1] = 4, which is over 3. So [0] becomes 2,
		// every later slot is reset to 0, and the data is saved. The mask test then fails on later
		// results.
		if ((BaseGameEngine.GetController().playerData.playerStep[0] & 15) <= 1)
		{
			if (BaseGameEngine.GetController().playerData.playerStep[1] == 0 || this.iWinState == 1)
			{
				BaseGameEngine.GetController().playerData.playerStep[1]++;
				if (BaseGameEngine.GetController().playerData.playerStep[1] > 3)
				{
					BaseGameEngine.GetController().playerData.playerStep[0]++;
					for (int i = 1; i < BaseGameEngine.GetController().playerData.playerStep.Length; i++)
					{
						BaseGameEngine.GetController().playerData.playerStep[i] = 0;
					}
				}
				BaseGameEngine.GetController().OnSaveStep();
			}
		}
		// The old grade, level and rank are copied before playerData is overwritten with the new
		// values. CreateLadder and Update compare these old and new pairs to choose their
		// animations. For a new grade of 1 or below, the rank is requested again.
		if (lastMatch.matchType == 6)
		{
			this.iOldLadderGrade = BaseGameEngine.GetController().playerData.ladderGrade;
			this.iOldLadderLevel = BaseGameEngine.GetController().playerData.ladderLevel;
			this.iOldLadderRank = BaseGameEngine.GetController().playerData.ladderRanked;
			this.iLadderGrade = lastMatch.ladderGrade;
			this.iLadderLevel = lastMatch.ladderLevel;
			if (this.iLadderGrade <= 1)
			{
				BaseGameEngine.GetController().OnGetLadderRank();
			}
			BaseGameEngine.GetController().playerData.ladderGrade = this.iLadderGrade;
			BaseGameEngine.GetController().playerData.ladderLevel = this.iLadderLevel;
		}
		// Both card slots start hidden. PlayTweener turns each one on when its step comes, unless
		// its count label reads "X0".
		NGUITools.SetActive(this.rewardCard[0], false);
		NGUITools.SetActive(this.rewardCard[1], false);
		// This has to run before the reveal steps, because PlayTweener decides what to skip by
		// checking whether each label BattlResult fills reads "X0".
		this.BattlResult();
		// stepTimer[i] is the wait before testTransform[i] is revealed, so both arrays must keep
		// the same order and length. The floats are copied into the array here. Later writes to
		// the timer fields in PlayTweener therefore do not change these waits.
		this.stepTimer = new float[]
		{
			this.expBarTimer,
			this.flagTimer,
			this.headTimer,
			this.textStateTimer,
			this.lvTimer,
			this.texMoneyTimer,
			this.texGoldTimer,
			this.rewardResTimer,
			this.card1Timer,
			this.card2Timer
		};
		this.testTransform = new Transform[]
		{
			this.expBar.transform,
			this.flag.transform,
			this.headSet.transform,
			this.textState.transform,
			this.lblLV.transform,
			this.texMoney.transform,
			this.texGold.transform,
			this.tableReward.transform,
			this.rewardCard[0].transform,
			this.rewardCard[1].transform
		};
		// For match types 6 and 7 the opponent is added to the end of recentRival, which is the
		// entry AddFriLastFighter takes. For every other type the PvP panel is hidden.
		if (lastMatch.matchType == 6 || lastMatch.matchType == 7)
		{
			this.lblOppName.text = lastMatch.oppName;
			GameStranger gameStranger = new GameStranger();
			gameStranger.avatar = lastMatch.oppAvatar;
			gameStranger.name = lastMatch.oppName;
			gameStranger.uId = lastMatch.oppId;
			gameStranger.level = lastMatch.oppLevel;
			BaseGameEngine.GetController().playerData.recentRival.Add(gameStranger);
		}
		else
		{
			NGUITools.SetActive(this.pvpComponent, false);
		}
		if (lastMatch.matchType == 6 || lastMatch.matchType == 7 || lastMatch.matchType == 5)
		{
			EventTracking.Event(EventTracking.GameEvent.MatchPVPFinished, new object[]
			{
				this.iWinState,
				lastMatch.headId
			});
		}
		else if (lastMatch.matchType == 3 || lastMatch.matchType == 1)
		{
			EventTracking.Event(EventTracking.GameEvent.MatchPVEFinished, new object[]
			{
				this.iWinState,
				lastMatch.headId
			});
		}
		// At this point playerData still holds the hero as it was before the match, because
		// OnClick copies lastMatch.heroInfo into it later. The event fires when the stored level
		// is higher than the match's level.
		if (lastMatch != null && lastMatch.heroInfo != null)
		{
			GamePlayer playerData = BaseGameEngine.GetController().playerData;
			GameHero oldHero = playerData.heroInfo[lastMatch.headId];
			if (oldHero.heroLevel > lastMatch.heroInfo.heroLevel)
			{
				EventTracking.Event(EventTracking.GameEvent.CareerLevelUp, new object[]
				{
					lastMatch.headId,
					oldHero.heroLevel
				});
			}
		}
	}

	/// <summary>
	/// Registered as the exp bar's level-up callback in PlayTweener. It rewrites the level text,
	/// replays only tween group 1 on that label, and restarts the head effect.
	/// </summary>
	private void OnExpLevelUp(int level)
	{
		this.lblLV.text = string.Format(Localization.Get("LV"), level);
		UITweener[] components = this.lblLV.GetComponents<UITweener>();
		foreach (UITweener tweener in components)
		{
			if (tweener.tweenGroup == 1)
			{
				tweener.ResetToBeginning();
				tweener.PlayForward();
			}
		}
		this.headEffUp.Reset();
		NGUITools.SetActive(this.headEffUp.gameObject, true);
	}

	/// <summary>
	/// Registered as the exp bar's end callback. It hides the bar's effect object.
	/// </summary>
	private void OnExpShowEnd()
	{
		NGUITools.SetActive(this.expBarEff, false);
	}

	/// <summary>
	/// Plays the tweens in group 0 and the tweens in group iWinState + 1. For example, a loss (0)
	/// plays groups 0 and 1, and a win (1) plays groups 0 and 2.
	/// </summary>
	private void SetTweeners(Transform trans)
	{
		UITweener[] components = trans.GetComponents<UITweener>();
		foreach (UITweener tweener in components)
		{
			if (tweener.tweenGroup == this.iWinState + 1 || tweener.tweenGroup == 0)
			{
				tweener.ResetToBeginning();
				tweener.PlayForward();
			}
		}
	}

	/// <summary>
	/// The branches are checked in order. A pending nextBattle rematches first. For match type 6,
	/// the first click swaps standUI for the ladder view, which hides standUI, so a later click
	/// falls through to ExitMatch. CreateLadder moves iState off 1 while it animates, so clicks are
	/// ignored until it returns to 1.
	/// </summary>
	public void OnClick()
	{
		if (this.iState == 1)
		{
			GameLastMatch lastMatch = BaseGameEngine.GetController().lastMatch;
			if (lastMatch.nextBattle > 0)
			{
				BaseGameEngine.GetController().ReMatch(lastMatch.nextBattle);
			}
			else if (lastMatch.matchType == 6 && NGUITools.GetActive(this.standUI))
			{
				NGUITools.SetActive(this.standUI, false);
				NGUITools.SetActive(this.ladderUI, true);
				this.CreateLadder();
			}
			else if ((lastMatch.matchType == 1 || lastMatch.matchType == 3) && lastMatch.stroyOldState == -1 && lastMatch.winState == 1 && NGUITools.GetActive(this.standUI))
			{
				// A plot plays only when the story entry has at least four plot ids, plots[3] is
				// positive, and the loader knows that plot. Otherwise the match exits at once.
				GameInstanceItem gameInstanceItem = (GameInstanceItem)GameLoader.Instance().GetStoryInstance(lastMatch.matchId);
				if (gameInstanceItem != null && gameInstanceItem.plots != null && gameInstanceItem.plots.Length > 3 && gameInstanceItem.plots[3] > 0 && GameLoader.Instance().GetPlotInstance(gameInstanceItem.plots[3]) != null)
				{
					// A temporary panel at depth 32001 holds the plot, and its talk root is set to
					// 32002 so the text draws above it. The finish callback destroys this panel
					// before exiting the match.
					GameObject tPP = new GameObject();
					tPP.transform.parent = BaseGameEngine.GetController().uiLayer;
					tPP.transform.localPosition = Vector3.zero;
					tPP.transform.localScale = Vector3.one;
					tPP.AddComponent<UIPanel>().depth = 32001;
					GameObject original = Resources.Load<GameObject>("Prefabs/Plot");
					GameObject gameObject = (UnityEngine.Object.Instantiate(original) as GameObject);
					gameObject.transform.parent = tPP.transform;
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localScale = Vector3.one;
					PlotUI component = gameObject.GetComponent<PlotUI>();
					component.SetData(GameLoader.Instance().GetPlotInstance(gameInstanceItem.plots[3]), 0);
					component.mText.mTalkRoot.GetComponent<UIPanel>().depth = 32002;
					component.OnPlotFinished = delegate()
					{
						UnityEngine.Object.Destroy(tPP);
						BaseGameEngine.GetController().ExitMatch();
					};
					component.Play();
				}
				else
				{
					BaseGameEngine.GetController().ExitMatch();
				}
			}
			else
			{
				BaseGameEngine.GetController().ExitMatch();
			}
			// This runs after every branch, rematch included. New skills are collected only when
			// the counts differ. Example: stored skills {3, 7} and match skills {3, 7, 9} give
			// iNSkill {9}, which Update shows one at a time.
			GamePlayer playerData = BaseGameEngine.GetController().playerData;
			GameHero gameHero = playerData.heroInfo[lastMatch.headId];
			if (lastMatch.heroInfo != null)
			{
				if (gameHero.heroSkills.Count != lastMatch.heroInfo.heroSkills.Count)
				{
					this.iNSkill = new List<int>();
					for (int i = 0; i < lastMatch.heroInfo.heroSkills.Count; i++)
					{
						if (!gameHero.heroSkills.Contains(lastMatch.heroInfo.heroSkills[i]))
						{
							this.iNSkill.Add(lastMatch.heroInfo.heroSkills[i]);
						}
					}
				}
				gameHero.SetValue(lastMatch.heroInfo);
			}
			else
			{
				gameHero.SetValue(gameHero);
			}
		}
	}

	/// <summary>
	/// Each icon is placed half the standUI width further right than the last, starting at minus
	/// the full width. With width 400 the positions are -400, -200, 0, 200 and 400. Index 2 is the
	/// centre and shows the old grade. Indexes 1 and 0 show grade+1 and grade+2, and indexes 3 and
	/// 4 show grade-1 and grade-2.
	/// </summary>
	private void CreateLadder()
	{
		float halfWidth = this.standUI.GetComponent<UIWidget>().width / 2;
		float posX = 0f - halfWidth - halfWidth;
		for (int i = 0; i < this.sprLadderIcon.Length; i++)
		{
			this.sprLadderIcon[i].transform.localPosition = new Vector3(posX, 0f);
			posX += halfWidth;
		}
		this.sprLadderIcon[2].spriteName = "TTlv_" + this.iOldLadderGrade;
		// At grade 10 or above, both higher-grade icons are hidden. At grade 9 only index 0 is
		// hidden. The grade 9 branch below still sets a sprite name on index 1.
		if (this.iOldLadderGrade >= 10)
		{
			NGUITools.SetActive(this.sprLadderIcon[0].gameObject, false);
			NGUITools.SetActive(this.sprLadderIcon[1].gameObject, false);
		}
		if (this.iOldLadderGrade >= 9)
		{
			NGUITools.SetActive(this.sprLadderIcon[0].gameObject, false);
			this.sprLadderIcon[1].spriteName = "TTlv_" + (this.iOldLadderGrade + 1);
		}
		else
		{
			this.sprLadderIcon[1].spriteName = "TTlv_" + (this.iOldLadderGrade + 1);
			this.sprLadderIcon[0].spriteName = "TTlv_" + (this.iOldLadderGrade + 2);
		}
		// Grade 1 or below has no lower icons and shows the rank panel in place of the level pips.
		// Grade 2 has only one lower icon.
		if (this.iOldLadderGrade <= 1)
		{
			NGUITools.SetActive(this.sprLadderIcon[3].gameObject, false);
			NGUITools.SetActive(this.sprLadderIcon[4].gameObject, false);
			NGUITools.SetActive(this.levelObj.gameObject, false);
			NGUITools.SetActive(this.rankObj.gameObject, true);
			this.lblRank.text = string.Empty + this.iOldLadderRank;
		}
		else if (this.iOldLadderGrade <= 2)
		{
			NGUITools.SetActive(this.sprLadderIcon[4].gameObject, false);
			this.sprLadderIcon[3].spriteName = "TTlv_" + (this.iOldLadderGrade - 1);
		}
		else
		{
			this.sprLadderIcon[3].spriteName = "TTlv_" + (this.iOldLadderGrade - 1);
			this.sprLadderIcon[4].spriteName = "TTlv_" + (this.iOldLadderGrade - 2);
		}
		this.sprLadderName.spriteName = "TJlv_" + this.iOldLadderGrade;
		this.lblLadderGrade.text = string.Empty + this.iOldLadderGrade;
		this.iLadderRank = BaseGameEngine.GetController().playerData.ladderRanked;
		this.lblRank.text = string.Empty + this.iLadderRank;
		// The grade fell, so the row slides left by half a width. The grade-1 icon at +halfWidth
		// then sits in the centre. Update's state 4 swaps the labels after 0.5 seconds.
		if (this.iLadderGrade < this.iOldLadderGrade)
		{
			this.tpIcons.from = new Vector3(this.tpIcons.transform.localPosition.x, this.tpIcons.transform.localPosition.y);
			this.tpIcons.to = new Vector3(-halfWidth, this.tpIcons.transform.localPosition.y);
			this.tpIcons.ResetToBeginning();
			this.tpIcons.PlayForward();
			this.iState = 4;
			this.iTimer = 0.5f;
			for (int j = 0; j < this.sprLevel.Length; j++)
			{
				NGUITools.SetActive(this.sprLevel[j].gameObject, false);
			}
		}
		else if (this.iLadderGrade > this.iOldLadderGrade)
		{
			for (int k = 0; k < this.sprLevel.Length; k++)
			{
				NGUITools.SetActive(this.sprLevel[k].gameObject, false);
			}
			this.tpIcons.to = new Vector3(halfWidth, this.tpIcons.transform.localPosition.y);
			this.tpIcons.ResetToBeginning();
			this.tpIcons.PlayForward();
			this.iState = 4;
			this.iTimer = 0.5f;
		}
		else
		{
			// Same grade: pips 0 through the old level are shown. Both level values are used as
			// indexes into sprLevel, so they must be below its length.
			for (int l = 0; l < this.sprLevel.Length; l++)
			{
				if (l <= this.iOldLadderLevel)
				{
					NGUITools.SetActive(this.sprLevel[l].gameObject, true);
				}
				else
				{
					NGUITools.SetActive(this.sprLevel[l].gameObject, false);
				}
			}
			// On a level gain, the new pip starts empty and state 5 fills it over sprLevelDuring
			// seconds. The effect is parented to that pip at half its height, or at 0 when the
			// pivot is along the top edge.
			if (this.iLadderLevel > this.iOldLadderLevel)
			{
				int newLevel = this.iLadderLevel;
				NGUITools.SetActive(this.sprLevel[newLevel].gameObject, true);
				this.sprLevel[newLevel].fillAmount = 0f;
				this.iState = 5;
				this.iTimer = this.sprLevelDuring;
				if (this.sprLevelEffect != null)
				{
					NGUITools.SetActive(this.sprLevelEffect, true);
					this.sprLevelEffect.transform.parent = this.sprLevel[newLevel].transform;
					this.sprLevelEffect.transform.localEulerAngles = Vector3.zero;
					float testFloat = this.sprLevel[newLevel].height / 2;
					if (this.sprLevel[newLevel].pivot == UIWidget.Pivot.Top || this.sprLevel[newLevel].pivot == UIWidget.Pivot.TopLeft || this.sprLevel[newLevel].pivot == UIWidget.Pivot.TopRight)
					{
						testFloat = 0f;
					}
					this.sprLevelEffect.transform.localPosition = new Vector3(0f, testFloat, 0f);
				}
			}
			else if (this.iLadderLevel < this.iOldLadderLevel)
			{
				int oldLevel = this.iOldLadderLevel;
				NGUITools.SetActive(this.sprLevel[oldLevel].gameObject, true);
				this.sprLevel[oldLevel].alpha = 1f;
				this.iState = 6;
				this.iTimer = this.sprLevelDuring;
			}
			else
			{
				this.iState = 1;
				this.iTimer = 0f;
			}
		}
		// The share button's tween plays whichever branch ran above.
		this.btnLadderShare.PlayForward();
	}

	public override void DestroyUI()
	{
		// This deactivates the match UI set, not the result UI set that EnterFriend also closes.
		BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_MATCH, true);
	}

	public override void SetLoadState(float load)
	{
	}

	private void Start()
	{
	}

	/// <summary>
	/// Three lists are added together. Entries in rewards overwrite the resource, money, gold and
	/// exp totals, while spRewards and missionRewards add to them. Example: money of 100, 20 and 30
	/// gives 150. For cards, the first subtype goes to card1, and later entries with that subtype
	/// add to cardcount1. Any other subtype replaces card2 while cardcount2 keeps adding.
	/// </summary>
	private void BattlResult()
	{
		GameLastMatch lastMatch = BaseGameEngine.GetController().lastMatch;
		GamePlayer playerData = BaseGameEngine.GetController().playerData;
		GameHero gameHero = playerData.heroInfo[lastMatch.headId];
		this.lblLV.text = string.Format(Localization.Get("LV"), gameHero.heroLevel);
		for (int i = 0; i < lastMatch.rewards.Count; i++)
		{
			if (lastMatch.rewards[i].rewardType == 1)
			{
				// rewardSubtype is used minus one as the index, so resource subtypes must be 1
				// through 4 to fit tempRewardResource.
				this.tempRewardResource[lastMatch.rewards[i].rewardSubtype - 1] = lastMatch.rewards[i].rewardAmount;
			}
			else if (lastMatch.rewards[i].rewardType == 4)
			{
				this.tempMoney = lastMatch.rewards[i].rewardAmount;
			}
			else if (lastMatch.rewards[i].rewardType == 6)
			{
				this.tempGold = lastMatch.rewards[i].rewardAmount;
			}
			else if (lastMatch.rewards[i].rewardType == 5)
			{
				this.tempExp = lastMatch.rewards[i].rewardAmount;
			}
			else if (lastMatch.rewards[i].rewardType == 3)
			{
				if (this.card1 == 0)
				{
					this.card1 = lastMatch.rewards[i].rewardSubtype;
					this.cardcount1 += lastMatch.rewards[i].rewardAmount;
				}
				else if (this.card1 == lastMatch.rewards[i].rewardSubtype)
				{
					this.cardcount1 += lastMatch.rewards[i].rewardAmount;
				}
				else
				{
					this.card2 = lastMatch.rewards[i].rewardSubtype;
					this.cardcount2 += lastMatch.rewards[i].rewardAmount;
				}
			}
		}
		for (int j = 0; j < lastMatch.spRewards.Count; j++)
		{
			if (lastMatch.spRewards[j].rewardType == 1)
			{
				this.tempRewardResource[lastMatch.spRewards[j].rewardSubtype - 1] += lastMatch.spRewards[j].rewardAmount;
			}
			else if (lastMatch.spRewards[j].rewardType == 4)
			{
				this.tempMoney += lastMatch.spRewards[j].rewardAmount;
			}
			else if (lastMatch.spRewards[j].rewardType == 6)
			{
				this.tempGold += lastMatch.spRewards[j].rewardAmount;
			}
			else if (lastMatch.spRewards[j].rewardType == 5)
			{
				this.tempExp += lastMatch.spRewards[j].rewardAmount;
			}
			else if (lastMatch.spRewards[j].rewardType == 3)
			{
				if (this.card1 == 0)
				{
					this.card1 = lastMatch.spRewards[j].rewardSubtype;
					this.cardcount1 += lastMatch.spRewards[j].rewardAmount;
				}
				else if (this.card1 == lastMatch.spRewards[j].rewardSubtype)
				{
					this.cardcount1 += lastMatch.spRewards[j].rewardAmount;
				}
				else
				{
					this.card2 = lastMatch.spRewards[j].rewardSubtype;
					this.cardcount2 += lastMatch.spRewards[j].rewardAmount;
				}
			}
		}
		for (int k = 0; k < lastMatch.missionRewards.Count; k++)
		{
			if (lastMatch.missionRewards[k].rewardType == 1)
			{
				this.tempRewardResource[lastMatch.missionRewards[k].rewardSubtype - 1] += lastMatch.missionRewards[k].rewardAmount;
			}
			else if (lastMatch.missionRewards[k].rewardType == 4)
			{
				this.tempMoney += lastMatch.missionRewards[k].rewardAmount;
			}
			else if (lastMatch.missionRewards[k].rewardType == 6)
			{
				this.tempGold += lastMatch.missionRewards[k].rewardAmount;
			}
			else if (lastMatch.missionRewards[k].rewardType == 5)
			{
				this.tempExp += lastMatch.missionRewards[k].rewardAmount;
			}
			else if (lastMatch.missionRewards[k].rewardType == 3)
			{
				if (this.card1 == 0)
				{
					this.card1 = lastMatch.missionRewards[k].rewardSubtype;
					this.cardcount1 += lastMatch.missionRewards[k].rewardAmount;
				}
				else if (this.card1 == lastMatch.missionRewards[k].rewardSubtype)
				{
					this.cardcount1 += lastMatch.missionRewards[k].rewardAmount;
				}
				else
				{
					this.card2 = lastMatch.missionRewards[k].rewardSubtype;
					this.cardcount2 += lastMatch.missionRewards[k].rewardAmount;
				}
			}
		}
		// Every label is written as "X" plus the count. The string "X0" is what PlayTweener and
		// Update compare against to skip empty rewards.
		for (int l = 0; l < 4; l++)
		{
			this.lblResourse[l].text = "X" + this.tempRewardResource[l];
		}
		if (this.cardcount1 > 0)
		{
			this.lblCardNum[0].text = "X" + this.cardcount1;
			this.cards[0].InitCard(this.card1);
		}
		if (this.cardcount2 > 0)
		{
			this.lblCardNum[1].text = "X" + this.cardcount2;
			this.cards[1].InitCard(this.card2);
		}
		this.lblMoney.text = "X" + this.tempMoney;
		this.lblGold.text = "X" + this.tempGold;
		// When there is gold but no money, the gold icon takes the money icon's position, so no
		// empty gap is left.
		if (this.lblGold.text != "X0" && this.lblMoney.text == "X0")
		{
			this.texGold.transform.localPosition = this.texMoney.transform.localPosition;
		}
	}

	/// <summary>
	/// Also passed as the guide's event handler in Update. It opens the friend screen, closes the
	/// match and result UIs, and brings back the info and system bars.
	/// </summary>
	public void EnterFriend()
	{
		BaseGameEngine.GetController().OnGotoFriend(1);
		BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_MATCH, true);
		BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_MATCHRESULT, true);
		BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_INFOBAR, false, new object[0]);
		BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_SYSBAR, false, new object[0]);
		EventTracking.Event(EventTracking.GameEvent.MatchResultToSocial, new object[0]);
	}

	/// <summary>
	/// Takes the newest rival, which InitUI appended, and removes it after sending the friend
	/// request. A second press then targets the entry before it. Nothing happens when the list is
	/// empty or null.
	/// </summary>
	public void AddFriLastFighter()
	{
		List<GameStranger> recentRival = BaseGameEngine.GetController().playerData.recentRival;
		if (recentRival != null && recentRival.Count > 0)
		{
			MusicController.Play("SU6", 1f);
			BaseGameEngine.GetController().OnAddFriend(recentRival[recentRival.Count - 1].uId);
			recentRival.RemoveAt(recentRival.Count - 1);
		}
	}

	public void SkillShowEnd()
	{
		NGUITools.SetActive(this.skillObj, false);
	}

	/// <summary>
	/// The story name is looked up only for match types 1 to 3. Any other type formats the share
	/// text with an empty string.
	/// </summary>
	public void OnBtnShare()
	{
		string pbTempText = string.Empty;
		GameLastMatch lastMatch = BaseGameEngine.GetController().lastMatch;
		if (lastMatch != null)
		{
			if (lastMatch.matchType >= 1 && lastMatch.matchType <= 3)
			{
				GameInstanceItem gameInstanceItem = (GameInstanceItem)GameLoader.Instance().GetStoryInstance(lastMatch.matchId);
				if (gameInstanceItem != null)
				{
					pbTempText = gameInstanceItem.name;
				}
			}
		}
		BaseGameEngine.ShowShare(GameHttpNet.NetworkCallbackType.Callback_Submitmanualvideo, Localization.Get("Share"), string.Format(Localization.Get("SharePVE"), pbTempText), null);
	}

	public void OnVideoConfirm()
	{
		BaseGameEngine.ShowPop("OnVideoConfirm", BaseGameEngine.POPUP_SET.POP_CONFIRM, Localization.Get("OK"), null, null, null, 0f);
	}

	/// <summary>
	/// InitUI has already written the new grade into playerData, so this shares the grade after the
	/// match. Types other than 6 share 0.
	/// </summary>
	public void OnBtnLadderShare()
	{
		int grade = 0;
		GameLastMatch lastMatch = BaseGameEngine.GetController().lastMatch;
		if (lastMatch != null && lastMatch.matchType == 6)
		{
			grade = BaseGameEngine.GetController().playerData.ladderGrade;
		}
		BaseGameEngine.ShowShare(GameHttpNet.NetworkCallbackType.Callback_Manualshareaction, Localization.Get("Share"), string.Format(Localization.Get("ShareLadder"), grade), null);
	}

	private void Update()
	{
		// Only one skill popup shows at a time. SkillShowEnd hides skillObj, and the next queued
		// skill then appears on a later frame.
		if (this.iNSkill != null && this.iNSkill.Count > 0 && !NGUITools.GetActive(this.skillObj))
		{
			CardTemplate gameSkill = GameLoader.Instance().GetGameSkill(this.iNSkill[0]);
			this.lblSkill.text = gameSkill.name;
			this.texSkill.mainTexture = GameLoader.Instance().LoadResTexture(string.Format("Skills/TS{0:D}", gameSkill.faceId));
			if (this.texSkill.mainTexture == null)
			{
				this.texSkill.mainTexture = GameLoader.Instance().LoadResTexture("Skills/TS1");
			}
			this.iNSkill.RemoveAt(0);
			NGUITools.SetActive(this.skillObj, true);
			UITweener component = this.skillObj.GetComponent<UITweener>();
			component.ResetToBeginning();
			component.PlayForward();
		}
		// After the delay, the effects are switched on each frame. The state moves to 1 only once
		// every reveal step has played, so no click is accepted before that.
		if (this.iState == 0)
		{
			this.iTimer -= Time.deltaTime;
			if (this.iTimer <= 0f)
			{
				NGUITools.SetActive(this.descEff[this.iWinState], true);
				NGUITools.SetActive(this.flagEff.gameObject, true);
				if (this.step >= this.testTransform.Length)
				{
					this.headBEff.GetComponent<UVScroll2Textture>().enabled = true;
					this.iState++;
					this.iTimer = 0f;
				}
			}
		}
		else if (this.iState == 4)
		{
			this.iTimer -= Time.deltaTime;
			// Once the slide ends, a changed grade updates the name sprite and the grade label.
			// The next step depends on whether the new grade is 1 or below, went up, or went down.
			if (this.iTimer <= 0f)
			{
				if (this.iLadderGrade != this.iOldLadderGrade)
				{
					this.sprLadderName.spriteName = "TJlv_" + this.iLadderGrade;
					this.lblLadderGrade.text = string.Empty + this.iLadderGrade;
					if (this.iLadderGrade <= 1)
					{
						NGUITools.SetActive(this.levelObj.gameObject, false);
						NGUITools.SetActive(this.rankObj.gameObject, true);
						this.lblRank.text = string.Empty + this.iOldLadderRank;
						this.iState = 1;
						this.iTimer = 0f;
					}
					else if (this.iLadderGrade > this.iOldLadderGrade)
					{
						for (int i = 0; i < this.sprLevel.Length; i++)
						{
							if (i <= this.iLadderLevel)
							{
								NGUITools.SetActive(this.sprLevel[i].gameObject, true);
							}
							else
							{
								NGUITools.SetActive(this.sprLevel[i].gameObject, false);
							}
						}
						this.iState = 1;
						this.iTimer = 0f;
					}
					else
					{
						int newLevel = this.iLadderLevel;
						NGUITools.SetActive(this.sprLevel[newLevel].gameObject, true);
						this.sprLevel[newLevel].fillAmount = 0f;
						if (this.sprLevelEffect != null)
						{
							NGUITools.SetActive(this.sprLevelEffect, true);
							this.sprLevelEffect.transform.parent = this.sprLevel[newLevel].transform;
							this.sprLevelEffect.transform.localEulerAngles = Vector3.zero;
							float testFloat = this.sprLevel[newLevel].height / 2;
							if (this.sprLevel[newLevel].pivot == UIWidget.Pivot.Top || this.sprLevel[newLevel].pivot == UIWidget.Pivot.TopLeft || this.sprLevel[newLevel].pivot == UIWidget.Pivot.TopRight)
							{
								testFloat = 0f;
							}
							this.sprLevelEffect.transform.localPosition = new Vector3(0f, testFloat, 0f);
						}
						this.iState = 5;
						this.iTimer = this.sprLevelDuring;
					}
				}
				else
				{
					this.iState = 1;
					this.iTimer = 0f;
				}
			}
		}
		else if (this.iState == 5)
		{
			this.iTimer -= Time.deltaTime;
			int newLevel = this.iLadderLevel;
			// The fill rises as the timer runs out. Example: with sprLevelDuring 0.8 and iTimer
			// 0.2, the fill is 1 - 0.25 = 0.75. The effect moves down by height times fill from
			// its start point.
			this.sprLevel[newLevel].fillAmount = 1f - this.iTimer / this.sprLevelDuring;
			if (this.sprLevelEffect != null)
			{
				float testFloat2 = this.sprLevel[newLevel].height / 2;
				if (this.sprLevel[newLevel].pivot == UIWidget.Pivot.Top || this.sprLevel[newLevel].pivot == UIWidget.Pivot.TopLeft || this.sprLevel[newLevel].pivot == UIWidget.Pivot.TopRight)
				{
					testFloat2 = 0f;
				}
				this.sprLevelEffect.transform.localPosition = new Vector3(0f, testFloat2 - (float)this.sprLevel[newLevel].height * this.sprLevel[newLevel].fillAmount);
			}
			if (this.iTimer <= 0f)
			{
				this.iState = 1;
				this.iTimer = 0f;
				if (this.sprLevelEffect != null)
				{
					NGUITools.SetActive(this.sprLevelEffect, false);
				}
			}
		}
		else if (this.iState == 6)
		{
			this.iTimer -= Time.deltaTime;
			int oldLevel = this.iOldLadderLevel;
			// The alpha equals the share of time left, so the pip fades from 1 to 0 across
			// sprLevelDuring.
			this.sprLevel[oldLevel].alpha = this.iTimer / this.sprLevelDuring;
			if (this.iTimer <= 0f)
			{
				this.iState = 1;
				this.iTimer = 0f;
			}
		}
		// Each frame adds the frame time to effTimer until it reaches the current step's wait.
		// Then it reveals that transform and moves on. The order runs exp bar, flag, head, state
		// text, level, money, gold, reward table, card 1, card 2.
		if (this.step < this.testTransform.Length)
		{
			if (this.effTimer < this.stepTimer[this.step])
			{
				this.effTimer += Time.deltaTime;
				if (this.effTimer >= this.stepTimer[this.step])
				{
					this.effTimer = 0f;
					this.PlayTweener(this.testTransform[this.step]);
					this.step++;
				}
			}
			// myState starts at 0, and setting it to childCount + 1 at the end stops this block
			// from running again. Object.Destroy takes effect at the end of the frame, so only one
			// "X0" child is removed per frame. The return skips the rest of Update until the next
			// scan.
			if (this.tableReward.activeInHierarchy && this.myState <= this.tableReward.transform.childCount)
			{
				for (int j = 0; j < this.tableReward.transform.childCount; j++)
				{
					if (this.tableReward.transform.GetChild(j).GetChild(0).GetComponent<UILabel>().text == "X0")
					{
						UnityEngine.Object.Destroy(this.tableReward.transform.GetChild(j).gameObject);
						return;
					}
				}
				for (int k = 0; k < this.tableReward.transform.childCount; k++)
				{
					// The remaining children sit 90 units apart and fade in 0.5 seconds after one
					// another. Example: child 2 goes to x = 180, its sprite tween waits 1.2
					// seconds and its label waits 1.6 seconds.
					Vector3 localPosition = new Vector3((float)(k * 90), -30f, 0f);
					Transform child = this.tableReward.transform.GetChild(k);
					child.localPosition = localPosition;
					child.gameObject.SetActive(true);
					child.GetComponent<UISprite>().alpha = 0f;
					UITweener[] components = child.GetComponents<UITweener>();
					foreach (UITweener tweener in components)
					{
						tweener.delay = 0.2f + (float)k * 0.5f;
						tweener.duration = 0.5f;
						tweener.ResetToBeginning();
						tweener.PlayForward();
					}
					this.PlayTweenerOfLabel(child.GetChild(0).transform, 0.6f + (float)k * 0.5f);
				}
				this.myState = this.tableReward.transform.childCount + 1;
			}
		}
		// For match types 6 and 7, step is pushed past the array length, so this block runs once.
		// For other types it runs every frame and applies the same button states again.
		if (this.step == this.testTransform.Length)
		{
			GameLastMatch lastMatch = BaseGameEngine.GetController().lastMatch;
			if (lastMatch.matchType == 6 || lastMatch.matchType == 7)
			{
				this.pvpComponent.SetActive(true);
				this.pvpComponent.transform.GetComponent<TweenAlpha>().ResetToBeginning();
				this.pvpComponent.transform.GetComponent<TweenAlpha>().PlayForward();
				// The friend guide, with EnterFriend as its handler, is started only when the
				// ladder view is not open.
				if (!this.ladderUI.activeInHierarchy)
				{
					int guideStep = BaseGameEngine.GetController().GetGuideStep(3, 1);
					if (guideStep == 0)
					{
						string str = string.Format("T{0:D2}{1:D3}", 13, 2);
						GuildUI guildUI = BaseGameEngine.GetController().StartTeach(str);
						if (guildUI != null)
						{
							guildUI.SetEventHandler(new EventDelegate.Callback(this.EnterFriend), null, null, null);
							guildUI.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
							guildUI.uiIndex = 3;
							guildUI.uiBit = 1;
						}
					}
				}
				this.step++;
			}
			// Share is hidden for match types 5 to 7 and shown for 1 to 3. The video button is
			// shown only when attrs[1] was true.
			if (lastMatch.matchType == 6 || lastMatch.matchType == 7 || lastMatch.matchType == 5)
			{
				NGUITools.SetActive(this.btnShare.gameObject, false);
				if (this.iIsCamed)
				{
					NGUITools.SetActive(this.videoBtn.gameObject, true);
				}
			}
			else if (lastMatch.matchType >= 1 && lastMatch.matchType <= 3)
			{
				NGUITools.SetActive(this.btnShare.gameObject, true);
				if (this.iIsCamed)
				{
					NGUITools.SetActive(this.videoBtn.gameObject, true);
				}
			}
		}
	}

	public void OnBtnCamed()
	{
	}

	/// <summary>
	/// Reveal steps whose amounts are empty return without showing anything. If card 1 is empty,
	/// card 2 takes its x position. The timer fields set here do not feed stepTimer, which holds
	/// its own copies.
	/// </summary>
	private void PlayTweener(Transform trans)
	{
		if (trans == this.texMoney.transform && this.lblMoney.text == "X0")
		{
			this.texMoneyTimer = 0f;
			return;
		}
		if (trans == this.texGold.transform && this.lblGold.text == "X0")
		{
			this.texGoldTimer = 0f;
			return;
		}
		if (trans == this.tableReward.transform && this.lblResourse[0].text == "X0" && this.lblResourse[1].text == "X0" && this.lblResourse[2].text == "X0" && this.lblResourse[3].text == "X0")
		{
			this.rewardResTimer = 0f;
			return;
		}
		if (trans == this.rewardCard[0].transform && this.lblCardNum[0].text == "X0")
		{
			this.card2Timer = 1f;
			this.rewardCard[1].transform.localPosition = new Vector3(this.rewardCard[0].transform.localPosition.x, 0f, 0f);
			return;
		}
		if (trans == this.rewardCard[1].transform && this.lblCardNum[1].text == "X0")
		{
			return;
		}
		// The level label plays only its group 0 tweens. When they finish, the exp bar is started.
		// Group 1 is left for OnExpLevelUp.
		if (trans == this.lblLV.transform)
		{
			trans.gameObject.SetActive(true);
			UITweener[] components = trans.GetComponents<UITweener>();
			foreach (UITweener tweener in components)
			{
				if (tweener.tweenGroup == 0)
				{
					tweener.ResetToBeginning();
					tweener.PlayForward();
					tweener.SetOnFinished(delegate()
					{
						GameLastMatch lastMatch = BaseGameEngine.GetController().lastMatch;
						GamePlayer playerData = BaseGameEngine.GetController().playerData;
						GameHero gameHero = playerData.heroInfo[lastMatch.headId];
						int oldExp = gameHero.heroExp;
						int oldLevelExp = 0;
						this.expBar.GetComponent<AutoProcessUI>().enabled = true;
						this.expBar.fucProcessUp = new AutoProcessUI.ProcessUp(this.OnExpLevelUp);
						this.expBar.fucEnd = new EventDelegate.Callback(this.OnExpShowEnd);
						if (lastMatch.heroInfo != null)
						{
							int newExp = lastMatch.heroInfo.heroExp;
							int newLevelExp = 0;
							// The cumulative exp and a level value for both old and new are passed
							// by ref to GameHero.GetLevelSet, together with their levels. The
							// results, plus both levels, set up the bar.
							GameHero.GetLevelSet(ref oldExp, ref oldLevelExp, gameHero.heroLevel);
							GameHero.GetLevelSet(ref newExp, ref newLevelExp, lastMatch.heroInfo.heroLevel);
							this.expBar.Init(oldExp, oldLevelExp, newExp, newLevelExp, gameHero.heroLevel, lastMatch.heroInfo.heroLevel);
						}
						// The reward heading appears when any one reward label holds something
						// other than "X0".
						if (this.lblMoney.text != "X0" || this.lblGold.text != "X0" || this.lblResourse[0].text != "X0" || this.lblResourse[1].text != "X0" || this.lblResourse[2].text != "X0" || this.lblResourse[3].text != "X0" || this.lblCardNum[0].text != "X0" || this.lblCardNum[1].text != "X0")
						{
							this.lblReward.SetActive(true);
						}
					});
				}
			}
		}
		else
		{
			// Every other transform is switched on and all of its tweens are replayed from the
			// start.
			trans.gameObject.SetActive(true);
			UITweener[] components2 = trans.GetComponents<UITweener>();
			if (components2 != null)
			{
				for (int j = 0; j < components2.Length; j++)
				{
					components2[j].ResetToBeginning();
					components2[j].PlayForward();
				}
			}
		}
	}

	/// <summary>
	/// Sets the same delay on every tween of the given transform, then replays them from the start.
	/// </summary>
	private void PlayTweenerOfLabel(Transform tran, float delay)
	{
		UITweener[] components = tran.GetComponents<UITweener>();
		if (components != null)
		{
			foreach (UITweener tweener in components)
			{
				tweener.delay = delay;
				tweener.ResetToBeginning();
				tweener.PlayForward();
			}
		}
	}

	public UITexture flag;

	public UITexture flagEff;

	public UITexture head;

	public UISprite headSet;

	public GameObject headBEff;

	public UILabel lblLV;

	public UISprite textState;

	/// <summary>
	/// rewardCard, cards and lblCardNum each use two slots, one for card1 and one for card2.
	/// </summary>
	public GameObject[] rewardCard;

	public GameUICard[] cards;

	public UILabel[] lblCardNum;

	/// <summary>
	/// Indexed by iWinState, together with descEff.
	/// </summary>
	public Texture[] flagTex;

	public GameObject[] descEff;

	public GameObject lblReward;

	public UITexture texMoney;

	public UILabel lblMoney;

	public UITexture texGold;

	public UILabel lblGold;

	public GameObject tableReward;

	/// <summary>
	/// Four labels, matched by index to tempRewardResource.
	/// </summary>
	public UILabel[] lblResourse;

	public AutoProcessUI expBar;

	public GameObject expBarEff;

	public Effect headEffUp;

	public GameObject standUI;

	public GameObject ladderUI;

	/// <summary>
	/// At least five icons are needed. Indexes 0 and 1 are the higher grades, 2 is the current
	/// grade, and 3 and 4 are the lower grades.
	/// </summary>
	public UISprite[] sprLadderIcon;

	public UISprite sprLadderName;

	public UILabel lblLadderGrade;

	public UIWidget rankObj;

	public UILabel lblRank;

	public UIWidget levelObj;

	/// <summary>
	/// Indexed by ladder level, for both the old and the new value.
	/// </summary>
	public UISprite[] sprLevel;

	public GameObject sprLevelEffect;

	public TweenPosition tpIcons;

	/// <summary>
	/// Skill ids learned in the last match, filled by OnClick and used up from the front by Update.
	/// </summary>
	private List<int> iNSkill;

	public UITweener btnLadderShare;

	public GameObject pvpComponent;

	public UILabel lblOppName;

	public UISprite sprOppLvl;

	public GameObject skillObj;

	public UITexture texSkill;

	public UILabel lblSkill;

	public UIButton btnShare;

	public UIButton videoBtn;

	private int iWinState;

	private int iState;

	private float iTimer;

	private List<int> cardType;

	private int[] tempRewardResource = new int[4];

	private int tempMoney;

	private int tempGold;

	private int tempExp;

	private float expBarValue;

	private int card1;

	private int card2;

	private int cardcount1;

	private int cardcount2;

	/// <summary>
	/// The index of the next reveal step in testTransform and stepTimer.
	/// </summary>
	private int step;

	/// <summary>
	/// The time built up toward the current step's wait. It is reset to 0 each time a step plays.
	/// </summary>
	private float effTimer;

	private float expBarTimer = 0.01f;

	private float flagTimer = 0.3f;

	private float headTimer = 0.4f;

	private float textStateTimer = 0.4f;

	private float lvTimer = 0.1f;

	private float texMoneyTimer = 1f;

	private float texGoldTimer = 1f;

	private float rewardResTimer = 0.5f;

	private float card1Timer = 1f;

	private float card2Timer = 0.4f;

	private float tableWidth;

	private Transform[] testTransform;

	private float[] stepTimer;

	/// <summary>
	/// The pre-match ladder values copied in InitUI before playerData is overwritten.
	/// </summary>
	private int iOldLadderGrade;

	private int iOldLadderLevel;

	private int iOldLadderRank;

	private int iLadderGrade;

	private int iLadderLevel;

	private int iLadderRank;

	/// <summary>
	/// The length in seconds of the pip fill in state 5 and the fade in state 6. It also divides
	/// the timer in both, so it must not be zero.
	/// </summary>
	public float sprLevelDuring = 0.8f;

	private int iLevelUpCount;

	private bool iIsCamed;

	/// <summary>
	/// Guards the one-time layout of the reward table in Update.
	/// </summary>
	private int myState;

	private int sMoney;

	private int sExp;
}
