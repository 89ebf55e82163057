// Stand-in for the game server: one client link of the KLP user gateway (TCP or WebSocket).
using System;
using System.IO;
using System.Text;
using System.Threading;
using ELTATEC;
using Thrift.Protocol;
using Thrift.Transport;
using P = bridetia.klp.protocol;
using U2C = bridetia.klp.protocol.user_gateway_to_client;
using WG2C = bridetia.klp.protocol.web_gateway_to_client;
using R2C = bridetia.klp.protocol.room_to_client;

namespace StandIn
{
	/// <summary>
	/// Reads datagrams on its own thread and handles each under GameServer.Sync (KlpSession.Handlers.cs).
	/// Answers are encoded with the library's own classes: Serializer, Datagram, KLPFraming.
	/// </summary>
	public partial class KlpSession
	{
		readonly GameServer server;
		readonly Func<byte[]> read;
		readonly Action<byte[]> write;
		readonly Action close;
		readonly object writeLock = new object();
		volatile bool closed;

		public Account Account;
		public DateTime LastReceived = DateTime.Now;
		/// <summary>Pings received on this link.</summary>
		public int PingCount;
		/// <summary>When the gateway last pinged this link.</summary>
		public DateTime LastPinged = DateTime.Now;

		public KlpSession(GameServer server, Func<byte[]> read, Action<byte[]> write, Action close)
		{
			this.server = server;
			this.read = read;
			this.write = write;
			this.close = close;
		}

		public void Start()
		{
			Thread thread = new Thread(this.ReceiveLoop);
			thread.Name = "klp session";
			thread.IsBackground = true;
			thread.Start();
		}

		public void Close()
		{
			if (this.closed)
				return;
			this.closed = true;
			try { this.close(); } catch (Exception) { }
			lock (this.server.Sync)
				this.server.Detach(this);
		}

		void ReceiveLoop()
		{
			while (!this.closed)
			{
				byte[] bytes;
				try
				{
					bytes = this.read();
				}
				catch (Exception)
				{
					bytes = null;
				}
				if (bytes == null)
					break;

				Datagram datagram = KLPFraming.Decode(bytes);
				if (datagram == null)
					continue;
				lock (this.server.Sync)
				{
					this.LastReceived = DateTime.Now;
					try
					{
						this.Handle(datagram);
					}
					catch (Exception e)
					{
						Console.WriteLine("[GameServer] message " + datagram.Category + "/" + datagram.Type + " failed: " + e);
					}
				}
			}
			this.Close();
		}

		/// <summary>The client-to-server struct of a datagram, read from its body; null when unknown.</summary>
		static TBase ReadRequest(Datagram datagram)
		{
			TBase thrift = ThriftFactory.RequestThriftMessage(datagram.Category, datagram.Type);
			if (thrift == null)
				return null;
			using (MemoryStream stream = new MemoryStream(datagram.GetBody()))
				thrift.Read(new TBinaryProtocol(new TStreamTransport(stream, null)));
			return thrift;
		}

		#region Sending
		public void Send(P.MessageCategory category, short type, TBase thrift)
		{
			this.Send(Serializer.Serialize((short)category, type, thrift));
		}

		void Send(Datagram datagram)
		{
			if (this.closed)
				return;
			byte[] bytes = KLPFraming.Encode(datagram);
			try
			{
				lock (this.writeLock)
					this.write(bytes);
			}
			catch (Exception)
			{
				ThreadPool.QueueUserWorkItem(delegate { this.Close(); });
			}
		}

		/// <summary>The gateway's ping, which the client answers with a pong.</summary>
		public void Ping()
		{
			this.LastPinged = DateTime.Now;
			U2C.Ping ping = new U2C.Ping();
			ping.Time_stamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			this.SendGateway(U2C.MessageType.kPing, ping);
		}

		public void SendGateway(U2C.MessageType type, TBase thrift)
		{
			this.Send(P.MessageCategory.kUserGatewayToClient, (short)type, thrift);
		}

		/// <summary>An answer of a backend server, enveloped in the gateway's ForwardMessage.</summary>
		public void SendBackend(P.MessageCategory category, short type, TBase thrift, int serverType)
		{
			Datagram inner = Serializer.Serialize((short)category, type, thrift);
			U2C.ForwardMessage forward = new U2C.ForwardMessage();
			forward.Enveloped_message = Datagram.Serialize(inner);
			forward.Server_type = serverType;
			this.SendGateway(U2C.MessageType.kForwardMessage, forward);
		}

		public void SendRoomContents(byte[] contents)
		{
			R2C.ForwardFromRoomContents message = new R2C.ForwardFromRoomContents();
			message.Contents_message = contents;
			this.SendBackend(P.MessageCategory.kRoomToClient, (short)R2C.MessageType.kForwardFromRoomContents, message, P.Constants.kRoomServer);
		}

		public void NotifyContents(string json)
		{
			WG2C.NtfBribevelBusinessContents message = new WG2C.NtfBribevelBusinessContents();
			message.Business_contents_message = Encoding.UTF8.GetBytes(json);
			this.SendBackend(P.MessageCategory.kWebGatewayToClient, (short)WG2C.MessageType.kNtfBribevelBusinessContents, message, P.Constants.kWebGatewayServer);
		}

		public void Notice(string notice)
		{
			U2C.NtfNotice message = new U2C.NtfNotice();
			message.Notice_message = notice;
			this.SendGateway(U2C.MessageType.kNtfNotice, message);
		}

		static P.error.Error Result(P.error.ErrorCode code, string text = "")
		{
			P.error.Error error = new P.error.Error();
			error.Error_code = code;
			error.Error_string = text;
			return error;
		}
		#endregion
	}
}
