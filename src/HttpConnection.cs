/*
 * A connection type whose AConnection members do nothing or throw NotSupportedException:
 * SendPacket discards the packet, while receiving, sending, closing, the timed checks and the
 * state query all throw.
 */
using System;
using System.Collections;

using WPE.Connections;

public class HttpConnection : AConnection
{

    protected UnityEngine.WWW iHttp;

    protected Hashtable iHeaders;
    
    private NetGameEngine iGameEngine;

    private string iBaseUrl;

    public HttpConnection()
    {
    }
    
    protected void AddRequestHeader()
    {
        
    }

    #region implemented abstract members of AConnection

    /// <summary>
    /// The packet is neither serialized nor kept.
    /// </summary>
    public override void SendPacket (BaseClientPacket packet)
    {
    }

    protected override int ReceivedData (byte[] byte_buff, int length)
    {
        throw new NotSupportedException ();
    }

    protected override void SendData (byte[] byte_buff)
    {
        throw new NotSupportedException ();
    }

    public override void Closed ()
    {
        throw new NotSupportedException ();
    }

    public override void TimedSocketCheck ()
    {
        throw new NotSupportedException ();
    }

    public override bool TimedConnCheck ()
    {
        throw new NotSupportedException ();
    }

    /// <summary>
    /// Code that polls this connection's state gets an exception instead of a ConnState.
    /// </summary>
    public override AConnection.ConnState GetConnState ()
    {
        throw new NotSupportedException ();
    }

    #endregion
}
