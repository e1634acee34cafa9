/// <summary>
/// Carries no data; its constructor takes nothing and sets nothing.
/// </summary>
public class SMS_FULLCARD
{
	public SMS_FULLCARD()
	{
	}
}
