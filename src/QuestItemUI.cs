/*
 * Fills one quest card from a GameQuest. It formats the info text by quest id, loads a background
 * texture by position, shows either a finished mark or the progress, and lays out the reward
 * icons.
 */
using UnityEngine;

public class QuestItemUI : MonoBehaviour {

	public GameQuest data;
	public UITexture bg;
	public UILabel title;
	public UILabel info;
	public UITexture image;
	public GameObject effect;
	public GameObject rewardRoot;
	public GameObject rewardPrefab;
	public float rewardW = 60;
	public float rewardScale = 0.45f;

	public UILabel progressLab;
	public GameObject finishedMark;
	
	void Start () {
	
	}

	void Update () {
	
	}

	public void SetData(GameQuest aData, int tBG){
		data = aData;
		title.text = data.name;
		info.text = data.info;

		// Ids 1 and 2 take progressMax. Id 3 takes a hero name, falling back to the param number.
		// Id 4 takes a category label for params 1 to 3, or an empty string otherwise. Ids 5 and 6
		// take a story instance name or the param. Other ids keep info unformatted.
		if(data.id == 1 || data.id == 2){
			info.text = string.Format(data.info, data.progressMax);
		}else if(data.id == 3){
			HeroTemplate tHero = GameLoader.Instance().GetHero(data.param);
			string tName = data.param.ToString();
			if(tHero != null)
			{
				tName = tHero.name;
			}
			info.text = string.Format(data.info, tName, data.progressMax);
		}else if(data.id == 4){
			string tType = string.Empty;
			if(data.param == 1)
			{
				tType = Localization.Get("Creatures");
			}else if(data.param == 2)
			{
				tType = Localization.Get("Spells");
			}else if(data.param == 3)
			{
				tType = Localization.Get("Equiments");
			}
			info.text = string.Format(data.info, tType, data.progressMax);
		}else if (data.id == 5 || data.id == 6) {
			GameInstanceItem tIIT = GameLoader.Instance().GetStoryInstance(data.param) as GameInstanceItem;
			if(tIIT != null)
			{
				info.text = string.Format(data.info, tIIT.name);
			}
			else
			{
				info.text = string.Format(data.info, data.param.ToString());
			}
		}

		if(bg != null)
		{
			// tBG is zero-based, so 0 loads quest_1.
			bg.mainTexture = GameLoader.Instance().LoadResTexture("MainMenu/quest_" + (tBG + 1));
			bg.width = 233;
			bg.height = 220;
		}
		// A finished quest shows the mark and hides the progress, the rewards root and the info
		// text.
		if(data.IsFinished)
		{
			finishedMark.SetActive(true);
			NGUITools.SetActive(progressLab.gameObject.transform.parent.gameObject, false);
			rewardRoot.SetActive(false);
			info.gameObject.SetActive(false);
			progressLab.gameObject.SetActive(false);
		}else
		{
			finishedMark.SetActive(false);
			NGUITools.SetActive(progressLab.gameObject.transform.parent.gameObject, true);
			progressLab.text = "" + aData.progress + "/" + aData.progressMax;
		}
		if(data.reward != null){
			// Icons are centred in slots of width rewardW: with 60 they sit at x 30, 90 and 150,
			// at y -30.
			float tStartX = rewardW / 2;
			for(int i = 0 ; i < data.reward.Length ; i++){
				GameObject rewardBg = Instantiate(rewardPrefab)as GameObject;
				rewardBg.transform.parent = rewardRoot.transform;
				rewardBg.transform.localPosition = new Vector3(tStartX + i * rewardW, -30f, 0);
				rewardBg.transform.localScale = new Vector3(rewardScale, rewardScale, rewardScale);
				TownHallRewardUI tMailReward = rewardBg.GetComponent<TownHallRewardUI>();
				// Adds a widget at depth 2 to the card image before SetData is called.
				tMailReward.Card.gameObject.AddComponent<UIWidget>().depth = 2;
				tMailReward.SetData(data.reward[i], 48, true);
			}
		}
	}
}
