/// <summary>
/// Applies a purchase reply. The constructor reads succ, gold, VIP level and VIP experience in that
/// order, and RunImpl on success copies them into playerData, or reports succ through OnNetError.
/// </summary>
public class SS_TESTCHARGE : BaseServerPacket
{
	public const int opCode = 1040;

	public const string opCommand = "buy";

	public int succState;

	public int gold;

	public int vipLevel;

	public int vipExp;

	public SS_TESTCHARGE(IPacketReader reader)
	{
		this.succState = reader.ReadSucc();
		this.gold = reader.ReadI();
		this.vipLevel = reader.ReadI();
		this.vipExp = reader.ReadI();
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SS_TESTCHARGE testcharge = new SS_TESTCHARGE(reader);
		return testcharge;
	}

	public override int GetOpCode()
	{
		return SS_TESTCHARGE.opCode;
	}

	public override void RunImpl(INetEngine n_engine)
	{
		if (this.succState == 0)
		{
			// This comparison must run before vipLevel is overwritten below, or the level-up event
			// could never fire. For example, a stored level 2 and a reply of 3 fire one VIPLevelUp
			// carrying 3.
			if (this.vipLevel > BaseGameEngine.GetController().playerData.vipLevel)
			{
				EventTracking.Event(EventTracking.GameEvent.VIPLevelUp, new object[] { this.vipLevel });
			}
			// Gold is replaced with the server's total, not added to.
			BaseGameEngine.GetController().playerData.gold = this.gold;
			BaseGameEngine.GetController().playerData.vipLevel = this.vipLevel;
			BaseGameEngine.GetController().playerData.vipExp = this.vipExp;
		}
		else
		{
			BaseGameEngine.GetController().OnNetError(this.succState);
		}
	}
}
