/*
 * Drives a tabbed friends screen with three tabs: a friend list with an inline chat panel, a
 * search-by-id page with recent rivals, and a page of incoming friend applications. Toggle changes
 * reach OnSelectType, which fades the old panel out, fades the new one in and rebuilds its rows
 * from the controller's playerData. Network callbacks such as NewMessage, FriendStatus,
 * OnNetDeleteFriend, SearchOthersResult and UpdateInvited then patch those rows in place. The chat
 * panel's open state, the selected row (currentListItem) and TableType are shared by most methods.
 * InitUI must run first, because it creates the word filter used when sending chat.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendUI : BaseContainerUI {
    public enum FriendTableType{
        Friends,
        Search,
        Invite,
    }
    /// <summary>
    /// Fade times in seconds. Panels that appear use the longer value, and panels that hide use the
    /// shorter one.
    /// </summary>
    public const float SELECET_ANIMATION_DURING = 0.4f;
    public const float UNSELECET_ANIMATION_DURING = 0.2f;

    /// <summary>
    /// Tab toggles and their badge objects. Both arrays are indexed by FriendTableType values.
    /// </summary>
    public UIToggle[] tglType;
    public GameObject[] tglInfo;
    public GameObject emptyInfo;

    //friends
    public UIPanel listFriend;
    public UIScrollView listFriendsView;
    public UITable listFriendsTable;
    /// <summary>
    /// One row per friend. The list is built by CreateFriendsList and is null until that runs.
    /// </summary>
    List<FriendItemUI> listItem;
    /// <summary>
    /// Row chosen through SetFriendItem. Chat, delete and TalkingID all act on this row's friend.
    /// </summary>
    FriendItemUI currentListItem;
    public GameObject friendItemPrefab;
    public GameUICard detailCard;

    public UIPanel listNews;
    public UIScrollView listNewsView;
    public UITable listNewsTable;

    public UIPanel search;
    public RecentItemUI[] recent;
    public UIButton searchButton;
    public UIInput searchInput;
    public RecentItemUI searchResult;
    public UITweener searchShowTW;

    public GameObject inviteFBBtn;
    public GameObject inviteTBtn;
    public UIPanel invite;
    public UIScrollView listInviteView;
    public UITable listInviteTable;
    List<InivateItemUI> listInivateItem;
    public GameObject inviteItemPrefab;

    /// <summary>
    /// Transform that the chat panel follows every frame while it is open. It is set by OpenTalk
    /// and cleared by CloseTalk.
    /// </summary>
    Transform talkPos;
    public UIPanel talk;
    public UIScrollView talkView;
    public UITable talkTable;
    public UIInput talkInput;
    public UIButton talkOK;
    public GameObject talkContentPrefabL;
    public GameObject talkContentPrefabR;

    int index;
    float iTimer;
    int iState;
    bool isClick;

    void OnEnable() {
        
    }

    /// <summary>
    /// attrs[0] must be a boxed int giving the tab index to start on. Setting TableType to -1 makes
    /// the first OnSelectType always count as a tab change.
    /// </summary>
    public override void InitUI(params object[] attrs) {
        base.InitUI(attrs);
        TableType = -1;
        tglType[(int)(attrs[0])].startsActive = true;
        detailCard.onClickFunc = CloseDetailCard;

        //Load filter word.
        TextAsset binAsset = Resources.Load("filterWord") as TextAsset;
        string txt = binAsset.text;
        string[] filterWord = txt.Split('|');
        filter = new StringFilter();
        filter.Init(filterWord);

        int isFir = BaseGameEngine.GetController().GetGuideStep((int)GameController.GUIDE_ID.FRIEND, 0);
        int isFir2 = BaseGameEngine.GetController().GetGuideStep((int)GameController.GUIDE_ID.FRIEND, 1);

        // This if has no braces, so it governs the whole if/else chain below. The tutorial starts
        // only when both guide steps for the friend guide are 0.
        if(isFir == 0 && isFir2 == 0)
        if ((int)(attrs[0]) == 1) {
            // The key formats as "T07001" here and as "T07002" in the other branch. The guide gets
            // handlers that switch tabs, plus the uiBit matching the guide step it covers.
            string tkey = string.Format("T{0:D2}{1:D3}", 7, 1);
            GuildUI guild = BaseGameEngine.GetController().StartTeach(tkey);
            if (guild != null) {
                guild.SetEventHandler(CheckToggle0, CheckToggle2, null, null);
                guild.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
                guild.uiIndex = (int)GameController.GUIDE_ID.FRIEND;
                guild.uiBit = 0;
            }
            return;
        }
        else if ((int)(attrs[0]) == 0) {
            string tkey = string.Format("T{0:D2}{1:D3}", 7, 2);
            GuildUI guild = BaseGameEngine.GetController().StartTeach(tkey);
            if (guild != null) {
                guild.SetEventHandler(CheckToggle1, CheckToggle2, null, null);
                guild.InitUI((NetGameEngine)BaseGameEngine.GetController(), -1, -1);
                guild.uiIndex = (int)GameController.GUIDE_ID.FRIEND;
                guild.uiBit = 1;
            }
            return;
        }
    }

    /// <summary>
    /// Guide callbacks that switch tabs by setting a toggle's value, which in turn fires
    /// OnToggleChanged.
    /// </summary>
    void CheckToggle0() {
        tglType[0].value = true;
    }

    void CheckToggle1() {
        tglType[1].value = true;
    }

    void CheckToggle2() {
        tglType[2].value = true;
    }

    public override void DestroyUI() {
    }

    public void OnBtnBack() {
        MusicController.Play("SU3");
        BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_GAMESET, true, new object[] { 0 });
    }

    public override void SetLoadState(float load) {
    }

    /// <summary>
    /// Runs every frame. Escape closes the detail card if it is showing; otherwise it leaves the
    /// screen as OnBtnBack does.
    /// </summary>
    void Update() {
        Refresh();

        if (Input.GetKeyUp(KeyCode.Escape) && IsNeedEscapeKey()) {
            if (detailCard.gameObject.activeSelf) {
                CloseDetailCard(detailCard.gameObject);
            } else {
                OnBtnBack();
            }

        }
    }

    public void OnClick() {
        isClick = true;
        iTimer = 0;
    }
    
    /// <summary>
    /// Keeps the chat panel pinned to its friend row's chat button while the list scrolls. This
    /// applies only on the Friends tab.
    /// </summary>
    public void Refresh() {
        if (TableType == (int)FriendTableType.Friends) {
            if (IsTalking()) {
                talk.transform.position = talkPos.position;
            }
        }
    }

    /// <summary>
    /// Selects the first toggle whose value is true. If none is on, the tab is left unchanged.
    /// </summary>
    public void OnToggleChanged() {
        for (int i = 0; i < tglType.Length; i++) {
            if (tglType[i].value) {
                OnSelectType(i);
                return;
            }
        }
    }

    /// <summary>
    /// The teardown and build steps run only when the tab actually changes or is_refresh is true.
    /// TableType and the badges are updated in either case.
    /// </summary>
    void OnSelectType(int type, bool is_refresh = false) {
        if (TableType != type || is_refresh) {
            // The outgoing panel fades to alpha 0 over 0.2 s and is deactivated only when the fade
            // finishes. The Friends tab also closes any open chat first.
            if (TableType == (int)FriendTableType.Friends) {
                CloseTalk();
                TweenAlpha tw1 = TweenAlpha.Begin(listFriend.gameObject, UNSELECET_ANIMATION_DURING, 0.0f);
                EventDelegate calbak1 = new EventDelegate(()=>{
                    listFriend.gameObject.SetActive(false);
                });
                tw1.SetOnFinished(calbak1);
            }
            else if (TableType == (int)FriendTableType.Search) {
                TweenAlpha tw1 = TweenAlpha.Begin(search.gameObject, UNSELECET_ANIMATION_DURING, 0.0f);
                EventDelegate calbak1 = new EventDelegate(() => {
                    search.gameObject.SetActive(false);
                });
                tw1.SetOnFinished(calbak1);
            }
            else if (TableType == (int)FriendTableType.Invite) {
                TweenAlpha tw1 = TweenAlpha.Begin(invite.gameObject, UNSELECET_ANIMATION_DURING, 0.0f);
                EventDelegate calbak1 = new EventDelegate(() => {
                    invite.gameObject.SetActive(false);
                });
                tw1.SetOnFinished(calbak1);
            }

            // The incoming panel is activated before its fade so that the tween can run. It fades
            // in over 0.4 s after a 0.1 s delay. The empty hint is checked only after the fade
            // completes, so it does not flash during the transition.
            if (type == (int)FriendTableType.Friends) {
                emptyInfo.gameObject.SetActive(false);
                listFriend.gameObject.SetActive(true);
                TweenAlpha tw1 = TweenAlpha.Begin(listFriend.gameObject, SELECET_ANIMATION_DURING, 1.0f);
                tw1.delay = 0.1f;
                tw1.SetOnFinished(new EventDelegate(() => {
                    if (BaseGameEngine.GetController().playerData.friendsData.Count <= 0) {
                        emptyInfo.gameObject.SetActive(true);
                        UILabel lab = emptyInfo.GetComponentInChildren<UILabel>();
                        lab.text = Localization.Get("EmptyFriends");
                    }
                }));
                CreateFriendsList();
            }
            else if (type == (int)FriendTableType.Search) {
                emptyInfo.gameObject.SetActive(false);
                search.gameObject.SetActive(true);
                TweenAlpha tw1 = TweenAlpha.Begin(search.gameObject, SELECET_ANIMATION_DURING, 1.0f);
                tw1.delay = 0.1f;
                tw1.SetOnFinished(new EventDelegate());
                // Rebinds the search button each time the Search tab opens. Assigning the handler
                // replaces any earlier one.
                UIEventListener.Get(searchButton.gameObject).onClick = ViewSearchOK;
                CreateSearch();
            }
            else if (type == (int)FriendTableType.Invite) {
                emptyInfo.gameObject.SetActive(false);
                invite.gameObject.SetActive(true);
                TweenAlpha tw1 = TweenAlpha.Begin(invite.gameObject, SELECET_ANIMATION_DURING, 1.0f);
                tw1.delay = 0.1f;
                tw1.SetOnFinished(new EventDelegate(()=>{
                   if(BaseGameEngine.GetController().playerData.friendsApplyData.Count <= 0)
                   {
                       emptyInfo.gameObject.SetActive(true);
                       UILabel lab = emptyInfo.GetComponentInChildren<UILabel>();
                       lab.text = Localization.Get("EmptyInvite");
                   }
                }));
                CreateApply();
            }
        }
        // Set after the transitions, because the checks above compare against the previous tab.
        this.TableType = type;
        RefreshInfo();
    }
    public int TableType = -1;

    /// <summary>
    /// Hides the badge of the tab being viewed. The Friends badge shows the total number of unread
    /// messages, and the Invite badge shows the number of pending applications. Search never gets a
    /// badge unless it is the current tab.
    /// </summary>
    public void RefreshInfo()
    {
        for (int i = 0; i < tglInfo.Length;i++ )
        {
            if (i == TableType && tglInfo[i] != null)
            {
                tglInfo[i].SetActive(false);
            }
            else if (i == (int)FriendTableType.Friends)
            {
                int newMessageCount = FriendsNewMessage();
                if (newMessageCount > 0)
                {
                    tglInfo[i].SetActive(true);
                    UILabel lab = tglInfo[i].GetComponentInChildren<UILabel>();
                    if (lab != null)
                    {
                        lab.text = newMessageCount.ToString();
                    }
                }
                else
                {
                    tglInfo[i].SetActive(false);
                }
            }
            else if (i == (int)FriendTableType.Invite)
            {
                int newApplyCount = BaseGameEngine.GetController().playerData.friendsApplyData.Count;
                if (newApplyCount > 0)
                {
                    tglInfo[i].SetActive(true);
                    UILabel lab = tglInfo[i].GetComponentInChildren<UILabel>();
                    if (lab != null)
                    {
                        lab.text = newApplyCount.ToString();
                    }
                }
                else
                {
                    tglInfo[i].SetActive(false);
                }
            }
        }
    }

    public void SelectTypeAnimationFinished()
    { 

    }

    /// <summary>
    /// Does nothing if a chat is already open or no row is selected. Otherwise it loads the
    /// selected friend's history as bubbles, clears that row's new-message mark and binds the send
    /// button.
    /// </summary>
    public void OpenTalk(Transform aPos)
    {
        if (!IsTalking() && aPos != null && currentListItem != null)
        {
            talkPos = aPos;
            talk.gameObject.SetActive(true);
            talk.transform.position = talkPos.position;
            SetTalk(GetFriendMessage(currentListItem.friendData));
			currentListItem.SetNewMessage(false);
            UIEventListener.Get(talkOK.gameObject).onClick = ViewTalk;
        }
    }
    
    /// <summary>
    /// Destroys every bubble in the talk table, from last to first, before hiding the panel.
    /// Clearing talkPos stops Refresh from moving the panel.
    /// </summary>
    public void CloseTalk()
    {
        if (IsTalking())
        {
            var childlist = talkTable.GetChildList();
            for (int i = childlist.Count - 1; i >= 0; i--)
            {
                Destroy(childlist[i].gameObject);
            }
            talk.gameObject.SetActive(false);
            talkPos = null;
        }
    }

    /// <summary>
    /// Each history message gets its array index as its sort number, so bubbles keep their order.
    /// </summary>
    public void SetTalk(GameFriendMessage[] aMessage)
    {
        for (int i = 0; i < aMessage.Length; i++)
        {
            SetTalk(aMessage[i], i);
        }
    }

    /// <summary>
    /// Messages whose uId is the local player's use the right-hand prefab, and all others use the
    /// left-hand one. When no sort number is passed, the current child count is used, which puts
    /// live messages after the history.
    /// </summary>
    void SetTalk(GameFriendMessage aMessage, int aSort = -1)
    {
        GameObject obj;
        if (aMessage.uId == BaseGameEngine.GetController().playerData.uId)
        {
            obj = (GameObject)Instantiate(talkContentPrefabR);
        }
        else
        {
            obj = (GameObject)Instantiate(talkContentPrefabL);
        }
        obj.transform.parent = talkTable.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        if (aSort < 0)
        {
            aSort = talkTable.transform.childCount;
        }
        // The name is the receive time followed by a five-digit number. For example, index 3 gives
        // a name ending "00003", so equal times still sort apart. The message is then marked as
        // opened.
        obj.name = aMessage.receivedTime.ToString() + aSort.ToString("D5");
        UILabel lab = obj.GetComponentInChildren<UILabel>();
        lab.text = aMessage.body;
        lab.MakePixelPerfect();
        aMessage.isOpen = true;

        TalkViewReposition();
    }

    /// <summary>
    /// Lays the table out again, then springs the scroll panel at strength 8 toward a y that uses
    /// the content height, half the clip height, the clip offset and the view's local y. This
    /// brings the newest bubble into view.
    /// </summary>
    void TalkViewReposition()
    {
        talkTable.Reposition();
        UIPanel panel = talkView.GetComponent<UIPanel>();
        SpringPanel.Begin(talkView.gameObject, new Vector3(0, NGUIMath.CalculateRelativeWidgetBounds(talkView.transform).size.y - panel.baseClipRegion.w / 2 + panel.clipOffset.y + talkView.transform.localPosition.y, 0),8f);
    }

    public bool IsTalking()
    {
        if (talk.gameObject.activeSelf)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns -1 when no chat is open or no friend is selected.
    /// </summary>
    public long TalkingID()
    {
        if (IsTalking() && currentListItem != null && currentListItem.friendData != null)
        {
            return currentListItem.friendData.uId;
        }
        return -1;
    }
    
    /// <summary>
    /// A message is added to the open chat when the open friend is its sender (uId) or its target
    /// (tId). Otherwise the row badges are refreshed. Messages that arrive on another tab only
    /// trigger the playerData recheck.
    /// </summary>
    public void NewMessage(GameFriendMessage aNFM)
    { 
        if (TableType == (int)FriendTableType.Friends)
        {
            if (IsTalking())
            {
                if (currentListItem.friendData.uId == aNFM.uId || currentListItem.friendData.uId == aNFM.tId)
                {
                    SetTalk(aNFM);
                }
                else
                {                    
                    UpdateNewMessage();
                }
            }
            else
            {
                UpdateNewMessage();
            }
        }
        BaseGameEngine.GetController().playerData.CheckNewFriendsMessage();
    }

    /// <summary>
    /// Only sets the mark on rows that have unread messages. Rows with none are left as they are.
    /// </summary>
    public void UpdateNewMessage()
    { 
        for(int i = 0;i < listItem.Count;i++)
        {
            if (FriendNewMessage(listItem[i].friendData) > 0)
            {
                listItem[i].SetNewMessage(true);
            }
        }
    }
    
    /// <summary>
    /// Runs the text through the word filter before the controller sends it together with the
    /// friend's uId and name.
    /// </summary>
    public void TalkFriend(GameFriend aF, string aContent)
    {
        string msg = filter.Replace(aContent);
        BaseGameEngine.GetController().OnMessageFriend(aF.uId, msg, aF.name);
    }
    
    /// <summary>
    /// Empty input is ignored. After a send the field is cleared, and the message appears only when
    /// it comes back through NewMessage.
    /// </summary>
    public void ViewTalk(GameObject aGO)
    {
        if (!string.IsNullOrEmpty(talkInput.value))
        {
            TalkFriend(currentListItem.friendData, talkInput.value);
            talkInput.value = string.Empty;
        }
    }

    StringFilter filter;

    /// <summary>
    /// Destroys the old rows, then resets the table position and the clip region's y to 0 so the
    /// rebuilt list starts at the top. Rows are added without laying out each one. A single
    /// reposition is requested afterwards, and a one-time callback resets the scroll view and then
    /// removes itself.
    /// </summary>
    public void CreateFriendsList()
    { 
        currentListItem = null;
        if (listItem != null)
        {
            for(int i =listItem.Count - 1; i >= 0; i--)
            {
                if (listItem[i] != null)
                {
                    DestroyObject(listItem[i].gameObject);
                }
            }
            listItem.Clear();
        }
        listItem = new List<FriendItemUI>();
        listFriendsTable.transform.localPosition = Vector3.zero;
        listFriend.baseClipRegion = new Vector4(listFriend.baseClipRegion.x, 0, listFriend.baseClipRegion.z, listFriend.baseClipRegion.w);
        foreach (var item in BaseGameEngine.GetController().playerData.friendsData.Values)
        {
            NewFriend(item, false);
        }
        listFriendsTable.repositionNow = true;
        listFriendsTable.onReposition = () => {
            listFriendsView.ResetPosition();
            listFriendsTable.onReposition = null;
        };
    }

    /// <summary>
    /// Instantiates a row under the table and wires its callbacks back to this screen. The row's
    /// name is built as a sort key.
    /// </summary>
    public void NewFriend(GameFriend aFriend, bool aReposition = true)
    {
        string tsort = string.Empty;
        GameObject card = Instantiate(friendItemPrefab) as GameObject;
        card.transform.parent = listFriendsTable.transform;
        card.transform.localScale = Vector3.one;
        FriendItemUI ticket = card.GetComponent<FriendItemUI>();
        if (ticket != null) {
            listItem.Add(ticket);
            ticket.SetFriend(aFriend);
            ticket.friendCard.onClickFunc = ShowDetailCard;
            ticket.parentTable = listFriendsTable;
            ticket.CommandSetFriend = SetFriendItem;
            ticket.CommandChat = CommandSetTalk;
            ticket.CommandDual = CommandDualFriend;
            ticket.CommandDelete = CommandDeleteFriend;
            // The first digit is 0 for status > 0 and 1 otherwise, and the second digit is 0 when
            // there are unread messages. For example, an online friend with unread messages and
            // uId 123 gets "00123", and an offline friend with none gets "11123". If the prefab
            // has no FriendItemUI, the name stays empty.
            if (aFriend.status > 0)
            {
                tsort += "0";
            }
            else
            {
                tsort += "1";
            }
            if (FriendNewMessage(aFriend) > 0)
            {
                ticket.SetNewMessage(true);
                tsort += "0";
            }
            else
            {
                ticket.SetNewMessage(false);
                tsort += "1";
            }

            tsort += aFriend.uId;
        }

        card.name = tsort;

        UIDragScrollView dragScorllview = card.GetComponent<UIDragScrollView>();
        if (dragScorllview != null)
        {
            dragScorllview.scrollView = listFriendsView;
        }
        // CreateFriendsList passes false and repositions once at the end.
        if (aReposition)
        {
            listFriendsTable.Reposition();
        }
    }

    /// <summary>
    /// Removes only the first row whose friend has the given uid. If the chat open is with that
    /// friend, it is closed.
    /// </summary>
    public void OnNetDeleteFriend(long tid)
    {
        listFriendsView.ResetPosition();
        for (int i = listItem.Count - 1; i >= 0; i--)
        {
            if (listItem[i].friendData.uId == tid)
            {
                DestroyObject(listItem[i].gameObject);
                listItem.RemoveAt(i);
                break;
            }
        }

        listFriendsTable.repositionNow = true;
        listFriendsTable.onReposition = () => {
            listFriendsView.ResetPosition();
            listFriendsTable.onReposition = null;
        };
        if (IsTalking() && TalkingID() == tid)
        {
            CloseTalk();
        }
		// Marks that friend's messages as opened without removing them, then shows the empty hint
		// if no rows remain.
		ClearFriendMessage(tid, false);
        if (listItem.Count <= 0) {
            emptyInfo.gameObject.SetActive(true);
            UILabel lab = emptyInfo.GetComponentInChildren<UILabel>();
            lab.text = Localization.Get("EmptyFriends");
        }
    }

    /// <summary>
    /// Ignored unless the Friends tab is showing. An existing row is updated and its sort name is
    /// rebuilt with the same scheme as NewFriend. An unknown uid adds a new row, which covers
    /// friendships that start while the list is open.
    /// </summary>
    public void FriendStatus(GameFriend aFriend)
    {
        if (TableType != (int)FriendTableType.Friends)
        { 
            return;
        }
        
        for (int i = 0; i < listItem.Count;i++ )
        {
            if (listItem[i].friendData.uId == aFriend.uId)
            {
                listItem[i].SetFriend(aFriend);
                string tsort = string.Empty;
                if (aFriend.status > 0) {
                    tsort += "0";
                } else {
                    tsort += "1";
                }
                if (FriendNewMessage(aFriend) > 0) {
                    listItem[i].SetNewMessage(true);
                    tsort += "0";
                } else {
                    listItem[i].SetNewMessage(false);
                    tsort += "1";
                }

                tsort += aFriend.uId;

                listItem[i].gameObject.name = tsort;
                return;
            }
        }
        NewFriend(aFriend);

        if (listItem.Count <= 0)
        {
            emptyInfo.gameObject.SetActive(true);
            UILabel lab = emptyInfo.GetComponentInChildren<UILabel>();
            lab.text = Localization.Get("EmptyFriends");
        }
        else
        {
            emptyInfo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unlike FriendStatus, this does not rename rows or add missing friends. It only updates the
    /// status shown on every matching row.
    /// </summary>
    public void UpdateFriendStatus(GameFriend aFriend)
    {
        if (TableType != (int)FriendTableType.Friends)
        {
            return;
        }
        
        for (int i = 0; i < listItem.Count; i++)
        {
            if (listItem[i].friendData.uId == aFriend.uId)
            {
                listItem[i].SetFriendStauts(aFriend);
            }
        }
    }
    
    /// <summary>
    /// Clicking the selected row toggles its highlight. Clicking another row moves the highlight to
    /// it. The row stays current even after its highlight is toggled off.
    /// </summary>
    public void SetFriendItem(FriendItemUI aFI)
    {
        if (currentListItem != null)
        {
            if (currentListItem == aFI)
            {
                currentListItem.SetHighlight(!currentListItem.IsHighlight());
            }
            else
            {
                currentListItem.SetHighlight(false);
                currentListItem = aFI;
                currentListItem.SetHighlight(true);
            }
        }
        else
        {
            currentListItem = aFI;
            currentListItem.SetHighlight(true);
        }
    }

    /// <summary>
    /// A challenge is sent only when the friend's status is positive.
    /// </summary>
    public void DualFriend(GameFriend aF)
    {
        if (aF.status > 0)
        {
            BaseGameEngine.GetController().OnChallenge(aF.uId);
        }
    }

    public void DualFriendOK()
    { 
    
    }

    public void DualFriendFailed()
    { 

    }

    public void AcceptDual()
    { 

    }

    public void RefuseDual()
    { 

    }

    public void CommandDualFriend(FriendItemUI aFI)
    { 
        DualFriend(aFI.friendData);
    }

    /// <summary>
    /// Used by a row's chat button. Opening anchors the panel to that row's friendChat transform.
    /// </summary>
    public void CommandSetTalk(FriendItemUI aFI, bool aIsOpen)
    {
        if (aIsOpen)
        {
            OpenTalk(aFI.friendChat.transform);
        }
        else
        {
            CloseTalk();
        }
    }

    /// <summary>
    /// Closes any open chat, marks the friend's messages as opened, then asks the controller to
    /// delete the friend. The list row is removed later in OnNetDeleteFriend.
    /// </summary>
    public void DeleteFriend(GameFriend aF)
    {
        if (IsTalking())
        {
            CloseTalk();
        }
        ClearFriendMessage(aF.uId);
        BaseGameEngine.GetController().OnDeleteFriend(aF.uId);
    }

    /// <summary>
    /// The confirmation text and the deletion both use currentListItem, not the aFI passed in.
    /// </summary>
    public void CommandDeleteFriend(FriendItemUI aFI)
    {
        BaseGameEngine.ShowPop(string.Format(Localization.Get("S000024"), currentListItem.friendData.name),PROMPT.YESNO, Localization.Get("OK"), () => {
            DeleteFriend(currentListItem.friendData);
            }, Localization.Get("CANCEL"), null);
    }

    /// <summary>
    /// Negative card ids leave the detail card hidden.
    /// </summary>
    public void ShowDetailCard(GameObject obj)
    {
        GameUICard card = obj.GetComponent<GameUICard>();
        int id = card.GetCardId();
        if (id >= 0)
        {
            detailCard.InitCard(id);
            NGUITools.SetActive(detailCard.gameObject, true);
        }
    }
    
    public void CloseDetailCard(GameObject obj)
    {
        NGUITools.SetActive(detailCard.gameObject, false);
    }

    public void CreateNewsList()
    { 
    
    }

    /// <summary>
    /// Gathers messages sent by the friend (uId) and messages sent to the friend (tId), keeping
    /// their stored order. Only the messages the friend sent are marked opened, and playerData then
    /// rechecks for new messages.
    /// </summary>
    public GameFriendMessage[] GetFriendMessage(GameFriend aGF)
    {
        List<GameFriendMessage> outmessages = new List<GameFriendMessage>();
        for (int i = 0; i < BaseGameEngine.GetController().playerData.friendsMessage.Count; i++)
        {
            if (BaseGameEngine.GetController().playerData.friendsMessage[i].uId == aGF.uId)
            {
                BaseGameEngine.GetController().playerData.friendsMessage[i].isOpen = true;
                outmessages.Add(BaseGameEngine.GetController().playerData.friendsMessage[i]);
            }
            else if (BaseGameEngine.GetController().playerData.friendsMessage[i].tId == aGF.uId)
            {
                outmessages.Add(BaseGameEngine.GetController().playerData.friendsMessage[i]);
            }
        }

        BaseGameEngine.GetController().playerData.CheckNewFriendsMessage();
        return outmessages.ToArray();
    }

    /// <summary>
    /// Matches only messages whose uId equals the given id. It marks them opened and, when
    /// aIsRemove is true, also deletes them; the loop runs backward so RemoveAt does not skip
    /// items.
    /// </summary>
    public void ClearFriendMessage(long aGFID, bool aIsRemove = false)
    { 
        for(int i = BaseGameEngine.GetController().playerData.friendsMessage.Count - 1; i >= 0;i--)
        {
            if (BaseGameEngine.GetController().playerData.friendsMessage[i].uId == aGFID)
            {
                BaseGameEngine.GetController().playerData.friendsMessage[i].isOpen = true;
                if (aIsRemove)
                {
                    BaseGameEngine.GetController().playerData.friendsMessage.RemoveAt(i);
                }
            }
        }
        BaseGameEngine.GetController().playerData.CheckNewFriendsMessage();
    }
    
    /// <summary>
    /// Counts unopened messages sent by this friend. Messages the player sent to the friend are not
    /// counted.
    /// </summary>
    public int FriendNewMessage(GameFriend aGF)
    {
        int outint = 0; 
        for (int i = 0; i < BaseGameEngine.GetController().playerData.friendsMessage.Count; i++)
        {
            if (BaseGameEngine.GetController().playerData.friendsMessage[i].uId == aGF.uId)
            {
                if (!BaseGameEngine.GetController().playerData.friendsMessage[i].isOpen)
                {
                    outint++;
                }
            }
        }
        return outint;
    }

    /// <summary>
    /// Counts unopened messages across all friends. The result feeds the Friends tab badge.
    /// </summary>
    public int FriendsNewMessage()
    {
        int outint = 0;
        for (int i = 0; i < BaseGameEngine.GetController().playerData.friendsMessage.Count; i++)
        {
            if (!BaseGameEngine.GetController().playerData.friendsMessage[i].isOpen)
            {
                outint++;
            }
        }
        return outint;
    }

    /// <summary>
    /// Fills the recent slots with the last entries of recentRival, oldest first. For example, 5
    /// rivals and 3 slots give start 2, so slots show indices 2, 3 and 4. With 1 rival and 3 slots,
    /// start is -2: slots 0 and 1 are empty and slot 2 shows index 0.
    /// </summary>
    public void CreateSearch()
    {
        if (BaseGameEngine.GetController().playerData.recentRival == null)
        {
            BaseGameEngine.GetController().playerData.recentRival = new List<GameStranger>();
        }
        int start = BaseGameEngine.GetController().playerData.recentRival.Count - recent.Length;
        for (int i = 0; i < recent.Length;i++)
        {
            if (start + i < 0) {
                recent[i].SetData(null);
                continue;
            }
            if (start + i >= BaseGameEngine.GetController().playerData.recentRival.Count) {
                recent[i].SetData(null);
                continue;
            }
            recent[i].SetData(BaseGameEngine.GetController().playerData.recentRival[start + i]);
            recent[i].CommandInivate = Inivated;
        }
    }

    public void Inivated(GameStranger aGS)
    {
        MusicController.Play("SU6");
        BaseGameEngine.GetController().OnAddFriend(aGS.uId);
    }

    /// <summary>
    /// Only input that parses as a long is sent. "12345" searches for id 12345, while empty or
    /// non-numeric text does nothing.
    /// </summary>
    public void ViewSearchOK(GameObject aGO)
    {
        if (string.IsNullOrEmpty(searchInput.value))
        { 
            return;
        }
        bool isnumber = false;
        long outint = 0;
        isnumber = long.TryParse(searchInput.value,out outint);
        if (!isnumber)
        { 
            return;
        }
        BaseGameEngine.GetController().OnSearchOthers(outint);
    }

    /// <summary>
    /// A found player plays both tweens forward, with the result's fade delayed by 0.1 s. A null
    /// result plays them in reverse, this time delaying the outer tween by 0.2 s instead, and
    /// unbinds the invite command so the stale result cannot be invited.
    /// </summary>
    public void SearchOthersResult(GameStranger aGS)
    {
        if (aGS != null)
        {
            searchShowTW.delay = 0;
            searchShowTW.PlayForward();
            searchResult.SetData(aGS);
            searchResult.CommandInivate = Inivated;
            TweenAlpha tw2 = searchResult.transform.parent.GetComponent<TweenAlpha>();
            tw2.delay = 0.1f;
            tw2.PlayForward();
        }
        else
        {
            searchShowTW.delay = UNSELECET_ANIMATION_DURING;
            searchShowTW.PlayReverse();
            searchResult.CommandInivate = null;
            TweenAlpha tw2 = searchResult.transform.parent.GetComponent<TweenAlpha>();
            tw2.delay = 0;
            tw2.PlayReverse();
        }
    }

    public void FacebookInvite()
    {
        ThirdPartyInivite(1);
    }
    
    public void TwitterInvite()
    {
        ThirdPartyInivite(2);
    }

    /// <summary>
    /// Logs in through FaBook when FB reports no login. Otherwise it opens the app-request friend
    /// selector directly. After a successful login, OnLoginSucc opens the same selector.
    /// </summary>
    public void ThirdPartyInivite(int aType)
    {
        FaBook book = FaBook.GetInstance();
        if (!FB.IsLoggedIn)
        {
            book.login(OnLoginSucc, OnLoginFailed);
        }
        else
        {
            FaBook.GetInstance().CallAppRequestAsFriendSelector();
        }
    }

    public void OnLoginSucc(string parm)
    {
        FaBook.GetInstance().CallAppRequestAsFriendSelector();
    }

    public void OnLoginFailed()
    {
        BaseGameEngine.ShowPop(Localization.Get("S000034"), PROMPT.OK, Localization.Get("OK"), null, null, null);
    }

    /// <summary>
    /// Rebuilds the application rows in the order of friendsApplyData, using the same one-time
    /// reposition callback as CreateFriendsList.
    /// </summary>
    public void CreateApply()
    { 
        if (listInivateItem != null)
        {
            for (int i = listInivateItem.Count - 1; i >= 0;i-- )
            {
                if (listInivateItem[i] != null)
                {
                    DestroyObject(listInivateItem[i].gameObject);
                }
            }
            listInivateItem.Clear();
        }

        listInivateItem = new List<InivateItemUI>();
        for (int i = 0; i < BaseGameEngine.GetController().playerData.friendsApplyData.Count; i++)
        { 
            NewApply(BaseGameEngine.GetController().playerData.friendsApplyData[i], false);
        }
        listInviteTable.repositionNow = true;
        listInviteTable.onReposition = () => {
            listInviteView.ResetPosition();
            listInviteTable.onReposition = null;
        };
    }

    /// <summary>
    /// When aReposition is set, this only flags the table to reposition on its next update rather
    /// than laying it out now.
    /// </summary>
    public void NewApply(GameFriendApply aApply, bool aReposition = true)
    {
        GameObject obj = Instantiate(inviteItemPrefab) as GameObject;
        obj.transform.parent = listInviteTable.transform;
        obj.transform.localScale = Vector3.one;
        InivateItemUI script = obj.GetComponent<InivateItemUI>();
        if (script != null)
        {
            listInivateItem.Add(script);
            script.SetData(aApply);
            script.CommandAccept = AcceptInvited;
            script.CommandRefuse = RefuseInvited;
        }
        if (aReposition)
        {
            listInviteTable.repositionNow = true;
        }
    }

    /// <summary>
    /// Both handlers only send the applicant's uId to the controller. Rows are updated later
    /// through UpdateInvited.
    /// </summary>
    public void AcceptInvited(GameFriendApply aFA)
    {
        BaseGameEngine.GetController().OnAcceptApply(aFA.uId);
    }

    public void RefuseInvited(GameFriendApply aFA)
    {
        BaseGameEngine.GetController().OnRefuseApply(aFA.uId);
    }

    /// <summary>
    /// Runs only on the Invite tab. If there are more applications than rows, the list is rebuilt.
    /// Otherwise each row whose application is still in friendsApplyData is kept, and the rest are
    /// cleared and destroyed.
    /// </summary>
    public void UpdateInvited()
    {
        if (TableType == (int)FriendTableType.Invite)
        {
            InivateItemUI[] originalInvited = listInviteTable.GetComponentsInChildren<InivateItemUI>();
            if (BaseGameEngine.GetController().playerData.friendsApplyData.Count > originalInvited.Length)
            {
                CreateApply();
            }
            else
            {
                for (int i = 0; i < originalInvited.Length; i++)
                {
                    GameFriendApply gFa = originalInvited[i].GetData();
                    if (gFa != null && BaseGameEngine.GetController().playerData.friendsApplyData.Contains(gFa))
                    {
                        originalInvited[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        originalInvited[i].SetData(null);
                        Destroy(originalInvited[i].gameObject);
                    }
                }
            }
            listInviteTable.repositionNow = true;

            // Destroy takes effect at the end of the frame, so rows destroyed just above may still
            // be counted here.
            if (listInviteTable.GetComponentsInChildren<InivateItemUI>().Length <= 0) {
                emptyInfo.gameObject.SetActive(true);
                UILabel lab = emptyInfo.GetComponentInChildren<UILabel>();
                lab.text = Localization.Get("EmptyInvite");
            }
            else {
                emptyInfo.gameObject.SetActive(false);
            }
        }
    }
}
