using UnityEngine;

/// <summary>
/// A number shown on a label: a card's cost, attack or defence, a hero's health or mana. iMax is
/// the reference value the current one is compared with.
/// </summary>
public class MatchUITextAttrib : MonoBehaviour
{
    public UILabel lblValue;

    protected int iCurrent;
    protected int iMax;

    /// <summary>
    /// Redraws only on a change.
    /// </summary>
    public virtual void SetCurrent(int current)
    {
        if (iCurrent != current)
        {
            iCurrent = current;
            ReDraw();
        }
    }

    public virtual void SetMax(int max)
    {
        if (iMax != max)
        {
            iMax = max;
            ReDraw();
        }
    }

    /// <summary>
    /// Always redraws, so it also puts the first value on the label.
    /// </summary>
    public virtual void Set(int current, int max)
    {
        iCurrent = current;
        iMax = max;
        ReDraw();
    }

    public virtual void Set(int value)
    {
        Set(value, value);
    }

    public virtual void AddHighlight(int val)
    {
    }

    public virtual void ClearHighlight()
    {
    }

    protected virtual void ReDraw()
    {
        if (lblValue != null)
        {
            lblValue.text = iCurrent.ToString();
        }
    }
}
