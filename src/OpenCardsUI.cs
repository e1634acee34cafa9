/*
 * Runs the card-package opening screen. Refresh shows four keys for the selected type, reading
 * cardPackges from iOpenType*4 through iOpenType*4+3. Dropping a key on the DropCont surface asks
 * the controller to open that package. OnOpenCardsEnd then starts a timed chain in which Update
 * counts iNextTime down and calls EventCallBack, and each step sets the next delay and callback
 * until the cards are shown and iState becomes 2. Clicking the middle key in that state runs a
 * second chain that hides the cards, closes the door and returns iState to 0. Tutorial plots start
 * at several points, depending on guide steps.
 */
using UnityEngine;
using System.Collections.Generic;
using NetEngine;
using SimpleJson;

public class OpenCardsUI : BaseContainerUI {

    public Animator animDoor;
    public OpenCardsKeyItem[] keyItems;
    public GameObject openEff1;
	public OpenCardUICards cardsShownUI;
    public OpenKeyUIKeyClone midKey;
    public GameObject midEff1;
    public GameObject coverEff1;
    public UITweener btmPanel;
    public UITweener btnShare;

    /// <summary>
    /// Starts at -1 so the first ChangeType(0) always runs Refresh.
    /// </summary>
    private int   iOpenType = -1;
    private float iNextTime = 0;
    private EventDelegate.Callback EventCallBack;
    /// <summary>
    /// 0 means idle, 1 means an opening or closing sequence is running, and 2 means the opened
    /// cards are waiting for the middle key to be clicked.
    /// </summary>
    private int   iState = 0;

