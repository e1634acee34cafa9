using UnityEngine;

/// <summary>
/// A hero's skill button. Its slot id is IsUPass plus the player index, the id the engine uses for
/// a hero skill source. The door covers it while the skill is cooling down.
/// </summary>
public class MatchUIPSkill : BaseMatchUISlot
{
    public UITexture texSkill;
    public UILabel lblCost;
    public MatchUIPDoor door;
    public GameObject selectFlag;

    int iPlayerId;
    float iTouchZ;

    public void Init(MatchPlayer player, int p_id)
    {
        iPlayerId = p_id;
        iMatchId = player.matchId - 10000 + (int)MatchUITarget.ShowState.IsUPass;
        iState = 0;
        CardTemplate sk = player.playerSkill.skillBase;
        if (sk != null)
        {
            if (texSkill != null)
            {
                texSkill.mainTexture = GameLoader.Instance().LoadResTexture("Skills/TS" + sk.faceId);
                if (texSkill.mainTexture == null)
                {
                    texSkill.mainTexture = GameLoader.Instance().LoadResTexture("Skills/TS1");
                }
            }
            if (lblCost != null)
            {
                lblCost.text = sk.price.ToString();
            }
        }
        SetCommandState(0);
    }

    public void OpenDoor()
    {
        if (door != null)
        {
            door.OpenDoor();
        }
    }

    public void CloseDoor()
    {
        if (door != null)
        {
            door.CloseDoor();
        }
    }

    public override int GetCommandState()
    {
        return iState & 0xff;
    }

    public override void SetCommandState(int state)
    {
        iState = (iState & 0x7FFFFF00) | (state & 0xff);
        NGUITools.SetActive(selectFlag, state != 0);
    }

    public override void ShowTextChange(int v1, int v2 = 0)
    {
    }

    public override float DoEffectImm(int type, int step, Transform slot2 = null, GameObject eff = null, GameObject next = null)
    {
        string temp_res = UI_MAIN.effManager.GetEffect(type, step);
        if (temp_res != null)
        {
            GameObject temp_obj = eff;
            int temp_wait = -1;
            float temp_time = 0f;
            UI_MAIN.effManager.PlayEffect(type, step, transform, ref temp_time, ref temp_obj, ref temp_wait, slot2, iPlayerId, next);
            if (temp_obj != null)
            {
                return temp_time;
            }
            return -1f;
        }
        return -2f;
    }

    public override int GetSizeType()
    {
        return 1;
    }

    void OnDragStart()
    {
        if (GetCommandState() == (int)MatchUITarget.CommandState.UI_MARK_SELECT && (iState & AST_SLOT_DRAGED) == 0)
        {
            iState |= AST_SLOT_DRAGED;
            iTouchZ = UI_MAIN.GetCamera().WorldToScreenPoint(transform.position).z;
            UI_MAIN.OnSelectedDragStart(iMatchId, transform.position, transform.position);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if ((iState & AST_SLOT_DRAGED) != 0)
        {
            Vector3 sp = new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, iTouchZ);
            UI_MAIN.OnSelectedDrag(iMatchId, transform.position, UI_MAIN.GetCamera().ScreenToWorldPoint(sp));
        }
    }

    /// <summary>
    /// MatchUIMain casts at once a skill released over itself whose only target is the board.
    /// </summary>
    void OnDragEnd()
    {
        if ((iState & AST_SLOT_DRAGED) != 0)
        {
            iState ^= AST_SLOT_DRAGED;
            UI_MAIN.OnSelectedDragEnd(iMatchId);
        }
    }

    void OnDragOver()
    {
        if (GetCommandState() == (int)MatchUITarget.CommandState.UI_MARK_POINT)
        {
            UI_MAIN.OnDragOverTarget(this);
        }
    }

    void OnDragOut()
    {
        // The release sends OnDragOut to the object under the touch too; only a move to another
        // object leaves it, as for a card.
        if (GetCommandState() == (int)MatchUITarget.CommandState.UI_MARK_POINTED && UICamera.currentTouch.last != UICamera.currentTouch.current)
        {
            UI_MAIN.OnDragOutTarget(this);
        }
    }
}
