/*
 * Shows one avatar choice as a toggle: Init loads texture "RTA/TA"+id, or a placeholder if
 * missing, into both textures. When the toggle turns on, the id goes to the parent UI.
 */
using UnityEngine;

public class AvatarItemUI : MonoBehaviour {
	public UITexture textureOrg;
	public UITexture textureHig;
	private int iItemId;
	private UserSetInfoUI iParent;

	public int itemId{
		get{
			return iItemId;
		}
	}

	public void Init(int id,UserSetInfoUI p_ui){
		iItemId = id;
		iParent = p_ui;
		Texture tex = GameLoader.Instance().LoadResTexture(
			string.Format("RTA/TA{0:D}",id)
		);
		if(tex==null){
			tex = GameLoader.Instance().LoadResTexture(
				"RTA/RTATEMP"
			);
		}
		textureOrg.mainTexture = tex;
		textureHig.mainTexture = tex;
	}

	public void OnSelfStautChanged(){
		if(GetComponent<UIToggle>().value){
			iParent.OnSelectId(iItemId);
		}
	}
}
