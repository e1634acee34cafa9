/*
 * Builds copies of live match UI objects (player avatars, skill buttons, hand cards and field
 * cards) under a guide's step containers so a tutorial overlay can show them. Each helper
 * instantiates the source and parents the copy under the given container. It then copies world
 * position and local scale and rotation, and removes the UIPanel and match behaviour components so
 * the copy is only a visual. Subclasses call these helpers from InitUI after base.InitUI has
 * filled in the step containers and match references.
 */
using UnityEngine;

public class BaseDynamicGuide : GuildUI {

	void Start () {

	}
	public override void InitUI (INetEngine engine, int level, int step)
	{
		base.InitUI (engine, level, step);
	}
	protected void SetStepUI(){

	}
	protected void SetPlayerAvatars(GameObject go, MatchUIPlayer iPlayer){

		// The copy is parented first and then given the source's world position, so it appears in
		// the same screen spot as the original while scale and rotation carry over as local
		// values.
		GameObject tempObj = Instantiate(iPlayer.gameObject) as GameObject;
		tempObj.transform.parent = go.transform;
		tempObj.transform.position = iPlayer.transform.position;
		tempObj.transform.localScale = iPlayer.transform.localScale;
		tempObj.transform.localEulerAngles  = iPlayer.gameObject.transform.localEulerAngles;

		//胶贸拌幂开烹
		UIPanel panel = tempObj.GetComponent<UIPanel>();
		// Removing the copied UIPanel lets the copy's widgets be drawn by a panel above it in the
		// container instead of by a panel of their own.
		if(panel != null){
			GameObject.Destroy(panel);
		}

		//酒聪档 铰农傈俊 UIMacthPlayer 胶农赴飘 力芭
		MatchUIPlayer temp = tempObj.GetComponent<MatchUIPlayer>();
		if(temp != null){
			temp.lblHP= iPlayer.lblHP;
		}
		// Removing the behaviour leaves only the visual hierarchy, so the copy stops acting as a
		// match player; lblHP is handed over from the source just before that.
		GameObject.Destroy(temp);
	}
	protected void SetMatchSkills(GameObject go, GameObject iSkill){

		if(iSkill != null){
			GameObject tempObj = Instantiate(iSkill) as GameObject;
			tempObj.transform.parent = go.transform;
			tempObj.transform.position = iSkill.transform.position;
			tempObj.transform.localScale = iSkill.transform.localScale;
			tempObj.transform.localEulerAngles = iSkill.transform.localEulerAngles;

			//胶贸拌幂开烹
			UIPanel panel = tempObj.GetComponent<UIPanel>();
			if(panel != null){
				GameObject.Destroy(panel);
			}

			MatchUIPSkill temp = tempObj.GetComponent<MatchUIPSkill>();
			if(temp != null){
				// Highlights the skill's selection marker. Depth 50 on the marker and on every
				// child widget lifts them above lower-depth widgets, and they are tinted green at
				// 75% opacity.
				temp.selectFlag.SetActive(true);
				temp.selectFlag.GetComponent<UIWidget>().depth = 50;
				UIWidget[] widgets = temp.selectFlag.GetComponentsInChildren<UIWidget>();
				foreach(UIWidget iWidget in widgets){
					iWidget.depth = 50;
					iWidget.color = Color.green;
					iWidget.alpha = 0.75f;
				}
				GameObject.Destroy(temp);
			}
		}
	}
	protected void SetPlayerHands(GameObject go, GameObject card1 = null){

		if(card1 != null){
			GameObject tempObj = Instantiate(card1) as GameObject;
			tempObj.transform.parent = go.transform;
			tempObj.transform.position = card1.transform.position;
			tempObj.transform.localScale = card1.transform.localScale;
			tempObj.transform.localEulerAngles  = card1.transform.localEulerAngles;
			
			//胶贸拌幂开烹
			UIPanel panel = tempObj.GetComponent<UIPanel>();
			if(panel != null){
				GameObject.Destroy(panel);
			}

			MatchUICard temp = tempObj.GetComponent<MatchUICard>();
			if(temp != null){
				GameObject.Destroy(temp);
			}
		}
	}
	protected void SetPlayerCreaters(GameObject go, GameObject[] iCard){

		// A null array does nothing, and each element is copied independently with the same panel
		// and card-behaviour stripping as SetPlayerHands.
		if(iCard != null){
			foreach(GameObject Creater in iCard){
				GameObject tempObj = Instantiate(Creater) as GameObject;
				tempObj.transform.parent = go.transform;
				tempObj.transform.position = Creater.transform.position;
				tempObj.transform.localScale = Creater.transform.localScale;
				tempObj.transform.localEulerAngles  = Creater.transform.localEulerAngles;

				//胶贸拌幂开烹
				UIPanel panel = tempObj.GetComponent<UIPanel>();
				if(panel != null){
					GameObject.Destroy(panel);
				}
				
				//垦歹 贸府开 碍拜 贸府, UI 包访档 力芭
				MatchUICard temp = tempObj.GetComponent<MatchUICard>();
				if(temp != null){
					GameObject.Destroy(temp);
				}
			}
		}
	}

	protected void SetTweenCard(GameObject go, GameObject iCard, bool isTween = false){

		GameObject tempObj = (GameObject)Instantiate(iCard);
		tempObj.transform.parent = go.transform;
		tempObj.transform.position = iCard.transform.position;
		tempObj.transform.localScale = iCard.transform.localScale;
		// Unlike the other helpers, the rotation is reset to zero so the card copy always faces
		// front, whatever the source's tilt.
		tempObj.transform.localEulerAngles = Vector3.zero;
	
		//汲疙 及侥 勤俺墨飘 贸府
		MatchUICard card = tempObj.GetComponent<MatchUICard>();
		// Before the card behaviour is removed, the copy shows frames[0], the description and
		// mFrames[4], and the frames[1] collider is disabled so the copy takes no clicks through
		// it.
		if(card != null){
			card.frames[0].SetActive(true);
			card.cardDesc.gameObject.SetActive(true);
			card.mFrames[4].gameObject.SetActive(true);		
			card.frames[1].GetComponent<BoxCollider>().enabled = false;
			GameObject.Destroy(card);
		}
		//漂沥妮捞绢 力芭
		UIPanel panel = tempObj.GetComponent<UIPanel>();
		if(panel != null){
			GameObject.Destroy(panel);
		}
		// The copy is activated explicitly, so an inactive source still gives a visible copy.
		tempObj.SetActive(true);

		// The copy reuses a TweenPosition it already has or gets a new one, and slides from its
		// current local position to (5, 50, 150) over 0.6 seconds.
		if(isTween){
			TweenPosition tween = tempObj.GetComponent<TweenPosition>();
			if(tween == null){
				tween = tempObj.AddComponent<TweenPosition>();
			}
			
			tween.from = tempObj.transform.localPosition;
			tween.to = new Vector3(5,50,150);
			tween.duration = 0.6f;
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
}
