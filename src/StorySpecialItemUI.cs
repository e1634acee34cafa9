/*
 * Fills one special-stage card from its data entry and builds a row of stage markers beneath it.
 * SetData looks the full config up again through GameLoader by id, then shows the title, the
 * picture, an optional effect prefab and a remaining-count label. It then instantiates one
 * StorySpecialItemProgressUI per sub-stage, highlighting the current one and giving it the boss
 * HP. SetHighlight swaps the frame sprites and toggles the effect root, and it acts only after
 * SetData has stored non-null data.
 */
using UnityEngine;

public class StorySpecialItemUI : MonoBehaviour
{
	public GameInstanceSpecialItem data;

	public UISprite boundL;
	public UISprite boundR;
	public UISprite boundT;
	
	public GameObject nullMark;
	public UILabel title;
	
	public UITexture image;
	public GameObject progressRoot;
	public GameObject progressPrefab;
	public int progressPW = 72;

	public GameObject countRoot;
	public UILabel count;
	
	public GameObject finishedMark;
	public GameObject effect;
	
	public bool isHighlight = false;
	
	void Start () 
	{
	}
	
	void Update ()
	{
	}

	public void SetData(GameInstanceSpecialItem aData)
	{
		data = aData;
		
		if(data != null)
		{
			nullMark.SetActive(false);
			
			NGUITools.SetActive(boundL.gameObject, true);
			NGUITools.SetActive(boundR.gameObject, true);
			NGUITools.SetActive(boundT.gameObject, true);
			
			NGUITools.SetActive(title.gameObject, true);
			title.text = data.name;
			
			NGUITools.SetActive(image.gameObject, true);
			
			// Count, currentID, bossHP and subId are all read from this looked-up entry rather
			// than from aData.
			GameInstanceSpecialItem tmpConf = GameLoader.Instance().GetStoryInstance(data.id) as GameInstanceSpecialItem;
			
			if(!string.IsNullOrEmpty(tmpConf.picture))
			{
				Texture tmpImgEffect = GameLoader.Instance().LoadResTexture("RUU/" + tmpConf.picture);
				if(tmpImgEffect == null)
				{
					tmpImgEffect = GameLoader.Instance().LoadResTexture("RUU/eIB4000100");
				}
				image.mainTexture = tmpImgEffect;
			}
			if(!string.IsNullOrEmpty(tmpConf.picName))
			{
				GameObject tmpPrefab = BaseGameEngine.GetController().resourceManager.LoadPrefab(tmpConf.picName, "RUU/");
				// A missing prefab falls back to a default effect; if that also fails to load, no
				// effect object is created.
				if(tmpPrefab == null)
				{
					tmpPrefab = BaseGameEngine.GetController().resourceManager.LoadPrefab("eEB4000100", "RUU/");
				}
				if(tmpPrefab != null)
				{
					// The effect is parented under the effect root, which is deactivated just
					// below, so it shows only once SetHighlight(true) turns that root on.
					GameObject tmpMark = Instantiate(tmpPrefab) as GameObject;
					
					tmpMark.transform.parent = effect.transform;
					tmpMark.transform.localPosition = new Vector3(0, 0, 0);
					tmpMark.transform.localEulerAngles = Vector3.zero;
					
					UIEffectSize tmpEffSize = tmpMark.GetComponent<UIEffectSize>();
					if(tmpEffSize != null)
					{
						tmpEffSize.Resize(1);
					}
					else
					{
						tmpMark.transform.localScale = Vector3.one;
					}
					
					tmpMark.SetActive(true);
				}
			}
			if(effect != null)
			{
				effect.SetActive(false);
			}
			
			// Shows the remaining uses as countMax - count; when the count has reached the
			// maximum, the number is wrapped in NGUI colour tags and drawn red, e.g. countMax 3
			// and count 3 give [ff0000]0[-].
			if(tmpConf.countMax > 0)
			{
				countRoot.SetActive(true);
				count.text = string.Empty;
				if(tmpConf.countMax <= tmpConf.count)
				{
					count.text += "[ff0000]";
				}
				count.text += (tmpConf.countMax - tmpConf.count).ToString();
				if(tmpConf.countMax <= tmpConf.count)
				{
					count.text += "[-]";
				}
			}
			else
			{
				countRoot.SetActive(false);
			}
			
			if(tmpConf.subId != null && tmpConf.subId.Length > 0)
			{
				for(int i = 0; i < tmpConf.subId.Length; i++)
				{
					GameInstanceItem enemy = GameLoader.Instance().GetStoryInstance(tmpConf.subId[i]) as GameInstanceItem;
					if(enemy == null)
					{
						// Ids that don't resolve to a GameInstanceItem are skipped, but the index
						// i still advances, so a gap is left in the row.
						continue;
					}

					GameObject tmpProgress = Instantiate(progressPrefab) as GameObject;
					tmpProgress.transform.parent = progressRoot.transform;
					// Markers run left to right at x = 40 + i * progressPW; with the default 72,
					// the third marker (i = 2) sits at 184.
					tmpProgress.transform.localPosition = new Vector3(40 + i * progressPW, 0, 0);
					tmpProgress.transform.localEulerAngles = Vector3.zero;
					tmpProgress.transform.localScale = Vector3.one;
					tmpProgress.SetActive(true);

					StorySpecialItemProgressUI tmpUI = tmpProgress.GetComponent<StorySpecialItemProgressUI>();
					
					// The portrait comes from the first enemy id of the sub-stage.
					tmpUI.SetIcon(enemy.enemyID[0]);
					// The final frame goes to the marker at the last subId index; if that id was
					// skipped, no marker gets it.
					if(i == tmpConf.subId.Length - 1)
					{
						tmpUI.SetFinal(true);
					}
					else
					{
						tmpUI.SetFinal(false);
					}
					
					// The current stage is highlighted and shows the boss HP when bossHP is zero
					// or more; every other marker gets -1, which hides its HP label.
					if(tmpConf.subId[i] == tmpConf.currentID)
					{
						tmpUI.SetHighlight(true);
						if(tmpConf.bossHP >= 0)
						{
							tmpUI.SetHP(tmpConf.bossHP);
						}
					}
					else
					{
						tmpUI.SetHighlight(false);
						tmpUI.SetHP(-1);
					}
				}
			}
		}
		else
		{
			// With no data the card shows only the empty marker.
			nullMark.SetActive(true);
			
			NGUITools.SetActive(boundL.gameObject, false);
			NGUITools.SetActive(boundR.gameObject, false);
			NGUITools.SetActive(boundT.gameObject, false);
			
			NGUITools.SetActive(title.gameObject, false);
			title.text = string.Empty;
			
			NGUITools.SetActive(image.gameObject, false);
			countRoot.SetActive(false);
		}
	}
	
	public void SetHighlight(bool aIsHighlight)
	{
		// Calls are ignored while the card is empty, so the highlight state changes only on filled
		// cards.
		if(data != null)
		{
			isHighlight = aIsHighlight;
			if(isHighlight)
			{
				boundL.spriteName = "pve_k2";
				boundR.spriteName = "pve_k2";
				boundT.spriteName = "pve_k4";
				if(effect != null)
				{
					effect.SetActive(true);
				}
			}
			else
			{
				boundL.spriteName = "pve_k1";
				boundR.spriteName = "pve_k1";
				boundT.spriteName = "pve_k3";
				if(effect != null)
				{
					effect.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// NGUI calls this on click; the selection is handed to a UICentClickStory on the same object
	/// if one is attached.
	/// </summary>
	private void OnClick()
	{
		UICentClickStory tmpClick = this.gameObject.GetComponent<UICentClickStory>();
		if(tmpClick != null)
		{
			tmpClick.OnSelected();
		}
	}
}
