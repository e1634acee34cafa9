/*
 * A guide whose optional arrow sprite moves to each world position set on it.
 */
using UnityEngine;

public class GuildUIT06001 : GuildUI
{
	public UISprite arrow;
	public override void SetPosition(Vector3 vec)
	{
		base.SetPosition(vec);
		if(arrow != null)
		{
			arrow.transform.position = vec;
		}
	}
}
