/*
 * A single item in a looping filter strip. Init stores its panel, filter type and value, and its
 * wrap edges, then sets the icon or label, a random background and any effect. Update then moves
 * the item by one full strip length whenever it scrolls past an edge, so a finite row of items
 * looks endless.
 */
using UnityEngine;
public class DeckUIFilterItem : MonoBehaviour
{
	public UISprite sprIcon;
	public UISprite sprBack;
	public UILabel lblString;
	public GameObject effPrefab;
	public GameObject expensesEff;

	public delegate void FilterChoosedDelegate(DeckUIFilterItem aItem);
	public FilterChoosedDelegate OnFilterChoosed;

	int iFileterType;
	int iFileterSet;
	UIPanel iUIFilterPanel;

	/// <summary>
	/// iMaxLength is the full strip width; both edges are measured from the panel's clip centre.
	/// </summary>
	float iMaxLength;
	float iLeftEdge;
	float iRightEdge;
	
	//背景随机更换，美化
	private static readonly string[] BACK_NAME = {"SHX_sht_1","SHX_sht_2","SHX_sht_3"}; 
	
	public void Init(UIPanel parent,int type, int set, string icon,string str_icon, float left, float right, float max)
	{
		iMaxLength = max;
		iLeftEdge = left;
		iRightEdge = right;
		
		iUIFilterPanel = parent;
		
		iFileterType = type;
		iFileterSet = set;

		if(sprIcon != null)
		{
			if(string.IsNullOrEmpty(icon))
			{
				NGUITools.SetActive(sprIcon.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(sprIcon.gameObject, true);
				sprIcon.spriteName = icon;
				sprIcon.MakePixelPerfect();
			}
		}
		if(lblString != null)
		{
			if(string.IsNullOrEmpty(str_icon))
			{
				NGUITools.SetActive(lblString.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(lblString.gameObject, true);
				lblString.text = str_icon;
			}
		}

		sprBack.spriteName = BACK_NAME[Random.Range(0,BACK_NAME.Length)];
		// Strip 1 values of 2 or more get a particle effect, and every item in strip 2 turns on
		// expensesEff.
		if(iFileterType == 1 && iFileterSet >= 2)
		{
			AddEffect(iFileterSet);
		}
		if(iFileterType == 2)
		{
			expensesEff.SetActive(true);
		}
	}
	
	public int filterType
	{
		get { return iFileterType; }
	}
	public int filterSet
	{
		get { return iFileterSet; }
	}
	
	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		if(iUIFilterPanel == null) return;
		Vector3 pos = transform.localPosition;//the local pos of this UI
		// For example, with edges at ±1250 and a length of 2400, an item at -1300 relative to the
		// clip jumps to +1100.
		if(pos.x-iUIFilterPanel.clipOffset.x < iLeftEdge)
		{
			transform.localPosition = new Vector3(transform.localPosition.x+iMaxLength,transform.localPosition.y,transform.localPosition.z);
		}
		else
		{
			Vector3 pos1 = transform.localPosition;
			if(pos1.x-iUIFilterPanel.clipOffset.x > iRightEdge)
			{
				transform.localPosition = new Vector3(transform.localPosition.x-iMaxLength,transform.localPosition.y,transform.localPosition.z);
			}
		}
	}
	
	/// <summary>
	/// If effPrefab already holds an object, nothing is loaded, so repeated Init calls add at most
	/// one effect.
	/// </summary>
	private void AddEffect(int effectId)
	{
		if(effPrefab != null)
		{
			return;
		}
		string sourcePath = "OpenCards/EFFCar0" + effectId;
		GameObject staticObj = Resources.Load(sourcePath, typeof(GameObject)) as GameObject;
		if(staticObj != null)
		{
			effPrefab = (GameObject)Object.Instantiate(staticObj) as GameObject;
			effPrefab.transform.parent = sprBack.transform;
			effPrefab.transform.localPosition = Vector3.zero;
			effPrefab.transform.localScale = Vector3.one;
			effPrefab.transform.localRotation = transform.localRotation;
			effPrefab.SetActive(true);
			// Each child of the loaded template is paired with the same child index in the copy,
			// and that child's particle size and play-on-awake are set.
			for(int i=0;i<staticObj.transform.childCount;i++)
			{
				effPrefab.transform.GetChild(i).GetComponent<ParticleSystem>().startSize = 0.2f;
				effPrefab.transform.GetChild(i).GetComponent<ParticleSystem>().playOnAwake = true;
			}
		}
	}
}
