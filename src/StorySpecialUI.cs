/*
 * Shows a vertical, centre-scrolling list of special stages under one menu entry. InitUI takes the
 * menu id from attrs[1] and an optional stage id to preselect from attrs[2]. OnCreatSpecial then
 * instantiates one entry per shown stage, adding a placeholder when few exist. Centring and the
 * initial pick lead to OnSelected, which moves the highlight, sets the enter button and
 * description, and rebuilds the reward strip with CreatReward. OnBtnEnter opens either the
 * free-deck preparation screen or a special match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StorySpecialUI: BaseContainerUI
{
    public float speicalItemH = 260;
    public float rewardW = 90;
    public UILabel lblTitle;

    public UIDragScrollView outlineDragView;

    public UIPanel specialPanel;
    public GameObject specialParent;
    public GameObject speicalItemPrefab;
    public UIButton btnEnter;
    public UILabel lblComingSoon;

    public UILabel lblName;
    public UILabel lblDesc;
    public UIPanel reward;
    public UIPanel info;

    public GameObject rewardPrefab;
    public UITable rewardTab;
    public GameUICard showCard;
    private int parentID;
    private List<BaseGameInstance> iSpecial;

    /// <summary>
    /// The entry currently selected; OnBtnEnter and CreatReward read its StorySpecialItemUI data.
    /// </summary>
    private GameObject defaultItemUI;

    public override void InitUI(params System.Object[] attrs)
    {
        base.InitUI(attrs);
        parentID = -1;
        lblTitle.text = Localization.Get("TRIAL");
        // iSpecial is loaded only when attrs carries a menu id at index 1.
        if(attrs != null && attrs.Length >= 2)
        {
            parentID = (int)attrs[1];
            GameInstanceMenu menu = GameLoader.Instance().GetStoryInstance(parentID) as GameInstanceMenu;
            iSpecial = menu.items;
        }
        int defaultID = -1;
        if(attrs.Length >= 3)
        {
            defaultID = (int)attrs[2];
        }
        OnCreatSpecial(defaultID);

        InitTeach();
    }

    private void InitTeach()
    {
        int step = BaseGameEngine.GetController().GetGuideStep(Teach.TEACH_SPECIAL, 0);
        // The special guide starts only while its stored step equals TEACH_SPECIAL_0.
        if (step == (int)Teach.TEACH_SPECIAL_0)
        {
			string teachKey = string.Format("TSpecial{0:D3}",0x01);
			GuildUI guide = BaseGameEngine.GetController().StartTeach(teachKey);
			if(guide != null)
			{
				guide.SetEventHandler(null, null, null, null);
				guide.InitUI(BaseGameEngine.GetController() as NetGameEngine, -1, -1);
                guide.uiIndex = (int)Teach.TEACH_SPECIAL;
                guide.uiBit = (int)Teach.TEACH_SPECIAL_0;
			}
        }
    }

    public override void DestroyUI()
    {
    }

    /** 返回事件 */
    public void OnBackBtn()
    {
        MusicController.Play("SU3");
        BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_PVEMAIN, true, 1, -1);
    }   

    /** 挑战 */
    public void OnBtnEnter()
    {
        MusicController.Play("SU3");
        StorySpecialItemUI itemUI = defaultItemUI.GetComponent<StorySpecialItemUI>();
        if (defaultItemUI != null && itemUI.data.canSelected>0 )
        {
            // Free-deck stages open the preparation screen with the stage type, menu id, stage id
            // and currentID. Other stages start a special match directly with the same stage
            // values.
            if (itemUI.data.isFreeDeck)
            {
                BaseGameEngine.GetController().ActiveUI(BaseGameEngine.UI_SET.UI_PVPPREPAREFREE,true,itemUI.data.specialType,parentID,itemUI.data.id, itemUI.data.currentID);
            }
            else
            {
			    //special
                BaseGameEngine.GetController().OnMatchPrepareSperical((int)GameLogicUtility.MATCH_TYPE.SPECIAL,itemUI.data.specialType,itemUI.data.id, itemUI.data.currentID, 0, 0, new int[0]);
            }
        }
    }
    /** 关卡奖励 */
    public void OnBtnReward()
    {
        // Shows or hides the panel to match the toggle that sent the event.
        NGUITools.SetActive(reward.gameObject, UIToggle.current.value);
    }
    /** 关卡说明 */
    public void OnBtnIntro()
    {
        NGUITools.SetActive(info.gameObject, UIToggle.current.value);
    }

    private void OnCreatSpecial(int aDefID)
    {
        float itemY = speicalItemH;
        float bY = 125;
        GameObject select = defaultItemUI;
        // Items whose type is not 513 and hidden ones are skipped. Each entry sits one
        // speicalItemH below the previous, starting at 125, so with the default 260 they are at
        // 125, -135 and -395.
        for (int i = 0; i < iSpecial.Count; i++) 
        {   //创建special item
            if (iSpecial[i].type != 513)
                continue;
            if (!(iSpecial[i] as GameInstanceSpecialItem).isShow)
                continue;
            GameObject itemObj = Instantiate(speicalItemPrefab) as GameObject;
            itemObj.transform.parent = specialParent.transform;
            itemObj.transform.localPosition = new Vector3(0, bY, 0);
            itemObj.transform.localEulerAngles = Vector3.zero;
            itemObj.transform.localScale = Vector3.one;
            itemObj.SetActive(true);
            StorySpecialItemUI item = itemObj.GetComponent<StorySpecialItemUI>();
            item.SetData(iSpecial[i]as GameInstanceSpecialItem);
            itemObj.AddComponent<UICentClickStory>();
            bY -= itemY;
            // The first shown entry is selected unless a later one has the id passed in aDefID.
            if (select == null)
            {
                select = itemObj;
            }
            else if (item.data.id == aDefID)
            {
                select = itemObj;
            }
        }
        // childCount counts every child of specialParent, including any already there. So a
        // placeholder with null data is added when the total is two or fewer, and OnSelected shows
        // it as coming soon with entry disabled.
        if (specialParent.transform.childCount <= 2)
        {   //只有一个special的默认状态
            GameObject itemObj = Instantiate(speicalItemPrefab) as GameObject;
            itemObj.transform.parent = specialParent.transform;
            itemObj.transform.localPosition = new Vector3(0, bY, 0);
            itemObj.transform.localEulerAngles = Vector3.zero;
            itemObj.transform.localScale = Vector3.one;
            itemObj.SetActive(true);
            StorySpecialItemUI item = itemObj.GetComponent<StorySpecialItemUI>();
            item.SetData(null);
            itemObj.AddComponent<UICentClickStory>();
            if (select == null)
            {
                select = itemObj;
            }
        }
        // Centring an entry while scrolling reports it to OnSelected.
        specialParent.GetComponent<UICentScroStory>().onCenter = OnSelected;
        if (select != null)
        {
            select.GetComponent<UICentClickStory>().OnSelected();
        }
    }

    public void OnSelected(GameObject aItem)
    {
        if (aItem == null)
            return;
        // Reselecting the current entry returns early; otherwise the old highlight is cleared
        // first.
        if (defaultItemUI != null)
        {
            if (defaultItemUI.Equals(aItem))
                return;
            defaultItemUI.GetComponent<StorySpecialItemUI>().SetHighlight(false);
        }        
        defaultItemUI = aItem;
        defaultItemUI.GetComponent<StorySpecialItemUI>().SetHighlight(true);
        // Entry is possible only for stage data with canSelected above zero; a placeholder always
        // disables it.
        if (defaultItemUI.GetComponent<StorySpecialItemUI>().data != null
            && defaultItemUI.GetComponent<StorySpecialItemUI>().data.canSelected > 0)
        {
            btnEnter.isEnabled = true;
        }
        else
        {
            btnEnter.isEnabled = false;
        }
        if (defaultItemUI.GetComponent<StorySpecialItemUI>().data != null)
        {
            lblDesc.text = defaultItemUI.GetComponent<StorySpecialItemUI>().data.desc;
            NGUITools.SetActive(lblComingSoon.gameObject, false);
        }
        else
        {
            lblDesc.text = String.Empty;
            NGUITools.SetActive(lblComingSoon.gameObject, true);
        }
        CreatReward();
    }

    /** 创建奖励列表 */
    public void CreatReward()
    {
        int ii;

        // Old reward objects are destroyed back to front; Unity's Destroy takes effect at the end
        // of the frame.
        for (ii = rewardTab.transform.childCount - 1; ii >= 0; ii--)
        {
            Destroy(rewardTab.transform.GetChild(ii).gameObject);
        }

        if (defaultItemUI == null)
        {
            return;
        }

        // 计算包裹框
        UIRoot root = BaseGameEngine.GetController().uiRoot.GetComponent<UIRoot>();
        // The clip width is the screen width in UI units minus both horizontal anchor offsets, and
        // rewards start half a slot in from its left edge. A width of 1136 and offsets of 100 each
        // give 936, so sX = -468 + 45 = -423. Rewards then sit at -423, -333, -243.
        float all_w = Screen.width * root.pixelSizeAdjustment;
        float f_w = Mathf.Abs(reward.leftAnchor.absolute) + Mathf.Abs(reward.rightAnchor.absolute);
        reward.baseClipRegion = new Vector4(reward.baseClipRegion.x, reward.baseClipRegion.y,
            all_w - f_w, reward.baseClipRegion.w);

        float sX = -reward.baseClipRegion.z / 2 + rewardW / 2;

        StorySpecialItemUI itemUI = defaultItemUI.GetComponent<StorySpecialItemUI>();
        if (itemUI.data != null
            && itemUI.data.rewards != null)
        {
            UIScrollView scroll = reward.GetComponent<UIScrollView>(); // 滚动框组件
            for (ii = 0; ii < itemUI.data.rewards.Count; ii++)
            {
                GameObject obj1 = (GameObject)Instantiate(rewardPrefab);

                obj1.transform.parent = rewardTab.transform;
                obj1.transform.localPosition = new Vector3(sX + ii * rewardW, 0, 0);
                obj1.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);

                TownHallRewardUI ui = obj1.GetComponent<TownHallRewardUI>();
                ui.Card.onClickFunc = OnShowCard;	// 看卡
                ui.Card.gameObject.AddComponent<UIWidget>().depth = 2;

                ui.SetData(itemUI.data.rewards[ii], 40); // 方格

                // Each reward gets drag handlers on both its card and a 90 by 90 trigger collider
                // on its root, so dragging anywhere on it scrolls the strip.
                UIDragScrollView drag = ui.Card.gameObject.AddComponent<UIDragScrollView>();
                drag.scrollView = scroll; // 滑动框上下拖动方格

                // 加底框
                BoxCollider collider = obj1.AddComponent<BoxCollider>();
                collider.size = new Vector3(90, 90, 0);
                collider.isTrigger = true;

                drag = obj1.AddComponent<UIDragScrollView>();
                drag.scrollView = scroll; // 滑动框上下拖动底框
            }
        }
        rewardTab.repositionNow = true;
        // After the table lays out, the scroll view is reset once, and the callback removes itself
        // so later repositions skip it.
        rewardTab.onReposition = delegate()
        {
            reward.GetComponent<UIScrollView>().ResetPosition();
            rewardTab.onReposition = null;
        };
    }
    private void OnShowCard(GameObject obj)
    {
        // Shows the enlarged card for the clicked reward until OnShowCardEnd hides it.
        GameUICard card = obj.GetComponent<GameUICard>();
        showCard.InitCard(card.GetCardId());
        NGUITools.SetActiveSelf(showCard.gameObject, true);
    }
    public void OnShowCardEnd()
    {
        NGUITools.SetActiveSelf(showCard.gameObject, false);
    }
	
    #region 生命周期
	// Update is called once per frame
	void Update () {
        // Escape acts like the back button when IsNeedEscapeKey allows it.
        if(Input.GetKeyUp(KeyCode.Escape) && IsNeedEscapeKey())
        {
            OnBackBtn();
        }
	}
    #endregion
}
