using UnityEngine;

/// <summary>
/// Base of everything on the match screen that can be selected, dragged or targeted: cards, heroes,
/// hero skills, the global enchantment and the two target areas. iState keeps the display state in
/// bits 0-3, the command state in bits 4-11, the touch flags in bits 20-23 and the wait flags in
/// bits 24-26.
/// </summary>
public abstract class BaseMatchUISlot : MonoBehaviour
{
    public const int AST_SLOT_PRESSED = 0x100000;
    public const int AST_SLOT_LONGPRESSSTART = 0x200000;
    public const int AST_SLOT_DRAGED = 0x400000;
    public const int AST_SLOT_INCAST = 0x800000;
    /// <summary>
    /// A card waits for this flag to clear before it takes the next queued step or moves.
    /// </summary>
    public const int ST_CARD_IN_ACT_WAIT = 0x1000000;
    public const int ST_CARD_IN_SP_POS = 0x2000000;
    public const int ST_CARD_IN_IDLE_WAIT = 0x4000000;

    public const int DRAG_STATE_NONE = 0;
    public const int DRAG_STATE_CARD = 1;
    public const int DRAG_STATE_ARROW = 2;
    public const int DRAG_STATE_DECK = 3;
    public const int DRAG_STATE_OTHERS = 4;

    /// <summary>
    /// Token id of the white mist shown on a card while its skill is being aimed; kept apart from
    /// the token ids the server hands out.
    /// </summary>
    public const int CONSTANT_SKILL_EFFECT_END_ID = 0x7FFFFFFF;

    /// <summary>
    /// Base panel depth per card position (0 deck, 1 hand, 2 creature, 3 equip, 4 enchant, 5 trap,
    /// 6 grave, 7 shown, 8 shown2, 9 equipShow, 10 etShow). Each position owns a band of 256.
    /// </summary>
    public static int[] LAYER_SET = new int[] { 256, 2560, 1024, 1280, 768, 768, 512, 4096, 4096, 3584, 3584 };

    protected static MatchUIMain UI_MAIN;

    protected int iState;

    // Screen depth of a SelectDrag, taken at its start.
    float iDragZ;

    public int iMatchId;

    public abstract int GetCommandState();

    public abstract void SetCommandState(int state);

    public abstract void ShowTextChange(int v1, int v2 = 0);

    /// <summary>
    /// Plays effect type/step on this slot. Returns its time, or a negative value when nothing
    /// played (-2: no such effect).
    /// </summary>
    public abstract float DoEffectImm(int type, int step, Transform slot2 = null, GameObject eff = null, GameObject next = null);

    public abstract int GetSizeType();

    /// <summary>
    /// DoEffectImm for a slot that plays its effects on itself for player p_id.
    /// </summary>
    protected float PlaySlotEffect(int type, int step, Transform slot2, GameObject eff, GameObject next, int p_id)
    {
        string temp_res = UI_MAIN.effManager.GetEffect(type, step);
        if (temp_res != null)
        {
            GameObject temp_obj = eff;
            int temp_wait = -1;
            float temp_time = 0f;
            UI_MAIN.effManager.PlayEffect(type, step, transform, ref temp_time, ref temp_obj, ref temp_wait, slot2, p_id, next);
            if (temp_obj != null)
            {
                return temp_time;
            }
            return -1f;
        }
        return -2f;
    }

    /// <summary>
    /// The drag handlers of a hero or hero skill: one that can act (SELECT) is dragged as an
    /// arrow from where it stands.
    /// </summary>
    protected void SelectDragStart()
    {
        if (GetCommandState() == (int)MatchUITarget.CommandState.UI_MARK_SELECT && (iState & AST_SLOT_DRAGED) == 0)
        {
            iState |= AST_SLOT_DRAGED;
            iDragZ = UI_MAIN.GetCamera().WorldToScreenPoint(transform.position).z;
            UI_MAIN.OnSelectedDragStart(iMatchId, transform.position, transform.position);
        }
    }

    protected void SelectDrag()
    {
        if ((iState & AST_SLOT_DRAGED) != 0)
        {
            Vector3 sp = new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, iDragZ);
            UI_MAIN.OnSelectedDrag(iMatchId, transform.position, UI_MAIN.GetCamera().ScreenToWorldPoint(sp));
        }
    }

    protected void SelectDragEnd()
    {
        if ((iState & AST_SLOT_DRAGED) != 0)
        {
            iState ^= AST_SLOT_DRAGED;
            UI_MAIN.OnSelectedDragEnd(iMatchId);
        }
    }

    /// <summary>
    /// The drag handlers of a slot that is a target (POINT) under a drag.
    /// </summary>
    protected void TargetDragOver()
    {
        if (GetCommandState() == (int)MatchUITarget.CommandState.UI_MARK_POINT)
        {
            UI_MAIN.OnDragOverTarget(this);
        }
    }

    protected void TargetDragOut()
    {
        // The release sends OnDragOut to the object under the touch too; only a move to another
        // object leaves it, as for a card.
        if (GetCommandState() == (int)MatchUITarget.CommandState.UI_MARK_POINTED && UICamera.currentTouch.last != UICamera.currentTouch.current)
        {
            UI_MAIN.OnDragOutTarget(this);
        }
    }
}
