/*
 * Shows a player's ladder info. SetLadder fills the grade sprite, grade number and name, skipping
 * any widget that is not assigned. SetCPVP hides both grade widgets and centres the name at the
 * local origin.
 */
using UnityEngine;

public class MatchUILadder : MonoBehaviour {
    public UILabel lblLaddername;
    public UILabel lblLadderGrade;
    public UISprite sprLadderGrade;
    
    public void SetLadder(MatchPlayer player)
    {
        if ( sprLadderGrade != null )
        {
            // The sprite name is built from the ladder value, so ladder 5 selects "TTlv_x_5".
            sprLadderGrade.spriteName = "TTlv_x_" + player.playerLadder;
        }
        if ( lblLadderGrade != null )
        {
            lblLadderGrade.text = string.Empty + player.playerLadder;
        }
        if ( lblLaddername != null )
        {
            lblLaddername.text = player.playerName;
        }
    }

    public void SetCPVP( MatchPlayer player )
    {
        // SetCPVP needs both grade widgets assigned, because it uses them without a null check.
        NGUITools.SetActive( sprLadderGrade.gameObject, false );
        NGUITools.SetActive( lblLadderGrade.gameObject, false );
        if ( lblLaddername != null )
        {
            lblLaddername.text = player.playerName;
            lblLaddername.alignment = NGUIText.Alignment.Center;
            lblLaddername.transform.localPosition = Vector3.zero;
        }
    }
}
