/*
 * Builds the list of friend cards on the preparation screen. Init destroys any previous entries,
 * adds one entry for each friend that has a friend card, records whether any were added, clears
 * the selection and makes a click on the detail card hide it. Entries report clicks back through
 * OnListCardClicked, which toggles the highlight, and ShowDetailCard fills and shows the detail
 * card.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrepareFriendCardListUI : MonoBehaviour {

    public GameUICard detailCard;
    public Transform scrCardList;

    public PrepareFriendCardUI currFriendCard;

    public bool haveFriendCard;
    public GameObject friendCardPrefab;

    private List<PrepareFriendCardUI> iDeckList;                    // 牌组中的卡牌列表
    
    public float startCardY = 124;

    private Color[] COLORSET = {Color.black,Color.white};

    // Use this for initialization
    void Start () {
        
    }
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 界面跳转进入时调用，刷新右侧卡牌列表
    /// </summary>
    public void Init() {
        haveFriendCard = false;
        // Old entries are destroyed so repeated Init calls do not stack duplicate cards under the
        // list.
        if(iDeckList != null) {
            foreach(PrepareFriendCardUI oldCard in iDeckList) {
                if(oldCard != null) Destroy(oldCard.gameObject);
            }
        }
        iDeckList = new List<PrepareFriendCardUI>();

        foreach(GameFriend gf in BaseGameEngine.GetController().playerData.friendsData.Values) {
            // A friendCardTID of 0 means the friend has no card, so no entry is made for that
            // friend.
            if(gf.friendCardTID != 0) {
                AddCard(gf);
                haveFriendCard = true;
            }
        }
        currFriendCard = null;

        detailCard.onClickFunc = OnDetailCardClicked;
    }

    /// <summary>
    /// 添加卡片
    /// </summary>
    /// <param name="aGF"></param>
    public void AddCard(GameFriend aGF) {
        int i = iDeckList.Count;
        GameObject go = Instantiate(friendCardPrefab) as GameObject;
        PrepareFriendCardUI fc = go.GetComponent<PrepareFriendCardUI>();
        fc.Init(aGF, this, false);
        fc.transform.parent = scrCardList;
        fc.transform.localScale = Vector3.one;

        UIWidget pUIWidget = go.GetComponent<UIWidget>();
        if(pUIWidget != null)
        {
            pUIWidget.leftAnchor.target = BaseGameEngine.GetController().uiRoot.transform;
            pUIWidget.rightAnchor.target = BaseGameEngine.GetController().uiRoot.transform;
        }
        NGUITools.SetActive(fc.gameObject, true);

        iDeckList.Add(fc);
        // Entries stack downward 49 units apart from startCardY: with the default 124 the first
        // three sit at y 124, 75 and 26.
        iDeckList[i].transform.localPosition = new Vector3(0, startCardY - 49 * i);
    }

    /// <summary>
    /// 用于响应 PrepareFriendCardUI.OnClick 的回调
    /// </summary>
    /// <param name="aPF"></param>
    public void OnListCardClicked(PrepareFriendCardUI aPF) {
        if(currFriendCard != null && aPF != null) {
            currFriendCard.SetHighlight(false);
        }
        // Clicking the selected card again clears the selection; clicking another card moves the
        // highlight to it.
        if(aPF != currFriendCard && aPF != null) {
            currFriendCard = aPF;
            currFriendCard.SetHighlight(true);
        } else {
            currFriendCard = null;
        }
    }

    public void ShowDetailCard(int card_id) {
        detailCard.InitCard(card_id);
        NGUITools.SetActive(detailCard.gameObject, true);
    }

    public void OnDetailCardClicked(GameObject obj) {
        NGUITools.SetActive(detailCard.gameObject, false);
    }
}
