/*
 * Opens TCP connections with a timeout, wraps each one in a SocketLink and records the last
 * connect error. It also routes completed async socket operations back to the link that started
 * them. SocketLink calls HandlerReceive after buffering data and HandlerDisconnect when it closes.
 */
using UnityEngine;

using System.Net.Sockets;

using EVDALIX.Tools;

namespace EVDALIX
{
	public sealed class SocketIOService
	{
		public System.Action<SocketLink,int> HandlerReceive;
		public System.Action<SocketLink> HandlerDisconnect;

		// err
		[System.ComponentModel.DefaultValue(SocketError.Success)]
		public SocketError LastSocketError{ get; set; }
		[System.ComponentModel.DefaultValue(0)]
		public int NativeErrorCode{ get; set; }
		[System.ComponentModel.DefaultValue("")]
		public string Message{ get; set; }
		
		public bool Connect(string host, int port, out SocketLink connectedLink, int timeout)
		{
			// Timeouts of zero or less fall back to 10000 milliseconds.
			if (0 >= timeout) {
				timeout = 10000;
			}

			Socket newSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			newSocket.NoDelay = true;
			try {
				string ip = CommonTools.AddressByHostName(host);
				var r = newSocket.BeginConnect (ip, port, null, null);
				// A wait that runs out is turned into a SocketException, so it lands in the same
				// error fields as a refused connection. Other exceptions leave those fields as
				// they were.
				bool result = r.AsyncWaitHandle.WaitOne (timeout, true);
				if(false == result) {
					throw new SocketException(10060);
				}
			} catch(SocketException se) {
				NativeErrorCode = se.NativeErrorCode;
				Message = se.Message;
			} catch (System.Exception ) {
			}
			
			if (newSocket.Connected) {
				connectedLink = new SocketLink (this);
				connectedLink.Open (newSocket);
			} else {
				connectedLink = null;
			}
			
			return newSocket.Connected;
		}
		
		public void Disconnect(SocketLink link)
		{
			link.Disconnect();
		}
		
		public void Send(SocketLink link, byte[] message)
		{
			link.SendAsync(message);
		}
		
		internal void IoComplete(object sender, SocketAsyncEventArgs args)
		{
			// UserToken carries the owning SocketLink. Completions of other operation kinds are
			// ignored.
			switch (args.LastOperation) {
			case SocketAsyncOperation.Receive:
				SocketLink receiveLink = (SocketLink)args.UserToken;
				receiveLink.ReceiveComplete(args);
				break;
			
			case SocketAsyncOperation.Send:
				SocketLink sendLink = (SocketLink)args.UserToken;
				sendLink.SendComplete(args);
				break;
			}
		}
	}
}
