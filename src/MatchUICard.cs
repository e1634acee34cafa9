/*
 * Runs one card's life on screen during a match: where it sits, how it animates between zones,
 * which frame and illustration it shows, and how it answers touch and drag. The card's player,
 * zone and stack depth are packed into iCardPos, and the zone and player pick a parent anchor from
 * the shared TRANS_POS table. Public Do* methods set iCardPos, run a first step and append later
 * steps to the EventCallBack queue. Update runs one queued step whenever the wait timer has run
 * out and no tween is active; otherwise it eases the card toward its iPos and iAngel targets. The
 * low nibble of iState picks the visual form, bits 4 to 11 hold a command state, and all cards
 * share the static iDragCard and PressTimer.
 */
using ProtoTip;
using System.Collections.Generic;
using UnityEngine;

public class MatchUICard : BaseMatchUISlot
{
    /// <summary>
    /// The face's UIWidget alpha also serves as a marker: CardToObject sets it to 0 when a
    /// card-specific enter effect plays, and DoCardTransTo treats alpha 0 as a card whose face must
    /// be faded back in.
    /// </summary>
    public GameObject faceObj;
    public GameObject backObj;
    public UITexture texBack;

    public UILabel cardName;
    public UISprite cardQuality;
    public UITexture cardIllustration;
    public UILabel cardSkill;
    public UILabel cardDesc;
    public UILabel cardRace;
    public UILabel cardOccupation;
    /// <summary>
    /// InitCardType walks cardAttObj and cardDefObj with the same index, so cardDefObj needs at
    /// least as many entries as cardAttObj.
    /// </summary>
    public MatchUIAttrib[] cardAttObj;
    public MatchUIAttribExtra[] cardDefObj;
    public MatchUIAttrib cardCastObj;
    /// <summary>
    /// Indexed by visual state: TransToState activates only frames[state]. InitCardType also
    /// toggles frames[1] and reads frames[3] directly.
    /// </summary>
    public GameObject[] frames;
    public GameObject mainFrame;
    /// <summary>
    /// InitCardType builds each entry's sprite name from the base type and the entry's index. For a
    /// trap, entry 3 gets a separate name.
    /// </summary>
    public UISprite[] mFrames;
    public UISprite[] equipType;
    public UIWidget[] selectFlag;
    /// <summary>
    /// Indexed by visual state (the low nibble of iState). SetCollider and SetCommandFlag touch
    /// only the entry for the current state, while SetCardCanClick and SetCardNoClick always use
    /// entry 0.
    /// </summary>
    public Collider[] colliders;
    public UISprite creSleep;
    public GameObject creDef;
    public MatchUITextChange cardValueText;
    /// <summary>
    /// Used in pairs by DoIntenalEffect and CloseIntenalEffect: type t uses entries 2(t-1) and
    /// 2(t-1)+1. SetCommandState separately reads entries 8 and 9.
    /// </summary>
    public GameObject[] inToken;
    public UISprite aPFrame;
    public GameObject uniqueFlag;
    public GameObject echantTrapFrame;
    public UITexture echantFlag;

    /// <summary>
    /// Packed position: bits 16-19 hold the player index, bits 12-15 the zone (the first index into
    /// TRANS_POS), and bits 0-11 the depth used for stacking and draw order. Example: player 1 in
    /// zone 1 at depth 3 is (1&lt;&lt;16)+(1&lt;&lt;12)+3 = 69635.
    /// </summary>
    private int iCardPos;
    /// <summary>
    /// A copy of iCardPos taken before a grave sequence rewrites the zone bits, so that ETToGrave
    /// can still find the slot grid the card was in. ETToGrave resets it to 0.
    /// </summary>
    private int iEchantPos;
    /// <summary>
    /// Set by DoCardToGrave and cleared by HideCard at the end of that sequence. While it is set,
    /// DoCardToGraveInstant does nothing.
    /// </summary>
    private bool iIsInDead;

    /// <summary>
    /// FIFO of animation steps. Update removes and runs the front entry once the wait timer has
    /// expired and no tween is running, so each step that sets a wait flag and iTimer delays the
    /// next one.
    /// </summary>
    private List<EventDelegate.Callback> EventCallBack;
    /// <summary>
    /// Stored by SetTweenCallBack. On the next frame Update invokes it only if the position tween
    /// has already stopped, and it clears the field either way.
    /// </summary>
    private EventDelegate.Callback iTweenCallBack;
    /// <summary>
    /// int.MinValue means no touch owns this card's drag. OnDragStart records the touch and
    /// OnDragEnd resets it.
    /// </summary>
    protected int mTouchID = int.MinValue;

    private TweenPosition iAnimationPos;
    private TweenRotation iAnimationRot;
    private TweenScale iAnimationScale;

    private MatchCard iCard;

    /// <summary>
    /// World-space resting target. When no wait flag is set and no tween runs, Update moves the
    /// card a fraction of the way here every frame.
    /// </summary>
    protected Vector3 iPos;
    /// <summary>
    /// Local euler target for rotation. Update compares it with the current angles after mapping
    /// those into the range -180..180.
    /// </summary>
    protected Vector3 iAngel;
    /// <summary>
    /// Where the card was when a drag, battle or skill preview began. SetDragEnd, BattleEnd and
    /// SetStartSkillCancel put the card back from these values.
    /// </summary>
    protected Vector3 iDragStartPos;
    protected Vector3 iDragStartAngel;
    /// <summary>
    /// Screen-space drag deltas summed since the drag started. iDragY is the value OnDragCard
    /// compares against its 100-unit threshold.
    /// </summary>
    protected float iDragX;
    protected float iDragY;
    /// <summary>
    /// Screen depth of the card when the drag began, so OnDrag can turn 2D touch positions back
    /// into world points in the card's plane.
    /// </summary>
    protected float iTouchZ;

    protected Transform iBattleTgtTrans;

    /// <summary>
    /// Shared by every card: the card currently pressed or dragged. OnPress sets and clears it, and
    /// SetDragMatchCard swaps it while a finger slides across hand cards.
    /// </summary>
    protected static MatchUICard iDragCard;
    private static Material[] MASK_TEXTURE;
    /// <summary>
    /// Indexed as [zone][player]. The zone order is fixed by SetUICardPrefabe.
    /// </summary>
    private static Transform[][] TRANS_POS;
    /// <summary>
    /// Only entries 0 and 1 are read, so the array needs at least two curves.
    /// </summary>
    private static AnimationCurve[] CARD_CURVES;

    /// <summary>
    /// Seconds left before Update may run the next queued step. Steps set it, and
    /// SetCardPosionAnimX only extends it.
    /// </summary>
    private float iTimer;

    /// <summary>
    /// Continuous effects keyed by effect name, each with a use count, so several tokens that map
    /// to the same effect share one running instance.
    /// </summary>
    private Dictionary<string, CardEffectInst> iExtEff;
    /// <summary>
    /// Maps each token id to the effect name it holds in iExtEff. RemoveContEffect uses it to find
    /// which shared instance to release.
    /// </summary>
    private Dictionary<int, string> iEffectTokenMap;

    /// <summary>
    /// These three tables are indexed by visual state 0..2. TransToState hides the illustration for
    /// any state at or beyond TEX_W.Length (3).
    /// </summary>
    private static readonly Vector3[] TEX_POS = new Vector3[] { new Vector3(0, 55, 0), new Vector3(0, 55, 0), Vector3.zero };
    private static readonly int[] TEX_W = new int[] { 420, 420, 335 };
    private static readonly int[] TEX_H = new int[] { 560, 560, 447 };
    /// <summary>
    /// Chosen by the c_st argument of SetSelFlag: SetCommandFlag passes 0 for states 2 and 8, 1 for
    /// 0xE and 0x11, and 2 for 0xF.
    /// </summary>
    public static readonly Color[] FLAG_COLOR = new Color[] { Color.green, Color.yellow, new Color(1.0f, 0.5f, 0) };

    /// <summary>
    /// Indexed by CardTemplate.baseType, so a baseType outside 0..2 would index past the end.
    /// </summary>
    private static readonly string[] FRAME_SPR_NAME = new string[]{
        "K_b_shw",      // Creature
        "KP_zhb",       // Equip
        "KP_fsh"};      // EC

    /// <summary>
    /// Static, so a single long-press countdown is shared by all cards. OnPress starts it at 0.5 s
    /// and Update counts it down.
    /// </summary>
    public static float PressTimer = 0f;

    

    /// <summary>
    /// Hides the base class's static of the same name and stores the match's anchors, mask
    /// materials and curves for every card. It must run before any card is placed or moved, because
    /// every placement reads TRANS_POS.
    /// </summary>
    new public static void SetUICardPrefabe(MatchUIMain main, Material[] mask, Transform[] decks, Transform[] hands, Transform[] creature, Transform[] equip, Transform[] echant, Transform[] trap,
         Transform[] grave, Transform[] shown, Transform[] shown2, Transform[] equipShow, Transform[] etShow, AnimationCurve[] curves)
    {
        UI_MAIN = main;
        MASK_TEXTURE = mask;
        // The zone indices packed into iCardPos select these rows: 0 deck, 1 hand, 2 creature, 3
        // equip, 4 echant, 5 trap, 6 grave, 7 shown, 8 shown2, 9 equipShow, 10 etShow.
        TRANS_POS = new Transform[11][];
        TRANS_POS[0] = decks;
        TRANS_POS[1] = hands;
        TRANS_POS[2] = creature;
        TRANS_POS[3] = equip;
        TRANS_POS[4] = echant;
        TRANS_POS[5] = trap;
        TRANS_POS[6] = grave;
        TRANS_POS[7] = shown;
        TRANS_POS[8] = shown2;
        TRANS_POS[9] = equipShow;
        TRANS_POS[10] = etShow;
        CARD_CURVES = curves;
    }

    /// <summary>
    /// Fills the static parts of the card face from a template. The base type decides which frame
    /// set, stats and labels appear, and baseType1 0 adds the trap-style enchant frame.
    /// </summary>
    private void InitCardType(CardTemplate ct)
    {
        // Falls back to a fixed illustration when no texture exists for the face id.
        cardIllustration.mainTexture = GameLoader.Instance().LoadResTexture("RI/" + ct.faceId);
        if (cardIllustration.mainTexture == null)
        {
            cardIllustration.mainTexture = GameLoader.Instance().LoadResTexture("RI/RICARD");
        }
        cardDesc.text = ct.desc;

        for (int i = 0; i < mFrames.Length; i++)
        {
            // Each frame sprite takes its name from the base-type prefix plus its 1-based index.
            // For example, baseType 1 and i 0 give the baseType-1 prefix followed by _1.
            mFrames[i].spriteName = FRAME_SPR_NAME[ct.baseType] + "_" + (i + 1);
        }
        // A side of 0 or below shares the _0 sprite.
        if (ct.side > 0)
        {
            aPFrame.spriteName = "ZY_" + ct.side;
        }
        else
        {
            aPFrame.spriteName = "ZY_0";
        }
        if (ct.baseType == 0)
        {
            NGUITools.SetActive(cardRace.gameObject, true);
            NGUITools.SetActive(cardOccupation.gameObject, true);
            cardRace.text = GameLoader.Instance().GetRaceStr(ct.childType);
            cardOccupation.text = GameLoader.Instance().GetOccupationStr((int)ct.childType1);
        }
        else
        {
            NGUITools.SetActive(cardRace.gameObject, false);
            NGUITools.SetActive(cardOccupation.gameObject, false);
        }
        // Base types 0 and 1 show attack and defence from skills[0].val1 and val2, so such
        // templates need at least one skill. Null attack entries are skipped, but cardDefObj[i] is
        // read at the same index.
        if (ct.baseType <= 1)
        {
            for (int i = 0; i < cardAttObj.Length; i++)
            {
                if (cardAttObj[i] != null)
                {
                    cardAttObj[i].Set(ct.skills[0].val1);
                    cardDefObj[i].Set(ct.skills[0].val2);
                }
            }
            // Only the first attack/defence pair is switched on or off here; any other entries
            // keep their current activity.
            NGUITools.SetActive(cardAttObj[0].gameObject, true);
            NGUITools.SetActive(cardDefObj[0].gameObject, true);
        }
        else
        {
            NGUITools.SetActive(cardAttObj[0].gameObject, false);
            NGUITools.SetActive(cardDefObj[0].gameObject, false);
        }
        // Sets both values to the template price. InitCard(MatchCard) then overwrites the current
        // value with the live card cost.
        cardCastObj.Set((int)ct.price, (int)ct.price);

        // Quality values of 0 or below use the sprite for quality 1.
        int q = ct.quality;
        if (q < 1)
        {
            q = 1;
        }
        cardQuality.spriteName = "SHX_xyd_" + q;

        if (ct.baseType < 2)
        {
            NGUITools.SetActive(frames[1], true);
            NGUITools.SetActive(echantTrapFrame, false);
        }
        else
        {
            NGUITools.SetActive(frames[1], false);
            if (ct.baseType1 == 0)
            { // trap
                mFrames[3].spriteName = FRAME_SPR_NAME[ct.baseType] + "_4_0";
                NGUITools.SetActive(echantTrapFrame, true);
                
                
                // Loads an enchant texture named by face id with a fixed fallback. If frames[3]
                // exists, its background reuses the same texture so the two match.
                echantFlag.mainTexture = GameLoader.Instance().LoadResTexture("RI/Enchants/E" + ct.faceId);
                if (echantFlag.mainTexture == null)
                {
                    echantFlag.mainTexture = GameLoader.Instance().LoadResTexture("RI/Enchants/E3");
                }
                if (frames[3] != null)
                {
                    UITexture bg = frames[3].GetComponent<UITexture>();
                    bg.mainTexture = echantFlag.mainTexture;
                }
            }
            else
            {
                NGUITools.SetActive(echantTrapFrame, false);
            }
        }
    }

