/*
 * Frames the match server's TCP stream the same way as the game connection. A two-byte big-endian
 * length comes before each body, and ReceivedData walks the buffer with the iRLen cursor, passing
 * each complete body to NetMatchPEngine.OnRecieve. Outgoing packets are serialized to protobuf.
 * Before the connection is up only the latest one is kept, and it goes out once OnConnectCallback
 * marks the socket connected.
 */
using System;

using UnityEngine;
using WPE.Connections;

public class MatchConnection : ASocketConnection
{
    /// <summary>
    /// Holds one pending send, so a second send before connecting replaces the first.
    /// </summary>
    private byte[] iWaitBuff;

    private NetMatchPEngine iMatchEngine;
    
    private int iRLen;
    
    public MatchConnection(String ip, int port, NetMatchPEngine ne) : base(ip, port)
    {
        this.iWaitBuff = null;
        this.iMatchEngine = ne;
        this.iRLen = 0;
    }

    /// <summary>
    /// Resets the shared no-response counter. When the last frame is incomplete, this returns
    /// length and keeps iRLen on that frame's start.
    /// </summary>
    protected override int ReceivedData(byte[] byte_buff, int length)
    {
        BaseGameEngine.mNoResponseCount = 0;
        while (this.iRLen < length)
        {
            int op_status = this.RecivePackge(byte_buff, length);
            if (op_status == 0)
            {
                this.iRLen = 0;
                return 0;
            }
            if (op_status == -1)
            {
                return length;
            }
            this.iRLen += op_status;
        }
        this.iRLen = 0;
        return 0;
    }

    /// <summary>
    /// Returns -1 when the prefix or body is incomplete, and otherwise 2 plus the body length. A
    /// frame is consumed even when no engine is attached, so the frames after it still line up.
    /// </summary>
    private int RecivePackge(byte[] byte_buff, int length)
    {
        if (length - this.iRLen < 2)
        {
            return -1;
        }
        int pack_len = (byte_buff[this.iRLen] << 8) + byte_buff[this.iRLen + 1];
        if (length >= this.iRLen + pack_len + 2)
        {
            if (this.iMatchEngine != null)
                this.iMatchEngine.OnRecieve(byte_buff, this.iRLen + 2, pack_len);
        }
        else                        
        {            
            Debug.Log("recivied: " + this.iRLen + "/needed: " + pack_len);
            return -1;
        }
        return 2 + pack_len;
    }

    protected override void SendData(byte[] byte_buff)
    {
        if (this.iState ==  AConnection.ConnState.CONNECTED)
        {
            this.SendSocket(byte_buff);
        }
        else
        {
            this.iWaitBuff = byte_buff;
        }
    }

    /// <summary>
    /// No engine callback runs on connect here. The state is set first so that the flush reaches
    /// SendSocket.
    /// </summary>
    protected override void OnConnectCallback()
    {
        BaseGameEngine.mNoResponseCount = 0;
        this.iState = AConnection.ConnState.CONNECTED;
        Debug.Log("connect Success");
        if (this.iWaitBuff != null)
        {
            this.SendData(this.iWaitBuff);
            this.iWaitBuff = null;
        }
    }

    public override void SendPacket(BaseClientPacket packet)
    {
        byte[] buff = packet.GetBuff(new ProtoPacketWriter());
        this.SendData(buff);
    }
}
