/*
 * Shows one Mail, with the title as is and the content shortened by TownHallMessageUI.OmitContent
 * using MaxLength and IsKeep.
 */
using UnityEngine;

public class NoticeItem : MonoBehaviour
{
	public int MaxLength;
	public bool IsKeep = false;
	public UILabel title;
	public UILabel content;
	Mail data;

	void Start()
	{

	}

	void Update()
	{

	}

	public void SetData(Mail aData)
	{
		data = aData;
		title.text = data.title;
		content.text = TownHallMessageUI.OmitContent(data.content, MaxLength, IsKeep);
	}
}
