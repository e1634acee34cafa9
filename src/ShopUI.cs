/*
 * Runs a shop screen with one item list per category toggle. InitUI loads the per-category lists
 * and subscribes to the static BillingController purchase events. Choosing a toggle fades the list
 * out, then Update rebuilds it with CreatList, selects the first row and fades it back in.
 * OnBtnBuy picks real-money billing or a game-controller purchase from bits of the item type.
 * Update also polls the billing state to show or close a waiting popup, and DestroyUI removes the
 * handlers InitUI added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShopUI : BaseContainerUI 
{
    public UIToggle[] tglShopType;  //商店分类
    public Transform tScroItem;     //Scrow
    public UILabel lblPrice;        //Price
    public GameObject emptyInfo;    //Empty Info
    public UIButton btnBuy;         //Buy
    public GameObject btnHighlight; //Highlight

    //外部数据
    private List<ShopUIItem> iItems = null;
    public GameObject shopItemTemp;           //模板
    /// <summary>
    /// Index into iItems of the selected row, not a merchandise id; -1 means nothing is selected.
    /// </summary>
    private int iShopItemId = -1;
    private int iShopType;
    /// <summary>
    /// Set when the fade-out finishes, or at once when no rows exist yet, so the next Update
    /// rebuilds the list while it is invisible.
    /// </summary>
    private bool iNeedShow = false;
    private bool iDataChanged = false;        //数据是否发生了改变
    /// <summary>
    /// One list per category, indexed by the toggle's position in tglShopType.
    /// </summary>
    private List<ShopItem>[] iShopItemsData;

    private BillingController iBillMgr = null;
    /// <summary>
    /// Tracks whether a billing popup opened by Update is on screen, so each popup is shown once
    /// and closed once billing leaves that state.
    /// </summary>
    private bool iIsBillPop = false;           //是否是支付中的弹窗

    public override void InitUI(params System.Object[] attrs)
    {
        base.InitUI(attrs);
        iDataChanged = false;
        iItems = new List<ShopUIItem>();
        iShopType = -1;
        iShopItemId = -1;
        iShopItemsData = GameLoader.Instance().GetShopItems();
        // attrs[0] must be the BillingController. The purchase handlers are static events, so
        // until DestroyUI removes them they keep referencing this object.
        iBillMgr = attrs[0] as BillingController;
        BillingController.onPurchaseComplete += OnBillSucessed;
        BillingController.onPurchaseFailed += OnBillFailed;

        //引导
        int step = BaseGameEngine.GetController().GetGuideStep(Teach.TEACH_SHOP);
        // A guide step below 1 means the shop guide has not begun, so its first step key is
        // started.
        if (step<1)
        {
			string teachKey = string.Format("T{0:D2}{1:D3}", Teach.TEACH_SHOP, 0x01);
			GuildUI guide = BaseGameEngine.GetController().StartTeach(teachKey);
			if(guide != null)
			{
				guide.SetEventHandler(null, null, null, null);
				guide.InitUI(BaseGameEngine.GetController() as NetGameEngine, -1, -1);
				guide.uiIndex = (int)Teach.TEACH_SHOP;
			}
        }

        iIsBillPop = false;

    }

    void OnSelectType(int type, bool is_refresh=false)
    {
        if (iItems == null)
        {
            return;
        }
        // is_refresh forces a rebuild even when the same category is chosen again.
        if (iShopType != type || is_refresh)
        {
            iShopItemId = -1;
            iShopType = type;
            if (iItems.Count > 0)
            {   //动画
                // The list fades out over 0.2 s first; the rebuild waits for the fade's end
                // callback.
                TweenAlpha tween = TweenAlpha.Begin(tScroItem.parent.gameObject, 0.2f, 0);
                tween.from = 1;
                tween.to = 0;
                tween.SetOnFinished(()=>{iNeedShow = true;});
            }else{
                iNeedShow = true;
            }
        }
    }
    void CreatList()
    {
        List<ShopItem> itemData = iShopItemsData[iShopType];
        ShopUIItem item = null;
        tScroItem.parent.GetComponent<UIScrollView>().ResetPosition();
        // Rows are pooled: existing rows are reused in order, and new ones are cloned only when
        // the category outgrows the pool. With a pool of 5 and a category of 3, rows 0 to 2 are
        // reused and rows 3 and 4 are hidden below.
        for (int i = 0; i < itemData.Count; i++)
        {
            if (i < iItems.Count)
            {
                item = iItems[i];
            }
            else
            {
                GameObject itemObj = Instantiate(shopItemTemp) as GameObject;
                UIWidget panel = itemObj.GetComponent<UIWidget>();
                panel.width = gameObject.GetComponent<UIWidget>().width;
                item = itemObj.GetComponent<ShopUIItem>();
                item.transform.parent = tScroItem;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                iItems.Add(item);
            }
            item.gameObject.name = "item"+i;
            item.Init(itemData[i], i, this);
            NGUITools.SetActive(item.gameObject, true);
            item.SetState(0);
        }
        for (int i = itemData.Count; i < iItems.Count; i++)
        {
            NGUITools.SetActive(iItems[i].gameObject, false);
        }
        tScroItem.GetComponent<UITable>().Reposition();
        // An empty category shows emptyInfo and disables the buy button.
        if (itemData.Count > 0)
        {
            NGUITools.SetActive(emptyInfo, false);
            btnBuy.isEnabled = true;
            if (btnHighlight.gameObject.activeSelf == false)
            {
                btnHighlight.gameObject.SetActive(true);	//不用屏蔽
            }
        }
        else
        {
            NGUITools.SetActive(emptyInfo, true);
            btnBuy.isEnabled = false;
            if (btnHighlight.gameObject.activeSelf == true)
            {
                btnHighlight.gameObject.SetActive(false);	//不用屏蔽
            }
        }
    }

    #region 商店栏目
    public void OnToggleChanged()
    {
        for (int i = 0; i < tglShopType.Length; i++)
        {
            if(tglShopType[i].value)
            {
                OnSelectType(i);
                break;
            }
        }
    }
    #endregion
    #region 当前商品选择
    public void RePosItems()
    {
        tScroItem.GetComponent<UITable>().Reposition();
    }
    /// <summary>
    /// itemId is a row index. The previous row is switched off before the new one is switched on,
    /// and clicking the selected row again does nothing.
    /// </summary>
    public void OnClickedItem(int itemId)
    {
        if (iShopItemId != itemId)
        {
            if (iShopItemId >= 0)
            {
                iItems[iShopItemId].SetState(0);
            }
            iShopItemId = itemId;
            iItems[iShopItemId].SetState(1);
        }
    }
    #endregion
    #region 购买
    //点击购买钻石
    public void OnBuyCash(int buy_id)
    {
        // The product id is the selected row's bundleId. A purchase starts only when billing is
        // idle; otherwise the player gets a message popup instead.
        ShopItem itemData = iItems[iShopItemId].GetData();
        String productID = itemData.bundleId;
        if (iBillMgr.billingState != BillingController.STATE.IDLE)
        {   //支付中
            BaseGameEngine.ShowPop(Localization.Get("S000021"), BaseGameEngine.POP_OK, Localization.Get("OK"));
            iIsBillPop = false;
        }
        else
        {
            iBillMgr.Purchase(productID);
        }

    }

    public void OnBtnBuy()
    {
        // The price type comes from the low four bits of type, falling back to the next four bits
        // when those are zero: 0x31 gives 1, 0x30 gives 3. Type 3 goes through store billing after
        // confirmation. Type 1 confirms before a controller purchase, and any other type buys
        // directly.
        int price_type = (iItems[iShopItemId].GetData().type & 0xF);
        if (price_type == 0)
        {
            price_type = (iItems[iShopItemId].GetData().type & 0xF0) >> 4;
        }
        if (price_type == 3)
        {
            BaseGameEngine.ShowImagePop(Localization.Get("S000016"), iItems[iShopItemId].GetData().icon, 1f, 2, Localization.Get("OK"), delegate() {
                OnBuyCash(iShopItemId);
            }, Localization.Get("CANCEL"));
        }
        else if (price_type == 1)
        {
            BaseGameEngine.ShowImagePop(Localization.Get("S000016"), iItems[iShopItemId].GetData().icon, 1f, 2, Localization.Get("OK"), delegate() {
                BaseGameEngine.ShowPop(Localization.Get("S000023"), BaseGameEngine.POP_MSG);
                BaseGameEngine.GetController().OnBuyItem(iItems[iShopItemId].GetBuyId());
            }, Localization.Get("CANCEL"));
        }
        else
        {   //直接购买
            BaseGameEngine.GetController().OnBuyItem(iItems[iShopItemId].GetBuyId());
        }
    }

    //充值
    public void OnBtnCharge()
    {
        BaseGameEngine.GetController().OnChargeGold();
        NetGameEngine nge = BaseGameEngine.GetController() as NetGameEngine;
        nge.ReLoadUserInfo();
    }

    //支付成功回调
    void OnBillSucessed(int gold)
    {   //当前金额
        // The billing callback passes the new gold total, which overwrites the player's gold
        // rather than adding to it.
        BaseGameEngine.GetController().playerData.gold = gold;
        BaseGameEngine.ShowPop(Localization.Get("S000004"), BaseGameEngine.POP_OK, Localization.Get("OK"));
        iIsBillPop = false;
    }

    //支付失败回调
    void OnBillFailed(int error)
    {   //参考服务器端1000—7999 为自定义错误码，见"Global Code Table" 文件
        // Negative codes come from billing. -4001 closes the popup without a message, -4002 and
        // -4003 pick their own texts, and other negative codes keep the ERR2022 text. Non-negative
        // codes are looked up as "ERR" plus the number, so 1005 reads key ERR1005.
        string errStr = Localization.Get("ERR2022");
        if (error < 0)
        {
            switch (error)
            {
                case -4001: //支付取消
                    {
                        BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_POP, false);
                        iIsBillPop = false;
                    }
                    return;
                case -4002: //订单重复
                    errStr = Localization.Get("SE0009");
                    break;
                case -4003: //Timed out
                    errStr = Localization.Get("SE0006");
                    break;
            }
        }
        else
        {
            errStr = Localization.Get("ERR" + error);
        }
        BaseGameEngine.ShowPop(errStr, BaseGameEngine.POP_OK, Localization.Get("OK"));
        iIsBillPop = false;
    }

    public void OnBuySucessed(int m_id, GameReward[] m_item)
    {
        // The reply applies only if its id matches the selected row's current buy id. Each reward
        // goes to OnResourceChange before the received-items popup opens.
        if (iItems[iShopItemId].GetBuyId() == m_id)
        {
            iDataChanged = true;
            ShopItem itemData = iItems[iShopItemId].GetData();
            //增加资源							
            if (m_item != null)
            {
                if (m_item.Length > 0)
                {
                    for (int i = 0; i < m_item.Length; i++)
                    {
                        BaseGameEngine.GetController().OnResourceChange(m_item[i]);
                    }
                }
            }
            BaseGameEngine.ClosePop();
            BaseGameEngine.ShowReceivedItem(Localization.Get("S000004"), itemData.name, string.Empty, m_item, true);
        }
        else
        {
            Debug.Log("Buy Id error: " + iItems[iShopItemId].GetBuyId() + "/" + m_id);
        }
        //是否第一次购买
        int step = BaseGameEngine.GetController().GetGuideStep(Teach.TEACH_SHOP);
        // When the shop guide stands at step 1, the key for the next step is started after this
        // purchase reply.
        if (step == 1)
        {
			string teachKey = string.Format("T{0:D2}{1:D3}", Teach.TEACH_SHOP, step + 1);
			GuildUI guide = BaseGameEngine.GetController().StartTeach(teachKey);
			if(guide != null)
			{
				guide.SetEventHandler(null, null, null, null);
				guide.InitUI(BaseGameEngine.GetController() as NetGameEngine, -1, -1);
				guide.uiIndex = (int)Teach.TEACH_SHOP;
			}
        }
    }

    public void OnBtnBack()
    {
        MusicController.Play("SU3");
        BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_GAMESET, true, 0); 
    }
    #endregion

    #region 重载函数
    public override void DestroyUI()
    {
        BillingController.onPurchaseComplete -= OnBillSucessed;
        BillingController.onPurchaseFailed -= OnBillFailed;
        // OnShopEnd is reported only when a purchase reply matched during this visit.
        if (iDataChanged)
        {
            BaseGameEngine.GetController().OnShopEnd();
        }
    }
    public override void SetLoadState(float load)
    {
        base.SetLoadState(load);
    }
    #region 生命周期

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (iNeedShow)
        {
            // Cleared before the rebuild so it runs once per category change. Clearing onFinished
            // on the fade-in keeps the fade-out callback from setting the flag again when this
            // tween ends.
            iNeedShow = false;
            CreatList();
            if (iShopItemsData[iShopType].Count > 0)
            {
                OnClickedItem(0);
            }
            TweenAlpha tween = TweenAlpha.Begin(tScroItem.parent.gameObject, 0.2f, 1);
            tween.from = 0;
            tween.to = 1;
            tween.onFinished.Clear();
        }
        //返回按钮
        if (Input.GetKeyUp(KeyCode.Escape) && IsNeedEscapeKey())		
        {
            OnBtnBack();
        }

        // Polled every frame: PURCHASING and ERROR each open a message popup once, and any other
        // state closes a popup this screen opened.
        if (iBillMgr.billingState == BillingController.STATE.PURCHASING)
        {   //支付中
            if (!iIsBillPop)
            {   //正在支付
                BaseGameEngine.ShowPop(Localization.Get("S000019"), BaseGameEngine.POP_MSG);
                iIsBillPop = true;
            }
        }
        else if (iBillMgr.billingState == BillingController.STATE.ERROR)
        {   //支付超时
            if (!iIsBillPop)
            {
                BaseGameEngine.ShowPop(Localization.Get("S000020"), BaseGameEngine.POP_MSG);
                iIsBillPop = true;
            }
        }
        else
        {   //支付完成
            if (iIsBillPop)
            {
                BaseGameEngine.GetController().DeActiveUI(BaseGameEngine.UI_SET.UI_POP, false);
                iIsBillPop = false;
            }
        }
    }
    #endregion
    #endregion
}
