// Replacement of the NGUI UI kit: UISpriteData, one sprite's entry in an atlas.
public class UISpriteData
{
	public string name;
	public int width = 0;
	public int height = 0;
}
