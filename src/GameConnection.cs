/*
 * Frames the game server's TCP stream, where each message is a two-byte big-endian length followed
 * by that many bytes, and hands every complete body to NetGameEngine.OnRecieve. ReceivedData walks
 * the buffer with the iRLen cursor and calls RecivePackge once per frame. Outgoing packets are
 * serialized with a fresh ProtoPacketWriter. Until OnConnectCallback marks the socket connected,
 * they are queued in call order, and they are flushed right after the engine is told of the
 * connection.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using WPE.Connections;

public class GameConnection : ASocketConnection
{
    /// <summary>
    /// Holds the sends made before the connection is up, in call order; it is null when nothing is
    /// waiting.
    /// </summary>
    private List<byte[]> iWaitBuff;

    private NetGameEngine iGameEngine;

    /// <summary>
    /// Offset of the next unread frame in the current receive buffer; it returns to zero after a
    /// full pass.
    /// </summary>
    private int iRLen;

    public GameConnection(string ip, int port, NetGameEngine ne) : base(ip, port)
    {
        this.iWaitBuff = null;
        this.iGameEngine = ne;
        this.iRLen = 0;
    }

    /// <summary>
    /// Any received data resets the shared no-response counter. When the last frame is incomplete,
    /// this returns length and leaves iRLen on the start of that frame.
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
    /// Returns -1 when the length prefix or the body is not all present, and otherwise the bytes
    /// consumed: 2 plus the body length.
    /// </summary>
    private int RecivePackge(byte[] byte_buff, int length)
    {
        if (length - this.iRLen < 2)
        {
            return -1;
        }
        // The length prefix is big-endian: bytes 0x01 0x2C give 256 + 44 = 300, so the frame spans
        // 302 bytes from iRLen.
        int pack_len = (byte_buff[this.iRLen] << 8) + byte_buff[this.iRLen + 1];
        if (length >= this.iRLen + pack_len + 2)
        {
            this.iGameEngine.OnRecieve(byte_buff, this.iRLen + 2, pack_len);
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
            if (this.iWaitBuff == null)
                this.iWaitBuff = new List<byte[]>();
            this.iWaitBuff.Add(byte_buff);
        }
    }
    
    protected override void OnConnectCallback()
    {
        BaseGameEngine.mNoResponseCount = 0;
        // The state is set before the flush so that the queued sends in the loop below go straight
        // to SendSocket instead of being queued again.
        this.iState = AConnection.ConnState.CONNECTED;
        Debug.Log("connect Success");
        this.iGameEngine.OnConnected();
        if (this.iWaitBuff != null && this.iWaitBuff.Count > 0)
        {
            Debug.Log("Wait buff: " + this.iWaitBuff.Count);
            for (int i = 0; i < this.iWaitBuff.Count; ++i)
            {
                this.SendData(this.iWaitBuff[i]);
            }
            this.iWaitBuff = null;
        }
    }

    public override void SendPacket(BaseClientPacket packet)
    {
        byte[] buff = packet.GetBuff(new ProtoPacketWriter());
        this.SendData(buff);
    }
}
