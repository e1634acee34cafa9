/*
 * Animates a bar's width toward a target, possibly through several level-ups. While the shown
 * level is below the target level, the bar fills to full length and calls fucProcessUp. It then
 * waits timeWaitUp seconds, empties and repeats. At the target level it stops at the target width
 * and calls fucEnd. The public Init overloads measure widths against a default length of 640 until
 * the first Update reads the real UIWidget width and rescales them.
 */
using UnityEngine;

public class AutoProcessUI : MonoBehaviour {
	
	public int step;
	public UIWidget processBar;
	public float timeWaitUp;
	public delegate void ProcessUp(int level);
	public ProcessUp fucProcessUp = null;
	public EventDelegate.Callback fucEnd = null;
	
	private int iShowLevel = 0;
	private int iFullLength = 0;
	private int iWidgetLength = 0;	
	private int iEnd = 0;
	private int iLevel = 0;	
	private int iThEnd = 0;
	private int iStepLength = 0;
	private float iTimer = 0;
	
	public void Init(float last, float current, int l_level, int level)
	{
		if (iFullLength == 0) {
			iFullLength = 640;
		}
		iEnd = (int)(iFullLength*current);
		processBar.width = (int)(iFullLength*last);		
		Init(l_level, level);
	}
	
	public void Init(int last_s, int last_e, int current_s, int current_e, int l_level, int level)
	{
		if (iFullLength == 0) {
			iFullLength = 640;
		}
		// Multiplying before dividing keeps precision in integer math: 640*3/4 gives 480. A zero
		// current_e or last_e throws.
		iEnd = iFullLength*current_s/current_e;
		processBar.width = iFullLength*last_s/last_e;				
		Init(l_level, level);
	}
	
	private void Init(int l_level, int level)
	{
		iShowLevel = l_level;
		iLevel = level;
		Init();
	}
	
	private void Init()
	{		
		if (iShowLevel < iLevel) {
			iThEnd = iFullLength;
		}else{
			iThEnd = iEnd;
		}
		iStepLength = iFullLength/step;
		iTimer = 0;
	}
	
	// Update is called once per frame
	void Update () {		
		if (iWidgetLength == 0) {
			iWidgetLength = GetComponent<UIWidget>().width;
			if (iFullLength != iWidgetLength) {
				if (iFullLength != 0) {
					iEnd = iEnd*iWidgetLength/iFullLength;
					processBar.width = processBar.width*iWidgetLength/iFullLength; 
				}
				iFullLength = iWidgetLength;
				Init();
			}
		}
		
		if (processBar.width < iThEnd) {
			
			// Speed is iFullLength/step pixels per second, at least one pixel per frame. For
			// example, 640/2 = 320, and a 0.016 s frame moves 5 pixels.
			int  value = (int)(iStepLength*Time.deltaTime);
			if (value < 1) {
				value = 1; 
			}
			processBar.width += value;
			
			if (processBar.width >= iThEnd) {
				processBar.width = (iThEnd);
				if (iShowLevel < iLevel) {
					if (fucProcessUp != null) {
						fucProcessUp(iShowLevel+1);
					}
				}else{
					if (fucEnd != null) {
						fucEnd();
					}
				}
				
				iTimer = 0;
			}
		}else if (iShowLevel < iLevel) {
			if (iTimer < timeWaitUp) {
				iTimer += Time.deltaTime;
				if (iTimer >= timeWaitUp) {
					
					processBar.width = (0);
					iShowLevel++;
					if (iShowLevel < iLevel) {
						iThEnd = iFullLength;
					}else{
						iThEnd = iEnd;
					}					
				}
			}					
		}
	}
}
