using UnityEngine;

/// <summary>
/// A whole-area target: IsPlayer is the board a card is dropped on to be played (target
/// 0x10000000), IsSkill the slot that moves a card on to its next skill (0x20000000).
/// </summary>
public class MatchUITarget : BaseMatchUISlot
{
    /// <summary>
    /// Command states shared by every slot. SELECT marks something that can act, POINT a valid
    /// target under a drag, POINTED the target the drag is over, ENTER a target picked by a tap.
    /// </summary>
    public enum CommandState
    {
        UI_MARK_SELECT = 0x2,
        UI_MARK_POINT = 0xE,
        UI_MARK_POINTED = 0xF,
        UI_MARK_ENTER = 0x11,
    }

    /// <summary>
    /// Slot ids above the card range. IsUPass plus a player index is that player's skill slot, the
    /// same id the engine gives a hero skill source.
    /// </summary>
    public enum ShowState
    {
        IsPlayer = 0x10000000,
        IsSkill = 0x20000000,
        IsUPass = 0x30000000,
        IsGEchant = 0x40000000,
    }

    public GameObject selectFlag;
    public GameObject pointedFlag;

    public void Init(int showState)
    {
        iMatchId = showState;
        iState = 0;
        SetCommandState(0);
    }

    public override int GetCommandState()
    {
        return iState & 0xff;
    }

    public override void SetCommandState(int state)
    {
        iState = (iState & 0x7FFFFF00) | (state & 0xff);
        if (selectFlag != null)
        {
            NGUITools.SetActive(selectFlag, state == (int)CommandState.UI_MARK_POINT || state == (int)CommandState.UI_MARK_POINTED);
        }
        if (pointedFlag != null)
        {
            NGUITools.SetActive(pointedFlag, state == (int)CommandState.UI_MARK_POINTED);
        }
    }

    public override void ShowTextChange(int v1, int v2 = 0)
    {
    }

    public override float DoEffectImm(int type, int step, Transform slot2 = null, GameObject eff = null, GameObject next = null)
    {
        return PlaySlotEffect(type, step, slot2, eff, next, 0);
    }

    public override int GetSizeType()
    {
        return 0;
    }

    void OnDragOver()
    {
        TargetDragOver();
    }

    void OnDragOut()
    {
        TargetDragOut();
    }
}
