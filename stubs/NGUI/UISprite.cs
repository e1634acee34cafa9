// Replacement of the NGUI UI kit: UISprite, a widget showing one named sprite of an atlas. There are
// no atlases here: the name is plain state.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] string iSpriteName;
	UISpriteData iSpriteData;

	public string spriteName
	{
		get { return iSpriteName; }
		set
		{
			if (iSpriteName != value)
			{
				iSpriteName = value;
				iSpriteData = null;
			}
		}
	}

	/// <summary>
	/// The sprite's entry. Without atlases its size is the widget's size when first asked after the
	/// name was set.
	/// </summary>
	public UISpriteData GetAtlasSprite()
	{
		if (iSpriteData == null)
		{
			iSpriteData = new UISpriteData();
			iSpriteData.name = iSpriteName;
			iSpriteData.width = width;
			iSpriteData.height = height;
		}
		return iSpriteData;
	}
}
