using UnityEngine;

/// <summary>
/// Floating number over a card or hero, such as damage (-3) or healing (+2). It shows for showTime
/// and then hides itself.
/// </summary>
public class MatchUITextChange : MonoBehaviour
{
    public UILabel lblValue;
    public float showTime = 1f;

    float iTimer;

    /// <summary>
    /// v2, when not 0, is shown after v1 (a second value changed by the same hit).
    /// </summary>
    public void ShowValue(int v1, int v2)
    {
        string text = v1 > 0 ? "+" + v1 : v1.ToString();
        if (v2 != 0)
        {
            text += v2 > 0 ? " +" + v2 : " " + v2;
        }
        if (lblValue != null)
        {
            lblValue.text = text;
            lblValue.color = v1 < 0 ? Color.red : Color.green;
        }
        NGUITools.SetActive(gameObject, true);
        UITweener[] tweens = GetComponents<UITweener>();
        foreach (UITweener tw in tweens)
        {
            tw.ResetToBeginning();
            tw.PlayForward();
        }
        iTimer = showTime;
    }

    void Update()
    {
        if (iTimer > 0f)
        {
            iTimer -= Time.deltaTime;
            if (iTimer <= 0f)
            {
                NGUITools.SetActive(gameObject, false);
            }
        }
    }
}
