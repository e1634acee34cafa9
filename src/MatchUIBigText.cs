using UnityEngine;

/// <summary>
/// Large centred message. ActionShowBig activates the object first; it hides again after showTime.
/// </summary>
public class MatchUIBigText : MonoBehaviour
{
    public UILabel lblText;
    public float showTime = 1f;

    float iTimer;

    public void ShowText(string text, Color c)
    {
        if (lblText != null)
        {
            lblText.text = text;
            lblText.color = c;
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
