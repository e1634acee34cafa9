using UnityEngine;

/// <summary>
/// Turn banner: turnFlags[0] for the player's own turn, turnFlags[1] for the opponent's. It hides
/// itself after showTime.
/// </summary>
public class MatchUITurn : MonoBehaviour
{
    public GameObject[] turnFlags;
    public float showTime = 1.5f;

    float iTimer;

    public void ShowTurn(int type)
    {
        for (int i = 0; i < turnFlags.Length; i++)
        {
            NGUITools.SetActive(turnFlags[i], i == type);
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
