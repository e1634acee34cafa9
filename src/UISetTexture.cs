/// <summary>
/// Put on an effect (the story map's highlight, the login reward's glow) so that it is drawn as a
/// widget at its depth among the panel's widgets.
/// </summary>
public class UISetTexture : UITexture
{
}
