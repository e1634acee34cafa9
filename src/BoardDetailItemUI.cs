/*
 * Fills one row of a detail list. It sets the row text, places one reward widget per reward in a
 * horizontal line under rewardRoot, and toggles the current and completed markers. A click on the
 * row is passed to whatever handler the owner put in OnDetailClick.
 */
using UnityEngine;

public class BoardDetailItemUI : MonoBehaviour {
	public UILabel		info;
	public UISprite		current;
	public UISprite		completed;
	public GameObject	rewardRoot;
	public GameObject	rewardPrefab;
	public float		rewardW = 60;
	public float		rewardScale = 0.45f;
	public delegate void OnClickDelegate();
	public OnClickDelegate OnDetailClick; 
	
	void Start () {}
	
	void Update () { }

	/// <summary>
	/// When aIsCenter is set, the first x centres the rewards on zero: 3 rewards of width 60 start
	/// at -90+30 = -60, giving -60, 0 and 60. Otherwise the rewards start at 30 and run right.
	/// Widgets are added without removing earlier ones.
	/// </summary>
	public void SetData(string aInfo, GameReward[] aReward, bool aIsCenter)
	{
		info.text = aInfo;
		float im_x = 0;
		if (aIsCenter)
		{
		  im_x = -aReward.Length*rewardW/2 + rewardW/2;
		}
		else
		{
		  im_x += rewardW/2;
		}
		for (int i = 0; i < aReward.Length; i++)
		{
			GameObject rewardItem = (GameObject)Instantiate(rewardPrefab);
			rewardItem.transform.parent = rewardRoot.transform;
			rewardItem.transform.localPosition = new Vector3(im_x + i*rewardW,0,0);
			rewardItem.transform.localScale = new Vector3(rewardScale,rewardScale,rewardScale);
			TownHallRewardUI rewardItemUI =rewardItem.GetComponent<TownHallRewardUI>();
			// Each reward card's click opens BoardUI's card detail view, so BoardUI.instance must
			// exist when this runs.
			rewardItemUI.Card.onClickFunc =BoardUI.instance.ShowDetailCard;
			rewardItemUI.Card.gameObject.AddComponent<UIWidget>().depth= 20;
			rewardItemUI.SetData(aReward[i],30,true);
		}
	}
	public void SetState(bool aIsCurrent, bool aIsCompleted)
	{
		if(current != null)
		{
			NGUITools.SetActive(current.gameObject, aIsCurrent);	
		}
		if(completed != null)
		{
			NGUITools.SetActive(completed.gameObject, aIsCompleted);	
		}
	}
	public void OnClick() {
		if (OnDetailClick != null) {
			OnDetailClick();
		}
	}
}
