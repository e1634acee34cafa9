using UnityEngine;

/// <summary>
/// Card or hero value that replays its redraw tweens whenever the number changes.
/// </summary>
public class MatchUIAttrib : MatchUITextAttrib
{
    public UITweener[] redrawTweens;

    protected override void ReDraw()
    {
        base.ReDraw();
        if (redrawTweens != null)
        {
            foreach (UITweener tw in redrawTweens)
            {
                if (tw != null)
                {
                    tw.ResetToBeginning();
                    tw.PlayForward();
                }
            }
        }
    }
}
