/*
 * Draws the attribute as a row of pips (mpContainer for capacity, mpShower for the filled amount)
 * plus a fill bar, and animates changes over showTime seconds. Before storing new values, each
 * setter finishes any running animation with SetToEnd and records the old values in iLast and
 * iLastMax. ReDraw then starts the animation by setting iState to 1 and the timer. Update fades
 * the affected pips and moves the bar until the timer runs out, then SetToEnd snaps every pip and
 * the bar to the final values. SetToEnd also clears any highlights that AddHighlight set.
 */
using UnityEngine;

public class MatchUIMPAttrib : MatchUITextAttrib {
    public UIWidget[] mpContainer;
    public UIWidget[] mpShower;
    public GameObject[] mpHighlight;
    public Effect[] mpEffect;

    public UISprite mpBar;
    public UITexture mpBarEff;
    public float lowBarVal;
    public float highBarVal;
    public int barHeight;


    /// <summary>
    /// 0 means idle and 1 means animating.
    /// </summary>
    int iState = 0;
    float iTimer = 0f;

    public float showTime = 0.5f;

    /// <summary>
    /// -1 marks the bar step as not yet computed; GetBarLen computes it once.
    /// </summary>
    float iStep = -1f;
    int iLast = -1;
    int iLastMax = -1;

    override public void SetCurrent(int current)
    {
        
        if ( iCurrent != current)
        {
            if ( iState != 0 )
            {
                SetToEnd();
            }
            iLast = iCurrent;
            iCurrent = current;
            
            ReDraw();
            
        }
    }

    override public void SetMax(int max)
    {
        if ( iMax != max)
        {
            if ( iState != 0 )
            {
                SetToEnd();
            }
            iLastMax = iMax;
            iMax = max;
            ReDraw();
        }
    }

    override public void Set(int current, int max)
    {
        // Takes effect when current or max differs from the stored values.
        if ( iCurrent != current || iMax != max )
        {
            if ( iState != 0 )
            {
                SetToEnd();
            }
            iLast = iCurrent;
            iLastMax = iMax;
            iCurrent = current;
            iMax = max;
            ReDraw();
            
        }
    }

    override public void Set(int value)
    {
        // Takes effect when value differs from current or max.
        if ( iCurrent != value || iMax != value )
        {
            if ( iState != 0 )
            {
                SetToEnd();
            }
            iLast = iCurrent;
            iLastMax = iMax;
            iCurrent = value;
            iMax = value;
            ReDraw();

        }
    }

    /// <summary>
    /// Lights val pips downward from iCurrent and skips indices below 1. For example, iCurrent 5
    /// and val 2 light mpHighlight[4] and mpHighlight[3].
    /// </summary>
    public override void AddHighlight( int val )
    {
        SetToEnd();
        for ( int i = iCurrent; i > iCurrent - val; i-- )
        {
            if ( i >= 1 )
            {
                NGUITools.SetActive( mpHighlight[i-1], true );
            }
        }
    }

    public override void ClearHighlight()
    {
        SetToEnd();
    }

    void SetToEnd()
    {
        // Loops over every mpContainer entry, so mpShower and mpHighlight need at least as many
        // entries.
        for ( int i = 0; i < mpContainer.Length; i++ )
        {
            if ( i < iMax )
            {
                mpContainer[i].alpha = 1f;
            }
            else
            {
                mpContainer[i].alpha = 0f;
            }

            if ( i < iCurrent )
            {
                mpShower[i].alpha = 1f;
            }
            else
            {
                mpShower[i].alpha = 0f;
            }

            NGUITools.SetActive( mpHighlight[i], false );
        }
        ReDrawbar( GetBarLen(iCurrent) );
        iTimer = 0f;
        iLast = iCurrent;
        iLastMax = iMax;
        iState = 0;
    }
    /// <summary>
    /// val 1 maps to lowBarVal and each further pip adds iStep. A val at or above the pip count
    /// gives a full bar. When iCurrent is 0 or less, every smaller val gives 0. For example, low
    /// 0.1, high 0.9 and 5 pips give a step of 0.2, so val 3 gives 0.5.
    /// </summary>
    float GetBarLen(int val)
    {
        float temp_ret = 0f;
        if ( iStep < 0 )
        {
            iStep = (highBarVal - lowBarVal) / (mpContainer.Length - 1);
        }
        if ( val >= mpContainer.Length )
        {
            temp_ret = 1;
        }
        else if ( iCurrent > 0 )
        {
            temp_ret = lowBarVal + iStep*(val-1);
        }
        else
        {
            temp_ret = 0f;
        }
        return temp_ret;
    }

    void ReDrawbar(float barLen )
    {
        mpBar.fillAmount = barLen;
        // The effect's height and UV height scale with the fill, so barHeight 200 at fill 0.5
        // gives height 100 and UV height 0.5.
        mpBarEff.height = (int)( barHeight * barLen );
        mpBarEff.uvRect = new Rect( mpBarEff.uvRect.x, mpBarEff.uvRect.y, mpBarEff.uvRect.width, barLen );
    }

    override protected void ReDraw()
    {
        iTimer = showTime;
        iState = 1;
        // When the current value drops, each lost pip drops its highlight and restarts its effect;
        // negative indices are skipped.
        if ( iCurrent < iLast )
        {
            for ( int i = iCurrent; i < iLast; i++ )
            {
                if ( i >= 0 )
                {
                    NGUITools.SetActive( mpHighlight[i], false );
                    NGUITools.SetActive( mpEffect[i].gameObject, true );
                    mpEffect[i].Reset();
                }
            }
        }
        base.ReDraw();
    }

    // Update is called once per frame
    void Update () {
        if ( iState == 1 )
        {
            if ( iTimer > 0 )
            {
                iTimer -= Time.deltaTime;

                // Each frame subtracts or adds deltaTime / showTime, so a full 0-to-1 fade takes
                // showTime. A shrinking max fades indices iMax - 1 to iLastMax - 1.
                if ( iLastMax > iMax )
                {
                    for ( int i = iMax-1; i < iLastMax; i++ )
                    {
                        if ( i >=0 )
                        {
                            mpContainer[i].alpha -= Time.deltaTime / showTime;
                        }
                    }
                }
                else if ( iLastMax < iMax )
                {
                    for ( int i = iLastMax-1; i < iMax; i++ )
                    {
                        if ( i >= 0 )
                        {
                            mpContainer[i].alpha += Time.deltaTime / showTime;
                        }
                    }
                }

                if ( iCurrent > iLast )
                {
                    for ( int i = iLast; i < iCurrent; i++ )
                    {
                        if ( i >= 0 )
                        {
                            mpShower[i].alpha += Time.deltaTime / showTime;
                        }
                    }
                }
                else if ( iCurrent < iLast )
                {
                    for ( int i = iCurrent; i < iLast; i++ )
                    {
                        if ( i >= 0 )
                        {
                            mpShower[i].alpha -= Time.deltaTime / showTime;
                        }
                    }
                }
                if ( iCurrent != iLast)
                {
                    float temp_val = GetBarLen( iCurrent );

                    float temp_last = GetBarLen( iLast );

                    // The bar moves by the full difference per second, not per showTime. For
                    // example, from 0.3 to 0.5 it moves 0.2 per second, covering 0.1 in 0.5 s
                    // before SetToEnd snaps it.
                    float temp_fill = mpBar.fillAmount + (temp_val - temp_last) * Time.deltaTime;

                    ReDrawbar( temp_fill );
                }
            }
            else
            {
                SetToEnd();
            }
        }
    }
}
