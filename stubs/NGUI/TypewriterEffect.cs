// Replacement of the NGUI UI kit: TypewriterEffect, reveals its label's text a few characters per
// second over frames (markup appears at once; a line break waits delayOnNewLine more), then runs
// onFinished. Enabling it or ResetToBeginning starts over with the label's current text.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	public float delayOnNewLine = 0f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel iLabel;
	string iFullText = "";
	int iOffset = 0;
	float iNextChar = 0f;
	bool iReset = true;
	bool iActive = false;

	public bool isActive
	{
		get { return iActive; }
	}

	void OnEnable()
	{
		iReset = true;
		iActive = true;
	}

	public void ResetToBeginning()
	{
		Finish();
		iReset = true;
		iActive = true;
		Update();
	}

	/// <summary>
	/// Shows the whole text at once and runs onFinished, if the effect was running.
	/// </summary>
	public void Finish()
	{
		if (!iActive)
		{
			return;
		}
		iActive = false;
		if (!iReset && iLabel != null)
		{
			iOffset = iFullText.Length;
			iLabel.text = iFullText;
		}
		EventDelegate.Execute(onFinished);
	}

	void Update()
	{
		if (!iActive)
		{
			return;
		}
		if (iReset)
		{
			iReset = false;
			iLabel = GetComponent<UILabel>();
			iFullText = iLabel.text;
			iOffset = 0;
			iNextChar = Time.time;
		}
		while (iOffset < iFullText.Length && iNextChar <= Time.time)
		{
			while (NGUIText.ParseSymbol(iFullText, ref iOffset))
			{
			}
			if (iOffset >= iFullText.Length)
			{
				break;
			}
			char ch = iFullText[iOffset++];
			float delay = charsPerSecond > 0 ? 1f / charsPerSecond : 0f;
			if (ch == '\n')
			{
				delay += delayOnNewLine;
			}
			iNextChar += delay;
		}
		if (iOffset >= iFullText.Length)
		{
			iLabel.text = iFullText;
			iActive = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			iLabel.text = iFullText.Substring(0, iOffset);
		}
	}
}
