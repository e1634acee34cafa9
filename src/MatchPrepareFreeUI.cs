/*
 * Drives a pre-battle preparation screen where the player picks a deck, one of its hero's skills
 * and, outside training, optionally a friend card, then asks the controller to start a special
 * match. InitUI reads four int arguments and builds the skill slot array from skillsContainer's
 * children. It then hands the first deck whose validState is DC_OK to deckUI, or selects -1 when
 * there is none, and may start a guide teaching step. Selecting a deck updates the header and
 * calls RefreshSkill, which fills the slots from the hero's template, marks skills missing from
 * the player's hero skill list as locked, and selects slot 0. The start button either slides in
 * the friend-card list first or calls StartBattle, which hides the button until StartBattleFailed
 * shows it again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MatchPrepareFreeUI : PrepareSkillParent
{
    /// <summary>
    /// Index into playerData.decks, negative meaning no deck; InitUI sets -2 so that the first
    /// OnSelectDeck call, even with -1, differs and takes effect.
    /// </summary>
    int iSelDeck = 0;
    /// <summary>
    /// Index of the chosen slot in iSkillUIs, not a skill id; reset to -2 so the first
    /// OnSelectSkill call after InitUI is never skipped.
    /// </summary>
    int iSelSkill = 0;
    /// <summary>
    /// Starts as FGT_TRAINING on each InitUI and is changed only by OnToggleChanged; it decides
    /// whether the friend-card step is offered and is passed both to the match request and to the
    /// back navigation.
    /// </summary>
    int iGameType = 0;
    int iSpecialType = 0;       // HangUpUI.SperialType
    int iSpecialID = 0;         // SpecialBoardData.id
    int iParentID = 0;
    int iStory = 0;
    public UITexture selHead;
    public UILabel   selName;
    public UIButton  btnBattle;
    public GameObject toggleType;
    public UIToggle[] tglType;
    public TweenPosition showFriendTween;
    public bool showFriend = false;

    public Transform skillsContainer;

    public Transform decksContainer;

    public Transform friendCardContainer;
    public PrepareFriendCardListUI friendCardList;

    public UISprite sprGrade;
    public UILabel  lblGrade;
    public PrepareDeckListUI deckUI;
    PrepareSkillUI[] iSkillUIs;

    int iPageStart = -1;
    /// <summary>
    /// Sum of horizontal drag deltas since the last drag start, read by OnDPDragEnd.
    /// </summary>
    float iDragDeltaX = 0;

    public GameObject detailSkillShow;
    public UITexture  detailSkillTex;
    public UILabel    detailSkillName;
    public UILabel    detailSkillDesc;
    public UILabel    detailUnlockInfo;
    public UISprite   skillArrow;

    public UIToggle   recoder;

    /// <summary>
    /// attrs must hold at least four boxed ints, in order special type, parent ID, special ID and
    /// story; a missing or non-int entry throws.
    /// </summary>
    public override void InitUI(params object[] attrs)
    {
        iPageStart  = -1;
        iDragDeltaX = 0;

        base.InitUI(attrs);

        iGameType = (int)GameDefines.FREE_GAMETYPE.FGT_TRAINING;
        iSpecialType = (int)attrs[0];
        iParentID = (int)attrs[1];
        iSpecialID = (int)attrs[2];
        iStory = (int)attrs[3];

        iSelDeck = -2;
        iSelSkill = -2;        

        var decks = BaseGameEngine.GetController().playerData.decks;

        bool noValidDeck = true;

        // One PrepareSkillUI per child of skillsContainer in child order; slot i later shows skill
        // i of the hero template.
        iSkillUIs = new PrepareSkillUI[skillsContainer.childCount];
        for (int i = 0; i < skillsContainer.childCount; ++i)
        {
            iSkillUIs[i] = skillsContainer.GetChild(i).GetComponent<PrepareSkillUI>();
        }

        ResetDeckUIPage(0);

        deckUI.StartShow(deckUI.scrollPageBG.transform);
        deckUI.SetClickFunc(OnSelectDeck);

        // Only the first deck in list order with DC_OK is handed over, because the loop breaks on
        // it.
        for (int i = 0; i < decks.Count; ++i)
        {
            if (decks[i].validState == (int)GameDefines.DECK_COMBINATION.DC_OK)
            {
                deckUI.OnSetDeck(decks[i].id);
                noValidDeck = false;
                break;
            }
        }

        // -1 differs from the initial -2, so this disables the battle button, clears the name and
        // hides the skill slots.
        if(noValidDeck)
            OnSelectDeck(-1);      

        // The tutorial runs only when this guide step equals CLOSED; its ID is "T", a two-digit
        // and a three-digit number, so values 3 and 7 would give "T03007".
        int step = BaseGameEngine.GetController().GetGuideStep((int)GameDefines.GUIDE_STATUS_TYPE.PREPARE_STATUS,
                        (int)GameDefines.PREPARE_GUIDE_BIT.PREPARE_SKILL);
        if (step == (int)GameDefines.GUIDE_STATUS.CLOSED)
        {
            string sTID = string.Format("T{0:D2}{1:D3}", (int)GameDefines.GUIDE_TEACH_ID.PERPARE_SCENE, (int)GameDefines.PREPARE_TEACH_STEP.SKILL);
            GuildUI guideUI = BaseGameEngine.GetController().StartTeach(sTID);
            if (guideUI != null)
            {
                // Finishing the guide is routed to OnBtnStartBattle.
                guideUI.SetEventHandler(OnBtnStartBattle, null, null, null);
                guideUI.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);       // 指导动画处理
                guideUI.uiIndex = (int)GameDefines.GUIDE_STATUS_TYPE.PREPARE_STATUS;
                guideUI.uiBit = (int)GameDefines.PREPARE_GUIDE_BIT.PREPARE_SKILL;
            }
        }

        friendCardList.Init();
        NGUITools.SetActive(friendCardContainer.gameObject, false);
        NGUITools.SetActive(detailSkillShow, false);

        if (recoder != null)
        {
            // The toggle is restored from PlayerPrefs key "recoder", where any nonzero value means
            // on; OnTglRecoder writes it back.
            recoder.value = PlayerPrefs.GetInt("recoder", 0) != 0;
        }

        showFriend = false;
    }

    public void OnDPDragStart()
    {
        iDragDeltaX = 0;
    }

    public void OnDPDrag(Vector2 delta)
    {
        iDragDeltaX += delta.x;
    }

    public void OnDPDragEnd()
    {
        // A drag of more than 300 units left turns to the next page and more than 300 right to the
        // previous one; anything within ±300 is ignored.
        if (iDragDeltaX < -300)
        {
            OnDecksUIPageInc();
        }
        else if (iDragDeltaX > 300)
        {
            OnDecksUIPageDec();
        }
    }

    public void OnDecksUIPageDec()
    {
    }

    public void OnDecksUIPageInc()
    {
    }

    void ResetDeckUIPage(int ps)
    {
    }

    /// <summary>
    /// Hides all slots when no deck is selected; otherwise shows the hero's skills and selects slot
    /// 0.
    /// </summary>
    void RefreshSkill()
    {
        if (iSelDeck < 0)
        {
            NGUITools.SetActive(skillsContainer.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(skillsContainer.gameObject, true);

            int heroID = BaseGameEngine.GetController().playerData.decks[iSelDeck].hero;
            var tempHeroes = GameLoader.Instance().GetHeroList();

            // Hero templates are looked up at heroID - 1, so hero IDs are 1-based here, while
            // heroInfo is indexed by heroID itself.
            int[] skills = tempHeroes[heroID - 1].skills;
            List<int> heroSkills = BaseGameEngine.GetController().playerData.heroInfo[heroID].heroSkills;

            for (int i = 0; i < iSkillUIs.Length; ++i)
            {
                if (i < skills.Length)
                {
                    NGUITools.SetActive(iSkillUIs[i].gameObject, true);
                    // A null learned-skill list leaves every skill unlocked; otherwise only skills
                    // contained in it are unlocked.
                    if(heroSkills == null)
                        iSkillUIs[i].SetSkill(skills[i], i, (int)GameDefines.ITEM_LOCK_STATE.ILS_NONE, this);
                    else if (heroSkills.Contains(skills[i]))
                        iSkillUIs[i].SetSkill(skills[i], i, (int)GameDefines.ITEM_LOCK_STATE.ILS_NONE, this);
                    else
                        iSkillUIs[i].SetSkill(skills[i], i, (int)GameDefines.ITEM_LOCK_STATE.ILS_LOCKED, this);
                }
                else
                {
                    // Slots past the hero's skill count get skill -1, are marked locked and are
                    // hidden.
                    iSkillUIs[i].SetSkill(-1, i, (int)GameDefines.ITEM_LOCK_STATE.ILS_LOCKED, this);
                    NGUITools.SetActive(iSkillUIs[i].gameObject, false);
                }
            }

            OnSelectSkill(0);
        }
    }

    /// <summary>
    /// deck_id is an index into playerData.decks, or negative for none; choosing the already
    /// selected deck does nothing.
    /// </summary>
    public void OnSelectDeck(int deck_id)
    {
        if (iSelDeck != deck_id)
        {
            iSelDeck = deck_id;

            if (deck_id < 0)
            {
                btnBattle.isEnabled = false;
                selName.text = string.Empty;
            }
            else
            {
                btnBattle.isEnabled = true;

                var deck = BaseGameEngine.GetController().playerData.decks[iSelDeck];
                int heroID = deck.hero;

                // Only the portrait uses this clamp: an ID outside 1..HERO_ID_MAX shows the
                // HERO_ID_MAX portrait, while RefreshSkill and StartBattle read deck.hero
                // unclamped.
                if (heroID <= 0 || heroID > (int)GameDefines.HERO_IDS.HERO_ID_MAX)
                    heroID = (int)GameDefines.HERO_IDS.HERO_ID_MAX;

                // Hero 3 loads "RTA/TH3"; if that texture fails to load, "RTA/TH1" is shown
                // instead.
                selHead.mainTexture = GameLoader.Instance().LoadResTexture(string.Format("RTA/TH{0:D}", heroID));
                if (selHead.mainTexture == null)
                    selHead.mainTexture = GameLoader.Instance().LoadResTexture("RTA/TH1");
                selName.text = deck.name;
            }

            RefreshSkill();
        }
    }

    public override void OnSelectSkill(int skill_id)
    {
        // Re-selecting the current slot is a no-op; otherwise each slot is given the selected
        // index so it can update its highlight.
        if (skill_id != iSelSkill)
        {
            iSelSkill = skill_id;

            for (int i = 0; i < iSkillUIs.Length; ++i)
            {
                iSkillUIs[i].SetSelct(iSelSkill);
            }
        }
    }

    public void OnShowFriendCard(bool aIsShow)
    {
        // Acts only on a real change; while showFriendTween is still running the flag changes but
        // the container and tween are left as they are.
        if (showFriend != aIsShow)
        {
            showFriend = aIsShow;

            if (!showFriendTween.enabled)
            {
                NGUITools.SetActive(friendCardContainer.gameObject, showFriend);
                if (showFriend)
                {
                    showFriendTween.Play(true);
                }
                else
                    showFriendTween.Play(false);
            }
        } 
    }

    public void OnBtnStartBattle()
    {
        // Outside training, the first press opens the friend list when friend cards exist, and a
        // second press with the list open starts the battle.
        if (iGameType != (int)GameDefines.FREE_GAMETYPE.FGT_TRAINING && !showFriend && friendCardList.haveFriendCard)
        {
            OnShowFriendCard(true);
        }
        else
        {
            MusicController.Play("SU7", 1f);
            StartBattle();
        }
    }

    void StartBattle()
    {
        // Without a selected deck nothing is sent; the friend uId is passed when a friend card is
        // chosen, else 0.
        if (iSelDeck >= 0)
        {
            var deck = BaseGameEngine.GetController().playerData.decks[iSelDeck];
            if (friendCardList.currFriendCard != null)
                BaseGameEngine.GetController().OnMatchPrepareSperical(iGameType, iSpecialType, iSpecialID, iStory, deck.hero, iSkillUIs[iSelSkill].GetSkill(),
                    deck.cards.ToArray(), friendCardList.currFriendCard.friendData.uId);
            else
                BaseGameEngine.GetController().OnMatchPrepareSperical(iGameType, iSpecialType, iSpecialID, iStory, deck.hero, iSkillUIs[iSelSkill].GetSkill(),
                    deck.cards.ToArray(), 0);

            // The button stays hidden so the request cannot be sent twice, until StartBattleFailed
            // reactivates it.
            NGUITools.SetActive(btnBattle.gameObject, false);
        }
    }

    public void StartBattleFailed(int aError)
    {
        NGUITools.SetActive(btnBattle.gameObject, true);
    }

    public void OnBtnBack()
    {
        MusicController.Play("SU3", 1f);

        // Back first closes an open friend list; only a second back returns to the UI_PVESPECIAL
        // screen.
        if (showFriend)
        {
            OnShowFriendCard(false);
        }
        else
            BaseGameEngine.GetController().ActiveUI(
                BaseGameEngine.UI_SET.UI_PVESPECIAL, true, iGameType, iParentID, iSpecialID);
    }

    public void OnToggleChanged()
    {
        // Only toggles 0 and 1 matter: the first of them that is checked sets FGT_FREE or
        // FGT_FRIEND, and if neither is checked iGameType is kept.
        for (int i = 0;i < tglType.Length; ++i)
        {
            if(tglType[i].value && i == 0)
            {
                iGameType = (int)GameDefines.FREE_GAMETYPE.FGT_FREE;
                return;
            }
            else if(tglType[i].value && i == 1)
            {
                iGameType = (int)GameDefines.FREE_GAMETYPE.FGT_FRIEND;
                return;
            }
        }
    }

    public void OnTglRecoder()
    {
        if (recoder != null)
        {
            PlayerPrefs.SetInt("recoder", recoder.value ? 1 : 0);
        }
    }

    public override void DestroyUI()
    {
    }

    void Update()
    {
        // Escape acts as the back button only when IsNeedEscapeKey allows it.
        if (Input.GetKeyUp(KeyCode.Escape) && IsNeedEscapeKey())
        {
            OnBtnBack();
        }

        // Checked every frame, so ShowExitChallenge is called each frame while the opponent is 0
        // in challenge mode.
        if (BaseGameEngine.GetController().opponent == 0 && iGameType == (int)GameDefines.FREE_GAMETYPE.FGT_CHALLENGE)
        {
            // challenge locked
            BaseGameEngine.GetController().ShowExitChallenge();
        }
    }

    /// <summary>
    /// skill_id is a slot index; the texture is "Skills/TS{faceId}", falling back to "Skills/TS1",
    /// and the unlock hint is shown only for a locked skill that has a backDesc.
    /// </summary>
    public override void ShowSkillDetail(int skill_id, int locked, GameObject aUI)
    {
        NGUITools.SetActive(detailSkillShow, true);
        CardTemplate skill = GameLoader.Instance().GetGameSkill(iSkillUIs[skill_id].GetSkill());
        detailSkillTex.mainTexture = GameLoader.Instance().LoadResTexture(string.Format("Skills/TS{0:D}", skill.faceId));
        if (detailSkillTex.mainTexture == null)
            detailSkillTex.mainTexture = GameLoader.Instance().LoadResTexture("Skills/TS1");
        detailSkillName.text = skill.name;
        detailSkillDesc.text = " " + skill.desc;

        if (locked == (int)GameDefines.ITEM_LOCK_STATE.ILS_LOCKED && skill.backDesc != null)
            detailUnlockInfo.text = System.String.Empty + skill.backDesc;
        else
            detailUnlockInfo.text = System.String.Empty;

        detailSkillID = skill_id;
        // Places the arrow 70 units above the clicked slot, converted into the arrow parent's
        // local space.
        skillArrow.transform.localPosition = skillArrow.transform.parent.InverseTransformPoint(aUI.transform.position) +
            new Vector3(0, 70, 0);
    }

    public override void ShowSkillDetailEnd()
    {
        NGUITools.SetActive(detailSkillShow, false);
    }
}
