using UnityEngine;

/// <summary>
/// Defence or health with a second maximum: iMax is the printed value and iMax2 the current
/// limit. A wounded value (below iMax2) is drawn red, a raised one (above iMax) green.
/// </summary>
public class MatchUIAttribExtra : MatchUIAttrib
{
    protected int iMax2;

    public void SetMax2(int max2)
    {
        if (iMax2 != max2)
        {
            iMax2 = max2;
            ReDraw();
        }
    }

    protected override void ReDraw()
    {
        base.ReDraw();
        if (lblValue != null)
        {
            // A limit of 0 has not been set yet, so the printed value stands in for it.
            int limit = iMax2 > 0 ? iMax2 : iMax;
            if (iCurrent < limit)
            {
                lblValue.color = Color.red;
            }
            else if (iCurrent > iMax)
            {
                lblValue.color = Color.green;
            }
            else
            {
                lblValue.color = Color.white;
            }
        }
    }
}
