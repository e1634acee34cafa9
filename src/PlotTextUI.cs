/*
 * Shows a list of talk lines on a label one at a time, optionally through a typewriter or
 * scrolling reveal component that sits on the label's own object. SetTalk stores the lines,
 * enables the effect for the chosen mode and calls Next to show the first line. Each Next drops
 * the effect's old finish callbacks, ends any reveal still running, advances the index, and either
 * shows the line and restarts the effect or, once past the last line, raises OnTalkFinished. With
 * an effect, OnTalkFinished also fires when each line's reveal completes; in None mode it fires
 * only when the lines run out.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UILabel))]
public class PlotTextUI : MonoBehaviour {

    public delegate void OnTalkFinishedDelegate();

    public enum TextEffect {
        None,
        Typewriter,
        Scroll
    }

    public TextEffect mEffect;
    public TypewriterEffect mTE;
    public ScrollTextEffect mSE;

    public string[] mTalkData;
    /// <summary>
    /// Index of the line on screen: -1 after SetTalk until its first Next, and at least
    /// mTalkData.Length once the lines have run out.
    /// </summary>
    private int mTalk;

    public UISprite mBG;
    public GameObject mTalkRoot;
    public UILabel mTalkShow;
    public UISprite[] mBound;

    public UISprite mIconS;
    public UITexture mIconT;

    public OnTalkFinishedDelegate OnTalkFinished;

    public static string[] SText(string aContent, int aFontSize, int aLineLength) {
        int i = 0;
        while(i < aContent.Length) {
            while(NGUIText.ParseSymbol(aContent, ref i)) {
            }
            i++;
            if(i >= aContent.Length) {
                break;
            }
        }

        return new string[0];
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (mEffect == TextEffect.Scroll) {
            
        }
    }

    public void SetTalk(string[] aData) {
        mTalkData = aData;
        mTalk = -1;

        if (mEffect == TextEffect.Typewriter) {
            // The effect is looked up on the label's object on each SetTalk; if none is there, mTE
            // stays null and Next then handles typewriter mode through the plain branch with no
            // reveal.
            mTE = mTalkShow.gameObject.GetComponent<TypewriterEffect>();
            if(mTE != null) {
                mTE.enabled = true;
            }
        }else if(mEffect ==  TextEffect.Scroll) {
            mSE = mTalkShow.gameObject.GetComponent<ScrollTextEffect>();
            if(mSE != null) {
                mSE.enabled = true;
            }
        }
        Next();
    }

    public void Next() {
        if (mEffect == TextEffect.Typewriter && mTE != null && mTE.enabled) {
            // The list is replaced before Finish, so forcing the previous line's reveal to end
            // cannot run that line's completion callback into OnTalkFinished.
            mTE.onFinished = new List<EventDelegate>();
            if(mTE.isActive) {
                mTE.Finish();
            }
            mTalk++;
            if(mTalk >= 0 && mTalk < mTalkData.Length) {
                mTalkShow.text = mTalkData[mTalk];
                mTE.ResetToBeginning();
                // The callback is added after ResetToBeginning, so a Finish run during the reset
                // sees an empty list and the callback fires only when this line's reveal actually
                // completes.
                mTE.onFinished.Add(new EventDelegate(delegate () { TypewriterEffectFinished(); }));
            } else {
                // Past the last line, for example a fourth Next on three lines (mTalk goes to 3),
                // the talk is reported finished right away.
                if(OnTalkFinished != null) {
                    OnTalkFinished();
                }
            }
        } else if(mEffect == TextEffect.Scroll) {
            mSE.onFinished = new List<EventDelegate>();
            if(mSE.isActive) {
                mSE.Finish();
            }
            mTalk++;
            if (mTalk >= 0 && mTalk < mTalkData.Length) {
                mTalkShow.text = mTalkData[mTalk];
                mSE.ResetToBeginning();
                mSE.onFinished.Add(new EventDelegate(delegate () { ScrollEffectFinished(); }));
            } else {
                if (OnTalkFinished != null) {
                    OnTalkFinished();
                }
            }
        } else {
            mTalk++;
            if (mTalk >= 0 && mTalk < mTalkData.Length) {
                mTalkShow.text = mTalkData[mTalk];
            } else {
                if(OnTalkFinished != null) {
                    OnTalkFinished();
                }
            }
        }
    }

    private void TypewriterEffectFinished() {
        if(OnTalkFinished != null) {
            OnTalkFinished();
        }
    }

    private void ScrollEffectFinished() {
        if (OnTalkFinished != null) {
            OnTalkFinished();
        }
    }

    public void Skip() {
        // Skip completes a typewriter reveal that is still running, always ends the scroll in
        // Scroll mode, and otherwise moves to the next line.
        if (mEffect == TextEffect.Typewriter && mTE != null && mTE.enabled && mTE.isActive) {
            mTE.Finish();
        } else if(mEffect ==  TextEffect.Scroll){
            mSE.Finish();
        } else {
            Next();
        }
    }

    public bool IsOver() {
        // True on the last line or beyond; with three lines that is mTalk of 2 or more, and an
        // empty list reports over at once since 0 >= -1.
        if(mTalk >= mTalkData.Length - 1) {
            return true;
        }

        return false;
    }
}
