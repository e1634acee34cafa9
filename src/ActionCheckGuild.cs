/*
 * An action that runs the match UI's guide check for one guild id. Its delay is fixed at 0.01,
 * whatever SetTime is given.
 */
using UnityEngine;

public class ActionCheckGuild : IAction
{
	const int iActionCode = 8193;
	int iGuildId;
	int iStepCount;

	public ActionCheckGuild(int guild_id)
	{
		iGuildId = guild_id;
		iStepCount = 1;
	}

	public int GetAction()
	{
		return iActionCode;
	}

	public float DoAction(MatchUIMain match_ui, int step = 0)
	{
		match_ui.CheckGuild(iGuildId);
		return 0.01f;
	}

	public void AddAction(IAction act)
	{
		
	}

	public void SetTime(float t)
	{
		
	}
	
	public int GetStepCount()
	{
		return iStepCount;
	}
	
	public void InstanceAction()
	{
		
	}
}