    public override void InitUI(params System.Object[] attrs)
    {
        base.InitUI(attrs);
        iState = 0;
        iNextTime = 0;
        // On later InitUI calls with type 0 already selected this does nothing, so the keys keep
        // their current state.
        ChangeType(0);

        int step = BaseGameEngine.GetController().GetGuideStep(6, -1);
        if (step < 1)
        {
            int[] pkgs = BaseGameEngine.GetController().playerData.cardPackges;
            bool has = false;
            // Only the first four counts, the type 0 packages, are checked.
            for (int i = 0; i < 4; i++)
            {
                if (pkgs[i] > 0)
                {
                    has = true;
                    break;
                }
            }
            if (has)
            {
                CheckTeach(step);
            }
        }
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
	
    /// <summary>
    /// Change open key type and show keys and their counts
    /// </summary>
    /// <param name="type">Type</param>
	public void ChangeType(int type)
	{
        if (iOpenType != type)
        {
            iOpenType = type;
            Refresh();
        }
	}

    private void CheckTeach(int step)
    {
        // Builds the plot id from the step; for example, step 0 gives "T04001" and step 1 gives
        // "T04002".
        string plot = string.Format("T{0:D2}{1:D3}", 4, step + 1);
        GuildUI guild = BaseGameEngine.GetController().StartTeach(plot);
        if (guild != null)
        {
            guild.SetEventHandler(null, OnBtnBack, null, null);
            guild.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
            guild.uiIndex = 6;
        }
    }

    private void Refresh()
    {
        NGUITools.SetActiveSelf(cardsShownUI.gameObject, false);
        NGUITools.SetActiveSelf(openEff1, false);
        NGUITools.SetActive(animDoor.gameObject, true);
        NGUITools.SetActive(midKey.gameObject, false);
        
		int[] pkgs = BaseGameEngine.GetController().playerData.cardPackges;
        // Each type owns four consecutive slots of cardPackges, so type 1 reads slots 4 to 7; key
        // i gets package index i.
        int baseIndex = iOpenType * 4;
        for (int i = 0; i < 4; i++)
        {
			int j = baseIndex + i;
			keyItems[i].Init(pkgs[j], iOpenType, i, this);
		}
    }

    public void OnDragInDrop()
    {
    }

    public void OnDragOutDrop()
    {    
    }

    public void OnOpenCardsEnd(int state, List<GameReward> rewards)
    {
        // Refresh hides the middle key and the cards and re-reads the package counts; for any
        // nonzero state nothing else happens.
        Refresh();
        if (state == 0)
        {
            MusicController.Play("SU5", 1);//背景奖励声音
            NGUITools.SetActive(midKey.gameObject, true);
            if (iOpenType == 0)
            {
                int[] temps = new int[rewards.Count];
                for (int i = 0; i < rewards.Count; i++)
                {
                    if (rewards[i].rewardType != 3) Debug.LogWarning("Open cards and get reward not card");
                    if (rewards[i].rewardAmount != 1) Debug.LogWarning("Open cards and get reward amount not 1");
                    temps[i] = rewards[i].rewardSubtype;
                }
                // Each position is swapped with a randomly chosen one, so the card ids appear in
                // random slot order.
                for (int i = 0; i < temps.Length; i++)
                {
                    int _rand = UnityEngine.Random.Range(0, temps.Length);
                    int _tmp = temps[_rand];
                    temps[_rand] = temps[i];
                    temps[i] = _tmp;
                }
				cardsShownUI.Init(temps);
                btmPanel.PlayForward();
				// Starts the opening chain: 0.21 s to OnOpenCardsEnd2, then 2.1 s to
				// OnOpenCardsEnd2_1, 0.4 s to OnOpenCardsEnd3 and 0.5 s to OnOpenCardsEnd4.
				iNextTime = 0.21f;
				EventCallBack = OnOpenCardsEnd2;
            }
        }
    }
    private void OnOpenCardsEnd2()
    {
        openEff1.GetComponent<Effect>().Reset();
        NGUITools.SetActiveSelf(openEff1, true);
        animDoor.Play("Open");
        iNextTime = 2.1f;
        EventCallBack = OnOpenCardsEnd2_1;
    }
    private void OnOpenCardsEnd2_1()
    {
        coverEff1.GetComponent<Effect>().Reset();
        NGUITools.SetActiveSelf(coverEff1, true);
        iNextTime = 0.4f;
        EventCallBack = OnOpenCardsEnd3;
    }
    private void OnOpenCardsEnd3()
    {
        NGUITools.SetActiveSelf(cardsShownUI.gameObject, true);
        iNextTime = 0.5f;
        EventCallBack = OnOpenCardsEnd4;
    }
    private void OnOpenCardsEnd4()
    {
		// From here on, OnMidKeyClick accepts a click.
		iState = 2;
        btnShare.PlayForward();
        int step = BaseGameEngine.GetController().GetGuideStep(6, -1);
        if (step < 2)
        {
            CheckTeach(step);
        }
    }

    public void OnDropItem(int item, GameObject surface)
    {
		// The surface is matched by its object name; a drop anywhere else sends the key back to
		// its slot.
		if (surface.name.Equals ("DropCont")) {
			keyItems[item].DropInFiled();
			NGUITools.SetActive(midKey.gameObject, true);
			midKey.Init(item, this);
            // The argument packs type and key into one number; for example, type 0 key 2 gives 3,
            // and type 1 key 0 gives 5.
            BaseGameEngine.GetController().OnOpenCard((iOpenType << 2) + item + 1);
			// Setting iState to 1 keeps OnMidKeyClick inactive until the opening chain finishes.
			iState = 1;
		}
		else
		{
			keyItems[item].DropOutField();
		}
    }

    public void OnMidKeyClick()
	{
        // Clicks while idle or during the opening chain are ignored, and setting iState to 1 below
        // also blocks repeat clicks while closing.
        if (iState == 2)
        {
            MusicController.Play("SU4", 1);
            midEff1.GetComponent<Effect>().Reset();
            NGUITools.SetActiveSelf(midEff1, true);
            iState = 1;
            iNextTime = 0.6f;
            // Closing chain: 0.6 s to OnCloseCardsEnd, then 0.6 s to OnCloseCardsEnd1, 0.1 s to
            // OnCloseCardsEnd2 and 0.2 s to OnCloseCardsEnd3.
            EventCallBack = OnCloseCardsEnd;
        }
	}
    private void OnCloseCardsEnd()
    {
        btnShare.PlayReverse();
        NGUITools.SetActiveSelf(midKey.gameObject, false);
		cardsShownUI.BeforeCardsClose();
        iNextTime = 0.6f;
		EventCallBack = OnCloseCardsEnd1;
    }
	private void OnCloseCardsEnd1()
	{
        NGUITools.SetActiveSelf(cardsShownUI.gameObject, false);
        animDoor.Play("Close");
        iNextTime = 0.1f;
        EventCallBack = OnCloseCardsEnd2;
	}
    private void OnCloseCardsEnd2()
    {
        btmPanel.PlayReverse();
        iNextTime = 0.2f;
        EventCallBack = OnCloseCardsEnd3;
    }
    private void OnCloseCardsEnd3()
    {
        // Clearing both stops Update from firing any further callback.
        iNextTime = 0;
        EventCallBack = null;
        iState = 0;
        int step = BaseGameEngine.GetController().GetGuideStep(1, 1);
        if (step == 0)
        {
            // Formats to "T04003", the plot that follows the two started through CheckTeach.
            string plot = string.Format("T{0:D2}{1:D3}", 4, 3);
            GuildUI guild = BaseGameEngine.GetController().StartTeach(plot);
            if (guild != null)
            {
                guild.SetEventHandler(OnBtnBack, null, null, null);
                guild.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
                guild.uiIndex = 1;
                guild.uiBit = 1;
            }
        }
    }

    private void ClickSysBarCrl()
    {
        BaseGameEngine.GetController().sysBarTween();
    }
    
    private void GotoMain()
    {
        BaseGameEngine.GetController().OnGotoMain();
        BaseGameEngine.GetController().sysBarTween();
    }

    public void OnBtnShare()
    {
        BaseGameEngine.ShowShare(4, Localization.Get("Share"), Localization.Get("ShareCardOpen"), null);
    }

    public void OnBtnBack()
    {
		MusicController.Play("SU3", 1);//返回按钮音效
		BaseGameEngine.GetController().ActiveUI (BaseGameEngine.UI_SET.UI_GAMESET, true, new object[]{0});
		BaseGameEngine.CloseShareUI();
    }

    public void OnBtnMarket()
    {
        MusicController.Play("SU3", 1);//返回市场按钮音效
        BaseGameEngine.GetController().OnGotoShop();
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // A callback fires once when the countdown crosses zero, and the chain continues only if
        // that callback sets a new positive delay.
        if (iNextTime > 0 && EventCallBack != null)
        {
            iNextTime -= Time.deltaTime;
            if (iNextTime <= 0)
            {
                EventCallBack();
            }
        }
		if (Input.GetKeyUp(KeyCode.Escape) && IsNeedEscapeKey())
		{
			OnBtnBack();			
		}
	}
}
