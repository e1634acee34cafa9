// Replacement of the NGUI UI kit: UI2DSprite, a widget showing a Unity sprite.
public class UI2DSprite : UIBasicSprite
{
}
