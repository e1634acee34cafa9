/*
 * Base class for UI panels, which are MonoBehaviours. InitUI anchors the attached UIWidget's four
 * edges to the controller's uiRoot, and Reset simply reruns InitUI with the same arguments. The
 * two escape helpers decide whether a panel should react to the Escape key, with IsNeedEscapeKey
 * adding a UI_SYSTEM check on top of the base checks.
 */
using UnityEngine;

public abstract class BaseContainerUI : MonoBehaviour
{
	public abstract void DestroyUI();

	public virtual void InitUI(params object[] attrs)
	{
        // With no UIWidget on the object, nothing is anchored and no error is raised. The attrs
        // argument is not read here.
        UIWidget component = base.GetComponent<UIWidget>();
        if (component != null)
        {
            component.leftAnchor.target = BaseGameEngine.GetController().uiRoot.transform;
            component.rightAnchor.target = BaseGameEngine.GetController().uiRoot.transform;
            component.bottomAnchor.target = BaseGameEngine.GetController().uiRoot.transform;
            component.topAnchor.target = BaseGameEngine.GetController().uiRoot.transform;
        }
    }

    public virtual void Reset(params object[] attrs)
	{
		this.InitUI(attrs);
	}

	public virtual void SetLoadState(float load)
    {
    }

    protected bool IsNeedEscapeKeyBase()
    {
        if (GuildUI.shownedUI)
        {
            return false;
        }
        if (BaseGameEngine.IsPop())
        {
            // Asking whether Escape applies has a side effect here: it pops when IsPop holds.
            // Because IsNeedEscapeKey calls this first, the pop still happens even when UI_SYSTEM
            // is active.
            BaseGameEngine.PopBack();
            return false;
        }
        if (PlayerInfoBar.instance != null && PlayerInfoBar.instance.playerInfo.gameObject.activeSelf) { return false; }
        return true;
    }

    protected bool IsNeedEscapeKey()
    {
        if (IsNeedEscapeKeyBase())
        {
            if (BaseGameEngine.GetController().IsActiveUI(BaseGameEngine.UI_SET.UI_SYSTEM))
            {
                return false;
            }
            return true;
        }
        return false;
    }
}
