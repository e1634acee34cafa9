/*
 * Runs a tutorial as a series of step panels in stepUI. InitUI shows only the first panel and
 * resets the step index. Each OnClickStep, OnClick1 or OnClick2 call hides the current panel and
 * moves to the next one. When the index passes the last panel, the static shownedUI flag is
 * cleared and the object passes itself to the engine's GuildOverCallBack. SetEventHandler and
 * SetGuildTracking attach caller callbacks, and the empty virtual methods let subclasses add
 * setup.
 */
using System;
using UnityEngine;

public class GuildUI : MonoBehaviour
{
    public const int STEP_NEWGAME = 0;
    public const int STEP_GUIDE = 1;
    public const int STEP_INTEACH = 2;
    public const int STEP_GAME = 3;
    public const int G_MAIN = (0);
    public const int G_PVE = 4;
    public const int G_PVE2 =14;
    public const int G_SHOP = 12;
    public const int G_OPENCARD = 6;
    public const int G_DECKS = 5;
    public const int G_DECKS2 = 15;
    public const int G_PVP = 13;
    public const int G_FRIEND = 8;
    public const int G_INFO = 9;
    public const int G_GAMESET = 11;
    public const int G_Forge = 16;
    public const int G_Story = 17;
    /// <summary>
    /// TownHallUI uses 18, the value of G_TownHall, both as its GetGuideStep index and as uiIndex.
    /// </summary>
    public const int G_TownHall = 18;
    public const int G_Board = 19;
    public const int G_SpecialStory =20;
    // GetGuideStep index and bit of the PvP prepare guides (slot 3 bit 1 is the result's T13002)
    public enum GUIDE_PARENT { UNLOCK_LADDER = 3, WELCOME = G_PVP }
    /// <summary>
    /// Both members have the value 0, so they are equal once cast to int.
    /// </summary>
    public enum GUIDE_CHILD { ENTER_LADDER = 0, PVP_DECK = 0 }
    public MatchUIMain iUIMatch;
    public MatchUIPlayer[] uiPlayer;
    public MatchPlayer[] iPlayer;
    public GameObject[] stepUI;
    public GameObject back;
    
    /// <summary>
    /// Handlers 1 and 2 run and then advance the guide; handlers 3 and 4 only run and leave the
    /// current panel shown.
    /// </summary>
    private EventDelegate.Callback iEventHandler1;
    private EventDelegate.Callback iEventHandler2;
    private EventDelegate.Callback iEventHandler3;
    private EventDelegate.Callback iEventHandler4;

    /// <summary>
    /// StepOver calls this with three values: guideNum, stepNum and the index of the step being
    /// entered.
    /// </summary>
    public delegate void GuildTracking(params object[] attrs);
    private GuildTracking guildTracking;
    /// <summary>
    /// Index into stepUI of the panel now shown; reaching stepUI.Length ends the guide.
    /// </summary>
    protected int iCurrentStep;
    protected INetEngine iPEngine;
    /// <summary>
    /// Callers set uiIndex and uiBit (TownHallUI sets 18 and 0); -1 in uiBit means no bit was
    /// given.
    /// </summary>
    public int uiIndex;
    public int uiBit = -1;
    private int guideNum;
    private int stepNum;
    /// <summary>
    /// Static, so it is shared by every guide: set in InitUI and cleared only when a guide runs
    /// past its last panel.
    /// </summary>
    public static bool shownedUI = false;

    public virtual void InitUI(INetEngine engine, int level = -1, int step = -1)
    {
        //set UIAnchor
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            // Anchors the widget to the parent's transform so the guide follows its container's
            // layout.
            widget.SetAnchor(transform.parent);
        }
        
        iCurrentStep = 0;
        iPEngine = engine;

        if (stepUI != null && stepUI.Length > 0)
        {
			// Starts at 1, so every panel except the first is hidden; with a single panel the loop
			// body never runs.
			for(int i=1; i<stepUI.Length; i++)
			{
                NGUITools.SetActive(stepUI[i], false);
			}
            NGUITools.SetActive(stepUI[0], true);
        }

        // Runs after the panels are reset, so a subclass hook sees step 0 already visible.
        InitExtra();
        shownedUI = true;
    }


    public void SetEventHandler(EventDelegate.Callback eh1, EventDelegate.Callback eh2, EventDelegate.Callback eh3, EventDelegate.Callback eh4)
    {
        iEventHandler1 = eh1;
        iEventHandler2 = eh2;
        iEventHandler3 = eh3;
        iEventHandler4 = eh4;
    }

    public virtual void SetMatchUI(MatchUIMain matchUI)
    {
        if (matchUI != null)
        {
            iUIMatch = matchUI;
        }
    }

    public virtual void SetUiPlayer()
    {
        if (iUIMatch != null)
        {
            uiPlayer = iUIMatch.uiPlayer;
        }
    }

    public virtual void SetMatchPlayer(MatchPlayer[] iPlayers)
    {
        if (iPlayers != null)
        {
            iPlayer = iPlayers;
        }
    }

    public virtual void SetGuildTracking(GuildTracking callBack,int iGuideNum,int iStepNum)
    {
        // A null callback leaves the earlier callback and its guide and step numbers in place.
        if (callBack != null)
        {
            guildTracking = callBack;
            guideNum = iGuideNum;
            stepNum = iStepNum;
        }
    }

    /// <summary>
    /// Does not hide the current panel; every caller hides it first. With 3 panels at step 2,
    /// tracking receives 3, iCurrentStep becomes 3, which equals Length, and the guide ends instead
    /// of showing a panel.
    /// </summary>
    private void StepOver()
    {
        if (guildTracking != null)
            guildTracking(guideNum, stepNum, iCurrentStep + 1);
        iCurrentStep++;
        if (iCurrentStep < stepUI.Length)
        {
            NGUITools.SetActive(stepUI[iCurrentStep], true);
        }else{
            shownedUI = false;
            // iPEngine is set only in InitUI, so InitUI must have run before the last step is
            // passed.
            iPEngine.GuildOverCallBack(this);
        }
    }

    public virtual void OnClickStep()
    {
        NGUITools.SetActive(stepUI[iCurrentStep], false);
        StepOver();
    }

    public virtual void OnClick1()
    {
        if (iEventHandler1 != null)
        {
            // Runs before the panel is hidden and the step advances, so the handler acts while the
            // old step is still current.
            iEventHandler1();
        }
        NGUITools.SetActive(stepUI[iCurrentStep], false);
        StepOver();
    }

    public virtual void OnClick2()
    {
        if (iEventHandler2 != null)
        {
            iEventHandler2();
        }
        NGUITools.SetActive(stepUI[iCurrentStep], false);
        StepOver();
    }

    public virtual void OnClick3()
    {
        // Unlike OnClick1 and OnClick2, the step does not change here.
        if (iEventHandler3 != null)
        {
            iEventHandler3();
        }
    }

    public virtual void OnClick4()
    {
        if (iEventHandler4 != null)
        {
            iEventHandler4();
        }

    }

    /// <summary>
    /// Empty hooks for subclasses to override; the base class does nothing in them.
    /// </summary>
    protected virtual void InitExtra()
    {

    }

    public virtual void SetExtraAttrib(params UnityEngine.Object[] par)
    {

    }

    public virtual void SetSkillAttrib(params UnityEngine.Object[] par)
    {

    }

    public virtual void SetPosition(Vector3 vec)
    {

    }

    public virtual void SetUI(GameObject card1=null,GameObject card2=null)
    {

    }
    
    public virtual void OnSetStepUI(int count)
    {

    }
}
