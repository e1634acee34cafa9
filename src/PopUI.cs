using UnityEngine;

/// <summary>
/// The message box on the UI_POP overlay. InitUI gets the text, the two button labels (a null
/// label hides its button), the time after which the box closes itself (0 keeps it open) and, from
/// ShowImagePop, a texture path and scale. SetDelegate follows with what each button calls and
/// what the back key does.
/// </summary>
public class PopUI : BaseContainerUI
{
	public UILabel lblDesc;
	public UIButton btn1;
	public UILabel lblBtn1;
	public UIButton btn2;
	public UILabel lblBtn2;
	public UITexture texImage;

	private EventDelegate.Callback iFunc1;
	private EventDelegate.Callback iFunc2;
	private int iBackFunc;
	private float iDurTime;

	public override void InitUI(params object[] attrs)
	{
		base.InitUI(attrs);
		lblDesc.text = (string)attrs[0];
		string btnStr1 = (string)attrs[1];
		string btnStr2 = (string)attrs[2];
		iDurTime = (float)attrs[3];

		NGUITools.SetActive(btn1.gameObject, btnStr1 != null);
		NGUITools.SetActive(lblBtn1.gameObject, btnStr1 != null);
		if (btnStr1 != null)
		{
			lblBtn1.text = btnStr1;
		}
		NGUITools.SetActive(btn2.gameObject, btnStr2 != null);
		NGUITools.SetActive(lblBtn2.gameObject, btnStr2 != null);
		if (btnStr2 != null)
		{
			lblBtn2.text = btnStr2;
		}
		// The prefab wired the buttons to OnBtn1/OnBtn2; Add keeps a single entry per handler.
		EventDelegate.Add(btn1.onClick, OnBtn1);
		EventDelegate.Add(btn2.onClick, OnBtn2);

		if (texImage != null)
		{
			string texPath = null;
			if (attrs.Length > 5)
			{
				texPath = (string)attrs[4];
			}
			if (string.IsNullOrEmpty(texPath))
			{
				NGUITools.SetActive(texImage.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(texImage.gameObject, true);
				texImage.mainTexture = GameLoader.Instance().LoadResTexture(texPath);
				texImage.MakePixelPerfect();
				float scale = (float)attrs[5];
				texImage.transform.localScale = new Vector3(scale, scale, 1f);
			}
		}
		// A new pop drops the delegates of the one before until SetDelegate runs.
		iFunc1 = null;
		iFunc2 = null;
		iBackFunc = BaseGameEngine.POP_MSG;
	}

	public override void DestroyUI()
	{
	}

	public void SetDelegate(EventDelegate.Callback f1, EventDelegate.Callback f2, int back_func)
	{
		iFunc1 = f1;
		iFunc2 = f2;
		iBackFunc = back_func;
	}

	/// <summary>
	/// The box closes before the delegate runs, so a delegate may open the next pop.
	/// </summary>
	public void OnBtn1()
	{
		EventDelegate.Callback func = iFunc1;
		Close();
		if (func != null)
		{
			func();
		}
	}

	public void OnBtn2()
	{
		EventDelegate.Callback func = iFunc2;
		Close();
		if (func != null)
		{
			func();
		}
	}

	/// <summary>
	/// The phone's back key. back_func 1 (POP_OK, PROMPT.OK) presses the first button and 2
	/// (PROMPT.YESNO, NGUIMessageBox.BoxType.MB_OK_CANCEL) the second, the cancel one. 0 (POP_MSG)
	/// is a message the player waits out, so the key leaves it open.
	/// </summary>
	public void OnBtnBack()
	{
		if (iBackFunc == PROMPT.OK)
		{
			OnBtn1();
		}
		else if (iBackFunc == PROMPT.YESNO)
		{
			OnBtn2();
		}
	}

	private void Close()
	{
		iDurTime = 0;
		// What BaseGameEngine.ClosePop does: the overlay is hidden and kept for the next pop.
		NGUITools.SetActiveSelf(gameObject, false);
	}

	private void Update()
	{
		// A timed pop closes by itself without calling any delegate.
		if (iDurTime > 0)
		{
			iDurTime -= Time.deltaTime;
			if (iDurTime <= 0)
			{
				Close();
			}
		}
	}
}
