using System;

/// <summary>
/// A link to one server. NetGameEngine and BaseGameEngine hold every connection through this type.
/// </summary>
public abstract class AConnection
{
    /// <summary>
    /// CLOSED until opened and after Closed(); CONNECTING until the connect succeeds or fails;
    /// DISCONNECTED when an open link is lost without Closed().
    /// </summary>
    public enum ConnState
    {
        CLOSED,
        CONNECTING,
        CONNECTED,
        CONNECT_FAILED,
        DISCONNECTED
    }

    protected ConnState iState;

    public abstract void SendPacket(BaseClientPacket packet);

    /// <summary>
    /// Returns 0 when every byte of the buffer was used, or length when the last frame is incomplete:
    /// the buffer is then kept and the next bytes are appended after it.
    /// </summary>
    protected abstract int ReceivedData(byte[] byte_buff, int length);

    protected abstract void SendData(byte[] byte_buff);

    public abstract void Closed();

    public abstract void TimedSocketCheck();

    public abstract bool TimedConnCheck();

    public abstract ConnState GetConnState();
}
