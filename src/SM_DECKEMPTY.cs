/// <summary>
/// Applies the result of drawing from an empty deck. The player at duelId gets the HP the server
/// sent, an effect is shown on that player's own match id, and the damage is queued as a negative
/// number.
/// </summary>
public class SM_DECKEMPTY : BaseServerPacket
{
	public int duelId;

	public int damage;

	public int hp;

	public const int opCode = 17;

	public const string opCommand = "deckEP";

	public SM_DECKEMPTY(IPacketReader reader)
	{
		duelId = reader.ReadI();
		damage = reader.ReadI();
		hp = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SM_DECKEMPTY(reader);
	}

	public override int GetOpCode()
	{
		return opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		BaseMatchEngine baseMatchEngine = n_engine as BaseMatchEngine;
		// HP comes from the server instead of being computed here by subtracting damage.
		baseMatchEngine.iPlayers[duelId].playerHp = hp;
		baseMatchEngine.iActionManager.AddShowEffect(baseMatchEngine.iPlayers[duelId].matchId, baseMatchEngine.iPlayers[duelId].matchId, 65536, 2, 0f);
		baseMatchEngine.iActionManager.AddShowEffectText(0, baseMatchEngine.iPlayers[duelId].matchId, -damage, 0f);
	}
}
