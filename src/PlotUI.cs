/*
 * Plays one plot step by pairing a background view with talk text. SetData stores the plot and
 * hides both parts; Play shows them, starts the view's resources and the talk lines, and hooks the
 * text's finish event. When a line finishes, the plot is reported done if either part is on its
 * last entry; otherwise, with auto-advance on, Update counts down a delay and then calls Next,
 * which advances the text and, for texture views, the view as well.
 */
using UnityEngine;

public class PlotUI : MonoBehaviour {

    public delegate void OnPlotFinishedDelegate();

    public GamePlot mPlotData;

    public bool mNeedNext;
    private float mNextTime;

    public int mStyle;

    public PlotViewUI mView;
    public PlotTextUI mText;

    public UISprite mBG;

    public OnPlotFinishedDelegate OnPlotFinished;
    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	    if(mNeedNext && mPlotData.mAutoNext) {
            mNextTime -= Time.deltaTime;
            if(mNextTime <= 0.0f) {
                Next();
                mNeedNext = false;
                mNextTime = 0.0f;
            }
        }
	}

    public void SetData(GamePlot aData, int aStyle) {
        mNeedNext = false;
        mPlotData = aData;

        mStyle = aStyle;

        mView.gameObject.SetActive(false);
        mText.gameObject.SetActive(false);
    }

    protected virtual void OnClick() {
    }

    public void Play() {
        mView.gameObject.SetActive(true);
        mView.SetView(mPlotData.mViewData, mPlotData.mViewType);

        mText.gameObject.SetActive(true);
        mText.SetTalk(mPlotData.mTalkData);
        // The handler is set after SetTalk, so a finish raised synchronously during SetTalk's
        // first Next reaches whatever handler was set before.
        mText.OnTalkFinished = OnTextFinished;
    }

    public void OnTextFinished() {
        if(mText.IsOver() || mView.IsOver()) {
            if(OnPlotFinished != null) {
                OnPlotFinished();
            }
        } else {
            if(mPlotData.mAutoNext) {
                mNeedNext = true;
                // The wait before the next line is taken from the typewriter effect's
                // delayOnNewLine and counted down in Update.
                mNextTime = mText.mTE.delayOnNewLine;
            }
        }
    }

    public void Next() {
        mText.Next();
        if(mPlotData.mViewType == PlotViewUI.ViewType.PlotTexture) {
            mView.Next();
        }
    }
}
