/*
 * Plays a page's turn animation and calls a one-shot delegate once the animation is no longer
 * playing.
 */
using UnityEngine;

public class UIPage : MonoBehaviour {

	public GameObject bufferShow;
	
	public delegate void PageAnimationFinishedDelegate();
	public PageAnimationFinishedDelegate PageAnimationFinished;

	void Start() {
	
	}
	
	void Update() {
		// Polled every frame; the delegate is cleared after the call so it fires only once per
		// turn.
		if(!animation.isPlaying && PageAnimationFinished!=null) {
			PageAnimationFinished();
			PageAnimationFinished = null;
		}
	}
	
	public void PageUP(PageAnimationFinishedDelegate aDelegate) {
		PageAnimationFinished = aDelegate;
        animation["PageUp"].speed = 1.0f;
        animation["PageUp"].normalizedTime = 0.0f;
		animation.Play("PageUp");
	}
	
	public void PageDown(PageAnimationFinishedDelegate aDelegate) {
		PageAnimationFinished = aDelegate;
        // PageDown runs its clip backwards, starting from the end at speed -1.
        animation["PageDown"].speed = -1.0f;
        animation["PageDown"].normalizedTime = 1.0f;
		animation.Play("PageDown");
	}
	
	public void SetDepth(int aDepth) {
		// Pages without a UIPanel keep their depth unchanged.
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if(panel!=null) {
			panel.depth = aDepth;
		}
	}
}
