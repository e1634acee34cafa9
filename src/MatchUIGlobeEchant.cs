/*
 * Shows a global enchantment in a match slot. Init looks up the card template and instantiates its
 * effect prefab under this transform with a zeroed local transform. It then fills whichever
 * description texture and labels are assigned and enables the collider. Pressing toggles the
 * description panel through the AST_SLOT_DRAGED bit, except while the state byte is 17.
 * DoEffectImm plays effects through UI_MAIN.effManager and reports the outcome as a coded float.
 */
using UnityEngine;

public class MatchUIGlobeEchant : BaseMatchUISlot {
    GameObject iEchantObj;

    public GameObject globeEchantDesc;
    public UITexture texDesc;
    public UILabel lblDesc;
    public UILabel lblName;

    // Use this for initialization
    void Start () {
    }

    public void Init(int echant, int slot) {

        iMatchId = slot;

        CardTemplate temp_ct = GameLoader.Instance().GetGameCard(echant);
        

        // The prefab is named by the template's headSprite. If it fails to load, no effect object
        // is created, but the texture and labels are still filled.
        GameObject temp_obj = BaseGameEngine.GetController().resourceManager.LoadPrefab( temp_ct.headSprite, "Effects/UI/" );
        if ( temp_obj != null )
        {
            iEchantObj = Instantiate( temp_obj ) as GameObject;
            iEchantObj.transform.parent = transform;
            iEchantObj.transform.localPosition = Vector3.zero;
            iEchantObj.transform.localEulerAngles = Vector3.zero;
            iEchantObj.transform.localScale = Vector3.one;

            NGUITools.SetActive(iEchantObj, true);
        }

        if ( texDesc != null )
        {
            // The path appends faceId in decimal, so faceId 12 loads "Skills/TGE12".
            texDesc.mainTexture = GameLoader.Instance().LoadResTexture( string.Format( "Skills/TGE{0:D}", temp_ct.faceId ) );
        }
        if ( lblDesc != null )
        {
            lblDesc.text = temp_ct.desc;
        }
        if ( lblName != null )
        {
            lblName.text = temp_ct.name;
        }

        if ( collider != null )
        {
            collider.enabled = true;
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

    void OnPress( bool isDown )
    {
        // A state byte of 17 blocks press handling entirely.
        if ( ( iState & 0xff ) != 17 )
        {
            if ( isDown )
            {
                // Testing the bit first means a repeated press-down does nothing. Release XORs the
                // bit only when it is set, which always clears it.
                if ( ( iState & AST_SLOT_DRAGED ) == 0 )
                {
                    iState |= AST_SLOT_DRAGED;

                    NGUITools.SetActive( globeEchantDesc, true );
                }
            }
            else if ( ( iState & AST_SLOT_DRAGED ) != 0 )
            {

                iState ^= AST_SLOT_DRAGED;
                NGUITools.SetActive(globeEchantDesc, false);
            }
        }
    }

    /// <summary>
    /// Returns the effect time when PlayEffect leaves an object in temp_obj. It returns -3 when
    /// there is no object but the wait index is 0 or more, -1 otherwise, and -2 when the type and
    /// step have no effect resource.
    /// </summary>
    public override float DoEffectImm( int type, int step, Transform slot2, GameObject eff, GameObject next )
    {
        string temp_res = UI_MAIN.effManager.GetEffect( type, step );
        if ( temp_res != null )
        {
            GameObject temp_obj = eff;
            int temp_wait = -1;
            float temp_time = 0f;
            UI_MAIN.effManager.PlayEffect( type, step, transform, ref temp_time, ref temp_obj, ref temp_wait, slot2, 0, next );
            if ( temp_obj != null )
            {
                return temp_time;
            }
            else if ( temp_wait >= 0 )
            {
                return -3f;
            }
            return -1f;
        }
        return -2f;
    }

    public override int GetSizeType()
    {
        return 1;
    }

    // Update is called once per frame
    void Update () {
    }
}
