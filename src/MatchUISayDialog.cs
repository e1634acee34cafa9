using UnityEngine;

/// <summary>
/// Speech bubble beside a hero. A duration of 0 keeps it up until Hide.
/// </summary>
public class MatchUISayDialog : MonoBehaviour
{
    public UILabel lblText;

    float iTimer;

    public void Show(string text, float dur)
    {
        if (lblText != null)
        {
            lblText.text = text;
        }
        NGUITools.SetActive(gameObject, true);
        iTimer = dur;
    }

    public void Hide()
    {
        iTimer = 0f;
        NGUITools.SetActive(gameObject, false);
    }

    void Update()
    {
        if (iTimer > 0f)
        {
            iTimer -= Time.deltaTime;
            if (iTimer <= 0f)
            {
                Hide();
            }
        }
    }
}
