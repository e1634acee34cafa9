/*
 * Turns pages of a UI book built from pagePrefab, keeping one current page and creating a
 * temporary next or previous page for each flip. Next and Previous instantiate the new page and
 * start an animation whose end calls NextFinished or PreviousFinished. The finish handler destroys
 * the old page, moves the new one to pageBaseDepth and invokes the caller's ActionFinished. isFlip
 * blocks overlapping flips, objects passed for the flip are put on the buffer camera's layer, and
 * oldObj is destroyed when a flip ends.
 */
using UnityEngine;

public class UIBook : MonoBehaviour {

	public bool      isBuffer = true;		// < 是否缓存页面
	public int       pageBaseDepth;			// < 基础Depth
	
	public Camera    bufferCamera;          // < 负责缓存的相机
	public GameObject bufferRoot = null;    // < 缓存的UI集合
	public GameObject[] newObj;				// < 需要显示在缓存UI上的物体，依附于uiRoot，推出后移除
	public GameObject[] oldObj;				// < 需要显示在缓存UI上的物体，依附于uiRoot，推出后显示
	
	public GameObject pagePrefab;
	public GameObject bufferCameraPrefab;
	public Vector3 pagePos;
	public Vector3 pageScale;
	
	public UIPage previcous;
	public UIPage current;
	public UIPage next;
	/// <summary>
	/// True from the start of a flip until its finish handler runs; Next and Previous return at
	/// once while it is set.
	/// </summary>
	public bool isFlip = false;
	
	public UIPage.PageAnimationFinishedDelegate ActionFinished;
	
	void Start() {
	}
	
	void Update() {
	}
	
	/// <summary>
	/// Init runs on every enable but creates only the current page or camera that is missing.
	/// </summary>
	void OnEnable() {
		Init();
	}
	
