/*
 * Drives a tutorial screen whose stage comes from playerData.playerStep[1]. InitUI shows the
 * localized title and intro for that stage. OnBtnStart writes the stage back and asks the
 * controller to prepare a match for it. OnSkipGuild leaves the tutorial by advancing
 * playerStep[0], clearing every later step and calling SkipGuild. OnGuildPreEnd counts calls in
 * iState, hides the start button and replays the intro fade from its start.
 */
using UnityEngine;
using NetEngine;
using SimpleJson;

public class NewGuildUI : BaseContainerUI {

    public UILabel lblTitle;
    public UILabel lblIntro;
    public GameObject btnStart;
	public int guildStep;

    private int iGuild = 0;
	private int iState = 0;
    private int iTimer = 0;

    /// <summary>
    /// Both arrays hold four entries, indexes 0 to 3, and are filled once when the instance's field
    /// initializers run; InitUI never shows entry 0 because the stage is raised to at least 1.
    /// </summary>
    private readonly string[] S_TITLE = { Localization.Get("GuideTitle001"), Localization.Get("GuideTitle002"), Localization.Get("GuideTitle003"), Localization.Get("GuideTitle004") };
    private readonly string[] S_CONTENT = { Localization.Get("GuideContent001"), Localization.Get("GuideContent002"), Localization.Get("GuideContent003"), Localization.Get("GuideContent004")};

    public override void InitUI(params System.Object[] attrs)
    {
		base.InitUI(attrs);
        iGuild = BaseGameEngine.GetController().playerData.playerStep[1];
        // A stored stage of 0 or below is treated as stage 1, so both the texts and the match id
        // start from stage 1.
        if (iGuild < 1)
        {
            iGuild = 1;
        }
		guildStep = iGuild;
        lblTitle.text = S_TITLE[iGuild];
        NGUITools.SetActive(lblIntro.gameObject, true);
		lblIntro.text = S_CONTENT[iGuild];
		iState = 0;
    }
    
	public void OnBtnStart()
    {
        iGuild = guildStep;
        BaseGameEngine.GetController().playerData.playerStep[1] = guildStep;
        // The fourth argument encodes the stage; for example, stage 2 gives 50052.
        BaseGameEngine.GetController().OnMatchPrepare(4, 0, 0, 50050 + iGuild, 0);
		NGUITools.SetActive(btnStart, false);
    }

    public void OnGuildPreEnd()
    {
		iState++;
		NGUITools.SetActive(btnStart, false);
        NGUITools.SetActive(lblIntro.gameObject, true);
		TweenAlpha ta = lblIntro.GetComponent<TweenAlpha> ();
		ta.ResetToBeginning ();
		ta.PlayForward ();
    }

	public void OnSkipGuild()
	{
		BaseGameEngine bge = BaseGameEngine.GetController ();
		bge.playerData.playerStep [0] += 1;
		// The loop starts at 1, so only the counter just advanced in slot 0 is kept and all other
		// steps are reset to 0.
		for (int i = 1; i < bge.playerData.playerStep.Length; i++) {
			bge.playerData.playerStep[i] = 0;
		}
		bge.SkipGuild ();
	}
    
    public override void DestroyUI()
    {
    }

    /**
	 * 设置进度
	 */
    public override void SetLoadState(float load)
    {
        base.SetLoadState(load);
    }

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (iState > 0)
		{
		}
	}
}