    /// <summary>
    /// Shows only template visuals for a card id. It leaves iCard, iMatchId and the effect maps
    /// untouched, so steps that read iCard need the MatchCard overload.
    /// </summary>
    public void InitCard(int cardTemp)
    {

        CardTemplate ct = GameLoader.Instance().GetGameCard(cardTemp);
        cardName.text = ct.name;

        InitCardType(ct);
    }

    /// <summary>
    /// Binds the live match card. The template is applied only when cBase is present, but the
    /// effect maps are replaced in every case.
    /// </summary>
    public void InitCard(MatchCard card)
    {

        iCard = card;
        iMatchId = card.matchId;
        iIsInDead = false;
        if (card.cBase != null)
        {
            cardName.text = card.cBase.name;
            InitCardType(card.cBase);
        }
        // New empty maps; earlier entries are dropped without going through ClearEff.
        iEffectTokenMap = new Dictionary<int, string>();
        iExtEff = new Dictionary<string, CardEffectInst>();
        cardCastObj.SetCurrent(card.cost);
    }

    /// <summary>
    /// First step of every draw: the card slides 800 units along negative local x over 0.2 s, and
    /// the matching timer holds the queue until the slide ends.
    /// </summary>
    private void DrawCardStart()
    {
        iAnimationPos.delay = 0.0f;
        iAnimationPos.from = transform.localPosition;
        iAnimationPos.to = transform.localPosition + new Vector3(-800, 0.0f, 0.0f);
        iAnimationPos.duration = 0.2f;
        iAnimationPos.ResetToBeginning();
        iAnimationPos.animationCurve = CARD_CURVES[0];
        iAnimationPos.PlayForward();
        iState |= ST_CARD_IN_ACT_WAIT;
        iTimer = 0.2f;
    }

    /// <summary>
    /// Moves the card under the shown anchor of its player and regrids the parent it left, so the
    /// remaining cards close the gap.
    /// </summary>
    private void DrawCardStartOver()
    {
        // Reads only the player bits; the shown anchor (zone 7) is used whatever zone iCardPos
        // holds.
        int p_id = (iCardPos & 0xF0000) >> 16;
        Transform next = transform.parent;
        transform.parent = TRANS_POS[7][p_id];
        SetCardLayerShown();
        ReGridTrans(next);
        iState |= ST_CARD_IN_ACT_WAIT;
        iTimer = 0f;
    }

    /// <summary>
    /// Reparents the card to the anchor for its packed zone and tweens position, rotation and scale
    /// back to the anchor's origin, unrotated and unscaled, over 0.3 s.
    /// </summary>
    private void CardToDeckHands()
    {
        int pos = (iCardPos & 0xF000) >> 12;
        int p_id = (iCardPos & 0xF0000) >> 16;
        iState |= ST_CARD_IN_ACT_WAIT;
        iTimer = 0.3f;
        if (transform.parent != TRANS_POS[pos][p_id])
        {
            transform.parent = TRANS_POS[pos][p_id];
        }
        iAnimationPos.delay = 0.0f;
        iAnimationPos.animationCurve = CARD_CURVES[0];
        iAnimationRot.animationCurve = CARD_CURVES[0];
        iAnimationScale.animationCurve = CARD_CURVES[0];

        iAnimationPos.from = transform.localPosition;
        iAnimationPos.duration = 0.3f;
        iAnimationPos.ResetToBeginning();

        iAnimationRot.from = transform.localEulerAngles;
        iAnimationRot.duration = 0.3f;
        iAnimationRot.ResetToBeginning();

        iAnimationScale.from = transform.localScale;
        iAnimationScale.duration = 0.3f;
        iAnimationPos.to = Vector3.zero;
        iAnimationRot.to = Vector3.zero;
        iAngel = Vector3.zero;
        iAnimationScale.to = Vector3.one;
        iAnimationScale.ResetToBeginning();

        iAnimationPos.PlayForward();
        iAnimationRot.PlayForward();
        iAnimationScale.PlayForward();
        ReGrid();
    }

    /// <summary>
    /// A 0.2 s position tween whose start and end are the same point. It only adds a pause before
    /// the regrid.
    /// </summary>
    private void DrawCardEnd()
    {
        iState |= ST_CARD_IN_ACT_WAIT;

        iAnimationPos.from = transform.localPosition;
        iAnimationPos.to = transform.localPosition;
        iAnimationPos.delay = 0.0f;
        iAnimationPos.duration = 0.2f;
        iAnimationPos.ResetToBeginning();
        iAnimationPos.PlayForward();
        ReGrid();
    }

    /// <summary>
    /// Parks the card on its player's shown anchor. iPos becomes the anchor's world position, so
    /// after the 0.5 s idle wait Update glides the card onto it.
    /// </summary>
    private void CardToShown()
    {
        int p_id = (iCardPos & 0xF0000) >> 16;
        if (transform.parent != TRANS_POS[7][p_id])
        {
            transform.parent = TRANS_POS[7][p_id];
        }
        iPos = transform.parent.position;
        iAngel = Vector3.zero;
        transform.localScale = Vector3.one;
        iState |= ST_CARD_IN_IDLE_WAIT;
        iTimer = 0.5f;
    }

    /// <summary>
    /// A plain 0.5 s hold that keeps the queue waiting.
    /// </summary>
    private void ShowCard()
    {
        iState |= ST_CARD_IN_IDLE_WAIT;
        iTimer = 0.5f;
    }

    /// <summary>
    /// Zone 1 (4096) is the hand. Sequence: slide out, show on the shown anchor, hold, fly into the
    /// hand, regrid.
    /// </summary>
    public void DoDrawSelfCard(int player_id)
    {
        iCardPos = (player_id << 16) + 4096;
        DrawCardStart();
        EventCallBack.Add(new EventDelegate.Callback(this.DrawCardStartOver));
        EventCallBack.Add(new EventDelegate.Callback(this.CardToShown));
        EventCallBack.Add(new EventDelegate.Callback(this.ShowCard));
        EventCallBack.Add(new EventDelegate.Callback(this.CardToDeckHands));
        EventCallBack.Add(new EventDelegate.Callback(this.ReGrid));
    }

    public void DoCardDeckToGrave(int player_id)
    {
        // 28672 is zone 7 (shown). CardToDie later rewrites the zone to 6 (grave), so HideCard
        // reparents the card under the grave anchor.
        iCardPos = (player_id << 16) + 28672;
        DrawCardStart();
        EventCallBack.Add(new EventDelegate.Callback(this.DrawCardStartOver));
        EventCallBack.Add(new EventDelegate.Callback(this.CardToShown));
        EventCallBack.Add(new EventDelegate.Callback(this.ReGridWithNext));
        EventCallBack.Add(new EventDelegate.Callback(this.ShowCard));
        EventCallBack.Add(new EventDelegate.Callback(this.CardToDie));
        EventCallBack.Add(new EventDelegate.Callback(this.HideCard));
    }

    public void DoDrawCardShown(int player_id)
    {
        // The mask clears only the zone nibble, so the existing player and depth are kept and the
        // player_id argument is not read.
        iCardPos = (iCardPos & 0x0FFF0FFF) + 28672;
        DrawCardStart();
        EventCallBack.Add(new EventDelegate.Callback(this.DrawCardStartOver));
        EventCallBack.Add(new EventDelegate.Callback(this.CardToShown));
        // ReGridWithNext also sets a wait flag through ShowCard, so Update keeps draining the
        // queue and reaches SetCardCanClick.
        EventCallBack.Add(new EventDelegate.Callback(this.ReGridWithNext));
        EventCallBack.Add(new EventDelegate.Callback(SetCardCanClick));
    }

    private void SetCardCanClick()
    {
        colliders[0].enabled = true;
    }
    private void SetCardNoClick()
    {
        colliders[0].enabled = false;
    }

    /// <summary>
    /// Unlike the self draw, the card goes straight from the shown anchor into the hand, and
    /// DrawCardEnd adds the pause afterwards.
    /// </summary>
    public void DoDrawOtherCard(int player_id)
    {
        iCardPos = (player_id << 16) + 4096;
        DrawCardStart();
        EventCallBack.Add(new EventDelegate.Callback(this.DrawCardStartOver));
        EventCallBack.Add(new EventDelegate.Callback(this.CardToDeckHands));
        EventCallBack.Add(new EventDelegate.Callback(this.DrawCardEnd));
    }

    /// <summary>
    /// Uses the depth bits to stack the card in the deck: depth 3 gives local z -3, so cards placed
    /// later sit in front.
    /// </summary>
    private void CardToDeckEnd()
    {//do card_to_deck
        int dep = iCardPos & 0xFFF;
        SetCardLayerShown();
        iState |= ST_CARD_IN_ACT_WAIT;
        iTimer = 0.5f;
        iAnimationPos.from = transform.localPosition;
        iAnimationPos.to = new Vector3(0, 0, -1.0f * dep);
        iAnimationPos.delay = 0.0f;
        iAnimationPos.duration = 0.5f;
        iAnimationPos.ResetToBeginning();
        iAnimationPos.PlayForward();
    }

