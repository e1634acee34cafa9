/*
 * Scrolls its label upward through a panel's clip region at mScrollSpeed units per second and
 * signals when it has passed. On enable or ResetToBeginning, the next Update places the label with
 * its top edge on the clip region's bottom edge. Each frame moves it up, and Finish runs once the
 * label's bottom edge reaches the clip region's top edge. Finish runs the onFinished callbacks
 * only while the effect is active, so they fire once per run.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UILabel))]
public class ScrollTextEffect : MonoBehaviour {

    public UIPanel mPanel;
    public float mScrollSpeed;

    private UILabel mLabel;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mReset = true;
    bool mActive = false;

    public bool isActive { get { return mActive; } }

    void OnEnable() {
        mReset = true;
        mActive = true;
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (!mActive) { return; }
        float topLimit, bottomLimit;

        // The clip region is centred on y with height w, so y 0 and height 300 give a top limit of
        // 150 and a bottom limit of -150.
        topLimit = mPanel.baseClipRegion.y + mPanel.baseClipRegion.w / 2;
        bottomLimit = mPanel.baseClipRegion.y - mPanel.baseClipRegion.w / 2;

        if (mReset) {
            mLabel = GetComponent<UILabel>();
            mReset = false;
            float tempPos = 0f;
            // Pivot y of 1 is the label's top, 0 its bottom and anything else its middle; each
            // case offsets the position so the label's top starts exactly at the bottom limit.
            if (mLabel.pivotOffset.y == 1) {
                tempPos = bottomLimit;
            } else if (mLabel.pivotOffset.y == 0) {
                tempPos = bottomLimit - mLabel.CalculateBounds().size.y;
            } else {
                tempPos = bottomLimit - mLabel.CalculateBounds().size.y / 2;
            }
            transform.localPosition = new Vector3 (transform.localPosition.x, tempPos, transform.localPosition.z);
        }

        transform.localPosition += new Vector3(0, mScrollSpeed * Time.deltaTime, 0);

        float tempTop = 0f;
        // tempTop is the label's bottom edge: a 100-tall top-pivot label in a 300-tall clip region
        // starts at -150 and finishes at 250, 400 units or 4 seconds at speed 100.
        if (mLabel.pivotOffset.y == 1) {
            tempTop = transform.localPosition.y - mLabel.CalculateBounds().size.y;
        } else 
        if(mLabel.pivotOffset.y == 0) {
            tempTop = transform.localPosition.y;
        } else {
            tempTop = transform.localPosition.y - mLabel.CalculateBounds().size.y / 2;
        }
        
        if (tempTop >= topLimit) {
            Finish();
        }
    }

    public void ResetToBeginning() {
        Finish();
        mReset = true;
        mActive = true;
    }

    /// <summary>
    /// Manually finish the effect, without waiting for it to complete.
    /// </summary>

    public void Finish() {
        // Clearing mActive first means a second Finish, or a Finish from inside a callback, runs
        // no callbacks again.
        if (mActive) {
            mActive = false;
            EventDelegate.Execute(onFinished);
        }
    }
}
