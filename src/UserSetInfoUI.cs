/*
 * Runs the new-player name and avatar form. Init builds one page of nine avatar choices, loads
 * three lists of name parts from a CSV resource, and loads a banned-word list. OnSelectId records
 * the chosen avatar, and OnBtnRndName builds a random name from the parts. OnBtnOk checks the name
 * and avatar, then either shows a localized error or passes both to the NewGameUI owner.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserSetInfoUI : MonoBehaviour
{
	public UIInput inputUsername;
	public UILabel lblName;
	
	public UILabel errorInfo;
	public GameObject pageParent;
	
	NewGameUI iGameUI;
	public GameObject prefabePage;
	public GameObject prefabeAvatar;
    int iSelect = -1;
	
	List<string>[] USED_NAMES;
	
	StringFilter filter;

	public void Init(NewGameUI starter)
	{
		iGameUI = starter;
		
		NGUITools.SetActive(errorInfo.gameObject, false);
		inputUsername.GetComponent<Collider>().enabled = true;
		inputUsername.value = string.Empty;
		
		// Each grid cell is as wide as this widget, so a page fills the form's width.
		pageParent.GetComponent<UIGrid>().cellWidth = GetComponent<UIWidget>().width;
		
		GameObject page = null;
		
		// page is created once and never reset, so all nine avatars go on the same page.
		for(int i = 0; i < 9; i ++) {
			if(page == null) {
				page = Instantiate(prefabePage) as GameObject;
				page.transform.parent = pageParent.transform;
				page.transform.localScale = Vector3.one;
				page.transform.localEulerAngles = Vector3.zero;
				NGUITools.SetActive(page, true);
			}
			GameObject go = Instantiate(prefabeAvatar) as GameObject;
			go.transform.parent = page.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localEulerAngles = Vector3.zero;
			NGUITools.SetActive(go, true);
			
			// Avatar ids run from 1 to 9, which is why OnBtnOk treats iSelect at or below zero as
			// no choice.
			go.GetComponent<AvatarItemUI>().Init(i+1, this);
		}
		
		USED_NAMES = new List<string>[3];
		
		TextAsset binaryAsset = Resources.Load("Csv/UNames") as TextAsset;
		ByteReader reader = new ByteReader(binaryAsset);
		LoadResName(reader);
		
		TextAsset resF = Resources.Load("filterWord") as TextAsset;
		string t = resF.text;
		// The resource text is split on '|' into the word list that StringFilter checks names
		// against.
		string[] vStr = t.Split('|');
		
		filter = new StringFilter();
		filter.Init(vStr);
	}
	
	public void ShowError(int state)
	{
		// Messages are looked up in reverse key order: state 0 uses SE0008 and state 5 uses
		// SE0003. state must be 0 to 5.
		string[] vShow = new string[6];
		for(int i = 0; i < 6; i ++) {
			vShow[i] = Localization.Get(string.Format("SE000{0:0}", 8 - i));//just order
		}
		errorInfo.text = vShow[state];
		NGUITools.SetActive(errorInfo.gameObject, true);
		UITweener tweener = errorInfo.GetComponent<UITweener>();
		tweener.ResetToBeginning();
		tweener.PlayForward();
	}
	
	public void OnSelectId(int id)
	{
		if(iSelect != id) {
			iSelect = id;
		}
	}
	
	public void OnBtnOk()
	{
		// An empty name and a name containing a banned word both show message 0. A missing avatar
		// shows message 1.
		if(string.IsNullOrEmpty(inputUsername.value)) {
			ShowError(0);
			return;
		}
		
		if(iSelect <= 0) {
			ShowError(1);
			return;
		}
		if (filter.Find(inputUsername.value))
        {
			ShowError(0);
            return;
        }

		iGameUI.OnUserInfoOk(inputUsername.value, iSelect);
	}
	
	public void OnBtnRndName()
	{
		string a = null;
		if(USED_NAMES[0].Count > 0) {
			a = USED_NAMES[0][Random.Range(0, USED_NAMES[0].Count)];
		}
		
		string b = null;
		if(USED_NAMES[1].Count > 0) {
			b = USED_NAMES[1][Random.Range(0, USED_NAMES[1].Count)];
		}
		
		string c = null;
		if(USED_NAMES[2].Count > 0) {
			// The third part is used about one time in four: a roll from 0 to 4n-1 picks an entry
			// only when it is below n.
			int num = USED_NAMES[2].Count * 4;
			int tNum = Random.Range(0, num);
			if(tNum < USED_NAMES[2].Count) {
				c = USED_NAMES[2][tNum];
			}
		}
		
		// Parts are joined in the order a, c, b with single spaces, and missing parts are skipped.
		// For example, a and b alone give "a b".
		inputUsername.value = string.Empty;
		GetFullName(a);
		GetFullName(c);
		GetFullName(b);
	}
	void GetFullName(string part)
	{
		if(!string.IsNullOrEmpty(inputUsername.value) && !string.IsNullOrEmpty(part))
		{
			inputUsername.value += " ";
		}
		if(!string.IsNullOrEmpty(part)) {
			inputUsername.value += part;
		}
	}
	void LoadResName(ByteReader reader)
	{
		for(int i = 0; i < USED_NAMES.Length; i ++) {
			USED_NAMES[i] = new List<string>();
		}
		// The first three CSV lines are skipped. In each later row, the first three columns feed
		// the three part lists, and empty cells are skipped.
		reader.ReadLine();

		reader.ReadLine();

		reader.ReadLine();
		for (BetterList<string> items = reader.ReadCSV(); items != null; items = reader.ReadCSV())
        {
			for(int i = 0; i < USED_NAMES.Length; i ++) {
				if(!string.IsNullOrEmpty(items[i])) {
					USED_NAMES[i].Add(items[i]);
				}
			}
		}
	}
	
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
