/*
 * Lays out the player's quests as a grid of cards under a root panel that is made on demand, two
 * per row, using the shared static sizes. OnDisable destroys the root.
 */
using UnityEngine;

public class QuestUI : MonoBehaviour
{
	public static int questColumn = 2;
	public static int questH = 190;
	public static int questW = 220;
	public GameObject titlePrefab;
	public GameObject questPrefab;
	public GameObject root;
	
	void Start()
	{
		
	}

	void Update()
	{
		
	}

	void OnDisable()
	{
		if(root != null)
		{
			Destroy(root);
		}
	}
	
	public void ShowQuest()
	{
		UIPanel tPanel;
		if(root == null)
		{
			root = new GameObject();
			root.transform.parent = transform;
			root.transform.localScale = Vector3.one;
			root.transform.localPosition = Vector3.zero;

			tPanel = root.AddComponent<UIPanel>();
			tPanel.depth = gameObject.GetComponent<UIPanel>().depth;
		}
		GameQuest[] tAllQuest = GameLoader.Instance().GetMyQuest(); 

		GameObject tTitle = Instantiate(titlePrefab) as GameObject;
		tTitle.transform.parent = root.transform;
		tTitle.transform.localScale = Vector3.one;
		tTitle.transform.localPosition = new Vector3(4f, 20f, 0f);
		tTitle.GetComponent<UILabel>().text = Localization.Get("DAILYQUEST");

		// The halves use integer division: with the title at (4, 20), the first card lands at x 4
		// - 110 = -106 and y 20 - 95 - 50 = -125.
		float posY = tTitle.transform.localPosition.y - questH / 2 - 50;
		float posX = tTitle.transform.localPosition.x - questW / 2;
		for(int i=0; i<tAllQuest.Length; i++){
			if(tAllQuest[i] == null)
			{
				continue;
			}
			GameObject tQuestObj = Instantiate(questPrefab) as GameObject;
			tQuestObj.transform.parent = root.transform;
			tQuestObj.transform.localPosition = new Vector3(posX, posY, 0);
			tQuestObj.transform.localScale = Vector3.one;
			tQuestObj.SetActive(true);
			QuestItemUI tQuestItem = tQuestObj.GetComponent<QuestItemUI>();
			// The array index also picks the card's background texture.
			tQuestItem.SetData(tAllQuest[i], i);

			// Wrapping follows the array index, not the number of cards placed: index 0 moves
			// right by questW, and index 1 returns to the first column and drops by questH.
			if((i+1) % questColumn !=0)
			{
				posX += questW;
			}else
			{
				posX = tTitle.transform.localPosition.x - questW / 2;
				posY -= questH;
			}
		}
	}

	/// <summary>
	/// Returns root in a one-element array; the entry is null before ShowQuest runs.
	/// </summary>
	public GameObject[] CurrentItem()
	{
		GameObject[] tAllItemRoot = new GameObject[1];
		tAllItemRoot[0] = root;
		return tAllItemRoot;
	}
}
