using UnityEngine;

/// <summary>
/// A screen change drawn over both screens. BaseGameEngine.Change builds it from
/// RenderPrefab[type], shows and initialises the incoming screen, then hands both screens over;
/// the transition hides the outgoing one (tears it down when IsDestoryTransitionOut) and removes
/// itself.
/// </summary>
public abstract class AbsRenderTransition : MonoBehaviour
{
	public enum RenderType
	{
		WaterWave,
		Vortex,
	}

	// Indexed by RenderType.
	public static string[] RenderPrefab = {"Prefabs/Transitions/WaterWave", "Prefabs/Transitions/Vortex"};

	public GameObject[] TransitionIn;
	public GameObject[] TransitionOut;
	public bool IsDestoryTransitionOut;

	/// <summary>
	/// The outgoing screen goes as ActiveUI/DeActiveUI take a screen down; one that is also
	/// incoming (a change to the current screen) stays.
	/// </summary>
	protected void Finish()
	{
		for (int i = 0; i < TransitionOut.Length; i++)
		{
			GameObject ui = TransitionOut[i];
			if (ui == null || System.Array.IndexOf(TransitionIn, ui) >= 0)
			{
				continue;
			}
			NGUITools.SetActiveSelf(ui, false);
			if (IsDestoryTransitionOut)
			{
				BaseContainerUI container = ui.GetComponent<BaseContainerUI>();
				if (container != null)
				{
					container.DestroyUI();
				}
				NGUITools.Destroy(ui);
			}
		}
		Destroy(gameObject);
	}
}
