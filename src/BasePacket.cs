/// <summary>
/// Common base of the client and the server packets.
/// </summary>
public abstract class BasePacket
{
}
