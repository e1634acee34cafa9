/*
 * Shows one card's face and turns touch input on it into a long-press detail popup. Init loads the
 * texture named by the card's faceId under "RI/", and falls back to a default card texture when
 * that load returns null. A press sets the long-press flag and arms the shared
 * MatchUICard.PressTimer, which Update counts down; after half a second Update opens the detail
 * view. A horizontal drag of more than 150 units cancels the popup, and release calls
 * ShowCardDetailEnd and resets the state to 0.
 */
using UnityEngine;

public class MatchUICard2 : BaseMatchUISlot {

    MatchCard iCard;
    float iTimer;
    protected float iDragX;
    /// <summary>
    /// int.MinValue means no touch is tracked. Only the first press records a touch ID, so drags
    /// from any other touch are ignored.
    /// </summary>
    protected int mTouchID = int.MinValue;

    // Use this for initialization
    void Start () {
        iState = 0;
    }

    public void Init(MatchCard c_data) {
        iCard = c_data;
        iState = 0;
        UITexture temp_tex = GetComponent<UITexture>();
        temp_tex.mainTexture = GameLoader.Instance().LoadResTexture("RI/" + iCard.cBase.faceId);
        if (temp_tex.mainTexture == null) {
            temp_tex.mainTexture = GameLoader.Instance().LoadResTexture("RI/" + "RICARD");
        }
    }

    void OnPress( bool isDown )
    {
        if ( isDown )
        {
            // PressTimer is a static member on MatchUICard, so every card that uses it shares one
            // countdown.
            MatchUICard.PressTimer = 0.5f;
            iState |= AST_SLOT_LONGPRESSSTART;
            if ( mTouchID == int.MinValue )
            {
                mTouchID = UICamera.currentTouchID;
                iDragX = 0f;
            }
        }
        else if ( !isDown )
        {
            mTouchID = int.MinValue;
            UI_MAIN.ShowCardDetailEnd( iCard );
            MatchUICard.PressTimer = 0f;
            iState = 0;
        }
    }

    void OnDrag( Vector2 delta )
    {
        // A drag can cancel only while the state byte is 0 (pressing) or 1 (detail shown). Drag
        // deltas add up, so two 80-unit moves give 160, which passes 150 and cancels.
        if ( mTouchID == UICamera.currentTouchID && (iState&0xff) < 2 )
        {
            iDragX += delta.x;
            if ( Mathf.Abs( iDragX ) > 150f )
            {
                MatchUICard.PressTimer = 0f;
                UI_MAIN.ShowCardDetailEnd( iCard );
                iState = 2;
            }
        }
    }

    public override int GetCommandState()
    {
        return iState & 0xff;
    }

    public override void SetCommandState( int state )
    {
    }

    public override void ShowTextChange( int v1, int v2 )
    {
    }

    public override float DoEffectImm( int type, int step, Transform slot2, GameObject eff, GameObject next )
    {
        // Returns the same -2 that MatchUIGlobeEchant returns when no effect resource exists.
        return -2f;
    }

    public override int GetSizeType()
    {
        return 0;
    }

    // Update is called once per frame
    void Update () {
        if ( ( iState & AST_SLOT_LONGPRESSSTART ) == AST_SLOT_LONGPRESSSTART )
        {
            MatchUICard.PressTimer -= Time.deltaTime;
            if ( MatchUICard.PressTimer <= 0f )
            {
                UI_MAIN.ShowCardDetail( iCard, transform.position );
                MatchUICard.PressTimer = 0f;
                // Sets the state to 1, a value OnDrag still accepts, so the open popup can still
                // be dragged away.
                iState = 1;
            }
        }
    }
}
