/*
 * Offers the story missions that unlock professions. InitUI adds a clickable thumbnail for each of
 * the four unlock stories whose instance is missing or has a nonzero canSelected, and clicking a
 * thumbnail starts match preparation with that story's id. When no thumbnail is added, it sets
 * playerStep[1] to 3, saves the step and switches to the PvE main UI.
 */
using UnityEngine;

public class ProfUnlockUI : BaseContainerUI, IUIClickReciever
{
    static readonly int[] mUnlockStorys = {   50001,
                                                50002,
                                                50003,
                                                50004 };

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public GameObject profCont;

    public override void InitUI(params object[] attrs)
    {
        base.InitUI(attrs);

        bool isfinished = true;
        for (int i = 0; i < mUnlockStorys.Length; i++)
        {
            int tOnId = mUnlockStorys[i];
            BaseGameInstance tGIS = GameLoader.Instance().GetStoryInstance(tOnId);
            // A story gets a thumbnail when GetStoryInstance returns null or its canSelected is
            // not 0; any such story keeps the unlock screen from being skipped.
            if ( tGIS == null || tGIS.canSelected != 0)
            {
                UITexture heroThumb = NGUITools.AddChild<UITexture>(profCont);
                heroThumb.width = 185;
                heroThumb.height = 185;
                heroThumb.mainTexture = GameLoader.Instance().LoadResTexture(string.Format("RTA/TH{0:D}", i + 1));
                if(heroThumb.mainTexture == null) {
                    heroThumb.mainTexture = GameLoader.Instance().LoadResTexture("RTA/TH1");
                }
                heroThumb.name = string.Format("Hero{0:D2}", i);
                // Thumbnails are named by position (Hero00 to Hero03) and drawn at depths 11 to 14
                // in list order.
                heroThumb.depth = 11 + i;
                // The collider lets the thumbnail receive clicks, and the click item passes the
                // story id to OnClickItem.
                NGUITools.AddWidgetCollider(heroThumb.gameObject);

                UIClickItem tUIC = heroThumb.gameObject.AddComponent<UIClickItem>();
                tUIC.iIndex = tOnId;
                tUIC.iClickReciver = this;
                isfinished = false;
            }
        }
        // Reached only when all four stories were skipped in the loop above.
        if (isfinished)
        {
            BaseGameEngine.GetController().playerData.playerStep[1] = 3;
            BaseGameEngine.GetController().OnSaveStep();
            BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_PVEMAIN, true, 1, -1);
        }
    }

    public void OnClickItem(int id)
    {
        BaseGameEngine.GetController().OnMatchPrepare(1, 0, 0, id, 0);
    }

    public override void DestroyUI()
    {
    }

    public override void SetLoadState(float load)
    {
        base.SetLoadState(load);
    }
}
