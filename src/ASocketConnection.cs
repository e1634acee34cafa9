using System;
using System.Collections;
using System.Net.Sockets;
using System.Threading;

using UnityEngine;

/// <summary>
/// TCP client. A background thread connects and reads; what it gets waits here until the frame loop
/// hands it on, each frame from a coroutine on the game controller and on every TimedSocketCheck.
/// So OnConnectCallback, ReceivedData, OnDisconnect and OnConnectFailed all run on the frame loop.
/// </summary>
public abstract class ASocketConnection : AConnection
{
    private const int READ_SIZE = 8192;

    /// <summary>
    /// Called once when a connected link is lost, but not after Closed().
    /// </summary>
    public Action OnDisconnect;

    public Action<AConnection> OnConnectFailed;

    private string iIp;

    private int iPort;

    private Socket iSocket;

    private Thread iReadThread;

    // Shared with the read thread, under iLock.
    private object iLock;

    private byte[] iReadBuff;

    private int iReadLen;

    private bool iConnectDone;

    private bool iConnectFailed;

    private bool iLost;

    // Frame loop only: bytes not yet used by ReceivedData.
    private byte[] iRecvBuff;

    private int iRecvLen;

    public ASocketConnection(string ip, int port)
    {
        this.iIp = ip;
        this.iPort = port;
        this.iLock = new object();
        this.iReadBuff = new byte[READ_SIZE];
        this.iReadLen = 0;
        this.iRecvBuff = new byte[READ_SIZE];
        this.iRecvLen = 0;
        this.iState = AConnection.ConnState.CONNECTING;
        this.iSocket = new Socket(SocketType.Stream, ProtocolType.Tcp);
        this.iSocket.NoDelay = true;
        this.iReadThread = new Thread(this.ReadLoop);
        this.iReadThread.IsBackground = true;
        this.iReadThread.Start();
        BaseGameEngine controller = BaseGameEngine.GetController();
        if (controller != null)
        {
            controller.StartCoroutine(this.DispatchLoop());
        }
    }

    public AConnection.ConnState connState
    {
        get { return this.iState; }
    }

    /// <summary>
    /// Sets the state to CONNECTED; received bytes are handed on only after that.
    /// </summary>
    protected abstract void OnConnectCallback();

    /// <summary>
    /// Writes the whole frame. A failed write counts as a lost link.
    /// </summary>
    protected void SendSocket(byte[] byte_buff)
    {
        try
        {
            int sent = 0;
            while (sent < byte_buff.Length)
            {
                sent += this.iSocket.Send(byte_buff, sent, byte_buff.Length - sent, SocketFlags.None);
            }
        }
        catch (SocketException)
        {
            lock (this.iLock)
            {
                this.iLost = true;
            }
        }
        catch (ObjectDisposedException)
        {
        }
    }

    public override void Closed()
    {
        if (this.iState == AConnection.ConnState.CLOSED)
            return;
        this.iState = AConnection.ConnState.CLOSED;
        this.CloseSocket();
    }

    /// <summary>
    /// Hands on, on the caller's thread, what the read thread got since the last call: the connect
    /// result, then the bytes, then the loss of the link.
    /// </summary>
    public override void TimedSocketCheck()
    {
        bool connect_done;
        bool connect_failed;
        bool lost;
        int read_len;
        lock (this.iLock)
        {
            connect_done = this.iConnectDone;
            connect_failed = this.iConnectFailed;
            lost = this.iLost;
            read_len = this.iReadLen;
            this.iConnectDone = false;
            this.iConnectFailed = false;
            this.iLost = false;
            if (read_len > 0)
            {
                Append(ref this.iRecvBuff, ref this.iRecvLen, this.iReadBuff, read_len);
                this.iReadLen = 0;
            }
        }
        if (connect_done && this.iState == AConnection.ConnState.CONNECTING)
        {
            this.OnConnectCallback();
        }
        if (connect_failed && this.iState == AConnection.ConnState.CONNECTING)
        {
            Debug.Log("connect failed: " + this.iIp + ":" + this.iPort);
            this.iState = AConnection.ConnState.CONNECT_FAILED;
            this.CloseSocket();
            if (this.OnConnectFailed != null)
                this.OnConnectFailed(this);
            return;
        }
        if (read_len > 0 && this.iState == AConnection.ConnState.CONNECTED)
        {
            // An incomplete last frame keeps the buffer, and the next bytes go after it.
            if (this.ReceivedData(this.iRecvBuff, this.iRecvLen) == 0)
            {
                this.iRecvLen = 0;
            }
        }
        if (lost && this.iState == AConnection.ConnState.CONNECTED)
        {
            Debug.Log("disconnected: " + this.iIp + ":" + this.iPort);
            this.iState = AConnection.ConnState.DISCONNECTED;
            this.CloseSocket();
            if (this.OnDisconnect != null)
                this.OnDisconnect();
        }
    }

    /// <summary>
    /// Asked when connecting has taken too long. Hands nothing on: the connect callback has already
    /// run if the link is up, and the caller runs its own connected step on true.
    /// </summary>
    public override bool TimedConnCheck()
    {
        return this.iState == AConnection.ConnState.CONNECTED;
    }

    public override AConnection.ConnState GetConnState()
    {
        return this.iState;
    }

    private IEnumerator DispatchLoop()
    {
        // The first hand-on waits a frame, until the subclass and the caller have set their fields.
        yield return null;
        while (this.iState == AConnection.ConnState.CONNECTING || this.iState == AConnection.ConnState.CONNECTED)
        {
            this.TimedSocketCheck();
            yield return null;
        }
    }

    private void CloseSocket()
    {
        // Shutdown wakes the read thread out of Receive; it fails harmlessly on an unconnected socket.
        try
        {
            this.iSocket.Shutdown(SocketShutdown.Both);
        }
        catch (SocketException)
        {
        }
        catch (ObjectDisposedException)
        {
        }
        this.iSocket.Close();
    }

    /// <summary>
    /// Puts count bytes of src after the len bytes buff holds, making buff bigger when they don't fit.
    /// </summary>
    private static void Append(ref byte[] buff, ref int len, byte[] src, int count)
    {
        if (len + count > buff.Length)
        {
            byte[] bigger = new byte[Math.Max(buff.Length * 2, len + count)];
            Buffer.BlockCopy(buff, 0, bigger, 0, len);
            buff = bigger;
        }
        Buffer.BlockCopy(src, 0, buff, len, count);
        len += count;
    }

    private void ReadLoop()
    {
        try
        {
            this.iSocket.Connect(this.iIp, this.iPort);
        }
        catch (Exception)
        {
            lock (this.iLock)
            {
                this.iConnectFailed = true;
            }
            return;
        }
        lock (this.iLock)
        {
            this.iConnectDone = true;
        }
        byte[] buff = new byte[READ_SIZE];
        try
        {
            int len = this.iSocket.Receive(buff);
            while (len > 0)
            {
                lock (this.iLock)
                {
                    Append(ref this.iReadBuff, ref this.iReadLen, buff, len);
                }
                len = this.iSocket.Receive(buff);
            }
        }
        catch (SocketException)
        {
        }
        catch (ObjectDisposedException)
        {
        }
        lock (this.iLock)
        {
            this.iLost = true;
        }
    }
}
