using UnityEngine;

/// <summary>
/// Scrolls the UVs of two textures, each at its own speed in UV units per second (the moving glow
/// behind the hero head on the match result). MatchResultUI enables it when the glow starts.
/// </summary>
public class UVScroll2Textture : MonoBehaviour
{
	public UITexture texture1;
	public Vector2 speed1;
	public UITexture texture2;
	public Vector2 speed2;

	private void Update()
	{
		Scroll(texture1, speed1);
		Scroll(texture2, speed2);
	}

	private void Scroll(UITexture tex, Vector2 speed)
	{
		if (tex == null)
		{
			return;
		}
		// The offset wraps at 1, where the texture repeats.
		Rect uv = tex.uvRect;
		uv.x = (uv.x + speed.x * Time.deltaTime) % 1f;
		uv.y = (uv.y + speed.y * Time.deltaTime) % 1f;
		tex.uvRect = uv;
	}
}
