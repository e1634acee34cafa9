/*
 * Shows a popup list of detail rows. SetData stores the rows, fades the panel in and grows the
 * background from height 100 to 800. Only when that height tween finishes are the rows built, in a
 * grid under detailRoot. Close is reached from a click on the panel or on any row. It disables the
 * row colliders, fades out and shrinks the background, and when that finishes it destroys the rows
 * and hides the panel. iInfo and iReward are read by the same index, and rows stop at the shorter
 * of the two.
 */
using UnityEngine;

public class BoardDetailUI : MonoBehaviour {
	public UISprite bg;
	public UILabel titleLab;
	
	public GameObject detailItemPrefab;
	public GameObject detailSmallItemPrefab;
	public GameObject detailRoot;
	
	public string[] iInfo; 
	public int[] 	iParam;
	public GameReward[][] iReward;
	public int		iCurrent;
	private bool	iRewardCenter;
	private int  	iColumn;
	private int		detailH = 160;
	private int		detailW = 150;
	void Start () {}
	
	void Update () {}
	
	public void SetData(string aTitle, string[] aInfo, GameReward[][] aReward, int tCurrent,int aColumn = 1, int aW = 150,int aH = 160, bool aRewardCenter = true)
	{
		gameObject.SetActive(true);
		collider.enabled = true;
		
		if(string.IsNullOrEmpty(aTitle))
			aTitle = string.Empty;

		titleLab.text = aTitle;
		iInfo = aInfo;
		iReward = aReward;
		iCurrent = tCurrent;
		iColumn = aColumn;
		iRewardCenter = aRewardCenter;
		detailW = aW;
		detailH = aH;

		TweenAlpha ta = TweenAlpha.Begin(gameObject,0.1f,1);
		ta.from = 0;
		ta.value = 0;
		TweenHeight tTH =TweenHeight.Begin(bg,0.2f,800);
		tTH.from = 100;
		tTH.value = 100;
		// The finish handler clears itself first, so a later Begin call that reuses the same tween
		// component does not build the list a second time.
		tTH.SetOnFinished(() => {

			tTH.SetOnFinished(new EventDelegate());
			CreatDetailList();
		});
	}

	private void CreatDetailList()
	{
    UIScrollView scroll =detailRoot.GetComponent<UIScrollView>();
		if (scroll != null) {
			scroll.ResetPosition();
		}
		float im_y = -detailH/2-50;//在中心点偏一点 要不看不到第一行
		// The starting x centres the grid on zero: 3 columns of width 150 give -225+75 = -150, so
		// the columns sit at -150, 0 and 150.
		float im_x = -detailW*iColumn/2 +detailW/2;
		for (int i = 0; i < iInfo.Length; i++)
		{
			if (i >= iReward.Length)
			{
				return;
			}
			GameObject go;
			if(iColumn > 1)
			{
			     go = Instantiate(detailSmallItemPrefab) as GameObject;
			}
			else
			{
				go = Instantiate(detailItemPrefab) as GameObject;
			}
			go.transform.parent = detailRoot.transform;
			go.transform.localPosition = new Vector3(im_x,im_y,0);
			go.transform.localScale = Vector3.one;
			go.SetActive(true);
			
			BoardDetailItemUI item =go.GetComponent<BoardDetailItemUI>();
			item.SetData(iInfo[i],iReward[i],iRewardCenter);
			item.OnDetailClick =Close;
			// Rows before iCurrent get only the completed marker and row iCurrent gets both. Later
			// rows keep whatever state their prefab has.
			if(i < iCurrent)
			{
				item.SetState(false, true);
			}
			else if(i == iCurrent)
			{
				item.SetState(true, true);
			}
			
			// Within a row, x moves right one cell. After every iColumn-th item, and after every
			// item when there is one column, x resets and y drops one cell height.
			if((i+1) % iColumn != 0 && iColumn > 1)
			{
				im_x += detailW;
			}
			else
			{
				im_x = -detailW*iColumn/2 + detailW/2;
				im_y -= detailH;
			}
		}
		if (scroll != null) {
			scroll.ResetPosition();
		}
	}
	private void ClearDetailList()
	{
		
		if(detailRoot != null && detailRoot.transform.childCount > 0)
		{
			for(int i=detailRoot.transform.childCount-1;i>=0;i--)
			{
				Destroy(detailRoot.transform.GetChild(i).gameObject);
			}
		}
	}
	private void DisabledClickList()
	{
		if(detailRoot != null && detailRoot.transform.childCount > 0)
		{
			for(int i=detailRoot.transform.childCount-1;i>=0;i--)
			{
				if(detailRoot.transform.GetChild(i).collider != null)
				{
					detailRoot.transform.GetChild(i).collider.enabled= false;
				}
			}
		}
	}
	
	public void OnClick()
	{
		Close();	
	}
	
	public void Close()
	{
		UIScrollView scroll =detailRoot.GetComponent<UIScrollView>();
		if (scroll != null) {
			scroll.ResetPosition();
		}
		DisabledClickList();
		TweenAlpha ta = TweenAlpha.Begin(gameObject,0.2f,0);
		ta.from = 1;
		ta.value = 1;
		
		TweenHeight tTH =TweenHeight.Begin(bg,0.2f,100);
		tTH.from = 800;	
		tTH.value = 800;
		// The list is destroyed and the object deactivated only after the shrink finishes, so the
		// rows stay visible during the close animation.
		tTH.SetOnFinished(() => {
			collider.enabled = false;
			tTH.SetOnFinished(new EventDelegate());
			ClearDetailList();
			
			gameObject.SetActive(false);
		});
	}
}
