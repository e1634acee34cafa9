/// <summary>
/// Carries no data; its constructor takes nothing and sets nothing.
/// </summary>
public class SMS_RETOKEN
{
	public SMS_RETOKEN()
	{
	}
}
