using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using message;

namespace GameServer
{
	/// <summary>
	/// One TCP connection of the login, game or match server. Frames are a 2-byte big-endian body
	/// length and a protobuf-net Message; bytes of an incomplete frame wait for the next read.
	/// Each frame is written whole in one send.
	/// </summary>
	public class Link
	{
		public delegate void Handler(Link link, Message msg);

		public Player Player;
		public Seat Seat;
		public string Kind;

		private TcpClient iClient;
		private NetworkStream iStream;
		private object iSendLock = new object();
		private bool iClosed;
		private Handler iOnMessage;
		private Action<Link> iOnClosed;
		private object iServerLock;

		public Link(TcpClient client, string kind, object server_lock, Handler on_message, Action<Link> on_closed)
		{
			iClient = client;
			iClient.NoDelay = true;
			iStream = client.GetStream();
			Kind = kind;
			iServerLock = server_lock;
			iOnMessage = on_message;
			iOnClosed = on_closed;
		}

		public bool IsClosed
		{
			get { return iClosed; }
		}

		public void Start()
		{
			Thread t = new Thread(ReadLoop);
			t.IsBackground = true;
			t.Name = "link-" + Kind;
			t.Start();
		}

		public void Send(Message msg)
		{
			if (iClosed)
			{
				return;
			}
			byte[] body;
			using (MemoryStream ms = new MemoryStream())
			{
				ProtoBuf.Serializer.Serialize(ms, msg);
				body = ms.ToArray();
			}
			if (body.Length > 0xFFFF)
			{
				Console.WriteLine("[" + Kind + "] frame too long for cmd " + msg.cmd);
				return;
			}
			byte[] frame = new byte[body.Length + 2];
			frame[0] = (byte)(body.Length >> 8);
			frame[1] = (byte)(body.Length & 0xFF);
			Buffer.BlockCopy(body, 0, frame, 2, body.Length);
			try
			{
				lock (iSendLock)
				{
					iStream.Write(frame, 0, frame.Length);
				}
			}
			catch (Exception)
			{
				Close();
			}
		}

		public void Close()
		{
			if (iClosed)
			{
				return;
			}
			iClosed = true;
			try
			{
				iClient.Close();
			}
			catch (Exception)
			{
			}
		}

		private void ReadLoop()
		{
			byte[] buff = new byte[0x20000];
			int have = 0;
			try
			{
				while (!iClosed)
				{
					if (have == buff.Length)
					{
						break;
					}
					int n = iStream.Read(buff, have, buff.Length - have);
					if (n <= 0)
					{
						break;
					}
					have += n;
					int pos = 0;
					while (have - pos >= 2)
					{
						int len = (buff[pos] << 8) | buff[pos + 1];
						if (have - pos - 2 < len)
						{
							break;
						}
						Message msg = null;
						try
						{
							using (MemoryStream ms = new MemoryStream(buff, pos + 2, len))
							{
								msg = ProtoBuf.Serializer.Deserialize<Message>(ms);
							}
						}
						catch (Exception e)
						{
							Console.WriteLine("[" + Kind + "] bad frame: " + e.Message);
						}
						pos += len + 2;
						if (msg != null)
						{
							lock (iServerLock)
							{
								try
								{
									iOnMessage(this, msg);
								}
								catch (Exception e)
								{
									Console.WriteLine("[" + Kind + "] cmd " + msg.cmd + " failed: " + e);
								}
							}
						}
					}
					if (pos > 0)
					{
						Buffer.BlockCopy(buff, pos, buff, 0, have - pos);
						have -= pos;
					}
				}
			}
			catch (Exception)
			{
			}
			Close();
			lock (iServerLock)
			{
				iOnClosed(this);
			}
		}

		/// <summary>Accepts connections on 127.0.0.1:port until stopped, one Link each.</summary>
		public static TcpListener Listen(int port, string kind, object server_lock, Handler on_message, Action<Link> on_closed, Action<Link> on_open)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Thread t = new Thread(delegate()
			{
				while (true)
				{
					TcpClient client;
					try
					{
						client = listener.AcceptTcpClient();
					}
					catch (Exception)
					{
						return;
					}
					Link link = new Link(client, kind, server_lock, on_message, on_closed);
					on_open(link);
					link.Start();
				}
			});
			t.IsBackground = true;
			t.Name = "listen-" + kind;
			t.Start();
			return listener;
		}
	}
}
