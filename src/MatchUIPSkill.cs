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
        return PlaySlotEffect(type, step, slot2, eff, next, iPlayerId);
    }

    public override int GetSizeType()
    {
        return 1;
    }

    void OnDragStart()
    {
        SelectDragStart();
    }

    void OnDrag(Vector2 delta)
    {
        SelectDrag();
    }

    /// <summary>
    /// MatchUIMain casts at once a skill released over itself whose only target is the board.
    /// </summary>
    void OnDragEnd()
    {
        SelectDragEnd();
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
