/*
 * Draws one stage marker in a progress row: a portrait texture, a frame sprite picked from a
 * highlight flag and a final flag, and optional name and HP labels. SetFinal only stores its flag,
 * so it must be called before SetHighlight for the frame to reflect it.
 */
using UnityEngine;

public class StorySpecialItemProgressUI : MonoBehaviour
{
	public UITexture icon;
	public UISprite bound;
	public UILabel name;
	public UILabel hp;
	
	private bool isHighlight = false;
	private bool isFinal = false;
	
	void Start () 
	{
	}
	
	void Update ()
	{
	}
	
	/// <summary>
	/// Picks one of four frame sprites: the final flag selects the pve_q_2 set over pve_q_1, and
	/// highlight selects the _2 variant over _1.
	/// </summary>
	public void SetHighlight(bool aIsHighlight)
	{
		isHighlight = aIsHighlight;
		if(isHighlight)
		{
			if(isFinal)
			{
				bound.spriteName = "pve_q_2_2";
			}
			else
			{
				bound.spriteName = "pve_q_1_2";
			}
		}
		else
		{
			if(isFinal)
			{
				bound.spriteName = "pve_q_2_1";
			}
			else
			{
				bound.spriteName = "pve_q_1_1";
			}
		}
	}
	
	public void SetIcon(int aID)
	{
		Texture tmpImgIcon = GameLoader.Instance().LoadResTexture("RTA/" + GameLoader.Instance().GetAvatar(aID));
		// A missing avatar texture falls back to the RTATEMP placeholder.
		if(tmpImgIcon == null)
		{
			tmpImgIcon = GameLoader.Instance().LoadResTexture("RTA/RTATEMP");
		}
		icon.mainTexture = tmpImgIcon;
	}

	public void SetFinal(bool aIsFinal)
	{
		isFinal = aIsFinal;
	}

	public void SetName(string aName)
	{
		if(string.IsNullOrEmpty(aName))
		{
			NGUITools.SetActive(name.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(name.gameObject, true);
			name.text = aName;
		}
	}

	public void SetHP(int aHP)
	{
		// Any negative value hides the label, which is how callers ask for no HP; zero is still
		// shown.
		if(aHP >= 0)
		{
			NGUITools.SetActive(hp.gameObject, true);
			hp.text = aHP.ToString();
		}
		else
		{
			NGUITools.SetActive(hp.gameObject, false);
			hp.text = aHP.ToString();
		}
	}
}
