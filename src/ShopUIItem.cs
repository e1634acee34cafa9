/*
 * Builds one shop row and its optional sub-offers. ShopUI calls ShopUIItem.Init and SetState.
 * Selecting a row shows its child panel and clicks the first ShopChildItemUI, which reports back
 * through OnChildItemClicked. That sets the shown price and the id GetBuyId returns. Update slides
 * the child panel open or closed and asks ShopUI to re-lay out the table on each frame it moves.
 */
using System;
using System.Linq;
using UnityEngine;

public class ShopChildItemUI : MonoBehaviour
{
    public UITexture childIcon;
    public UILabel childNum;
    public GameObject childHigh;
    private ShopItem iItemData;
    private int iItemId;
    private ShopUIItem iPUI;		
    public void Init(ShopItem itemData, int id, ShopUIItem ui)
    {
        iItemId = id;
        iPUI = ui;
        // A negative id hides an unused slot; itemData is then not read and may be null.
        if (id >= 0)
        {
            NGUITools.SetActive(gameObject, true);
            childIcon.mainTexture = GameLoader.Instance().LoadResTexture(itemData.icon);
            // A positive count shows as "X" plus the count, such as "X5"; otherwise desc1 is
            // shown.
            if(itemData.count>0)
            {
                childNum.text = "X"+itemData.count;
            }else{
                childNum.text = itemData.desc1;
            }
            iItemData = itemData;
            NGUITools.SetActive(childHigh, false);
            if (!String.IsNullOrEmpty(itemData.iconHighlight))
            {
                UISprite spr = childHigh.GetComponent<UISprite>();
                if (spr != null)
                {
                    spr.spriteName = itemData.iconHighlight;
                }
            }
        }
        else
        {
            NGUITools.SetActive(gameObject, false);
        }
    }
    public void SetHighlight(int state)
    {
        if (state == 0)
        {
            NGUITools.SetActive(childHigh, false);
        }
        else
        {
            NGUITools.SetActive(childHigh, true);
        }
    }

    #region 事件
    public void OnClick()
    {
        // The parent clears every child's highlight before this one is set, so only the clicked
        // child stays lit; swapping these two calls would leave none lit.
        iPUI.OnChildItemClicked(iItemData);
        SetHighlight(1);
    }
    #endregion

    #region 生命周期

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

}

public class ShopUIItem : MonoBehaviour 
{
    /// <summary>
    /// Indexed by price type minus one, so price types 1 to 4 have icons.
    /// </summary>
    private static readonly string[] PRICE_ICON = {"icon_Material_010", "icon_Material_000", "SHCH_icon_gold", "SHCH_icon_gold"};
	
    public GameObject[] sprBorder = null;
    public UISprite[] sprBack = null;
    public UITexture	  Icon = null;
    public GameObject	  IconHighlight = null;		//选中效果
    public UILabel      lblName = null;
    public UILabel      lblDesc = null;
    public GameObject	  childPanel = null;
    public ShopChildItemUI[] childItems;
    public UISprite iconPrice = null;
    public UILabel lblPrice = null;

    private ShopUI iPUI = null;
    private int iItemId;			// 物品ID
    private int iMechantId;			// 商品ID
    private int iSelChildId;
    private int iChildCount = 0;			// 子商品数量
    private ShopItem iItemData = null;
    private int iState;			// 0 OFF/1 ON
    public float childLPY = 20;
    public float childLPDY = -100;

    public void Init(ShopItem itemData, int id, ShopUI ui)
    {
        // -1 makes the next SetState call apply even when it passes the same state as before the
        // row was reused.
        iState = -1;
        iItemData = itemData;
        //物品图标
        Icon.mainTexture = GameLoader.Instance().LoadResTexture(itemData.icon);
        Icon.MakePixelPerfect();
        UIEffectData data = GameLoader.Instance().GetUIEffect(itemData.icon);        
        if (data != null && !String.IsNullOrEmpty(data.prefabPath))
        {
            GameObject prefab = Resources.Load(data.prefabPath) as GameObject;
            if (prefab != null)
            {
                if (IconHighlight != null)
                {
                    // A prefab effect replaces any earlier highlight object when the row is reused
                    // for another item.
                    Destroy(IconHighlight);
                }
                IconHighlight = Instantiate(prefab) as GameObject;
                IconHighlight.transform.parent = Icon.transform;
                IconHighlight.transform.localPosition = data.pos;
                IconHighlight.transform.localScale = new Vector3(data.scale, data.scale, data.scale);
                NGUITools.SetActive(IconHighlight, false);
            }
        }
        lblName.text = itemData.name;
        lblDesc.text = itemData.desc;
        iMechantId = itemData.merchandiseId;
        iItemId = id;
        iPUI = ui;
        iSelChildId = -1;
        //子节点
        if (itemData.childs != null && itemData.childs.Count > 0)
        {
            iChildCount = itemData.childs.Count;
            // Slots past the item's child count are hidden by passing -1.
            for (int i = 0; i < childItems.Length; i++ )
            {
                if(i< itemData.childs.Count)
                {
                    childItems[i].Init(itemData.childs[i], i, this);
                }else{
                    childItems[i].Init(null, -1, this);
                }
            }
        }
        else
        {
            iChildCount = 0;
        }
        // Each Init puts the child panel back at its closed height and hides it.
        childPanel.transform.localPosition = new Vector3(0, childLPY, 0);
        NGUITools.SetActive(childPanel, false);
    }

