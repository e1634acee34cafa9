/*
 * Animates a two-part door by tweening the widths of goLeft and goRight together. SetDoor maps a
 * state out of maxState to a width of 146 × state / maxState, and each tween starts from its
 * widget's current width. OpenDoor drives the door to full width and CloseDoor to zero. Both treat
 * an unset max as 1.
 */
using UnityEngine;

public class MatchUIPDoor : MonoBehaviour
{
    public GameObject goLeft;
    public GameObject goRight;
    byte iCurrentState = 0;
    byte iMaxState = 0;

    public void CloseDoor()
    {
        if (iMaxState == 0)
        {
            iMaxState = 1;
        }
        SetDoor(0, iMaxState);
    }

    public void OpenDoor()
    {
        if ( iMaxState == 0 )
        {
            iMaxState = 1;
        }
        SetDoor( iMaxState, iMaxState );
    }



    public void SetDoor( byte state, byte maxState )
    {
        // A call with the same state and max as stored does nothing. A maxState of 0 is stored,
        // and the call returns without tweening.
        if ( iCurrentState != state || iMaxState != maxState )
        {
            iMaxState = maxState;
            if ( maxState == 0 )
            {
                return;
            }
            iCurrentState = state;

            // Only the width uses the clamped state; iCurrentState keeps the value passed in.
            if ( state > maxState )
            {
                state = maxState;
            }
            
            // Integer division, so state 1 of 3 gives 146 / 3 = 48.
            int len = (146 * state) / maxState;

            TweenWidth temp_tx_l = goLeft.GetComponent<TweenWidth>();
            TweenWidth temp_tx_r = goRight.GetComponent<TweenWidth>();

            temp_tx_l.from = goLeft.GetComponent<UIWidget>().width;
            temp_tx_r.from = goRight.GetComponent<UIWidget>().width;

            temp_tx_l.to = len;
            temp_tx_r.to = len;

            temp_tx_l.ResetToBeginning();
            temp_tx_r.ResetToBeginning();

            temp_tx_l.PlayForward();
            temp_tx_r.PlayForward();
        }
    }
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
