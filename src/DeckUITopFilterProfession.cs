/*
 * Manages the row of profession buttons. Init spreads the first N buttons evenly across the screen
 * width and gives each one a profession id. A click only reports the id through
 * OnProfessionSelected. The selected look appears only when a caller sets CurrentProfession, which
 * highlights the button, whitens its icon and sinks it 15 units, while restoring the previous
 * button. SetShowProfession shows only the listed ids and reapplies the current selection if it is
 * still visible.
 */
using UnityEngine;

public class DeckUITopFilterProfession : MonoBehaviour
{
	public DeckUITopFilterListItem[] allProfession;
	DeckUITopFilterListItem currentProfession;
	
	/// <summary>
	/// White marks the selected icon, and grey marks the others.
	/// </summary>
	Color highlightC = new Color(1f, 1f, 1f);
	Color normalC = new Color(192f/256f, 192f/256f, 192f/256f);
	
	public delegate void ProfessionSelectedDelegate(int aProfession);
	
	public ProfessionSelectedDelegate OnProfessionSelected;
		
	public int CurrentProfession
	{
		get
		{
			// Value of the selected button, or -1 when none is selected.
			if (currentProfession != null)
			{
				return currentProfession.GetValue();
			}
			return -1;
		}
		
		set
		{
			DeckUITopFilterListItem tPro = GetProfession(value);
			// An unknown id is ignored and the selection stays as it was.
			if (tPro != null)
			{
				// The previous button returns to y 0 and loses its highlight.
				if (currentProfession != null && currentProfession != tPro)
				{
					currentProfession.SetHightlight(false);
					currentProfession.sprIcon.color = normalC;
					
					TweenPosition tTPMove = TweenPosition.Begin(currentProfession.gameObject, 0.2f, new Vector3(currentProfession.transform.localPosition.x, 0f, currentProfession.transform.localPosition.z));
					// With ignoreTimeScale off, the tween follows Time.timeScale.
					tTPMove.ignoreTimeScale = false;
				}
				
				currentProfession = tPro;
				currentProfession.SetHightlight(true);
				currentProfession.sprIcon.color = highlightC;
				
				TweenPosition tTP = TweenPosition.Begin(currentProfession.gameObject, 0.2f, new Vector3(currentProfession.transform.localPosition.x, -15f, currentProfession.transform.localPosition.z));
				tTP.ignoreTimeScale = false;
			}
		}
	}

    void Start()
    {
    }
    
    void Update()
    {
    }

	/// <summary>
	/// First button whose value matches, including hidden ones. Returns null when no button
	/// matches.
	/// </summary>
	DeckUITopFilterListItem GetProfession(int aProfessionID)
	{
		DeckUITopFilterListItem tResult = null;
		if (allProfession != null && allProfession.Length > 0)
		{
			for (int i = 0; i < allProfession.Length; i++)
			{
				if (allProfession[i].GetValue() == aProfessionID)
				{
					tResult = allProfession[i];
					break;
				}
			}
		}
		
		return tResult;
	}
	
	public void Init(int[] aProfessionID)
	{
		// Usable width in UI units is screen pixels times pixelSizeAdjustment, minus a 30-unit
		// margin. For example, 970 units and 7 ids give steps of 138, starting at -483 + 69 = -414
		// and ending at 414.
		float tWidth = Screen.width * BaseGameEngine.GetController().uiRoot.GetComponent<UIRoot>().pixelSizeAdjustment;
		tWidth = tWidth - 30f;
		
		int tTempWidth = (int)(tWidth / aProfessionID.Length);
		
		int tTempX = -tTempWidth * aProfessionID.Length / 2 + tTempWidth / 2;
		
		for (int i = 0; i < allProfession.Length; i++)
		{
			// Buttons beyond the id count are hidden, and ids beyond the button count are ignored.
			if (i < aProfessionID.Length)
			{
				allProfession[i].gameObject.SetActive(true);
				allProfession[i].transform.localPosition = new Vector3(tTempX, allProfession[i].transform.localPosition.y, allProfession[i].transform.localPosition.z);
				tTempX += tTempWidth;
				
                // Type is set before value, so SetValue takes the profession path and picks the
                // background by value.
                allProfession[i].SetType(DeckUITopFilterBaseItem.FILTER_TYPE_PROFESSION);
                allProfession[i].SetValue(aProfessionID[i]);
				allProfession[i].sprIcon.color = normalC;
				
				allProfession[i].OnFilterItemClick = ClickItem;
			}
			else
			{
				allProfession[i].gameObject.SetActive(false);
			}
		}
		
	}
		
	public void ClickItem(DeckUITopFilterBaseItem aItem)
	{
		if (OnProfessionSelected != null && aItem != null)
		{
			OnProfessionSelected(aItem.GetValue());
		}
	}
		
	public void SetShowProfession(int[] aProfessionID)
	{
		if (allProfession != null && allProfession.Length > 0)
		{
			for (int i = 0; i < allProfession.Length; i++)
			{
				// Any running move is cancelled and the button is snapped to y 0, so it reappears
				// at rest height.
				TweenPosition tTPMove = allProfession[i].GetComponent<TweenPosition>();
				if (tTPMove != null)
				{
					Object.DestroyImmediate(tTPMove);
					allProfession[i].transform.localPosition = new Vector3(allProfession[i].transform.localPosition.x, 0f, allProfession[i].transform.localPosition.z);
				}

				allProfession[i].gameObject.SetActive(false);
			}
			
			if (aProfessionID != null)
			{
				for (int i = 0; i < aProfessionID.Length; i++)
				{
					DeckUITopFilterListItem tPro = GetProfession(aProfessionID[i]);
					if (tPro != null)
					{
						tPro.gameObject.SetActive(true);
					}
				}
			}
			
			// Reapplying the same button skips the restore step and sinks it again, after the snap
			// above reset it to y 0.
			if (currentProfession != null && currentProfession.gameObject.activeSelf)
			{
				CurrentProfession = currentProfession.GetValue();
			}
		}
	}
}
