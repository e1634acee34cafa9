/*
 * Queued action that plays one visual effect from a source onto one or more targets through
 * MatchUIMain.ShowEffect. Targets accumulate through CheckOneEffect while ActionManager keeps this
 * as the level's last effect. InstanceAction then creates one hidden prefab copy per target, plus
 * a follow-up copy for steps 2 and 3, and DoAction hands them to the UI. Types 2106 to 2108 show
 * their targets one per step; other types show all of them at once.
 */
using UnityEngine;
using System.Collections.Generic;
using ArenaEvents;

public class ActionShowEffect : IAction
{
    private const int iActionCode = 0xE1; //0000 1110 0001
    private int iIntEff = -1; // 0: old, 1: new style
    private int iSrc;
    private List<int> iTgt;
    private int iEffType;
    private float iTime;
    private int iStep;
    private int iStepCount;
    private EffectManager iEManager;
    private List<GameObject> iEffInstante;
    private List<GameObject> iNextInstante;
    private bool iInited;
    private int iShowSameTime;

    public ActionShowEffect(EffectManager em, int src, int tgt, int type, int step, float t)
    {
        iSrc = src;
        iTgt = new List<int>();
        iTime = t;
        iEffType = type;
        iStep = step;
        // Example: type 2107 sets iShowSameTime to 1, and three merged targets then give a step
        // count of 3, one per target.
        if (iEffType > 2105 && iEffType < 2109) //srceen, heal all and dmg all
        {
            iShowSameTime = 1;
        }
        else
        {
            iShowSameTime = 0;
        }
        iEManager = em;

        AddNewTarget(tgt);
        iStepCount = 1;
    }

    public int CheckOneEffect(int src, int tgt, int type, int step)
    {
        // A matching source, type and step adds the target and returns 1. Type 0x10000 returns 2
        // and never takes extra targets; anything else returns 0.
        if (src == iSrc && iEffType == type && step == iStep) //can only have 1 same effect
        {
            if (iEffType == 0x10000)
            {
                return 2;
            }
            AddNewTarget(tgt);
            if (iShowSameTime == 1)
            {
                ++iStepCount;
            }
            return 1;
        }
        else
        {
            return 0;
        }
    }

    private void AddNewTarget(int tgt)
    {
        iTgt.Add(tgt);
    }

    public int GetSrc()
    {
        return iSrc;
    }

    public int GetAction()
    {
        return iActionCode;
    }

    public float DoAction(MatchUIMain match_ui, int step = 0)
    {
        // Copies are created here if InstanceAction did not run when the stack closed.
        if (!iInited)
        {
            InstanceAction();
        }

        // Nothing to show (no prefab copies, no named effect and not type 0x10000), so the action
        // finishes with no wait.
        if (iEffInstante == null && iNextInstante == null && iIntEff < 0 && iEffType != 0x10000)
        {
            return 0f;
        }
        float evt = 0f;
        if (iShowSameTime == 0)
        {
            // Copies are indexed by target position, so the lists must be built after the last
            // target was added.
            for (int ii = 0; ii < iTgt.Count; ++ii)
            {
                GameObject efB = null;
                if (iEffInstante != null)
                {
                    efB = iEffInstante[ii];
                }
                GameObject nxB = null;
                if (iNextInstante != null)
                {
                    nxB = iNextInstante[ii];
                }
                float p_t = match_ui.ShowEffect(iSrc, iEffType, iStep, efB, iTgt[ii], nxB);
                if (evt < p_t)
                {
                    evt = p_t;
                }
            }
            // A nonzero stored time overrides the longest wait returned by the UI.
            if(iTime != 0) return iTime;
            else return evt;
        }
        else if(iShowSameTime == 1)
        {
            GameObject efB = null;
            if (iEffInstante != null)
            {
                efB = iEffInstante[0];
                // Each call consumes the first target and its copies, so ActionManager's next
                // rerun shows the next target.
                iEffInstante.RemoveAt(0);
            }
            GameObject nxB = null;
            if (iNextInstante != null)
            {
                nxB = iNextInstante[0];
                iNextInstante.RemoveAt(0);
            }
            float p_t = match_ui.ShowEffect(iSrc, iEffType, iStep, efB, iTgt[0], nxB);
            iTgt.RemoveAt(0);
            iStepCount = iStepCount - 1;
            if (iTgt.Count > 0)
            {
                // Waits 0.3 seconds between targets; only the last target uses the stored time or
                // the UI's wait.
                return 0.3f; //emulate LOOPOneByOne not implemented
            }
            else if (iTime != 0)
            {
                return iTime;
            }
            else
            {
                return p_t;
            }
        }
        else // no support same show
        {
            return iTime;
        }
    }

    public void AddAction(IAction act)
    {

    }

    public void InstanceAction()
    {
        iInited = true;
        // Copies are parented under EffectManager.hideConst and deactivated until DoAction passes
        // them to the UI.
        GameObject gb = iEManager.GetPrefab(iEffType, iStep);
        if (gb != null)
        {
            if (iEffInstante == null) iEffInstante = new List<GameObject>();
            for (int ii = 0; ii < iTgt.Count; ++ii)
            {
                GameObject efB = Object.Instantiate(gb) as GameObject;

                efB.transform.parent = EffectManager.hideConst;
                NGUITools.SetActive(efB, false);
                iEffInstante.Add(efB);
            }
        }
        else
        {
            // Without a prefab, a non-empty effect string marks the action as new style, so
            // DoAction still runs it.
            string ok = iEManager.GetEffect(iEffType, iStep);
            if (!string.IsNullOrEmpty(ok))
            {
                iIntEff = 1;
            }
            iEffInstante = null;
        }
        gb = null;
        // Step 3 loads variant 4 and step 2 loads variant 5 as the follow-up effect; other steps
        // have none.
        if (iStep == 3)
        {
            gb = iEManager.GetPrefab(iEffType, 4); // need Next effect always bottom
        }
        else if (iStep == 2)
        {
            gb = iEManager.GetPrefab(iEffType, 5);
        }
        if (gb != null)
        {
            if (iNextInstante == null) iNextInstante = new List<GameObject>();
            for (int ii = 0; ii < iTgt.Count; ++ii)
            {
                GameObject nxB = Object.Instantiate(gb) as GameObject;
                nxB.transform.parent = EffectManager.hideConst;
                NGUITools.SetActive(nxB, false);
                iNextInstante.Add(nxB);
            }
        }
        else
        {
            iNextInstante = null;
        }
    }

    /// <summary>
    /// Only shortens the wait.
    /// </summary>
    public void SetTime(float t)
    {
        if (iTime > t)
        {
            iTime = t;
        }
    }

    public int GetStepCount()
    {
        return iStepCount;
    }
}
