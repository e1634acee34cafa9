/// <summary>
/// The card art, drawn through the card frame's mask. uvRect picks the part of the art shown.
/// </summary>
public class UIMaskedTexture : UITexture
{
}