	void OnDisable() {
		// Cleared here so a flip cut short by disabling does not block later flips.
		isFlip = false;
		if(bufferCamera.gameObject!=null) {
			DestroyObject(bufferCamera.gameObject);
		}
		
		if(previcous!=null) {
			DestroyObject(previcous.gameObject);
		}
		
		if(current!=null) {
			DestroyObject(current.gameObject);
		}
		
		if(next!=null) {
			DestroyObject(next.gameObject);
		}
		
		if(oldObj!=null) {
			for(int i=0;i<oldObj.Length;i++) {
				if(oldObj[i]!=null) {
                    DestroyObject(oldObj[i]);
				}
			}
		}
		
		if(newObj!=null) {
			for(int i=0;i<newObj.Length;i++) {
				if(newObj[i]!=null) {
                    DestroyObject(newObj[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the current page at base depth and the buffer camera under the controller's uiRoot.
	/// </summary>
	public void Init() {        
		if(current==null) {
			GameObject pageObj = Instantiate(pagePrefab) as GameObject;
			pageObj.transform.parent = transform;
			pageObj.transform.localPosition = pagePos;
			pageObj.transform.localScale = pageScale;			
			current = pageObj.GetComponent<UIPage>();
			current.SetDepth(pageBaseDepth);
		}
		
        if(bufferCamera == null) {
			GameObject camObj = Instantiate(bufferCameraPrefab) as GameObject;
            // The prefab's local position is saved before reparenting, since assigning
            // transform.parent keeps the world position and would change the local one.
            Vector3 camPos = new Vector3(camObj.transform.localPosition.x, camObj.transform.localPosition.y, camObj.transform.localPosition.z);
			camObj.transform.parent = BaseGameEngine.GetController().uiRoot.transform;
            camObj.transform.localPosition = camPos;
			camObj.transform.localScale = Vector3.one;
            bufferCamera = camObj.camera;
		}
	}
	
	/// <summary>
	/// The new page sits 5 below base depth, under the current page, while the current page plays
	/// PageUp; a leftover next page is destroyed first.
	/// </summary>
	public void Next(UIPage.PageAnimationFinishedDelegate aAF=null,GameObject[] aNewObj=null,GameObject[] aOldObj=null) {
		if(isFlip)
			return;

		if(next!=null) {
			DestroyObject(next.gameObject);
		}
		
		ActionFinished = aAF;
		newObj = aNewObj;
		oldObj = aOldObj;
		
		SetObjLayer(oldObj,bufferCamera.gameObject.layer);
		
		GameObject pageObj = Instantiate(pagePrefab) as GameObject;
		pageObj.transform.parent = transform;
		pageObj.transform.localPosition = pagePos;
		pageObj.transform.localScale = pageScale;	
		next = pageObj.GetComponent<UIPage>();
		next.SetDepth(pageBaseDepth-5);
		isFlip = true;
		
		if(isBuffer) {
			current.bufferShow.SetActive(true);
		}
		current.PageUP(new UIPage.PageAnimationFinishedDelegate(NextFinished));
	}
	
	/// <summary>
	/// Runs when PageUp ends: the old page and oldObj are destroyed and the next page becomes
	/// current at base depth.
	/// </summary>
	public void NextFinished() {		
        DestroyObject(current.gameObject);
		
		ClearObj(oldObj);
		
		current = next;
		current.SetDepth(pageBaseDepth);
		
		if(isBuffer) {
			current.bufferShow.SetActive(false);
		}
		if(ActionFinished!=null) ActionFinished();
		
		next = null;
		isFlip = false;
	}
	
	/// <summary>
	/// The previous page is placed 10 above base depth so its reversed PageDown plays over the
	/// current page.
	/// </summary>
	public void Previous(UIPage.PageAnimationFinishedDelegate aAF=null,GameObject[] aNewObj=null,GameObject[] aOldObj=null)
	{
		if(isFlip)
			return;
		if(previcous!=null) {
			DestroyObject(previcous.gameObject);
		}
		
		ActionFinished = aAF;
		newObj = aNewObj;
		oldObj = aOldObj;
		
		SetObjLayer(newObj,bufferCamera.gameObject.layer);
		
		GameObject pageObj = Instantiate(pagePrefab) as GameObject;
		pageObj.transform.parent = transform;
		pageObj.transform.localPosition = pagePos;
		pageObj.transform.localScale = pageScale;
		previcous = pageObj.GetComponent<UIPage>();
		previcous.SetDepth(pageBaseDepth+10);
		
		isFlip = true;
		
		if(isBuffer) {
			previcous.bufferShow.SetActive(true);
		}
		
		previcous.PageDown(new UIPage.PageAnimationFinishedDelegate(PreviousFinished));
	}
	
	public void PreviousFinished() {
        DestroyObject(current.gameObject);
		
		// newObj is moved back from the buffer camera's layer to the book's own layer.
		SetObjLayer(newObj,gameObject.layer);
		ClearObj(oldObj);
		
		current = previcous;
		current.SetDepth(pageBaseDepth);
		
		if(isBuffer) {
			current.bufferShow.SetActive(false);
		}
		if(ActionFinished!=null) ActionFinished();
		previcous = null;
		isFlip = false;
	}
	
	/// <summary>
	/// Sets the layer on each object and all its children; a null or empty array does nothing and
	/// null entries are skipped.
	/// </summary>
	public void SetObjLayer(GameObject[] aBufferObj,int aLayer) {
		if(aBufferObj==null || aBufferObj.Length <= 0) {
			return;
		}
		for(int i=0;i<aBufferObj.Length;i++) {
			if(aBufferObj[i]!=null) {
				NGUITools.SetLayer(aBufferObj[i],aLayer); 
				NGUITools.SetChildLayer(aBufferObj[i].transform,aLayer);
			}
		}
	}
	
	public void ClearObj(GameObject[] aBufferObj)
	{
		if(aBufferObj==null || aBufferObj.Length <= 0) {
			return;
		}
		for(int i=0;i<aBufferObj.Length;i++) {
			if(aBufferObj[i]!=null) {
                DestroyObject(aBufferObj[i]);
			}
		}
	}
}
