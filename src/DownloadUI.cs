/*
 * Runs the resource download screen. Init shows the download prompt with optional rewards, guide
 * text and a rotating background. InitProgress switches to progress mode, and PackgeDownloaded
 * records the current request and the number of packages done, which Update turns into a fill
 * amount and a percentage. The background keeps cycling because each transition's callback queues
 * the next one.
 */
using UnityEngine;

public class DownloadUI : MonoBehaviour {
	public UISprite processBar;
    public UILabel downloadStr;
	public GameObject progress;
	public UIButton csBtn;
	public UITextureTransition backTexture;
	public GameObject back;
	public UILabel percentStr;
	public GameObject downloadNotice;
	public UIButton downloadSure;
	public UIButton downloadLater;
	public UILabel donwloadInfo;
	public GameObject guidMark;
    public GameObject downloadReward;
    public GameObject rewardPrefab;
    public GameUICard detailCard;

	public float backChangeTime = 10;
	public float backDuration = 5;

    public float rewardW = 90;
	int pakCount;
	WWW dowloadProcess;
	int dowloadCount;

	float iTimer;
	int iBackImg;
	/// <summary>
	/// Fades the notice in over 0.5 seconds and picks the first background by whether rewards are
	/// given.
	/// </summary>
	public void Init(bool aShowBackground, bool aIsGuide,GameReward[] aReward)
	{
		iTimer = 0;
		NGUITools.SetActive(downloadNotice, true);
		TweenAlpha a = TweenAlpha.Begin(downloadNotice, 0.5f, 2);
		a.value = 0;
        if (aReward != null && aReward.Length > 0)
        {
            iBackImg = 215;
            NGUITools.SetActive(downloadReward, true);
            // Centres the reward row, e.g. 3 rewards at width 90 start at -90 and sit at -90, 0
            // and 90.
            var ips = -aReward.Length * rewardW / 2 + rewardW/2;
            for (int i = 0;i < aReward.Length;i++)
            {
                var rw = (GameObject)Instantiate(rewardPrefab);
                rw.transform.parent = downloadReward.transform;
                rw.transform.localPosition = new Vector3(ips + i * rewardW, -60, 0);
                rw.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                var crespcr = rw.GetComponent<TownHallRewardUI>();
                crespcr.Card.onClickFunc = ShowDetailCard;
                crespcr.Card.gameObject.AddComponent<UIWidget>().depth = 2;
                crespcr.SetData(aReward[i],24);
            }
        }
        else
        {
            iBackImg = 142;
            NGUITools.SetActive(downloadReward, false);
        }
		if (aIsGuide) {
			donwloadInfo.text = Localization.Get ("U000001");
			NGUITools.SetActive (guidMark, true);
		} else {
			donwloadInfo.text = Localization.Get ("U000002");
			NGUITools.SetActive (guidMark, false);

		}
		if (aShowBackground) {
			NGUITools.SetActive (back, true);
            var tia = TweenAlpha.Begin(back, 0.5f, 1.2f);
            tia.value = 0;
			backTexture.SetCurrentTexture (GameLoader.Instance ().LoadResTexture ("RI/" + iBackImg));
			ChangeTexture();
		} else {
			NGUITools.SetActive (back, false);

		}
        // Integer screen maths, e.g. width 1280 gives 640 - 128 = 512 pixels, scaled into UI units
        // by pixelSizeAdjustment.
        float downloadLaterXPos = BaseGameEngine.GetController().uiRoot.GetComponent<UIRoot>().pixelSizeAdjustment * (Screen.width / 2 - Screen.width / 10);
        downloadLater.gameObject.transform.localPosition = new Vector3(downloadLaterXPos, downloadLater.gameObject.transform.localPosition.y, downloadLater.gameObject.transform.localPosition.z);
        csBtn.gameObject.transform.localPosition = new Vector3(downloadLaterXPos, csBtn.gameObject.transform.localPosition.y, csBtn.gameObject.transform.localPosition.z);

		EventTracking.Event(EventTracking.GameEvent.Download);
	}

	/// <summary>
	/// Fades the notice out and hides its buttons. dowloadCount = -1 keeps Update idle until the
	/// first PackgeDownloaded.
	/// </summary>
	public void InitProgress(int count)
	{
		TweenAlpha a = TweenAlpha.Begin(downloadNotice, 0.5f, 0);
		a.value = 1;
		NGUITools.SetActive(downloadSure.gameObject, false);
		NGUITools.SetActive(downloadLater.gameObject, false);
		dowloadProcess = null;
		pakCount = count;
		dowloadCount = -1;
		NGUITools.SetActive(progress, true);
		percentStr.text = "0%";

		EventTracking.Event(EventTracking.GameEvent.DownloadStart);
	}
	
	/// <summary>
	/// d_count is the number of packages already finished; prowww is the one in progress and must
	/// be non-null for Update.
	/// </summary>
	public void PackgeDownloaded(WWW prowww, int d_count)
	{
		dowloadProcess = prowww;
		dowloadCount = d_count;
	}
	/// <summary>
	/// When the random pick equals the current image, the next entry is taken, wrapping to 0, so
	/// one image never shows twice in a row.
	/// </summary>
	int RandomBackgroundID()
	{
        int[] bgList = { 34, 93, 118, 122, 142, 144,206, 215, 240, 317, 364, 522 };
		int rn = Random.Range(0, bgList.Length);
		if (bgList [rn] == iBackImg) {
			rn++;
			if (rn >= bgList.Length) {
				rn = 0;
			}
		}
		iBackImg = bgList [rn];
		return iBackImg;
	}
	/// <summary>
	/// Passes itself as the completion callback, so each transition schedules the next.
	/// </summary>
	void ChangeTexture()
	{
		backTexture.SetNextTexture(GameLoader.Instance().LoadResTexture("RI/" + RandomBackgroundID()), backDuration, backChangeTime, ChangeTexture);
	}
    /// <summary>
    /// Opens the detail view only for a non-negative card id and when detailCard is assigned.
    /// </summary>
    public void ShowDetailCard(GameObject obj)
    {

        var cobj = obj.GetComponent<GameUICard>();
        int cid = cobj.GetCardId();
        if (cid >= 0 && detailCard != null)
        {
            detailCard.InitCard(cid);
            NGUITools.SetActive(detailCard.gameObject, true);
        }
    }
    public void OnDetailCardEnd()
    {
        NGUITools.SetActiveSelf(detailCard.gameObject, false);
    }
    public void OnCustomerSupport()
    {
        BaseGameEngine.GetController().OnCustomerSupport();
    }
    // Use this for initialization
    void Start () {
	
	}
	
    /// <summary>
    /// Overall progress is (current progress + finished count) / pakCount, e.g. 4 packages with 1
    /// done and the current one at 0.5 gives 0.375.
    /// </summary>
    void Update()
    {
        if (pakCount > 0 && dowloadCount >= 0)
        {
            float f = 1f / pakCount;
            float p = (dowloadProcess.progress + dowloadCount) * f;
            processBar.fillAmount = p;
            percentStr.text =string.Format("{0:P}",p);
        }
    }
}
