/// <summary>
/// The water-wave and vortex changes, which a mobile shader draws on the phone. No shader renders
/// here, so the screens are handed over at once, on the first frame after Change filled them in.
/// </summary>
public class AbsRenderTransitionWithMobileShader : AbsRenderTransition
{
	private void Start()
	{
		Finish();
	}
}
