/*
 * Builds the system-notice view under a root panel that is made on demand. ShowNotice adds a
 * title, reuses or creates the notice table and the detail button, fills the table with one
 * NoticeItem per mail in playerData.townhallSysNotice and repositions it. OnDisable destroys root,
 * which takes the table and the button with it, so Unity's null check sees them as gone and the
 * next call rebuilds them.
 */
using UnityEngine;

public class NoticeUI : MonoBehaviour
{
	public GameObject titlePrefab;
	public GameObject tablePrefab;
	public GameObject noticePrefab;
	public GameObject detailBtnPrefab;
	public GameObject tableNotice;
	public GameObject detailBtn;
	public GameObject root;

	void Start()
	{

	}

	void OnDisable()
	{
		if(root != null)
		{
			Destroy(root);
		}
	}

	public void ShowNotice()
	{
		UIPanel tPanel;
		if(root == null)
		{
			root = new GameObject();
			root.transform.parent = transform;
			root.transform.localScale = Vector3.one;
			root.transform.localPosition = Vector3.zero;

			tPanel = root.AddComponent<UIPanel>();
			// Requires a UIPanel on this object, because the root panel copies its depth.
			tPanel.depth = gameObject.GetComponent<UIPanel>().depth;
		}

		GameObject tTitle = Instantiate(titlePrefab) as GameObject;
		tTitle.transform.parent = root.transform;
		tTitle.transform.localScale = Vector3.one;
		tTitle.transform.localPosition = new Vector3(4f, 20f, 0f);
		tTitle.GetComponent<UILabel>().text = Localization.Get("NOTICE");

		if(tableNotice == null)
		{
			tableNotice = Instantiate(tablePrefab) as GameObject;
			tableNotice.transform.parent = root.transform;
			tableNotice.transform.localScale = Vector3.one;
			tableNotice.transform.localPosition = new Vector3(0f, -20f, 0f);
		}

		if(detailBtn == null)
		{
			detailBtn = Instantiate(detailBtnPrefab) as GameObject;
			detailBtn.transform.parent = root.transform;
			detailBtn.transform.localScale = Vector3.one;
			detailBtn.transform.localPosition = new Vector3(0f, -355, 0);
			UIButton tUIB = detailBtn.GetComponent<UIButton>();
			// The handler is bound by method name, so renaming OnDetailClicked stops the button
			// from reaching it.
			EventDelegate tED = new EventDelegate();
			tED.target = this;
			tED.methodName = "OnDetailClicked";
			tUIB.onClick.Add(tED);
		}

		System.Collections.Generic.List<Mail> tMailList = BaseGameEngine.GetController().playerData.townhallSysNotice;
		for(int i = 0; i < tMailList.Count; i++)
		{
			GameObject tNotice = Instantiate(noticePrefab) as GameObject;
			tNotice.transform.parent = tableNotice.transform;
			tNotice.transform.localScale = Vector3.one;
			tNotice.GetComponent<NoticeItem>().SetData(tMailList[i]);
		}
		// Lays out the newly added rows in the table.
		tableNotice.GetComponent<UITable>().Reposition();
	}
	
	/// <summary>
	/// Returns root in a one-element array; the entry is null before ShowNotice runs and after
	/// OnDisable.
	/// </summary>
	public GameObject[] CurrentItem()
	{
		GameObject[] tAllItemRoot = new GameObject[1];
		tAllItemRoot[0] = root;
		return tAllItemRoot;
	}

	public void OnDetailClicked()
	{
		BaseGameEngine.GetController().OnGotoTownHall(1);
	}

	void Update()
	{
		
	}
}
