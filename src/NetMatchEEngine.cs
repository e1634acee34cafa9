using UnityEngine;

/// <summary>
/// Match engine of story, instance and special battles. It speaks the same match protocol as
/// NetMatchPEngine; the battle's script name goes to SetLua, and turns are not timed.
/// </summary>
public class NetMatchEEngine : NetMatchPEngine {

	public NetMatchEEngine(string ip, int port, string scriptName) : base(ip, port){
		isRoundTime = false;
		SetLua(scriptName);
	}
}
