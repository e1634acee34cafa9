/*
 * Plays match animations one at a time from a queue of IAction objects, with nested levels that
 * collect actions for a sub-sequence before folding them back into the main queue. The Add methods
 * build actions and append them to the current level. Update counts down the wait each action
 * returns and calls NextStep, which either reruns a multi-step action or pops the next one from
 * level 0. StartNewStack and EndCurrentStack work as a pair: closing a level merges its actions
 * into level 0, either at the end or just after a recorded card-to-grave action. Those grave
 * positions live in iDeadActionRec and are adjusted whenever actions are popped or inserted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionManager
{
    /// <summary>
    /// Zero means idle; a positive value is the number of steps left in the playing action,
    /// reloaded from GetStepCount each time DoAction runs. From idle, AddAction and EndCurrentStack
    /// set it to 1 so that the next NextStep pops from level 0.
    /// </summary>
    private int iActionState;
    /// <summary>
    /// One list per nesting level, indexed by iOneStack, with 32 levels in all. Only level 0 is
    /// played; higher levels are created on first use and emptied when their stack ends.
    /// </summary>
    private List<IAction>[] iActionList;

    /// <summary>
    /// Where a card's grave action sits: stackNum is the level and actionNum is one past its index
    /// in that level's list. That value is also the insertion point for a stack merged behind it.
    /// </summary>
    private struct DeadActionPos
    { 
        public int stackNum;
        public int actionNum;
    }
    /// <summary>
    /// Per-level type bits: a nonzero low 4 bits make EndCurrentStack discard the level, and bits 4
    /// to 27 are looked up as a key in iDeadActionRec to pick the merge position.
    /// </summary>
    private int[] iStackType;
    private MatchUIMain iUIMain;
    /// <summary>
    /// Seconds left before the next NextStep; it can go slightly negative because Update subtracts
    /// a whole frame's delta.
    /// </summary>
    private float iTimer;
    private IAction iCurrentAction;
    /// <summary>
    /// Current nesting level; 0 is the queue that is actually played.
    /// </summary>
    private byte iOneStack;
    /// <summary>
    /// Update does nothing while any bit is set.
    /// </summary>
    private int iPauseState;
    /// <summary>
    /// Set only above level 0, so effects queued directly at level 0 are never merged.
    /// </summary>
    private IAction[] iLastLAction; //top most aciotn for each Stack level
    /// <summary>
    /// Keyed by card match id; iDeadActArray holds the same keys in insertion order so loops can
    /// walk them while the dictionary entries are rewritten.
    /// </summary>
    private Dictionary<int, DeadActionPos> iDeadActionRec;
    private List<int> iDeadActArray;

    public ActionManager(MatchUIMain ui_main)
    {
        iActionState = 0;
        iPauseState = 0;
        iActionList = new List<IAction>[32];
        iActionList[0] = new List<IAction>();
        iStackType = new int[32];
        iLastLAction = new IAction[32];
        iDeadActionRec = new Dictionary<int, DeadActionPos>();
        iDeadActArray = new List<int>();
        for (int ii = 0; ii < iLastLAction.Length; ++ ii)
        {
            iLastLAction[ii] = null;
        }
        iOneStack = 0;
        iUIMain = ui_main;
        iTimer = 0f;
        iCurrentAction = null;
    }

    /// <summary>
    /// Appends to the current level, creating its list on first use. A null action is logged and
    /// dropped.
    /// </summary>
    private void AddAction(IAction action)
    {
        if (action == null)
        {
            Debug.LogWarning("Add action null");
            return;
        }
        if (iActionList[iOneStack] == null)
        {
            iActionList[iOneStack] = new List<IAction>();
        }
        iActionList[iOneStack].Add(action);

        // From idle, a timer of 0 makes the next Update call NextStep, which decrements the state
        // to 0 and pops the front of level 0.
        if (iActionState == 0)
        {
            iActionState = 1;
            iTimer = 0f;
        }
    }

    /// <summary>
    /// Merges into a queued action whose code matches on bits 4–27; for example, 0x1B1 and 0x1B2
    /// both mask to 0x1B0. Checks the last skip+1 entries. Returns 2 when merged there, 1 when
    /// merged into the playing action, 0 when appended and -1 on null. A missing list at the
    /// current level counts as empty.
    /// </summary>
    private int AddActionToLast(IAction action, int actCode, int skip)
    {
        if (action == null)
        {
            Debug.LogWarning("Add action null");
            return -1;
        }

        // The playing action is tried only when this level has skip or fewer queued entries. With
        // skip 0 and one queued non-matching entry, the action goes straight to AddAction.
        if (iActionList[iOneStack] != null && iActionList[iOneStack].Count > skip)
        {
            for (int ii = iActionList[iOneStack].Count - 1; ii >= iActionList[iOneStack].Count - skip - 1; -- ii)
            {
                if ((iActionList[iOneStack][ii].GetAction() & 0x0FFFFFF0) == (actCode & 0x0FFFFFF0))
                {
                    iActionList[iOneStack][ii].AddAction(action);
                    return 2;
                }
            }
        }
        else if (iCurrentAction != null && (iCurrentAction.GetAction() & 0x0FFFFFF0) == (actCode & 0x0FFFFFF0))
        {
            iCurrentAction.AddAction(action);
            // A timer of 0 plus one extra state step make the next Update rerun the playing action
            // through NextStep, which reloads its step count.
            iTimer = 0f;
            ++iActionState;
            return 1;
        }
        AddAction(action);
        return 0;
    }

    private void AddStackAction(IAction action)
    {

    }

    /// <summary>
    /// Always passes step 0. The timer becomes the larger of its leftover value and the returned
    /// wait; a wait of 0 advances at once, so zero-wait actions chain within one call.
    /// </summary>
    private void DoAction()
    {
        iActionState = iCurrentAction.GetStepCount();
        float wait_time = iCurrentAction.DoAction(iUIMain, 0);
        if (wait_time > iTimer)
        {
            iTimer = wait_time;
        }
        if (iTimer <= 0f)
        {
            NextStep();
        }
    }

    private void NextStep()
    {
        // Example: an ActionShowEffect with three one-by-one targets starts at 3 steps. The next
        // two calls leave 2 and then 1 and rerun it, and the third reaches 0 and pops the next
        // action.
        -- iActionState;
        if (iActionState > 0)
        {
            DoAction();
        }
        else if (iActionList[0].Count > 0)
        {
            //clear dead positions
            for (int ii = 0; ii < iDeadActArray.Count; ++ii)
            {
                // Popping index 0 shifts every level-0 entry down by one, so each level-0 record
                // drops by one. A record that reaches 0 belonged to the action being popped and is
                // forgotten.
                DeadActionPos deadPos = iDeadActionRec[iDeadActArray[ii]];
                if (deadPos.stackNum == 0)
                {
                    deadPos.actionNum -= 1;
                    if (deadPos.actionNum <= 0)
                    {
                        iDeadActionRec.Remove(iDeadActArray[ii]);
                        iDeadActArray.RemoveAt(ii);
                        // Step back so the key shifted into this slot is not skipped.
                        -- ii;
                    }
                    else
                    {
                        iDeadActionRec[iDeadActArray[ii]] = deadPos;
                    }
                }
            }

            // Only level 0 is read here, so actions queued on a higher level wait until
            // EndCurrentStack merges them.
            iCurrentAction = iActionList[0][0];
            iActionList[0].RemoveAt(0);
            DoAction();
        }
        else
        {
            // Nothing is queued: return to idle so that AddAction or EndCurrentStack can restart
            // playback.
            iTimer = 0f;
            iActionState = 0;
            iCurrentAction = null;
        }
    }

    public void StartNewStack(int stk_type)
    {
        // Opens a level above the current one; later Add calls queue there until EndCurrentStack.
        ++ iOneStack;
        iStackType[iOneStack] = stk_type;
    }

    public void EndCurrentStack()
    {
        // Closes the current level. Actions are prepared with InstanceAction and moved into level
        // 0 or into the level holding the grave record named by the stack type. Records and
        // iOneStack then shift down one level.
        if ((iStackType[iOneStack] & 0xF) != 0)
        {
            //dynamic dot/crystal damage, must do every time, discard
            if (iActionList[iOneStack] != null)
            {
                iActionList[iOneStack].Clear();
            }
        }
        else if (iActionList[iOneStack] != null && iActionList[iOneStack].Count > 0 && iOneStack > 0)
        {
            // InstanceAction runs here, once the level has stopped receiving actions.
            for (int ii = 0; ii < iActionList[iOneStack].Count; ++ii)
            {
                iActionList[iOneStack][ii].InstanceAction();
            }
            //add to the last stack
            int stackNum = -1;
            int actionNum = -1;
            // Example: a type of 0x70 gives kind 7. If card 7 has a grave record at (0, 3), the
            // level's actions are inserted at index 3 of level 0, right after that grave action.
            int stackKind = ((iStackType[iOneStack] >> 4) & 0x0FFFFFF);
            if (stackKind > 0)
            {
                if(iDeadActionRec.ContainsKey(stackKind))
                {
                    DeadActionPos deadPos = iDeadActionRec[stackKind];
                    
                    stackNum = deadPos.stackNum;
                    actionNum = iDeadActionRec[stackKind].actionNum;

                }
                else
                {
                    // A kind with no record inserts at the front of level 0.
                    stackNum = 0;
                    actionNum = 0;
                }
            }
            // Kind 0: append to the end of level 0. Records on the closing level move to level 0,
            // offset by level 0's count before the append.
            if (stackNum < 0 || actionNum < 0)
            {
                for (int ii = 0; ii < iDeadActArray.Count; ++ii)
                {
                    DeadActionPos deadPos = iDeadActionRec[iDeadActArray[ii]];
                    if (iOneStack == deadPos.stackNum)
                    {
                        deadPos.stackNum = 0;
                        deadPos.actionNum = deadPos.actionNum + iActionList[0].Count;
                        iDeadActionRec[iDeadActArray[ii]] = deadPos; 
                    }
                }
                
                iActionList[0].AddRange(iActionList[iOneStack]);
            }
            else
            {
                for (int ii = 0; ii < iDeadActArray.Count; ++ii)
                {
                    DeadActionPos deadPos = iDeadActionRec[iDeadActArray[ii]];
                    // Example: inserting 2 actions at index 3 turns a record at (0, 5) into (0, 7)
                    // and leaves the record at (0, 3) alone. A record (2, 1) on the closing level
                    // becomes (0, 4).
                    if (deadPos.actionNum > actionNum && deadPos.stackNum == stackNum)
                    {
                        deadPos.actionNum = deadPos.actionNum + iActionList[iOneStack].Count;
                        iDeadActionRec[iDeadActArray[ii]] = deadPos;
                    }
                    else if (iOneStack == deadPos.stackNum)
                    {
                        deadPos.stackNum = stackNum;
                        deadPos.actionNum = deadPos.actionNum + actionNum;
                        iDeadActionRec[iDeadActArray[ii]] = deadPos; 
                    }
                }
                Debug.Log("Dead St: " + stackNum + "/act: " + actionNum + "/nSt: " + iOneStack + "/count: " + iActionList[stackNum].Count);

                // A recorded position at or beyond the end appends; InsertRange would throw for an
                // index above Count.
                if (actionNum >= iActionList[stackNum].Count)
                {
                    iActionList[stackNum].AddRange(iActionList[iOneStack]);
                }
                else
                {
                    iActionList[stackNum].InsertRange(actionNum, iActionList[iOneStack]);
                }
            }
            // The emptied list stays in place and is reused by the next stack opened at this
            // level.
            iActionList[iOneStack].Clear();
        }
        //Reduce cached last dead array
        for (int ii = 0; ii < iDeadActArray.Count; ++ii)
        {
            DeadActionPos deadPos = iDeadActionRec[iDeadActArray[ii]];
            // Records at or above the closing level move down one level to follow the renumbering.
            if(deadPos.stackNum >= iOneStack)
            {
                deadPos.stackNum = deadPos.stackNum - 1;
                iDeadActionRec[iDeadActArray[ii]] = deadPos;
            }
        }
        //End
        iLastLAction[iOneStack] = null;
        iStackType[iOneStack] = 0;
        -- iOneStack;
        // Restarts playback if idle, so the merged level-0 actions begin on the next Update.
        if (iActionState == 0)
        {
            iActionState = 1;
            iTimer = 0f;
        }
    }

    public void RemoveStackFlag(int flag)
    {
        // Clears the bits of flag and also bits 27 to 31, since the mask keeps only bits 0 to 26;
        // for example, 0x71 with flag 0x1 gives 0x70.
        iStackType[iOneStack] = iStackType[iOneStack] & (0x07FFFFFF ^ flag);
    }

    public void AddStackFlag(int flag)
    {
        iStackType[iOneStack] = iStackType[iOneStack] | flag;
    }

    public void SetTeachState(int tch)
    {
        // Keeps bits 1 to 26 and ORs in tch, so bit 0 is replaced by tch while any other set bit
        // still keeps Update paused.
        iPauseState = (iPauseState & 0x07FFFFFE) | tch;
    }

    public bool FindLastStateHp(int match_id)
    {
        // Scans every level's queued actions, excluding the one already playing, for a
        // creature-state action (code 0xA1) on match_id.
        for (int ii = 0; ii < iActionList.Length; ++ii)
        {
            if (iActionList[ii] != null)
            {
                for (int jj = 0; jj < iActionList[ii].Count; ++jj)
                {
                    IAction action = iActionList[ii][jj];
                    if (action.GetAction() == 0xA1)
                    {
                        ActionCreatureState heroState = action as ActionCreatureState;
                        if (heroState.GetCardId() == match_id)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    public bool FindLastStateMp(int match_id)
    {
        // Same scan as FindLastStateHp, but for MP actions (code 0xB1), whose GetCardId returns a
        // player id.
        for (int ii = 0; ii < iActionList.Length; ++ii)
        {
            if (iActionList[ii] != null)
            {
                for (int jj = 0; jj < iActionList[ii].Count; ++jj)
                {
                    IAction action = iActionList[ii][jj];
                    if (action.GetAction() == 0xB1)
                    {
                        ActionPlayerMp playerState = action as ActionPlayerMp;
                        if (playerState.GetCardId() == match_id)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    public void Update()
    {
        // Runs once per frame. While unpaused and busy it counts the timer down and advances when
        // the timer expires, doing one NextStep per frame unless zero waits chain.
        if (iPauseState == 0 && iActionState > 0)
        {
            iTimer -= Time.deltaTime;
            if (iTimer <= 0f)
            {
                NextStep();
            }
        }
    }

    public void AddRerdrawStart(int p_id, MatchCard[] card, int count, float t = 0.3f)
    {
        // UI cards are fetched from the deck at queue time, while their animations play later.
        // Campaign matches skip the closing panel; otherwise a count above 0 shows the redraw
        // panel and 0 shows the redraw-over object.
        if (card.Length > 0)
        {
            ActionSetObjActive objAction = new ActionSetObjActive(iUIMain.middleUIMask, true, 0.1f);
            AddAction(objAction);
            for (int ii = 0; ii < card.Length; ++ii)
            {
                MatchUICard uiCard = iUIMain.CardFromDeckFst(card[ii], p_id);
                ActionDrawShown redrawAction = new ActionDrawShown(uiCard, p_id, card[ii], t);
                AddAction(redrawAction);
            }

            GameLastMatch lastMatch = BaseGameEngine.GetController().lastMatch;
            if (lastMatch.matchType != MatchType.CAMPAIGN)
            {
                if(count > 0)
                {
                    objAction = new ActionSetObjActive(iUIMain.redrawPanelUI, true, 0.1f);
                    AddAction(objAction);
                }
                else
                {
                    objAction = new ActionSetObjActive(iUIMain.redrawOverUI, true, 0.1f);
                    AddAction(objAction);
                }
            }
        }
    }

    public void AddCardToDeck(int card_match_id, int p_id, float t)
    {
        MatchUICard uiCard = iUIMain.CardToDeckFst(card_match_id, p_id);
        ActionCardToDeck desorb = new ActionCardToDeck(uiCard, p_id, t);
        // With skip 0, it merges only into the last queued action at this level, or into the
        // playing one, when their codes match under 0x0FFFFFF0.
        AddActionToLast(desorb, desorb.GetAction(), 0);
    }

    public void AddCardToHand(int card_match_id, int p_id, float t)
    {
        ActionCardToHand back = new ActionCardToHand(card_match_id, p_id, t);
        AddActionToLast(back, back.GetAction(), 0);
    }

    public void AddCardToShown(int card_match_id, int s_pos, float t)
    {
        ActionCardToShown showAction = new ActionCardToShown(card_match_id, s_pos, t);
        AddAction(showAction);
    }

    public void AddCardTransTo(int card_match_id, int p_id, int pos, float t)
    {
        ActionCardTransferTo action = new ActionCardTransferTo(card_match_id, p_id, pos, t);
        AddAction(action);
    }

    public void AddCardToGrave(int card_match_id, int p_id, float t, int pos = 6)
    {
        ActionCardToGrave deadAction = new ActionCardToGrave(card_match_id, p_id, t, pos);
        AddAction(deadAction);
        // Records the grave action's position as (level, count after adding), one past its index.
        // A repeated id overwrites the record without adding a second iDeadActArray entry.
        DeadActionPos deadPos = new DeadActionPos();
        deadPos.stackNum = iOneStack;
        deadPos.actionNum = iActionList[iOneStack].Count;
        if (iDeadActionRec.ContainsKey(card_match_id))
        {
            Debug.Log("Already has dead: " + card_match_id + "/" + iDeadActionRec[card_match_id].stackNum + "/"
                + iDeadActionRec[card_match_id].actionNum + deadPos.stackNum + "/" + deadPos.actionNum);

            iDeadActionRec[card_match_id] = deadPos;
        }
        else
        {
            iDeadActionRec.Add(card_match_id, deadPos);
            iDeadActArray.Add(card_match_id);
        }
    }

    public void AddCheckDead(int[] card_match_ids, float t = 0f)
    {
        ActionCheckDead checkDead = new ActionCheckDead(card_match_ids, t);
        AddAction(checkDead);
    }

    public void AddRedraw(int p_id, int[] cm_id, float t = 0.05f)
    {
        for (int ii = 0; ii < cm_id.Length; ++ii)
        {
            // The last card's wait is forced to 0.1 seconds, which also applies to a single-card
            // array.
            if (ii == cm_id.Length - 1) t = 0.1f;
            MatchUICard uiCard = iUIMain.CardToDeckFst(cm_id[ii], p_id);
            ActionCardToDeck desorb = new ActionCardToDeck(uiCard, p_id, t);
            AddAction(desorb);
        }
    }

    public void AddRedrawEnd(int p_id, int[] cm_id, float t = 0.001f)
    {
        // Hides the three redraw UI objects, then returns cards to hand, with the final card
        // holding the queue for 3 seconds. An empty array queues nothing.
        if (cm_id.Length > 0)
        {
            ActionSetObjActive showObjAction = new ActionSetObjActive(iUIMain.middleUIMask, false, 0.1f);
            AddAction(showObjAction);
            showObjAction = new ActionSetObjActive(iUIMain.redrawPanelUI, false, 0.1f);
            AddAction(showObjAction);
            showObjAction = new ActionSetObjActive(iUIMain.redrawOverUI, false, 0.1f);
            AddAction(showObjAction);

            for (int ii = 0; ii < cm_id.Length; ++ii)
            {
                if (ii >= cm_id.Length - 1) t = 3f;
                ActionCardToHand back = new ActionCardToHand(cm_id[ii], p_id, t);
                AddAction(back);
            }
        }
    }

    public void AddDrawSelfDeck(int p_id, MatchCard[] card, float t = 0.3f)
    {
        for (int ii = 0; ii < card.Length; ++ii)
        {
            // The final draw waits 3 seconds whatever t is.
            if (ii == card.Length - 1)
                t = 3f;

            MatchUICard uiCard = iUIMain.CardFromDeckFst(card[ii], p_id);
            ActionDrawSelfCard action = new ActionDrawSelfCard(uiCard, p_id, card[ii], t);
            AddAction(action);
        }
    }

    public void AddDrawOtherDeck(int p_id, MatchCard[] card, float t = 0.3f)
    {
        for (int ii = 0; ii < card.Length; ++ii)
        {
            // The final card waits 0.7 seconds.
            if (ii == card.Length - 1) t = 0.7f;

            MatchUICard uiCard = iUIMain.CardFromDeckFst(card[ii], p_id);
            ActionDrawOtherCard outAction = new ActionDrawOtherCard(p_id, uiCard, t);
            AddAction(outAction);
        }
    }
    public void AddDeckToGrave(int p_id, MatchCard card, float t = 1f)
    {
        MatchUICard uiCard = iUIMain.CardFromDeckFst(card, p_id);
        //try find last action if fit, add to it
        if (iActionList[iOneStack] != null && iActionList[iOneStack].Count > 0)
        {
            // Consecutive deck-to-grave moves at one level collapse into one action through
            // AddCard, keeping the first action's wait.
            IAction lastAction = iActionList[iOneStack][iActionList[iOneStack].Count - 1];
            if (lastAction is ActionDeckToGrave)
            {
                ActionDeckToGrave deadAction = lastAction as ActionDeckToGrave;
                deadAction.AddCard(uiCard);
                return;
            }
        }
        ActionDeckToGrave action = new ActionDeckToGrave(uiCard, p_id, t);
        AddAction(action);
    }

    public void AddCardCost(int c_id, int cost, float t = 0f)
    {
        ActionCardCost costAction = new ActionCardCost(c_id, cost, t);
        AddAction(costAction);
    }

    public void AddCreatureState(int c_id, int hp, int hpmax, int att, bool turn, float t = 0f)
    {
        ActionCreatureState hpAction = new ActionCreatureState(c_id, hp, hpmax, att, turn, t);
        AddAction(hpAction);
    }

    public void AddSetCardDefence(int c_id, bool is_d, float t = 0f)
    {
        ActionSetCardDefence setDef = new ActionSetCardDefence(c_id, is_d, t);
        AddAction(setDef);
    }

    public void AddPlayerMp(int p_id, int mp, int mpmax, float t = 0f)
    {
        ActionPlayerMp mpAction = new ActionPlayerMp(p_id, mp, mpmax, t);
        AddAction(mpAction);
    }

    public void AddDoBattle(int c_id, int c_id2, float t)
    {
        ActionDoBattle batAction = new ActionDoBattle(c_id, c_id2, t);
        AddAction(batAction);
    }

    public void AddDoCastEnd(int c_id, float t = 0f)
    {
        ActionCastEnd batAction = new ActionCastEnd(c_id, t);
        AddAction(batAction);
    }

    public void AddTrapStart(int c_id, bool is_turn, float t)
    {
        ActionTrapStart trapAction = new ActionTrapStart(c_id, is_turn, t);
        AddAction(trapAction);
    }

    public void AddAddToken(int c_id, int token, int eff_set, int step, float t)
    {
        //try find last action if fit, add to it
        if (iActionList[iOneStack] != null && iActionList[iOneStack].Count > 0)
        {
            // A new action is queued unless the level's last entry is an ActionTokenAdded whose
            // CheckTokenAdded returns true.
            IAction lastAction = iActionList[iOneStack][iActionList[iOneStack].Count - 1];
            if (lastAction is ActionTokenAdded)
            {
                ActionTokenAdded tokenAction = lastAction as ActionTokenAdded;
                if (tokenAction.CheckTokenAdded(c_id, token, eff_set))
                {
                    return;
                }
            }
        }
        
        ActionTokenAdded action = new ActionTokenAdded(c_id, token, eff_set, step, t);
        AddAction(action);
    }

    public void AddRemoveToken(int c_id, int token, float t)
    {
        ActionTokenRemoved action = new ActionTokenRemoved(c_id, token, t);
        AddAction(action);
    }

    public void AddClearToken(int c_id, float t = 0.001f)
    {
        ActionTokenClear action = new ActionTokenClear(c_id, t);
        AddAction(action);
    }

    public void AddShowEffect(int c_id, int c_id2, int type, int step, float t = 0f)
    {
        int ret = 0;
        //try find last action if fit, add to it
        if (iLastLAction[iOneStack] != null && iLastLAction[iOneStack] is ActionShowEffect)
        {
            //first added effect
            ActionShowEffect effAction = iLastLAction[iOneStack] as ActionShowEffect;
            ret = effAction.CheckOneEffect(c_id, c_id2, type, step);
            if (ret == 1)
            {
                return;
            }
            //for chain card move.
            if (c_id == -1)
            {
                c_id = effAction.GetSrc();
            }
        }
        //add new
        ActionShowEffect action = new ActionShowEffect(iUIMain.effManager, c_id, c_id2, type, step, t);
        AddAction(action);
        // Level 0 never records an effect, so effects queued there are never merged.
        if (iOneStack > 0) iLastLAction[iOneStack] = action;
    }

	public void AddExtraCardSet(int c_id, int p_id, int pos, float t = 0.8f)
	{
        ActionCreateCard back = new ActionCreateCard(c_id, p_id, pos, t);
        AddAction(back);
	}

    public void AddShowEffectText(int c_id, int c_id2, int val, float t)
    {
        ActionEffectText action = new ActionEffectText(c_id, c_id2, val, t);
        AddAction(action);
    }

	public void AddShowTurn(int type, float t = 1f)
	{
		const float newTime = 2f;
		ActionTurnShown showTurn = new ActionTurnShown(type, newTime);
		AddAction(showTurn);
	}

    public void AddChangePhase(int p_id, int phase, float t = 0f)
    {
        ActionChangePhase phaseAction = new ActionChangePhase(p_id, phase, t);
        AddAction(phaseAction);
    }

    public void AddResetCard(int c_id, MatchCard c_data, float t = 0.1f)
    {
        ActionResetCard resetAction = new ActionResetCard(c_id, c_data, t);
        AddAction(resetAction);
    }

    public void AddGameOver(int win_state, int[] loser, float t = 1f)
    {
        ActionGameOver gameOver = new ActionGameOver(win_state, loser, t);
        AddAction(gameOver);
    }

    public void AddCheckGuild(int g_id)
    {
        ActionCheckGuild chk = new ActionCheckGuild(g_id);
        AddAction(chk);
    }

    public void AddSetGlobeEchant(float t = 0.8f)
    {
        ActionGlobeEchant ga = new ActionGlobeEchant(t);
        AddAction(ga);
    }

    public void AddEnableGlobeEchant(int c_id, float t = 1f)
    {
        ActionEnableGEnchant ga = new ActionEnableGEnchant(c_id, t);
        AddAction(ga);
    }

    public void AddShowBigText(string text, Color c, float t = 1f)
    {
    }

    public void AddActiveObject(GameObject obj, bool isShow, float t = 0f)
    {
        ActionSetObjActive acs = new ActionSetObjActive(obj, isShow, t);
        AddAction(acs);
    }
}
