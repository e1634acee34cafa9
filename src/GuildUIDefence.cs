/*
 * On start, sizes the defence child to this widget's width, places it one width to the left, then
 * slides it to the centre over 0.4 after a 1.5 delay.
 */
using UnityEngine;

public class GuildUIDefence : GuildUI 
{
	public GameObject defence;
	void Start()
	{
		int width = GetComponent<UIWidget>().width;
		defence.GetComponent<UIWidget>().width = width;
		defence.transform.localPosition = new Vector3(-width,0,0);
		TweenPosition tp = defence.GetComponent<TweenPosition>();
		tp.from = new Vector3(-width,0,0);
		tp.to = Vector3.zero;
		tp.duration = 0.4f;
		tp.delay = 1.5f;
		tp.ResetToBeginning();
		tp.PlayForward();
	}

	/// <summary>
	/// Destroys whatever object it is given.
	/// </summary>
	public void DestoryPrefabs(GameObject go)
	{
		Destroy(go);
	}
}
