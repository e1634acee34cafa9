/*
 * Steps through a list of resource names used as the plot's background. SetView stores the list,
 * resets the index to -1 and calls Next to reach the first entry. For textures, each step fades
 * the current image to black over 0.2 seconds, loads the new texture, fades back to white over 0.2
 * seconds and then raises OnPlayFinished. Running past the end of the list raises OnPlayFinished
 * directly.
 */
using UnityEngine;

public class PlotViewUI : MonoBehaviour {

    public delegate void OnPlayFinishedDelegate();

    public enum ViewType {
        PlotTexture,
        PlotAnimation,
        PlotVideo
    }

    private string[] mViewResData;
    private int mViewRes;

    private ViewType mType;

    public UITexture mViewTexture;
    public UI2DSprite mViewAnimation;
    public OnPlayFinishedDelegate OnPlayFinished;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
    }

    public void SetView(string[] aRes, ViewType aType) {
        mViewResData = aRes;
        mViewRes = -1;
        mType = aType;
        Next();
    }
    

    public void Next() {
        mViewRes++;
        if(mViewRes >= 0 && mViewRes < mViewResData.Length) {
            if(mType == ViewType.PlotTexture) {
                TransitViewTexture();
            } else if(mType == ViewType.PlotAnimation){
                PlayAnimation();
            } else if(mType == ViewType.PlotVideo) {
            }
        } else {
            NextFinished();
        }
    }

    private void NextFinished() {
        if(OnPlayFinished != null) {
            OnPlayFinished();
        }
    }

    private void TransitViewTexture() {
        // The first entry has nothing to fade out, so the texture is set to black at once and goes
        // straight to the load-and-fade-in step.
        if(mViewRes <= 0) {
            mViewTexture.color = Color.black;
            TransitViewTextureFinished();
        } else {
            // When an entry names the same resource as the previous one, no transition runs and
            // completion is reported at once.
            if(mViewResData[mViewRes].Equals(mViewResData[mViewRes-1]) == true) {
                NextFinished();
            } else {
                TweenColor pTF = TweenColor.Begin(mViewTexture.gameObject, 0.2f, new Color(0.0f, 0.0f, 0.0f));
                pTF.SetOnFinished(TransitViewTextureFinished);
            }
        }
    }

    private void TransitViewTextureFinished() {
        // mViewRes still points at the entry chosen by Next when the fade-out's callback runs, so
        // the texture loaded here is that entry.
        mViewTexture.mainTexture = GameLoader.Instance().LoadResTexture(mViewResData[mViewRes]);
        TweenColor pTTR = TweenColor.Begin(mViewTexture.gameObject, 0.2f, new Color(1.0f, 1.0f, 1.0f));
        pTTR.SetOnFinished(NextFinished);
    }

    private void PlayAnimation() {
    }

    private void PlayMovie() {

    }

    public bool IsOver() {
        if (mType == ViewType.PlotTexture) {
            // Only texture views can report over, on their last entry or later; with three
            // resources that is mViewRes of 2 or more.
            if (mViewRes >= mViewResData.Length - 1) {
                return true;
            }
            return false;

        } else {
            return false;
        }
    }
}
