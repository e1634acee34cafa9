/*
 * Shows the key placed in the middle of the opening screen, using the same texture set and glow
 * colours as the draggable keys. It passes clicks to OpenCardsUI.OnMidKeyClick, which acts only
 * while opened cards are shown.
 */
using UnityEngine;

public class OpenKeyUIKeyClone : MonoBehaviour
{
	public UITexture sprKey;
	public ParticleSystem parEff;
    /**<资源引用.0:白玉1:青金2:紫皇3:黄泉 */
	public Texture[] usedTexTemp;
    
    private OpenCardsUI iParentUI;
    
    public void Init(int packge, OpenCardsUI p_ui)
    {
        iParentUI = p_ui;
        // Init must run before a click, since OnClick calls the parent UI stored here.
        int baseIndex = packge;
        
		sprKey.mainTexture = usedTexTemp[baseIndex];
		parEff.startColor = OpenCardsKeyItem.GLOW_COLOR[baseIndex];
    }
    
    private void OnClick()
    {
        iParentUI.OnMidKeyClick();
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
