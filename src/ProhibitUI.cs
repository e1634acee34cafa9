using UnityEngine;

/// <summary>
/// The blocking notice on the UI_PROHIBIT overlay (no network, maintenance, outdated version).
/// InitUI gets the text, the button label (empty hides the button), whether the background shows
/// and whether the contact-support button shows. It stays open: nothing here closes it.
/// </summary>
public class ProhibitUI : BaseContainerUI
{
	public UILabel lblInfo;
	public UIButton btnOK;
	public UILabel lblBtn;
	public GameObject background;
	public UIButton btnContact;

	private EventDelegate.Callback iFunc;

	public override void InitUI(params object[] attrs)
	{
		base.InitUI(attrs);
		lblInfo.text = (string)attrs[0];
		string btnStr = (string)attrs[1];
		bool hasBtn = !string.IsNullOrEmpty(btnStr);
		NGUITools.SetActive(btnOK.gameObject, hasBtn);
		NGUITools.SetActive(lblBtn.gameObject, hasBtn);
		if (hasBtn)
		{
			lblBtn.text = btnStr;
		}
		NGUITools.SetActive(background, (bool)attrs[2]);
		NGUITools.SetActive(btnContact.gameObject, (bool)attrs[3]);
		// The prefab wired these buttons; Add keeps a single entry per handler.
		EventDelegate.Add(btnOK.onClick, OnBtnOK);
		EventDelegate.Add(btnContact.onClick, OnBtnContact);
		iFunc = null;
	}

	public override void DestroyUI()
	{
	}

	public void SetDelegate(EventDelegate.Callback func)
	{
		iFunc = func;
	}

	public void OnBtnOK()
	{
		if (iFunc != null)
		{
			iFunc();
		}
	}

	public void OnBtnContact()
	{
		BaseGameEngine.GetController().OnCustomerSupport();
	}
}