    /// <summary>
    /// Final ET placement step: resets scale and waits 0.01 s so the queue continues on the next
    /// frames.
    /// </summary>
    private void CardResetPosET()
    {
        iState |= ST_CARD_IN_IDLE_WAIT;
        iTimer = 0.01f;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Unlike CardToPos, it keeps the local x and y that the slot grid has just assigned through
    /// ReGrid and only flattens z to 0.
    /// </summary>
    private void CardToPosET()
    {
        int p_id = (iCardPos & 0xF0000) >> 16;
        int pos = (iCardPos & 0xF000) >> 12;

        if (transform.parent != TRANS_POS[pos][p_id])
        {
            transform.parent = TRANS_POS[pos][p_id];
        }
        iAnimationPos.from = transform.localPosition;
        iAnimationPos.delay = 0.0f;
        iAnimationPos.duration = 0.2f;
        iAnimationPos.ResetToBeginning();
        iAnimationRot.from = transform.localEulerAngles;
        iAnimationRot.duration = 0.2f;
        iAnimationRot.ResetToBeginning();
        iAnimationScale.from = transform.localScale;
        iAnimationScale.duration = 0.2f;
        iState |= ST_CARD_IN_ACT_WAIT;
        ReGrid();
        SetCardLayerShown();
        iAnimationPos.to = new Vector3(transform.localPosition.x, transform.localPosition.y, 0.0f);
        iAnimationScale.to = Vector3.one;
        iAnimationRot.to = Vector3.zero;
        iAngel = Vector3.zero;
        iDragStartAngel = iAngel;
        iAnimationScale.ResetToBeginning();
        iAnimationPos.PlayForward();
        iAnimationRot.PlayForward();
        iAnimationScale.PlayForward();
        iTimer = 0.15f;
    }

    /// <summary>
    /// Moves the card into the anchor of its packed zone. When the parent changes, the old parent
    /// is regridded, and the tween ends at iPos expressed in the new parent's local space.
    /// </summary>
    private void CardToPos()
    {
        int p_id = (iCardPos & 0xF0000) >> 16;
        int pos = (iCardPos & 0xF000) >> 12;
        Transform next = transform.parent;
        if (transform.parent != TRANS_POS[pos][p_id])
        {
            transform.parent = TRANS_POS[pos][p_id];
            ReGridTrans(next);
        }
        iAnimationPos.from = transform.localPosition;
        iAnimationPos.delay = 0.0f;
        iAnimationPos.duration = 0.2f;
        iAnimationPos.ResetToBeginning();
        iAnimationRot.from = transform.localEulerAngles;
        iAnimationRot.duration = 0.2f;
        iAnimationRot.ResetToBeginning();
        iAnimationScale.from = transform.localScale;
        iAnimationScale.duration = 0.2f;
        iState |= ST_CARD_IN_ACT_WAIT;
        ReGrid();
        SetCardLayerShown();
        // ReGrid has just updated iPos through the grid, so this converts that fresh world target
        // into the new parent's space.
        Vector3 pos2 = transform.parent.InverseTransformPoint(iPos);
        iAnimationPos.to = pos2;
        iAnimationScale.to = Vector3.one;
        iAnimationRot.to = Vector3.zero;
        iAngel = Vector3.zero;
        iDragStartAngel = iAngel;
        iAnimationScale.ResetToBeginning();
        iAnimationPos.PlayForward();
        iAnimationRot.PlayForward();
        iAnimationScale.PlayForward();
        iTimer = 0.15f;
    }

    /// <summary>
    /// Instant version used when the parent is not rotated: tweens are stopped, the card is placed
    /// flat, and its target is pushed to local z -800 in front of the anchor.
    /// </summary>
    private void CardToShownPos()
    {
        int pos = (iCardPos & 0xF000) >> 12;
        int p_id = (iCardPos & 0xF0000) >> 16;
        iAnimationPos.enabled = false;
        iAnimationRot.enabled = false;
        iAnimationScale.enabled = false;
        iState ^= ST_CARD_IN_ACT_WAIT;
        Transform next = transform.parent;
        if (transform.parent != TRANS_POS[pos][p_id])
        {
            transform.parent = TRANS_POS[pos][p_id];
        }
        ReGrid();
        ReGridTrans(next);
        SetCardLayerShown();
        Vector3 pos2 = transform.parent.InverseTransformPoint(iPos);
        pos2.z = -800.0f;
        iPos = transform.parent.TransformPoint(pos2);
        // Cancels the parent's scale so the card keeps its size on screen: a parent scale of 0.5
        // gives a local scale of 2.
        transform.localScale = new Vector3(1.0f / transform.parent.localScale.x, 1.0f / transform.parent.localScale.y);
        transform.localEulerAngles = Vector3.zero;
        iAngel = Vector3.zero;
        iState |= ST_CARD_IN_IDLE_WAIT;
        iTimer = 0.2f;
    }

    /// <summary>
    /// Used when the target parent is rotated: it tweens rotation back to zero and scale to the
    /// inverse of the parent's scale over 0.5 s, and moves the card to z -800 in front of iPos.
    /// </summary>
    private void CardToShownPos2()
    {
        int pos = (iCardPos & 0xF000) >> 12;
        int p_id = (iCardPos & 0xF0000) >> 16;
        Transform next = transform.parent;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        if (transform.parent != TRANS_POS[pos][p_id])
        {
            transform.parent = TRANS_POS[pos][p_id];
        }
        iAnimationPos.from = transform.localPosition;
        iAnimationPos.delay = 0.0f;
        iAnimationPos.duration = 0.5f;
        iAnimationPos.animationCurve = CARD_CURVES[1];
        iAnimationPos.ResetToBeginning();
        iAnimationRot.from = transform.localEulerAngles;
        iAnimationRot.animationCurve = CARD_CURVES[1];
        iAnimationRot.duration = 0.5f;
        iAnimationRot.ResetToBeginning();
        iAnimationScale.from = transform.localScale;
        iAnimationScale.animationCurve = CARD_CURVES[0];
        iAnimationScale.duration = 0.5f;
        iAnimationScale.ResetToBeginning();
        iState |= ST_CARD_IN_ACT_WAIT;
        iTimer = 0.5f;
        transform.localPosition = Vector3.zero;
        ReGrid();
        ReGridTrans(next);
        SetCardLayerShown();
        iAnimationScale.to = new Vector3(1.0f / transform.parent.localScale.x, 1.0f / transform.parent.localScale.y, 1.0f / transform.parent.localScale.z);
        iAnimationRot.to = Vector3.zero;
        iAngel = Vector3.zero;
        Vector3 pos2 = transform.parent.InverseTransformPoint(iPos);
        pos2.z = -800.0f;
        iPos = transform.parent.TransformPoint(pos2);
        iAnimationPos.to = pos2;
        iAnimationScale.PlayForward();
        iAnimationRot.PlayForward();
        iAnimationPos.PlayForward();
    }

    /// <summary>
    /// Places the card in the target zone at iPos right away with the parent's scale cancelled,
    /// then hides only the face by setting its alpha to 0.
    /// </summary>
    private void CardToHidePos()
    {
        int pos = (iCardPos & 0xF000) >> 12;
        int p_id = (iCardPos & 0xF0000) >> 16;
        iAnimationPos.enabled = false;
        iAnimationRot.enabled = false;
        iAnimationScale.enabled = false;
        iState ^= ST_CARD_IN_ACT_WAIT;
        if (transform.parent != TRANS_POS[pos][p_id])
        {
            transform.parent = TRANS_POS[pos][p_id];
        }
        iState |= ST_CARD_IN_IDLE_WAIT;
        iTimer = 0.01f;
        ReGrid();
        transform.localScale = new Vector3(1.0f / transform.parent.localScale.x, 1.0f / transform.parent.localScale.y, 1.0f / transform.parent.localScale.z);
        transform.localEulerAngles = Vector3.zero;
        iAngel = Vector3.zero;
        transform.localPosition = transform.parent.InverseTransformPoint(iPos);

        UIWidget fw = faceObj.GetComponent<UIWidget>();
        if (fw != null)
        {
            fw.alpha = 0.0f;
        }
    }

    /// <summary>
    /// Grows the card from nothing to double size over 0.5 s; used for a trap reveal together with
    /// FlipCardToFace.
    /// </summary>
    private void CardShownSelf()
    {
        iAnimationScale.from = Vector3.zero;
        iAnimationScale.duration = 0.5f;
        iAnimationScale.to = new Vector3(2.0f, 2.0f, 2.0f);
        iAnimationScale.ResetToBeginning();
        iState |= ST_CARD_IN_ACT_WAIT;
        iAnimationScale.PlayForward();
        iTimer = 0.5f;
    }
    private void FlipCardToFace()
    {
        iAnimationRot.from = transform.localEulerAngles;
        iAnimationRot.duration = 0.5f;
        // Setting the world rotation to zero and then reading the local angles gives the local
        // rotation that makes the card face the viewer under any rotated parent.
        transform.eulerAngles = Vector3.zero;
        iAnimationRot.to = transform.localEulerAngles;
        iAnimationRot.ResetToBeginning();
        iState |= ST_CARD_IN_ACT_WAIT;
        iAnimationRot.PlayForward();
        iTimer = 0.5f;
    }

    /// <summary>
    /// Zone 0 is the deck, and deck_pos becomes the depth bits, so it must stay below 4096 or it
    /// spills into the zone bits.
    /// </summary>
    public void DoCardToDeck(int p_id, int deck_pos)
    {
        iCardPos = (p_id << 16) + deck_pos;
        SetCardNoClick();
        CardToDeckHands();
        EventCallBack.Add(new EventDelegate.Callback(this.CardToDeckEnd));
        SetCollider();

    }

    public void DoCardToShown(int s_pos)
    {
        // The zone is set to s_pos only while the card is reparented and animated. Afterwards the
        // recorded zone becomes 7 (shown), while the card stays under the s_pos anchor.
        iCardPos = (iCardPos & 0x0FFF0FFF) + (s_pos << 12);
        SetCastEnd();
        SetCardLayerShown();
        if (transform.parent.localEulerAngles != Vector3.zero)
        {
            CardToShownPos2();
        }
        else
        {
            CardToShownPos();
        }
        iCardPos = (iCardPos & 0x0FFF0FFF) + 28672;
    }

    /// <summary>
    /// Keeps player and depth, sets the zone to s_pos, and places the card with its face hidden.
    /// </summary>
    public void DoCardToHide(int s_pos)
    {
        iCardPos = (iCardPos & 0x0FFF0FFF) + (s_pos << 12);
        CardToHidePos();
    }

    /// <summary>
    /// CardToObject switches the card to the hand's visual state (zone 1 maps to state 0) before it
    /// flies into the hand.
    /// </summary>
    public void DoCardToHand(int p_id)
    {
        iCardPos = (p_id << 16) + 4096;
        CardToObject();
        CardToDeckHands();
        EventCallBack.Add(new EventDelegate.Callback(this.ReGrid));
    }

    /// <summary>
    /// Moves the card into zone pos_id and returns how long the caller should wait. A card with a
    /// hidden face, creature and equip zones, enchant and trap zones, and all other zones each take
    /// a separate path.
    /// </summary>
    public float DoCardTransTo(int p_id, int pos_id)
    {
        iCardPos = (p_id << 16) + (pos_id << 12);
        PlayCardSound(0);
        // Face alpha 0 means an earlier enter effect hid the face. Effect 20103 step 2 plays and
        // the face then fades back in; the return value is the effect's timer (negative if none
        // played).
        if (faceObj.GetComponent<UIWidget>().alpha == 0)
        {
            float timer = DoEffectImm(20103, 2);
            EventCallBack.Add(new EventDelegate.Callback(this.CardToObject2));
            return timer;
        }
        // Creature (2) and equip (3) zones. z is flattened only while CardToObject spawns its
        // enter effect, so the effect starts in the card plane, and then z is restored.
        if (pos_id > 1 && pos_id < 4)
        {
            Vector3 pos = transform.localPosition;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y);
            float fall = CardToObject();
            transform.localPosition = pos;
            // When no card-specific enter effect played, fall stays 0 and the generic path runs:
            // ground effect, move to slot, regrid.
            if (fall <= 0)
            {
                EventCallBack.Add(new EventDelegate.Callback(this.CreatureFallGround));
                EventCallBack.Add(new EventDelegate.Callback(this.CardToPos));
                EventCallBack.Add(new EventDelegate.Callback(this.ReGrid));
            }
            else
            {
                if (transform.parent != TRANS_POS[pos_id][p_id])
                {
                    transform.parent = TRANS_POS[pos_id][p_id];
                }
                ReGrid();
                iAngel = Vector3.zero;
                iDragStartAngel = iAngel;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y);
                // A card-specific effect is running and the face is hidden. CardToObject2 waits
                // 1.5 s after this timer, so with fall 3.0 the fade-in starts at 1.5 s and the
                // queue frees at about 3.0 s.
                iTimer = fall - 1.5f;
                EventCallBack.Add(new EventDelegate.Callback(this.CardToObject2));
            }
            return fall;
        }
        // Enchant (4) and trap (5) zones: the slot grid takes the card first. After a 0.4 s wait
        // the card moves into place, switches visuals and has its scale reset.
        if (pos_id > 3 && pos_id < 6)
        {
            // IN ET
            MatchUICardsSlotGrid ld = TRANS_POS[pos_id][p_id].GetComponent<MatchUICardsSlotGrid>();
            ld.AddCard(this);
            iTimer = 0.4f;
            iState |= ST_CARD_IN_ACT_WAIT;
            //do card to positon
            EventCallBack.Add(new EventDelegate.Callback(this.CardToPosET));
            EventCallBack.Add(new EventDelegate.Callback(this.CardToObjectImm));
            EventCallBack.Add(new EventDelegate.Callback(this.CardResetPosET));
            return 0;
        }
        // All other zones: switch visuals, then move to the slot and regrid.
        CardToObject();
        EventCallBack.Add(new EventDelegate.Callback(this.CardToPos));
        EventCallBack.Add(new EventDelegate.Callback(this.ReGrid));
        return 0;
    }

    /// <summary>
    /// Reads zone and player from the saved iEchantPos, because the grave sequence may already have
    /// rewritten iCardPos. It then leaves the slot grid and parks the card under the shown anchor
    /// with zone 7.
    /// </summary>
    private void ETToGrave()
    {
        int p_id = (iEchantPos & 0xF0000) >> 16;
        int pos = (iEchantPos & 0xF000) >> 12;
        MatchUICardsSlotGrid ld = TRANS_POS[pos][p_id].GetComponent<MatchUICardsSlotGrid>();
        ld.RemoveCard(this);

        iCardPos = (p_id << 16) + 28672;
        iEchantPos = 0;
        transform.parent = TRANS_POS[7][p_id];
        iTimer = 0.4f;
        iState |= ST_CARD_IN_ACT_WAIT;
    }

    /// <summary>
    /// Skips the animation and puts the card straight into its player's grave. It does nothing
    /// while a grave sequence runs or when the card already sits under any grave anchor.
    /// </summary>
    public void DoCardToGraveInstant()
    {
        if (iIsInDead)
        {
            return;
        }
        for (int i = 0; i < TRANS_POS[6].Length; i++)
        {
            if (transform.parent == TRANS_POS[6][i])
            {
                return;
            }
        }
        ClearEff();
        int p_id = (iCardPos & 0xF0000) >> 16;
        TransToState(0);
        int pos2 = (iCardPos & 0xF000) >> 12;
        // Enchant and trap cards are also registered in a slot grid, so they must be removed from
        // it before reparenting.
        if (pos2 == 4 || pos2 == 5)
        {
            MatchUICardsSlotGrid ld = TRANS_POS[pos2][p_id].GetComponent<MatchUICardsSlotGrid>();
            ld.RemoveCard(this);
        }
        // 24576 is zone 6, the grave.
        iCardPos = (p_id << 16) + 24576;
        Transform next = transform.parent;
        int pos = (iCardPos & 0xF000) >> 12;
        if (transform.parent != TRANS_POS[pos][p_id])
        {
            transform.parent = TRANS_POS[pos][p_id];
        }
        ReGrid();
        ReGridTrans(next);
        NGUITools.SetActiveSelf(faceObj, true);
        NGUITools.SetActiveSelf(backObj, true);
        GetComponent<UIPanel>().alpha = 1.0f;
        NGUITools.SetActiveSelf(gameObject, false);
    }

    /// <summary>
    /// Starts the death sequence chosen by the card's current zone and returns the duration of the
    /// pre-death effect. pos is read only to decide whether death sound step 2 plays.
    /// </summary>
    public float DoCardToGrave(int p_id, int pos)
    {
        int cpos = (iCardPos & 0xF000) >> 12;

        if (pos > 1)
        {
            PlayCardSound(2);
        }
        ClearEff();
        float prev = BeforeDie();
        // Creature: plays the creature death effect, hides face and back, then parks and
        // deactivates the card. ClearEff above has emptied iExtEff, so CreatureToDie's Add of a
        // fixed key meets no existing entry.
        if (cpos == 2)
        {
            iCardPos = (p_id << 16) + 24576;
            EventCallBack.Add(new EventDelegate.Callback(this.CreatureToDie));
            EventCallBack.Add(new EventDelegate.Callback(this.HideCreature));
            EventCallBack.Add(new EventDelegate.Callback(this.HideCard));
        }
        else if (cpos == 4)
        {
            // Enchant: the slot position is saved first, because ETToGrave needs it after the
            // other steps have run.
            iEchantPos = iCardPos;
            EventCallBack.Add(new EventDelegate.Callback(this.EchantToDie));
            EventCallBack.Add(new EventDelegate.Callback(this.HideEchant));
            EventCallBack.Add(new EventDelegate.Callback(this.ETToGrave));
            EventCallBack.Add(new EventDelegate.Callback(this.HideCard));
        }
        else if (cpos == 5)
        {
            // Trap: the face is shown and revealed with CardToObjectV before the death effect,
            // then the card leaves its slot grid.
            iEchantPos = iCardPos;
            SetCardLayerShown();
            EventCallBack.Add(new EventDelegate.Callback(this.CardToObjectV));
            EventCallBack.Add(new EventDelegate.Callback(this.CardToDie));
            EventCallBack.Add(new EventDelegate.Callback(this.ETToGrave));
            EventCallBack.Add(new EventDelegate.Callback(this.HideCard));
        }
        else
        {
            iCardPos = (p_id << 16) + 24576;
            SetCardLayerShown();
            EventCallBack.Add(new EventDelegate.Callback(this.CardToObjectV));
            EventCallBack.Add(new EventDelegate.Callback(this.CardToDie));
            EventCallBack.Add(new EventDelegate.Callback(this.HideCard));
        }
        // Marks the card as dying until HideCard clears the flag, which blocks
        // DoCardToGraveInstant in the meantime.
        iIsInDead = true;
        return prev;
    }

    /// <summary>
    /// Plays the card's sound for the given step (0 enter, 1 battle and 2 death, as called here) if
    /// the template has a non-empty entry at that index.
    /// </summary>
    private void PlayCardSound(int step)
    {
        if (iCard != null) {
            string[] snd = iCard.cBase.sounds;
            if (snd != null && snd.Length > step && !string.IsNullOrEmpty(snd[step]))
            {

                MusicController.Play("C/" + snd[step], 1.0f);
            }
        }
    }

    /// <summary>
    /// Regrids the player's deck anchor without animation, using the deck grid component when
    /// present.
    /// </summary>
    private void ReGridDeck()
    {
        iState |= ST_CARD_IN_ACT_WAIT;
        int p_id = (iCardPos & 0xF0000) >> 16;
        MatchUIGridDeck gd = TRANS_POS[0][p_id].GetComponent<MatchUIGridDeck>();
        if (gd != null)
        {
            gd.ReGridNoAnim();
        }
    }

    /// <summary>
    /// Regrids the card's current zone, then refreshes the collider and draw depth, since both
    /// depend on the zone bits.
    /// </summary>
    private void ReGrid()
    {
        int p_id = (iCardPos & 0xF0000) >> 16;
        int pos = (iCardPos & 0xF000) >> 12;
        ReGridPos(pos, p_id);
        SetCollider();
        SetCardLayer();
    }

    /// <summary>
    /// Pairs a regrid with ShowCard's wait, so the queue keeps running after this step.
    /// </summary>
    private void ReGridWithNext()
    {
        ReGrid();
        ShowCard();
    }

    /// <summary>
    /// Zone 0 (deck) is skipped here; ReGridDeck handles it. Without a grid component, every child
    /// card is sent to the anchor origin, so they stack on one spot.
    /// </summary>
    private void ReGridPos(int pos, int p_id)
    {
        if (pos >= 1)
        {
            BaseMatchUIGrid gd = TRANS_POS[pos][p_id].GetComponent<BaseMatchUIGrid>();
            if (gd != null)
            {
                gd.ReGrid(0);
            }
            else
            {
                for (int i = 0; i < TRANS_POS[pos][p_id].childCount; i++)
                {
                    MatchUICard o = TRANS_POS[pos][p_id].GetChild(i).GetComponent<MatchUICard>();
                    if (o != null)
                    {
                        o.SetCardPosion(Vector3.zero);
                    }
                }
            }
        }
    }

    private void ReGridTrans(Transform trans)
    {
        BaseMatchUIGrid gd = trans.GetComponent<BaseMatchUIGrid>();
        if (gd != null)
        {
            gd.ReGrid(0);
        }
    }

    /// <summary>
    /// Sets a new slot x. During a drag only the restore point changes. Otherwise the card jumps to
    /// x in local space and tweens back from where it was, with the queue timer stretched to cover
    /// delay plus duration.
    /// </summary>
    public void SetCardPosionAnimX(float x, float delay, float dur)
    {
        iPos = transform.parent.TransformPoint(new Vector3(x, 0, 0));
        iDragStartPos = iPos;
        if ((iState & AST_SLOT_DRAGED) != 0)
        {
            iDragStartPos = iPos;
        }
        else
        {
            if (iAnimationPos.enabled)
            {
                iAnimationPos.enabled = false;
            }
            iAnimationPos.from = transform.localPosition;
            transform.localPosition = new Vector3(x, 0, 0);
            iPos = transform.position;
            iAnimationPos.to = new Vector3(x, iAnimationPos.to.y, iAnimationPos.to.z);
            iAnimationPos.delay = delay;
            iAnimationPos.duration = dur;
            iAnimationPos.ResetToBeginning();
            iAnimationPos.PlayForward();
            // Only ever lengthens the wait: with iTimer 0.1, delay 0.1 and duration 0.2, iTimer
            // becomes 0.3.
            if (iTimer < (delay + dur))
            {
                iTimer = delay + dur;
            }
            iState |= ST_CARD_IN_ACT_WAIT;
        }
    }

    /// <summary>
    /// Updates the world target. A running position tween is redirected to the new x but keeps its
    /// end y and z.
    /// </summary>
    public void SetCardPosionX(float x)
    {
        iPos = transform.parent.TransformPoint(new Vector3(x, 0, 0));
        iDragStartPos = iPos;
        if ((iState & AST_SLOT_DRAGED) != 0)
        {
            iDragStartPos = iPos;
        }
        else if (iAnimationPos.enabled)
        {
            iAnimationPos.to = new Vector3(x, iAnimationPos.to.y, iAnimationPos.to.z);
        }
    }

    /// <summary>
    /// Like SetCardPosionX but for x and y; a running position tween keeps its end z.
    /// </summary>
    public void SetCardPosion(Vector3 pos)
    {
        iPos = transform.parent.TransformPoint(pos);
        iDragStartPos = iPos;
        if ((iState & AST_SLOT_DRAGED) != 0)
        {
            iDragStartPos = iPos;
        }
        else if (iAnimationPos.enabled)
        {
            iAnimationPos.to = new Vector3(pos.x, pos.y, iAnimationPos.to.z);
        }
    }

    /// <summary>
    /// Sets the target angles. A running rotation tween is redirected; when none runs, the angle is
    /// applied at once instead of eased.
    /// </summary>
    public void SetCardAngel(Vector3 pos)
    {
        iAngel = pos;
        iDragStartAngel = iAngel;
        if ((iState & AST_SLOT_DRAGED) != 0)
        {
            iDragStartAngel = iAngel;
        }
        else if (iAnimationRot.enabled)
        {
            iAnimationRot.to = pos;
        }
        else
        {
            transform.localEulerAngles = pos;
        }
    }

    /// <summary>
    /// A 0.1 s step that plays the generic landing effect on the card.
    /// </summary>
    private void CreatureFallGround()
    {
        iState |= ST_CARD_IN_IDLE_WAIT;
        iTimer = 0.1f;
        UI_MAIN.effManager.PlayEffectImm("EFF_CreIn_002", transform, null);
    }

    /// <summary>
    /// Switches the visual state with almost no wait. Zone n maps to state n-1, and anything
    /// outside the frames array falls back to state 0.
    /// </summary>
    private void CardToObjectImm()
    {
        iState |= ST_CARD_IN_IDLE_WAIT;
        int pos = (iCardPos & 0xF000) >> 12;
        int pos2 = pos - 1;
        if (pos2 < 0 || pos2 >= frames.Length)
        {
            pos2 = 0;
        }
        iTimer = 0.001f;
        TransToState(pos2);
    }

    private void CardToObjectV()
    {//void param
        CardToObject();
    }

    /// <summary>
    /// Switches to the visual state of the packed zone and returns how long a card-specific enter
    /// effect runs, or 0. For creature and equip zones it reads iCard.cBase, so iCard must be set.
    /// </summary>
    private float CardToObject()
    {
        float fall = 0.0f;

        iState |= ST_CARD_IN_ACT_WAIT;
        iTimer = 0.5f;
        int pos = (iCardPos & 0xF000) >> 12;
        int pos2 = pos - 1;
        if (pos2 < 0 || pos2 >= frames.Length)
        {
            pos2 = 0;
        }
        if (pos > 1 && pos < 4)
        {
            int cardid = iCard.cBase.id;
            float timer = 0;

            timer = UI_MAIN.effManager.PlayEnterEff(cardid, transform, null);

            // A negative timer means no card-specific enter effect exists, so the generic creature
            // or equip effect plays and the face stays visible.
            if (timer < 0f)
            {
                timer = 0;
                if (pos == 2)
                {
                    UI_MAIN.effManager.PlayEffectImm("EFF_CreIn_001", transform, null);
                }
                else
                {
                    UI_MAIN.effManager.PlayEffectImm("EFF_EQUIP_001", transform, null);
                }
            }
            else
            {
                fall = timer;
                faceObj.GetComponent<UIWidget>().alpha = 0;
            }
        }
        TransToState(pos2);
        return fall;
    }

    /// <summary>
    /// Fades the face from alpha 0 to 1 over 1 s, adding the TweenAlpha component on first use, and
    /// holds the queue 1.5 s.
    /// </summary>
    private void CardToObject2()
    {
        iState |= ST_CARD_IN_ACT_WAIT;
        iTimer = 1.5f;
        TweenAlpha ta = faceObj.GetComponent<TweenAlpha>();
        if (ta == null)
        {
            ta = faceObj.AddComponent<TweenAlpha>();
        }
        ta.from = 0.0f;
        ta.to = 1.0f;
        ta.ResetToBeginning();
        ta.duration = 1.0f;
        ta.PlayForward();
    }
    /// <summary>
    /// Chains tween steps: the one-shot delegate fires when the position tween finishes, so each
    /// battle step starts the next one.
    /// </summary>
    private void SetTweenCallBack(EventDelegate.Callback eventCall)
    {
        EventDelegate ed = new EventDelegate(eventCall);
        ed.oneShot = true;
        iAnimationPos.SetOnFinished(ed);
        iTweenCallBack = eventCall;
    }

    /// <summary>
    /// Starts the attacker's internal effect 1 and, if the target is a card, the target's effect 2.
    /// It waits for the longer of the two; either returns -1 when nothing matched.
    /// </summary>
    private float StartBattle()
    {
        iState |= ST_CARD_IN_ACT_WAIT;
        iTimer = DoIntenalEffect(1, 2);

        MatchUICard card = iBattleTgtTrans.GetComponent<MatchUICard>();
        if (card != null)
        {
            float t2 = card.DoIntenalEffect(2, 2);
            if (t2 > iTimer)
            {
                iTimer = t2;
            }
        }
        return iTimer;
    }

    /// <summary>
    /// The battle flight runs through tween finish callbacks: pull back 1600 along negative z, fly
    /// toward the target, hit effect, return. The queue moves on only after the tweens stop and the
    /// 1 s timer expires.
    /// </summary>
    private void BattleToStart()
    {
        iState |= ST_CARD_IN_ACT_WAIT;
        iTimer = 1.0f;
        SetTweenCallBack(new EventDelegate.Callback(this.BattleToTgt));
        iAnimationPos.animationCurve = CARD_CURVES[1];
        iAnimationPos.from = transform.localPosition;
        iAnimationPos.to = transform.localPosition - new Vector3(0, 0, 1600.0f);
        iAnimationPos.delay = 0.0f;
        iAnimationPos.duration = 0.2f;
        iAnimationPos.ResetToBeginning();
        iAnimationPos.PlayForward();
    }

    private void BattleToTgt()
    {
        SetTweenCallBack(new EventDelegate.Callback(this.BattleEffect));
        iAnimationPos.from = transform.localPosition;
        // Placing the card on the target for a moment gives the target's point in local space. The
        // tween restarts from the old local position on its next update.
        transform.position = iBattleTgtTrans.position;
        iAnimationPos.delay = 0.0f;
        iAnimationPos.animationCurve = CARD_CURVES[0];
        iAnimationPos.to = transform.localPosition;
        float total = Mathf.Abs(iAnimationPos.to.y - iAnimationPos.from.y);
        // Stops short of the target by 400 units measured along y: a gap of 1000 gives factor 0.6,
        // so the card covers 60 % of the vector.
        float mp = (total - 400) / total;
        iAnimationPos.to = (iAnimationPos.to - iAnimationPos.from) * mp + iAnimationPos.from;
        iAnimationPos.duration = 0.2f;
        iAnimationPos.ResetToBeginning();
        iAnimationPos.PlayForward();
    }

    /// <summary>
    /// Chooses the hit effect from the first skill id in 1..7, else the last skill, else 1. Attack
    /// above 2 adds 50000, and above 6 also adds 100 and shakes the screen, so skill 3 with attack
    /// 7 plays effect 50103.
    /// </summary>
    public void BattleEffect()
    {
        if (iCard != null)
        {
            int skill = iCard.cBase.skills[0].id;
            if (skill <= 0 || skill > 7)
            {
                skill = iCard.cBase.skills[iCard.cBase.skills.Length - 1].id;
                if (skill <= 0 || skill > 7)
                {
                    skill = 1;
                }
            }
            if (skill > 0 && skill < 8)
            {
                if (iCard.attack > 2)
                {
                    skill += 50000;
                }
                if (iCard.attack > 6)
                {
                    skill += 100;
                    UI_MAIN.PlayEffShake(0.3f);
                }
            }
            DoEffectImm(skill, 4, iBattleTgtTrans);
        }
        SetTweenCallBack(new EventDelegate.Callback(this.BattleEnd));
        iAnimationPos.from = transform.localPosition;
        iAnimationPos.animationCurve = CARD_CURVES[0];
        iAnimationPos.to = transform.localPosition + new Vector3(0, 0, -400.0f);
        iAnimationPos.delay = 0.0f;
        iAnimationPos.duration = 0.05f;
        iAnimationPos.ResetToBeginning();
        iAnimationPos.PlayForward();
        iAnimationRot.PlayForward();
    }

    /// <summary>
    /// Returns from the impact point to the world position saved in iDragStartPos, with z reset to
    /// 0 in local space.
    /// </summary>
    public void BattleEnd()
    {
        iAnimationPos.animationCurve = CARD_CURVES[1];
        iAnimationPos.delay = 0.0f;
        iAnimationPos.duration = 0.3f;
        iAnimationPos.from = transform.localPosition;
        transform.position = iDragStartPos;
        iAnimationPos.to = new Vector3(transform.localPosition.x, transform.localPosition.y);
        iAnimationPos.ResetToBeginning();
        iAnimationPos.PlayForward();
    }

    /// <summary>
    /// Queued after the battle tweens: restores draw depth, slot position and the rotation saved at
    /// battle start.
    /// </summary>
    public void BattleTEnd()
    {
        SetCardLayer();
        ReGrid();
        transform.eulerAngles = iDragStartAngel;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y);
    }

    /// <summary>
    /// Lifts the card 800 units along negative local z over 0.2 s and holds the queue for the same
    /// time.
    /// </summary>
    private void CardFloat()
    {
        iState |= ST_CARD_IN_ACT_WAIT;
        iTimer = 0.2f;
        iAnimationPos.from = transform.localPosition;
        iAnimationPos.to = transform.localPosition - new Vector3(0, 0, 800.0f);
        iAnimationPos.delay = 0.0f;
        iAnimationPos.duration = 0.2f;
        iAnimationPos.ResetToBeginning();
        iAnimationPos.PlayForward();
    }

    /// <summary>
    /// Returns 1.2 s plus the longer of the two start effects. The battle flight and cleanup are
    /// queued, and the current target and angle are saved so BattleEnd and BattleTEnd can return to
    /// them.
    /// </summary>
    public float DoBattleAnim(Transform tgt)
    {
        float timer = 1.2f;
        SetCastEnd();
        iDragStartPos = iPos;
        iDragStartAngel = iAngel;
        iBattleTgtTrans = tgt;
        PlayCardSound(1);
        SetCardLayerShown();
        timer += StartBattle();
        EventCallBack.Add(new EventDelegate.Callback(this.BattleToStart));
        EventCallBack.Add(new EventDelegate.Callback(this.BattleTEnd));
        return timer;
    }

    public void SetCardCostNow(int cost)
    {
        cardCastObj.SetCurrent(cost);
    }

    public void DoCreatureShow(bool is_player_turn, int hp, int att, int hpmax)
    {
        // The sleep marker shows only on the player's turn and while bit 16 of the card state is
        // set.
        if (is_player_turn && (iCard.state & 16) == 16)
        {
            NGUITools.SetActive(creSleep.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(creSleep.gameObject, false);
        }
        // When the given values differ from the card data and the action manager reports nothing
        // for this card, the card data wins, so the display keeps matching the model.
        if (iCard.hp != hp || iCard.attack != att || iCard.maxHp != hpmax)
        {
            if (!UI_MAIN.iActionManager.FindLastStateHp(iMatchId))
            {
                att = iCard.attack;
                hp = iCard.hp;
                hpmax = iCard.maxHp;
            }
        }

        // Every attack and defence widget gets the same values, not only the first pair.
        foreach (MatchUIAttrib att_c in cardAttObj)
        {
            att_c.SetCurrent(att);
        }

        foreach (MatchUIAttribExtra hp_c in cardDefObj)
        {
            hp_c.SetCurrent(hp);
            hp_c.SetMax2(hpmax);
        }
    }

    /// <summary>
    /// Plays the defence marker's tween only when it turns on from hidden, so repeated calls do not
    /// restart it.
    /// </summary>
    public void DoCreatureDefence(bool is_d)
    {
        if (is_d)
        {
            if (!NGUITools.GetActive(creDef))
            {
                NGUITools.SetActive(creDef, true);
                UIPlayTween o = creDef.GetComponent<UIPlayTween>();
                if (o != null)
                {
                    o.Play(true);
                }
            }
        }
        else
        {
            NGUITools.SetActive(creDef.gameObject, false);
        }
    }

    /// <summary>
    /// Saves the slot position and turns the card face-up; it flips and grows at the same time over
    /// 0.5 s and then leaves its slot grid.
    /// </summary>
    public void DoTrapStart(bool is_turn)
    {
        iEchantPos = iCardPos;
        SetCardLayerShown();
        TransToState(0);
        FlipCardToFace();
        CardShownSelf();
        EventCallBack.Add(new EventDelegate.Callback(this.ETToGrave));
    }

    /// <summary>
    /// Plays internal effect 4 step 2 and returns its duration, or -1 when nothing matched.
    /// </summary>
    private float BeforeDie()
    {
        iState |= ST_CARD_IN_ACT_WAIT;
        float timer = iTimer = DoIntenalEffect(4, 2);
        return timer;
    }

    /// <summary>
    /// Hides face and back while the enchant death effect finishes, holding the queue 1 s.
    /// </summary>
    private void HideEchant()
    {
        iState |= ST_CARD_IN_IDLE_WAIT;
        iTimer = 1.0f;
        TransToState(0);
        NGUITools.SetActiveSelf(faceObj, false);
        NGUITools.SetActiveSelf(backObj, false);
    }

    private void EchantToDie()
    {
        iState |= ST_CARD_IN_ACT_WAIT;
        iTimer = 1.0f;
        float intno = -1;
        CardEffectInst eff = new CardEffectInst();
        // The effect handle is not kept, so ClearEff cannot stop this effect.
        UI_MAIN.effManager.PlayEffect(105, 2, transform, ref intno, ref eff.effInstance, ref eff.effIntNo, null);
    }

    private void CreatureToDie()
    {
        iState |= ST_CARD_IN_ACT_WAIT;
        iTimer = 0.3f;
        float intno = -1;
        CardEffectInst eff = new CardEffectInst();
        UI_MAIN.effManager.PlayEffect(101, 2, transform, ref intno, ref eff.effInstance, ref eff.effIntNo, null);
        // Unlike the other death effects, this one is recorded in iExtEff, so ClearEff in HideCard
        // removes it.
        iExtEff.Add("DIE_001", eff);
    }

    private void HideCreature()
    {
        iState |= ST_CARD_IN_ACT_WAIT;
        iTimer = 1.0f;
        NGUITools.SetActiveSelf(faceObj, false);
        NGUITools.SetActiveSelf(backObj, false);
    }

    /// <summary>
    /// Moves the packed zone to the grave and makes the whole panel invisible. The death effect
    /// then plays over a 1.8 s wait.
    /// </summary>
    private void CardToDie()
    {
        iState |= ST_CARD_IN_ACT_WAIT;
        iTimer = 1.8f;
        int p_id = (iCardPos & 0xF0000) >> 16;
        iCardPos = (p_id << 16) + 24576;
        SetCardLayer();
        GetComponent<UIPanel>().alpha = 0.0f;
        float intno = -1;
        CardEffectInst eff = new CardEffectInst();
        UI_MAIN.effManager.PlayEffect(102, 2, transform, ref intno, ref eff.effInstance, ref eff.effIntNo, null);
    }

    /// <summary>
    /// Final step of every death sequence: parks the card under the anchor of its packed zone,
    /// restores face, back and panel alpha for later reuse, deactivates the object and clears
    /// effects and the dying flag.
    /// </summary>
    private void HideCard()
    {
        Transform next = transform.parent;
        int p_id = (iCardPos & 0xF0000) >> 16;
        int pos = (iCardPos & 0xF000) >> 12;
        if (transform.parent != TRANS_POS[pos][p_id])
        {
            transform.parent = TRANS_POS[pos][p_id];
        }
        ReGrid();
        ReGridTrans(next);
        NGUITools.SetActiveSelf(faceObj, true);
        NGUITools.SetActiveSelf(backObj, true);
        GetComponent<UIPanel>().alpha = 1.0f;
        NGUITools.SetActiveSelf(gameObject, false);
        ClearEff();
        iIsInDead = false;
    }

    public override void ShowTextChange(int v1, int v2 = 0)
    {
        cardValueText.ShowValue(v1, v2);
    }

    /// <summary>
    /// Returns the effect duration when the effect spawned an object, or that duration plus the
    /// internal effect's duration when it named an internal index. It returns -1 when neither
    /// happened and -2 when no effect is registered for this type and step.
    /// </summary>
    public override float DoEffectImm(int type, int step, Transform slot2 = null, GameObject eff = null, GameObject next = null)
    {
        string eff_b = UI_MAIN.effManager.GetEffect(type, step);
        if (eff_b != null)
        {
            GameObject here = eff;
            int inds = -1;
            float timer = 0;
            int p_id = (iCardPos & 0xF0000) >> 16;
            UI_MAIN.effManager.PlayEffect(type, step, transform, ref timer, ref here, ref inds, slot2, p_id, next);
            if (here != null)
            {
                return timer;
            }
            else if (inds >= 0)
            {
                timer += DoIntenalEffect(inds, step);
                return timer;
            }
            return -1.0f;
        }
        return -2.0f;
    }

    /// <summary>
    /// Adds a continuous effect for a token. A duplicate token id is logged and ignored, an effect
    /// name already running only gains a use, and a new effect is recorded only if it produced an
    /// object or an internal index.
    /// </summary>
    public void AddContEffect(int token_id, int eff_set, int step)
    {
        string eff_b = UI_MAIN.effManager.GetEffect(eff_set, step);
        string eff = eff_b;
        CardEffectInst cei = new CardEffectInst();
        cei.usedCount = 0;
        if (!string.IsNullOrEmpty(eff_b))
        {
            if (iEffectTokenMap.ContainsKey(token_id))
            {
                Debug.Log("Card " + iMatchId + "already have token " + token_id + "/" + eff_set);
                return;
            }
            if (iExtEff.ContainsKey(eff))
            {
                // CardEffectInst is a struct, so the changed copy has to be written back into the
                // dictionary.
                cei = iExtEff[eff];
                cei.usedCount++;
                iExtEff[eff] = cei;
            }
            else
            {
                GameObject here = null;
                int inds = -1;
                float timer = 0;

                UI_MAIN.effManager.PlayEffect(eff_set, step, transform, ref timer, ref here, ref inds, null);
                if (here != null)
                {
                    cei.effInstance = here;
                }
                else if (inds >= 0)
                {
                    DoIntenalEffect(inds, 0);
                    cei.effIntNo = inds;
                }
                else
                {
                    // Nothing ran, so neither map is changed and a later RemoveContEffect for this
                    // token does nothing.
                    return;
                }
                cei.usedCount++;
                iExtEff.Add(eff, cei);
            }
            iEffectTokenMap.Add(token_id, eff);
        }
    }

    public void ClearContEff()
    {
        ClearEff();
    }

    /// <summary>
    /// Releases the token's use of its effect. The shared instance closes only when the last token
    /// using it is removed.
    /// </summary>
    public void RemoveContEffect(int index)
    {
        if (iEffectTokenMap.ContainsKey(index))
        {
            string mod_name = iEffectTokenMap[index];
            iEffectTokenMap.Remove(index);
            if (iExtEff.ContainsKey(mod_name))
            {
                CardEffectInst cei = iExtEff[mod_name];
                cei.usedCount--;
                if (cei.usedCount <= 0)
                {
                    CloseEffInstance(cei);
                    iExtEff.Remove(mod_name);
                }
                else
                {
                    iExtEff[mod_name] = cei;
                }
            }
        }
    }

    /// <summary>
    /// Spawned objects that have a BaseEffect are asked to stop; others are hidden and destroyed.
    /// Internal effects hide their marker.
    /// </summary>
    private void CloseEffInstance(CardEffectInst cei)
    {
        if (cei.effInstance != null)
        {
            BaseEffect be = cei.effInstance.GetComponent<BaseEffect>();
            if (be != null)
            {
                be.EndToStop();
            }
            else
            {
                NGUITools.SetActive(cei.effInstance, false);
                Destroy(cei.effInstance);
            }
        }
        else if (cei.effIntNo >= 0)
        {
            CloseIntenalEffect(cei.effIntNo);
        }
    }

    public void CloseIntenalEffect(int type)
    {
        if (type >= 0)
        {
            if (type < 6)
            {
                // Shift binds more loosely than minus, so this is (type-1)*2: type 1 gives entry 0
                // and type 4 gives entry 6.
                int pozi = type - 1 << 1;
                GameObject itoken = inToken[pozi];
                NGUITools.SetActiveSelf(itoken, false);
            }
            if (type == 50)
            {
                GameObject gobj = UI_MAIN.effManager.GetCardActiveEffect();
                if (gobj != null)
                {
                    gobj.GetComponent<BaseEffect>().EndToStop();
                }
            }
        }
    }

    /// <summary>
    /// Shows internal markers for types below 6 and returns 0 for step 0, 1 for step 2, or -1 when
    /// nothing matched. Type 50 starts the effect manager's card-active effect on this card.
    /// </summary>
    public float DoIntenalEffect(int type, int step)
    {
        float timer = -1.0f;
        if (type >= 0)
        {
            if (type < 6)
            {
                int pozi = type - 1 << 1;
                int step2 = step;
                GameObject itoken = null;
                // Step 0 shows the first marker of the pair. Step 2, or step 4 while the first
                // marker is visible, shows the second one and plays its group-2 tweens.
                if (step == 0)
                {
                    itoken = inToken[pozi];
                    timer = 0;
                }
                else if (step == 2 || (step == 4 && NGUITools.GetActive(inToken[pozi])))
                {
                    itoken = inToken[++pozi];
                    step2 = 2;
                    timer = 1;
                }
                if (itoken != null)
                {
                    NGUITools.SetActiveSelf(itoken, true);
                    UITweener[] ts = itoken.GetComponents<UITweener>();
                    foreach (UITweener tm in ts)
                    {
                        // Only tweens tagged with the matching group restart, so one marker object
                        // can hold several animations.
                        if (tm.tweenGroup == step2)
                        {
                            tm.ResetToBeginning();
                            tm.PlayForward();
                        }
                    }
                }
            }
            if (type == 50)
            {
                GameObject gobj = UI_MAIN.effManager.GetCardActiveEffect();
                if (gobj != null)
                {
                    gobj.GetComponent<BaseEffect>().Init(transform, null);
                    NGUITools.SetActive(gobj, true);
                }
            }
        }
        return timer;
    }

    /// <summary>
    /// Called while a finger slides across hand cards: swaps the lifted card when this card is in
    /// the hand and differs from the current one, and returns the old card to its saved place.
    /// </summary>
    public void SetDragMatchCard(MatchUICard d_card)
    {
        if (IsTweenNotActive())
        {
            int pos = (iCardPos & 0xF000) >> 12;
            if (pos == 1 && (iDragCard != d_card))
            {
                iDragX = 0;
                iDragY = 0;
                if (iDragCard != null)
                {
                    iDragCard.SetDragEnd();
                    iDragCard.SetDragStartEnd();
                }
                iDragCard = d_card;
                UI_MAIN.ShowCardDetail(iDragCard.GetCardData(), transform.position);
                iDragCard.SetDragStart();
            }
        }
    }

    /// <summary>
    /// Remembers the restore point, lifts the card to a high panel depth and enlarges it by 25 %.
    /// </summary>
    public void SetDragStart()
    {
        if ((iState & AST_SLOT_DRAGED) == 0)
        {
            GetComponent<UIPanel>().depth = 20480;
            iDragStartPos = iPos;
            iDragStartAngel = iAngel;
            iState |= AST_SLOT_DRAGED;
            transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
        }
    }

    /// <summary>
    /// Ends a press. If the card had become a drag-select (bit 4096), the UI gets the drag end;
    /// otherwise the long press is cancelled, the lifted card is put back and the detail popup
    /// closes.
    /// </summary>
    public void SetDragStartEnd()
    {
        if ((iState & AST_SLOT_DRAGED) != 0)
        {
            iState ^= AST_SLOT_DRAGED;
            if ((iState & 4096) == 4096)
            {
                iState ^= 4096;
                UI_MAIN.OnSelectedDragEnd(iMatchId);
            }
            else
            {
                if ((iState & AST_SLOT_LONGPRESSSTART) == AST_SLOT_LONGPRESSSTART)
                {
                    iState ^= AST_SLOT_LONGPRESSSTART;
                }
                PressTimer = 0.0f;
                iDragCard.SetDragEnd();
                UI_MAIN.ShowCardDetailEnd(iCard);
                SetCommandFlag();
            }
            SetCardLayer();
        }
    }

    /// <summary>
    /// Resets the shared lifted card if there is one, otherwise this card.
    /// </summary>
    public void SetDragEnd()
    {
        if (iDragCard == null)
        {
            transform.position = iDragStartPos;
            transform.eulerAngles = iDragStartAngel;
            transform.localScale = Vector3.one;
        }
        else
        {
            iDragCard.transform.position = iDragStartPos;
            iDragCard.transform.eulerAngles = iDragStartAngel;
            iDragCard.transform.localScale = Vector3.one;
        }
    }

    void OnClick()
    {
        // Command state 0x11 (272 >> 4) makes the card respond to clicks; the same state makes
        // OnPress ignore presses.
        if ((iState & 0xFF0) == 272 && IsTweenNotActive())
        {
            UI_MAIN.OnSelectedEnterClick(iMatchId);
        }
    }

    void OnDragStart()
    {
        if (IsTweenNotActive() && ((iState & AST_SLOT_PRESSED) != 0))
        {
            // A drag may begin only for command state 2 or a hand card, while the card is pressed
            // and no other touch owns the drag.
            if (((iState & 0xFF0) == 32 || (iCardPos & 0xF000) >> 12 == 1) && mTouchID == int.MinValue)
            {
                mTouchID = UICamera.currentTouchID;
                iDragX = 0;
                iDragY = 0;
                Vector3 pos = UI_MAIN.GetCamera().WorldToScreenPoint(transform.position);
                iTouchZ = pos.z;
                UI_MAIN.OnDragStartCard(this);
            }
        }
    }

    /// <summary>
    /// In command state 2, once the vertical drag passes 100 units, the card snaps back and the
    /// drag becomes a drag-select on the UI.
    /// </summary>
    public void OnDragCard(Vector3 cur_pos, float disy)
    {
        if ((iState & 0xFF0) == 32 && IsTweenNotActive() && Mathf.Abs(disy) > 100f)
        {
            transform.position = iDragStartPos;
            PressTimer = 0.0f;
            if ((iState & AST_SLOT_LONGPRESSSTART) == AST_SLOT_LONGPRESSSTART)
            {
                iState ^= AST_SLOT_LONGPRESSSTART;
            }
            UI_MAIN.ShowCardDetailEnd(iCard);
            UI_MAIN.OnSelectedDragStart(iMatchId, iDragStartPos, cur_pos);
            // Sets bit 12 as the drag-select marker after clearing the zone-nibble and top-nibble
            // bits of iState, then turns off the current state's collider so the card stops
            // receiving its own hover and drag events.
            iState = (iState & 0x0FFF0FFF) | 4096;
            colliders[iState & 0xF].enabled = false;
        }
        if ((iState & 4096) == 4096 && IsTweenNotActive())
        {
            UI_MAIN.OnSelectedDrag(iMatchId, iDragStartPos, cur_pos);
        }
    }

    /// <summary>
    /// Only the owning touch counts. Its position is projected at the saved depth and forwarded to
    /// the shared lifted card, which may differ from this one after a swap.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (mTouchID == UICamera.currentTouchID && ((iState & AST_SLOT_PRESSED) != 0))
        {
            Vector3 sp = new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, iTouchZ);
            Vector3 p = UI_MAIN.GetCamera().ScreenToWorldPoint(sp);
            iDragX += delta.x;
            iDragY += delta.y;
            iDragCard.OnDragCard(p, iDragY);
        }
    }

    /// <summary>
    /// On press the card lifts, becomes the shared lifted card and starts the 0.5 s long-press
    /// countdown. On release the lifted card is put back and the shared reference is cleared.
    /// </summary>
    void OnPress(bool isDown)
    {
        if (IsTweenNotActive())
        {
            if ((iState & 0xFF0) != 272)
            {
                if (isDown)
                {
                    if ((iState & AST_SLOT_PRESSED) == 0)
                    {

                        PressTimer = 0.5f;
                        iState |= AST_SLOT_LONGPRESSSTART;
                        SetDragStart();
                        iState |= AST_SLOT_PRESSED;
                        iDragCard = this;
                    }
                }
                else
                {
                    if ((iState & AST_SLOT_PRESSED) != 0)
                    {
                        iState ^= AST_SLOT_PRESSED;
                        iDragCard.SetDragStartEnd();
                        iDragCard = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Releases touch ownership so the next OnDragStart can claim the card.
    /// </summary>
    void OnDragEnd()
    {
        mTouchID = int.MinValue;
        UI_MAIN.OnDragStartCard(null);
    }

    void OnDragOver()
    {
        // 224 is command state 0xE (the yellow flag), where the card acts as a drop target.
        if ((iState & 0xFF0) == 224 && IsTweenNotActive())
        {
            UI_MAIN.OnDragOverTarget(this);
        }
        if (IsTweenNotActive())
        {
            int pos = (iCardPos & 0xF000) >> 12;
            if (pos == 1)
            {
                UI_MAIN.OnDragOverHandCard(this);
            }
        }
    }

    void OnDragOut()
    {
        // 240 is command state 0xF. Leaving is reported only when the touch has moved onto another
        // object.
        if ((iState & 0xFF0) == 240 && IsTweenNotActive() && UICamera.currentTouch.last != UICamera.currentTouch.current)
        {
            UI_MAIN.OnDragOutTarget(this);
        }
    }

    public void SetOnCast()
    {
        iState |= AST_SLOT_INCAST;
    }

    /// <summary>
    /// Each flag is cleared only if set, because XOR alone would turn a cleared flag back on.
    /// </summary>
    public void SetCastEnd()
    {
        if ((iState & AST_SLOT_INCAST) == AST_SLOT_INCAST)
        {
            iState ^= AST_SLOT_INCAST;
        }
        if ((iState & ST_CARD_IN_SP_POS) == ST_CARD_IN_SP_POS)
        {
            iState ^= ST_CARD_IN_SP_POS;
        }
        transform.localScale = Vector3.one;
        SetCardLayer();
    }

    /// <summary>
    /// Pins the card at a skill preview point with zero rotation and keeps it in the shown layer
    /// until the preview is cancelled or ends.
    /// </summary>
    public void SetStartSkillPos(Vector3 s_pos)
    {
        iState |= ST_CARD_IN_SP_POS;
        iPos = s_pos;
        iAngel = Vector3.zero;
        SetCardLayerShown();
        SetCommandFlag();
    }

    /// <summary>
    /// Restores the target position and angle saved at drag start and refreshes flags and depth.
    /// </summary>
    public void SetStartSkillCancel()
    {
        if ((iState & ST_CARD_IN_SP_POS) == ST_CARD_IN_SP_POS)
        {
            iState ^= ST_CARD_IN_SP_POS;
        }
        iPos = iDragStartPos;
        iAngel = iDragStartAngel;
        SetCardLayer();
        SetCommandFlag();
    }

    /// <summary>
    /// Instant reset into the deck: it reactivates the card, returns to visual state 0 and sits at
    /// the anchor origin with no animation.
    /// </summary>
    public void SetToDeck(int p_id, int deck_pos)
    {
        if (!NGUITools.GetActive(gameObject))
        {
            NGUITools.SetActiveSelf(gameObject, true);
        }
        iCardPos = (p_id << 16) + deck_pos;
        if (iState != 0)
        {
            TransToState(0);
        }
        SetSelFlag(false, 0);
        if (transform.parent != TRANS_POS[0][p_id])
        {
            transform.parent = TRANS_POS[0][p_id];
        }
        transform.localPosition = Vector3.zero;
        iAngel = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        ReGridDeck();
        SetCollider();
    }

    private void DerivativeStart2()
    {
        GetComponent<UIPanel>().alpha = 1.0f;
        iState |= ST_CARD_IN_ACT_WAIT;
        iTimer = 0.5f;
    }

    /// <summary>
    /// A spawned card appears at iPos in its zone, 800 units in front and invisible. It stays
    /// hidden for the length of the 20103 effect, and DerivativeStart2 then makes it visible.
    /// </summary>
    public void DerivativeStart(int p_id, int pos)
    {
        if (transform.parent != TRANS_POS[pos][p_id])
        {
            transform.parent = TRANS_POS[pos][p_id];
        }
        iAngel = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        ReGridPos(pos, p_id);
        transform.position = iPos;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 800.0f);
        GetComponent<UIPanel>().alpha = 0.0f;
        float timer = DoEffectImm(20103, 2);
        iState |= ST_CARD_IN_ACT_WAIT;
        // A missing effect returns a negative timer, so the queue moves on to the next step at
        // once.
        iTimer = timer;
        EventCallBack.Add(new EventDelegate.Callback(this.DerivativeStart2));
    }

    /// <summary>
    /// Instant placement into any zone: visual state is zone minus 1, and enchant and trap zones
    /// also join their slot grid.
    /// </summary>
    public void SetToPos(int p_id, int pos)
    {
        iCardPos = (p_id << 16) + (pos << 12);
        if (transform.parent != TRANS_POS[pos][p_id])
        {
            transform.parent = TRANS_POS[pos][p_id];
        }
        transform.localPosition = Vector3.zero;
        iAngel = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        TransToState(pos - 1);
        if (pos > 3 && pos < 6)
        {
            // IN ET
            MatchUICardsSlotGrid ld = TRANS_POS[pos][p_id].GetComponent<MatchUICardsSlotGrid>();
            ld.AddCard(this);
        }
        ReGrid();
    }

    /// <summary>
    /// Parks the card hidden under the shown2 anchor, 800 units in front, with the packed zone set
    /// to 7.
    /// </summary>
    public void SetToExtra(int p_id)
    {
        if (!NGUITools.GetActive(gameObject))
        {
            NGUITools.SetActiveSelf(gameObject, true);
        }
        GetComponent<UIPanel>().alpha = 0.0f;
        iCardPos = (p_id << 16) + 28672;
        if (iState != 0)
        {
            TransToState(0);
        }
        SetSelFlag(false, 0);
        if (transform.parent != TRANS_POS[8][p_id])
        {
            transform.parent = TRANS_POS[8][p_id];
        }
        iAngel = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(0, 0, -800);
        SetCollider();
    }

    /// <summary>
    /// Turning on tints every child widget in the chosen colour at 75 % alpha. Turning off only
    /// disables UITexture children and switches the flag objects off.
    /// </summary>
    public void SetSelFlag(bool is_sel, int c_st)
    {
        for (int i = 0; i < selectFlag.Length; i++)
        {
            NGUITools.SetActive(selectFlag[i].gameObject, is_sel);
            if (is_sel)
            {
                selectFlag[i].color = FLAG_COLOR[c_st];
                UIWidget[] list = selectFlag[i].GetComponentsInChildren<UIWidget>();
                foreach (UIWidget ui in list)
                {
                    ui.color = FLAG_COLOR[c_st];
                    ui.alpha = 0.75f;
                    ui.enabled = true;
                }
            }
            else
            {
                for (int j = 0; j < selectFlag[i].transform.childCount; j++)
                {
                    UIWidget ui = selectFlag[i].transform.GetChild(j).GetComponent<UITexture>();
                    if (ui != null)
                    {
                        ui.enabled = false;
                    }
                }
            }
        }
    }

    public override int GetCommandState()
    {
        int c_state = (iState & 0xFF0) >> 4;
        return c_state;
    }

    /// <summary>
    /// Replaces bits 4-11 with the new command state; the mask also clears bits 28-31.
    /// </summary>
    public override void SetCommandState(int state)
    {
        iState = (iState & 0x0FFFF00F) | (state << 4);
        int pos = (iCardPos & 0xF000) >> 12;
        int pos2 = 8;
        // Entry 9 is shown only when entry 8 is active, the card is a creature or equip, state
        // bits 0-3 are non-zero and bit 16 is clear, and the new command state is 2. It is hidden
        // when entry 8 is active but those card conditions fail.
        if (NGUITools.GetActive(inToken[pos2]))
        {
            if (pos >= 2 && pos <= 3 && (iCard.state & 15) > 0
                && (iCard.state & 16) != 16)
            {
                if (state == 2)
                {
                    NGUITools.SetActive(inToken[pos2 + 1], true);
                }
            }
            else
            {
                NGUITools.SetActive(inToken[pos2 + 1], false);
            }
        }
        SetCommandFlag();
    }

    /// <summary>
    /// Turns the command state into selection flag colour, draw depth and clickability. States 2
    /// and 8 give green, 0xE and 0x11 yellow in the shown layer, 0xF orange in the shown layer, and
    /// anything else hides the flag.
    /// </summary>
    private void SetCommandFlag()
    {
        // While a wait bit is set, the card is neither clickable nor flagged; Update calls this
        // again once the queue is empty.
        if ((iState & 0x5000000) != 0)
        {
            Collider c = colliders[iState & 15];
            c.enabled = false;
            SetSelFlag(false, 0);
            return;
        }
        int st = (iState & 0xFF0) >> 4;
        if (st == 2)
        {
            SetSelFlag(true, 0);
            SetCardLayer();
        }
        else if (st == 8)
        {
            SetSelFlag(true, 0);
            SetCardLayer();
        }
        else if (st == 0xE || st == 0x11)
        {
            SetSelFlag(true, 1);
            SetCardLayerShown();
        }
        else if (st == 0xF)
        {
            SetSelFlag(true, 2);
            SetCardLayerShown();
        }
        else
        {
            SetSelFlag(false, 0);
            SetCardLayer();
        }
        // During a skill preview only the target states 0xE, 0x11 and 0xF keep the card clickable.
        if ((iState & ST_CARD_IN_SP_POS) == ST_CARD_IN_SP_POS)
        {
            SetCardLayerShown();
            if (st != 0xE && st != 0x11 && st != 0xF)
            {
                Collider col2 = colliders[iState & 15];
                col2.enabled = false;
                SetSelFlag(false, 0);
                return;
            }
        }

        SetCollider();
    }

    private void SetCardLayer()
    {
        if ((iState & ST_CARD_IN_SP_POS) == ST_CARD_IN_SP_POS)
        {
            SetCardLayerShown();
            return;
        }
        int c_pos = (iCardPos & 0xF000) >> 12;
        int dep = iCardPos & 0xFFF;
        // Lower depth bits draw in front within a zone layer: depth 0 gives the layer base plus
        // 255, and depth 10 gives base plus 245. A skill preview always uses the shown layer.
        GetComponent<UIPanel>().depth = LAYER_SET[c_pos] + 255 - dep;
    }

    private void SetCardLayerShown()
    {
        int dep = iCardPos & 0xFFF;
        // Places the card just below the shown layer's base, with depth bits ordering cards inside
        // it.
        GetComponent<UIPanel>().depth = LAYER_SET[7] - 1 - dep;
    }

    public void SetCardPosInLayer(int n_pos)
    {
        // Replaces the depth bits; the mask also clears bits 28-31 of iCardPos.
        iCardPos = (iCardPos & 0x0FFFF000) + n_pos;
        SetCardLayer();
    }

    /// <summary>
    /// Switches illustration mask and size, frame, equip-type icon and back texture to the given
    /// visual state, and stores it in the low nibble of iState. It does nothing when the state is
    /// unchanged.
    /// </summary>
    private void TransToState(int state)
    {
        if ((iState & 0xF) != state)
        {
            if (state >= TEX_W.Length)
            {
                NGUITools.SetActive(cardIllustration.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(cardIllustration.gameObject, true);
                cardIllustration.material = MASK_TEXTURE[state];
                cardIllustration.SetDimensions(TEX_W[state], TEX_H[state]);
                cardIllustration.transform.localPosition = TEX_POS[state];
            }
            for (int i = 0; i < frames.Length; i++)
            {
                if (i == state)
                {
                    NGUITools.SetActiveSelf(frames[i].gameObject, true);
                }
                else
                {
                    NGUITools.SetActiveSelf(frames[i].gameObject, false);
                }
            }
            if (state < 2)
            {
                NGUITools.SetActiveSelf(mainFrame, true);
            }
            else
            {
                NGUITools.SetActiveSelf(mainFrame, false);
            }
            NGUITools.SetActive(cardValueText.gameObject, false);
            if (state == 2)
            {
                // Only state 2 shows an equip-type icon, chosen by the template's baseType1; this
                // reads iCard.
                for (int i = 0; i < equipType.Length; i++)
                {
                    if (iCard.cBase.baseType1 == i)
                    {
                        NGUITools.SetActive(equipType[i].gameObject, true);
                    }
                    else
                    {
                        NGUITools.SetActive(equipType[i].gameObject, false);
                    }
                }
            }
            if (state > 0)
            {
                NGUITools.SetActive(texBack.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(texBack.gameObject, true);
            }
            // Also clears bits 28-31 of iState.
            iState = (iState & 0x0FFFFFF0) + state;
            SetCollider();
        }
    }

    private void SetCollider()
    {
        int state = iState & 0xF;
        if (state < colliders.Length)
        {
            Collider col = colliders[state];
            // The collider turns on only when some bits 4-15 are set and bits 12-15 are not
            // exactly the drag-select value 4096.
            if ((iState & 0xFFF0) != 0 && (iState & 0xF000) != 4096)
            {
                int pos = (iCardPos & 0xF000) >> 12;
                int p_id = (iCardPos & 0xF0000) >> 16;
                // Creature, equip, echant and grave zones are clickable for both players, while
                // hand and trap are clickable only for player 0.
                if ((pos > 1 && pos < 5) || (pos == 6) || ((pos == 1 || pos == 5) && p_id == 0))
                {
                    col.enabled = true;
                }
                else
                {
                    col.enabled = false;
                }
            }
            else
            {
                col.enabled = false;
            }
        }
    }

    public MatchCard GetCardData()
    {
        return iCard;
    }

    public int GetState()
    {
        return iState;
    }

    /// <summary>
    /// True only when the position, rotation and scale tweens are all stopped; input handlers and
    /// Update wait for this.
    /// </summary>
    private bool IsTweenNotActive()
    {
        if (iAnimationPos.enabled)
        {
            return false;
        }
        if (iAnimationRot.enabled)
        {
            return false;
        }
        if (iAnimationScale.enabled)
        {
            return false;
        }
        return true;
    }

    public int GetCardBPos()
    {
        return (iCardPos & 0xF000) >> 12;
    }

    /// <summary>
    /// Destroys spawned effect objects directly and hides internal markers whose index is above 0.
    /// It then empties both effect maps and hides the defence marker.
    /// </summary>
    private void ClearEff()
    {
        if (iExtEff != null)
        {
            foreach (CardEffectInst c in iExtEff.Values)
            {
                if (c.effInstance != null)
                {
                    Destroy(c.effInstance);
                }
                else if (c.effIntNo > 0)
                {
                    CloseIntenalEffect(c.effIntNo);
                }
            }
            iExtEff.Clear();
        }
        DoCreatureDefence(false);
        if (iEffectTokenMap != null)
        {
            iEffectTokenMap.Clear();
        }
    }

    public void Destory()
    {
        ClearEff();
        NGUITools.Destroy(gameObject);
    }

    /// <summary>
    /// A value type: copies read from iExtEff must be written back after changes.
    /// </summary>
    private struct CardEffectInst
    {
        public int effIntNo;
        public GameObject effInstance;
        /// <summary>
        /// How many tokens share this effect; RemoveContEffect closes the effect when it drops to
        /// 0.
        /// </summary>
        public int usedCount;
    }

    void Start()
    {
        StartInit();
    }

    /// <summary>
    /// Public and idempotent, so code can use a card before its Start runs. The object needs
    /// TweenPosition, TweenRotation and TweenScale components, and these follow Time.timeScale.
    /// </summary>
    public void StartInit()
    {
        if (EventCallBack == null)
        {
            EventCallBack = new List<EventDelegate.Callback>();
        }
        if (iAnimationPos == null)
        {
            iAnimationPos = GetComponent<TweenPosition>();
            iAnimationPos.ignoreTimeScale = false;
            iAnimationRot = GetComponent<TweenRotation>();
            iAnimationRot.ignoreTimeScale = false;
            iAnimationScale = GetComponent<TweenScale>();
            iAnimationScale.ignoreTimeScale = false;
        }
    }

    /// <summary>
    /// With is_ins the world target follows the new position, so Update does not pull the card back
    /// to its old iPos.
    /// </summary>
    public void SetPos(Vector3 pos, bool is_ins = true)
    {
        transform.localPosition = pos;
        if (is_ins)
        {
            iPos = transform.position;
        }
    }

    /// <summary>
    /// Maps the visual state to a size class: states 3 and up give 4, state 2 gives 3, and states 0
    /// and 1 give 0.
    /// </summary>
    public override int GetSizeType()
    {
        int state = iState & 0xF;
        if (state >= 3)
        {
            return 4;
        }
        if (state == 2)
        {
            return 3;
        }
        return 0;
    }


    void Update()
    {
        // A fallback for tween chains: if the position tween has already stopped by this frame,
        // the stored step runs here.
        if (iTweenCallBack != null)
        {
            if (!iAnimationPos.enabled)
            {
                iTweenCallBack();
            }
            iTweenCallBack = null;
        }
        // While a wait bit in 0x5000000 is set, the timer counts down. When it is spent and all
        // tweens are idle, the wait flags clear and the next queued step runs, or SetCommandFlag
        // when the queue is empty.
        if ((iState & 0x5000000) != 0)
        {
            iTimer -= Time.deltaTime;
            if (iTimer <= 0 && IsTweenNotActive())
            {
                if ((iState & ST_CARD_IN_ACT_WAIT) != 0)
                {
                    iState ^= ST_CARD_IN_ACT_WAIT;
                }
                if ((iState & ST_CARD_IN_IDLE_WAIT) != 0)
                {
                    iState ^= ST_CARD_IN_IDLE_WAIT;
                }
                if (EventCallBack.Count > 0)
                {
                    EventDelegate.Callback cb = EventCallBack[0];
                    EventCallBack.RemoveAt(0);
                    cb();
                }
                else
                {
                    SetCommandFlag();
                }
            }
        }
        // Free movement runs only when no act wait is set, none of the 0xF00000 bits are set and
        // no tween runs, so queued animations keep control.
        if ((iState & ST_CARD_IN_ACT_WAIT) == 0 && (iState & 0xF00000) == 0)
        {
            if (IsTweenNotActive())
            {
                #region Move to position
                float dis = Vector3.Distance(transform.position, iPos);
                if (dis >= 0.001f)
                {
                    //=== Acceleration ===
                    Vector3 dir = iPos - transform.position;
                    // Covers 8 × deltaTime of the remaining distance each frame, at most all of
                    // it: at 60 fps that is about 13 %. The card snaps into place once within
                    // 0.001.
                    float time = Time.deltaTime * 8.0f;
                    if (time > 1.0f)
                    {
                        time = 1.0f;
                    }
                    transform.position = transform.position + dir * time;
                    dis = Vector3.Distance(transform.position, iPos);
                    if (dis < 0.001f)
                    {
                        // === Fix position ===
                        transform.position = iPos;
                    }

                }
                #endregion

                #region Rotate to angel
                float ax = transform.localEulerAngles.x, ay = transform.localEulerAngles.y, az = transform.localEulerAngles.z;

                // Euler angles come back in 0..360, so values above 180 are shifted down to
                // compare with iAngel: 350 becomes -10, which avoids a turn the long way round.
                if (ax > 180f)
                {
                    ax -= 360f;
                }
                if (ay > 180f)
                {
                    ay -= 360f;
                }
                if (az > 180f)
                {
                    az -= 360f;
                }

                Vector3 dir2 = new Vector3(ax, ay, az);
                float dis2 = Vector3.Distance(dir2, iAngel);
                if (dis2 >= 1f)
                {
                    Vector3 dir = iAngel - dir2;
                    float time = Time.deltaTime * 8.0f;
                    if (time > 1.0f)
                    {
                        time = 1.0f;
                    }
                    transform.localEulerAngles = (dir2) + dir * time;
                    dis2 = Vector3.Distance(transform.localEulerAngles, iAngel);
                    if (dis2 < 1f)
                    {
                        // === Fix position ===
                        transform.localEulerAngles = iAngel;
                    }

                }
                #endregion
            }
        }

        #region LongPress
        // After the shared timer reaches zero, the detail popup is requested. The timer is held at
        // 0, so the request repeats every frame while the long-press flag stays set.
        if ((iState & AST_SLOT_LONGPRESSSTART) == AST_SLOT_LONGPRESSSTART)
        {
            PressTimer -= Time.deltaTime;
            if (PressTimer <= 0.0f)
            {
                UI_MAIN.ShowCardDetail(
                       iCard,
                       transform.position);
                PressTimer = 0.0f;
            }
        }
        #endregion
    }
}
