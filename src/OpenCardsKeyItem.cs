/*
 * A draggable key for one card package that shows its texture, glow colour and count. When there
 * is more than one key, dragging spawns a copy that carries the package ids and destroys itself on
 * release, while the original only shows the reduced count. When there is exactly one, the item
 * itself is dragged and hidden once dropped on the field. Each release reports the package index
 * to OpenCardsUI.OnDropItem, which then calls DropInFiled or DropOutField.
 */
using UnityEngine;

public class OpenCardsKeyItem : UIDragDropItem
{
    /// <summary>
    /// One colour per package index 0 to 3, also read by OpenKeyUIKeyClone; each component is a
    /// byte value scaled by 1/256.
    /// </summary>
    public static Color[] GLOW_COLOR = 
   { new Color(43 / 256f, 139 / 256f, 92 / 256f, 128 / 256f),
     new Color(57 / 256f, 89 / 256f, 244 / 256f, 187 / 256f),
     new Color(149 / 256f, 37 / 256f, 219 / 256f, 188 / 256f),
     new Color(208 / 256f, 158 / 256f, 9 / 256f, 188 / 256f)   };
    
    public GameObject keyItem;
    public UILabel   lblCount;
	public UITexture sprKey;
	public ParticleSystem parEff;
    /**<资源引用.0:白玉1:青金2:紫皇3:黄泉 */
	public Texture[] usedTexTemp;

    private int         iPackgeType;
    private int         iPackgeId;
    private int         iTCount;
    private OpenCardsUI iParentUI;
	private Transform iParent;
	private Vector3 iStartPos;


    public void Init(int count, int packge_type, int packge, OpenCardsUI p_ui)
    {
		iParentUI = p_ui;
		// iParent is set in Start, so this returns a previously dragged single key to its slot
		// only after Start has run.
		if (iParent != null)
		{
			transform.parent = iParent;
			transform.localPosition = iStartPos;
		}
        iTCount = count;
        int baseIndex = packge;
		
		sprKey.mainTexture = usedTexTemp [baseIndex];
		parEff.startColor = GLOW_COLOR[baseIndex];
        if (iTCount > 1)
        {
            NGUITools.SetActive(keyItem, true);
            NGUITools.SetActive(lblCount.gameObject, true);
            lblCount.text = "x" + iTCount;
            cloneOnDrag = true;
        } else if (iTCount == 1)
        {
            NGUITools.SetActive(keyItem, true);
            NGUITools.SetActive(lblCount.gameObject, false);
            cloneOnDrag = false;
        } else
        {
            // With no keys the item is hidden and the package ids keep their previous values.
            NGUITools.SetActive(keyItem, false);
			return;
        }
        iPackgeType = packge_type;
        iPackgeId = packge;
    }

	public void DropOutField()
	{
		if (iParent != null)
		{
			transform.parent = iParent;
			transform.localPosition = iStartPos;
		}
		if (iTCount > 1)
		{
			lblCount.text = "x" + iTCount;
		}
	}

	public void DropInFiled() {
		if (!cloneOnDrag)
		{
			NGUITools.SetActive(keyItem, false);
		}
	}
    

    public void SetDragClone(int pkg_type, int pkg_id, OpenCardsUI p_ui)
    {
		iParentUI = p_ui;
        iPackgeType = pkg_type;
        iPackgeId = pkg_id;
        // Marks the copy as already dragging, so its own StartDragging does not spawn another
        // copy.
        mDragging = true;
    }
    
    protected override void StartDragging()
    {
        if (!mDragging)
        {
            if (cloneOnDrag)
            {
                // The copy is made from this object, so it also has cloneOnDrag set and takes the
                // destroy branch on release.
                GameObject go = NGUITools.AddChild(transform.parent.gameObject, gameObject);
                go.transform.localPosition = transform.localPosition;
                go.transform.localRotation = transform.localRotation;
                go.transform.localScale = transform.localScale;

                UICamera.currentTouch.dragged = go;
				OpenCardsKeyItem item = go.GetComponent<OpenCardsKeyItem>();
                item.SetDragClone(iPackgeType, iPackgeId, iParentUI);
                // Start is called directly so the copy records its parent and position before the
                // drag begins.
                item.Start();
                item.OnDragDropStart();
            }
            else
            {
                mDragging = true;
                OnDragDropStart();
            }
            if (iTCount > 1)
            {
                // Only the label changes and iTCount stays the same, so DropOutField can restore
                // it; for example, 3 keys show "x2" while dragging and "x3" again after a missed
                // drop.
                lblCount.text = "x" + (iTCount - 1);
            }
        }
    }
    
    protected override void OnDragDropRelease(GameObject surface)
    {
        iParentUI.OnDropItem(iPackgeId, surface);

        if (!cloneOnDrag)
        {
            base.OnDragDropRelease(surface);
        } else
        {
            NGUITools.Destroy(gameObject);
        }
    }

	protected override void Start()
	{
		base.Start();
		iParent = transform.parent;
		iStartPos = transform.localPosition;
	}
}
