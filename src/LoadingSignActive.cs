/*
 * Loops a row of loading indicators, turning one more on every 0.7 seconds. Shortly after the last
 * one is on, it turns them all off. It also hides them all while the cover's start label shows the
 * localized "BPStart" text.
 */
using UnityEngine;

public class LoadingSignActive : MonoBehaviour {

	public GameObject[] loading;
	public CoverUI coverUI;
	float iTimer = 0;
	int cout = 0;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		iTimer += Time.deltaTime;
		if(iTimer > 0.7f)
		{
			// The break means at most one indicator turns on per tick. cout wraps to 0 after the
			// last, so the next cycle starts from the first.
			for(int i = cout; i<loading.Length; ++i)
			{
				loading[i].SetActive(true);
				iTimer = 0;
				cout ++;
				if(cout >= loading.Length)
				{
					cout = 0;
				}
				break;
			}
		}

		// The last indicator stays on for 0.5 seconds before all are turned off. The next one
		// comes on 0.7 seconds after it lit.
		if(loading[loading.Length-1].activeInHierarchy && iTimer > 0.5)
		{
			for(int i = 0; i<loading.Length; ++i)
			{
				loading[i].SetActive(false);
			}
		}

		if(coverUI.startLabel.GetComponent<UILabel>().text == Localization.Get("BPStart"))
		{
			for(int i = 0; i<loading.Length; ++i)
			{
				loading[i].SetActive(false);
			}
		}
	}
}
