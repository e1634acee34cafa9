using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hero on the board: portrait, name, health and mana. It is an attack source when its command
/// state is SELECT and a target when it is POINT, as cards are.
/// </summary>
public class MatchUIPlayer : BaseMatchUISlot
{
    public UITexture texHead;
    public UILabel lblName;
    public MatchUIAttrib lblHP;
    public MatchUIMPAttrib lblMP;
    public MatchUIAttrib lblAtt;
    public MatchUITextChange hpChange;
    public GameObject selectFlag;
    public GameObject dieFlag;
    /// <summary>
    /// Length of the death animation; MatchUIMain is told the match is over when it ends.
    /// </summary>
    public float dieTime = 2f;

    MatchPlayer iPlayer;
    int iPlayerId;
    float iDieTimer;
    /// <summary>
    /// Effect shown for each token on the hero, by token id.
    /// </summary>
    Dictionary<int, GameObject> iTokenEff;

    public void Init(MatchPlayer player, int p_id)
    {
        iPlayer = player;
        iPlayerId = p_id;
        iMatchId = player.matchId;
        iState = 0;
        iDieTimer = 0f;
        ClearTokens();
        iTokenEff = new Dictionary<int, GameObject>();
        if (texHead != null)
        {
            texHead.mainTexture = GameLoader.Instance().LoadResTexture("RTA/TA" + player.playerAvatar);
            if (texHead.mainTexture == null)
            {
                texHead.mainTexture = GameLoader.Instance().LoadResTexture("RTA/RTATEMP");
            }
        }
        if (lblName != null)
        {
            lblName.text = player.playerName;
        }
        NGUITools.SetActive(dieFlag, false);
        lblHP.Set(player.playerHp, player.playerMaxHp);
        lblMP.Set(player.playerMp, player.playerMaxMp);
        SetAttack(player.playerAtt);
        SetCommandState(0);
    }

    /// <summary>
    /// Shows the hero again with the values it holds now.
    /// </summary>
    public void SetPlayer()
    {
        NGUITools.SetActive(gameObject, true);
        if (iPlayer != null)
        {
            SetPlayerState(iPlayer.playerHp, iPlayer.playerAtt, iPlayer.playerMaxHp);
            SetPlayerMp(iPlayer.playerMp, iPlayer.playerMaxMp);
        }
    }

    public void SetPlayerMp(int mp, int mpmax)
    {
        lblMP.SetMax(mpmax);
        lblMP.SetCurrent(mp);
    }

    public void SetPlayerState(int hp, int att, int hpmax)
    {
        lblHP.SetMax(hpmax);
        lblHP.SetCurrent(hp);
        SetAttack(att);
    }

    void SetAttack(int att)
    {
        if (lblAtt != null)
        {
            lblAtt.Set(att);
            NGUITools.SetActive(lblAtt.gameObject, att > 0);
        }
    }

    public void AddToken(int token, int eff_set, int step)
    {
        if (iTokenEff.ContainsKey(token))
        {
            return;
        }
        GameObject here = null;
        int inds = -1;
        float timer = 0f;
        if (UI_MAIN.effManager.GetEffect(eff_set, step) != null)
        {
            UI_MAIN.effManager.PlayEffect(eff_set, step, transform, ref timer, ref here, ref inds, null);
        }
        // A token without an effect is still recorded, so its removal finds it.
        iTokenEff.Add(token, here);
    }

    public void RemoveToken(int token)
    {
        if (iTokenEff.ContainsKey(token))
        {
            CloseEff(iTokenEff[token]);
            iTokenEff.Remove(token);
        }
    }

    void CloseEff(GameObject eff)
    {
        if (eff != null)
        {
            BaseEffect be = eff.GetComponent<BaseEffect>();
            if (be != null)
            {
                be.EndToStop();
            }
            NGUITools.SetActive(eff, false);
            Destroy(eff);
        }
    }

    void ClearTokens()
    {
        if (iTokenEff != null)
        {
            foreach (GameObject eff in iTokenEff.Values)
            {
                CloseEff(eff);
            }
            iTokenEff.Clear();
        }
    }

    /// <summary>
    /// The hero strikes with the plain attack effect; MatchUIMain waits a fixed time for it.
    /// </summary>
    public void DoBattleAnim(Transform tgt)
    {
        DoEffectImm(1, 4, tgt);
    }

    /// <summary>
    /// Starts the death animation. When it has run for dieTime, MatchUIMain ends the match.
    /// </summary>
    public void ShowDie()
    {
        NGUITools.SetActive(dieFlag, true);
        iDieTimer = dieTime > 0f ? dieTime : 0.001f;
    }

    public void Destory()
    {
        ClearTokens();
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
        if (hpChange != null)
        {
            hpChange.ShowValue(v1, v2);
        }
    }

    public override float DoEffectImm(int type, int step, Transform slot2 = null, GameObject eff = null, GameObject next = null)
    {
        return PlaySlotEffect(type, step, slot2, eff, next, iPlayerId);
    }

    public override int GetSizeType()
    {
        return 2;
    }

    void OnClick()
    {
        if (GetCommandState() == (int)MatchUITarget.CommandState.UI_MARK_ENTER)
        {
            UI_MAIN.OnSelectedEnterClick(iMatchId);
        }
    }

    void OnDragStart()
    {
        SelectDragStart();
    }

    void OnDrag(Vector2 delta)
    {
        SelectDrag();
    }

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

    void Update()
    {
        if (iDieTimer > 0f)
        {
            iDieTimer -= Time.deltaTime;
            if (iDieTimer <= 0f)
            {
                UI_MAIN.OnDeadEnd();
            }
        }
    }
}
