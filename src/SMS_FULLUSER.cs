/// <summary>
/// Carries no data; the constructor reads nothing from its protoRestoreDuelist argument.
/// </summary>
public class SMS_FULLUSER
{
	public SMS_FULLUSER(message.protoRestoreDuelist pd)
	{
	}
}
