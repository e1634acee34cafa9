/*
 * Shows scrolling text on its own object. When hidden, it activates itself, starts a non-looping
 * scroll and hides again once UIScrollText reports it finished. When already visible, it only
 * replaces the content.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UIScrollText))]
public class ScrollTextBar : MonoBehaviour 
{
    public UIScrollText mText;

	// Use this for initialization
	void Start () 
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
        
	}

    public void ShowScroll(String[] aContent)
    {   
        if (this.gameObject.activeSelf == true)
        {           
            mText.SetContent(aContent);
        }
        else
        {   
            this.gameObject.SetActive(true);            
            mText.SetContent(aContent);
            mText.mIsLoop = false;
            mText.ScrollFinished = ShowFinished;
            mText.NewText();
        }
    }

    public void ShowFinished()
    {
        this.gameObject.SetActive(false);
    }
}
