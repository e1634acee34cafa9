using UnityEngine;

/// <summary>
/// Match engine of the tutorial battles. iStep counts the tutorial's progress; the guide panels
/// opened over the match read it and move it on, then call CheckGuild.
/// </summary>
public class NetMatchTEngine : NetMatchEEngine {
	public int iStep;

	/// <summary>
	/// idIndex is the tutorial battle: playerStep[1] during the tutorial, or instance id - 90000 + 50.
	/// </summary>
	public NetMatchTEngine(string ip, int port, string scriptName, int idIndex) : base(ip, port, scriptName){
		iStep = 0;
	}
}