    public void SetState(int state)
    {
        if (iState != state)
        {
            iState = state;
            if (state == 0)
            {   //取消
                foreach (GameObject spr in sprBorder)
                {
                    NGUITools.SetActive(spr, false);
                }
                foreach (UISprite spr in sprBack)
                {
                    spr.spriteName = "SHCH_k_1";
                }
                SetPrice(iItemData);
                NGUITools.SetActive(IconHighlight, false);
            }
            else if (state == 1)
            {   //选中
                foreach (GameObject spr in sprBorder)
                {
                    NGUITools.SetActive(spr, true);
                }
                foreach (UISprite spr in sprBack)
                {
                    spr.spriteName = "SHCH_k_2";
                }
                // Opening a row with children clicks the first child, so that child's price and id
                // become current.
                if (iChildCount > 0)
                {
                    NGUITools.SetActive(childPanel, true);
                    childItems[0].OnClick();
                }
                NGUITools.SetActive(IconHighlight, true);
            }
        }
    }

    void SetPrice(ShopItem itemData)
    {
        // Same bit rule as ShopUI: low four bits, else the next four. For example, type 0x20 gives
        // 2 and icon index 1.
        int price_type = (itemData.type & 0xF);
        if (price_type == 0)
        {
            price_type = (itemData.type & 0xF0) >> 4;
        }
        iconPrice.spriteName = PRICE_ICON[price_type-1];
        iconPrice.MakePixelPerfect();
        lblPrice.text = itemData.price.ToString();
    }

    public void OnChildItemClicked(ShopItem itemData)
    {
        iSelChildId = itemData.merchandiseId;
        // The child's price replaces the row's price until the row is deselected, when SetState(0)
        // restores the row's own price.
        SetPrice(itemData);
        for (int i = 0; i < childItems.Length; i++ )
        {
            childItems[i].SetHighlight(0);
        }
    }

    #region 事件
    void OnClick()
    {
        // Reports the row index given in Init, which ShopUI uses to index its row list.
        iPUI.OnClickedItem(iItemId);
    }
    #endregion

    public ShopItem GetData()
    {
        return iItemData;
    }

    public int GetBuyId()
    {
        // A selected child's merchandise id wins when above zero; otherwise the row's own id is
        // used. Init resets the choice to -1.
        if (iSelChildId > 0)
        {
            return iSelChildId;
        }
        return iMechantId;
    }
    #region 生命周期

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // childLPDY is the open height and childLPY the closed one. Each frame moves by
        // deltaTime*childLPDY/0.5, which with the defaults 20 and -100 is 200 units per second. A
        // full slide of 120 units therefore takes 0.6 s.
        if (iChildCount > 0)
        {
            if (iState == 0)
            {
                Vector3 cPos = childPanel.transform.localPosition;
                // Closing moves up until the panel reaches childLPY, then hides it. Opening below
                // moves down and clamps at childLPDY.
                if (cPos.y < childLPY)
                {
                    float step = (Time.deltaTime * childLPDY)/0.5f;
                    childPanel.transform.localPosition -= new Vector3(0, step);
                    Vector3 cPos1 = childPanel.transform.localPosition;
                    if (cPos1.y >= childLPY)
                    {
                        NGUITools.SetActive(childPanel, false);
                    }
                    iPUI.RePosItems();
                }
            }
            else if (iState == 1)
            {
                Vector3 cPos = childPanel.transform.localPosition;
                if (cPos.y > childLPDY)
                {
                    float step = (Time.deltaTime * childLPDY) / 0.5f;
                    childPanel.transform.localPosition += new Vector3(0, step);
                    if (childPanel.transform.localPosition.y < childLPDY)
                    {
                        childPanel.transform.localPosition = new Vector3(0, childLPDY);
                    }
                    iPUI.RePosItems();
                }
            }
        }
    }
    #endregion
}
