/*
 * Wraps one connected socket with a receive loop that feeds a PacketBuffer and a send queue that
 * keeps at most one send in flight. Received bytes are read through ReadBuffer and then consumed
 * with ReadComplete. Any failed or empty receive and any failed send close the link, clear its
 * buffers and queues, and raise HandlerDisconnect.
 */
using System.Collections;
using System.Net.Sockets;

using System.Collections.Generic;
using System;

namespace EVDALIX
{
	public class SocketLink
	{
		private const int constBufferSize = 4096;
		
		private Socket socket;
		
		private readonly AtomicStatus sendStatus = new AtomicStatus();
		private readonly byte[] receiveBuffer;
		private readonly PacketBuffer packetBuffer;
		
		private readonly Queue<ArraySegment<byte>> segmentMessageQueue = new Queue<ArraySegment<byte>>();
		private readonly List<ArraySegment<byte>> segmentMessageBufferList = new List<ArraySegment<byte>>();
		
		private readonly SocketIOService ioService;
		
		readonly SocketAsyncEventArgs asyncReceiveArgs = new SocketAsyncEventArgs();
		readonly SocketAsyncEventArgs asyncSendArgs = new SocketAsyncEventArgs();
		
		public SocketLink(SocketIOService ioService) {
			this.ioService = ioService;
			this.receiveBuffer = new byte[constBufferSize];
			this.packetBuffer = new PacketBuffer(constBufferSize);
			this.asyncReceiveArgs.Completed += ioService.IoComplete;
			this.asyncReceiveArgs.UserToken = this;
			this.asyncSendArgs.Completed += ioService.IoComplete;
			this.asyncSendArgs.UserToken = this;
		}
		
		public void SendAsync(byte[] message) {
			lock (segmentMessageQueue) {
				segmentMessageQueue.Enqueue(new ArraySegment<byte> (message, 0, message.Length));
			}
			
			FlushMessage ();
		}
		
		public bool ReadBuffer(out byte[] buffer) {
			return packetBuffer.Read(out buffer);
		}
		
		public void ReadComplete(int count) {
			packetBuffer.ReadComplete (count);
		}
		
		public void Open(Socket socket) {
			this.socket = socket;
			asyncReceiveArgs.SetBuffer (receiveBuffer, 0, constBufferSize);
			ReceiveAsync(asyncReceiveArgs);
		}
		
		public bool IsConnected() {
			bool isConnected = false;
			try {
				isConnected = null == socket ? false : socket.Connected;
			} finally {
			}
			return isConnected;
		}
		
		public void Disconnect() {
			Close ();
		}
		
		public void ReceiveComplete(SocketAsyncEventArgs args) {
			if( args.BytesTransferred > 0 && args.SocketError == SocketError.Success ) {
				// The bytes are copied out before the receive is rearmed, because the next receive
				// reuses receiveBuffer. HandlerReceive then finds them already in packetBuffer.
				packetBuffer.Write(receiveBuffer, args.BytesTransferred);
				ReceiveAsync(args);
				
				if (null != ioService.HandlerReceive) {
					ioService.HandlerReceive(this, args.BytesTransferred);
				}
			} else {
				Close ();
			}
		}
		
		public void SendComplete(SocketAsyncEventArgs args) {
			if (args.SocketError == SocketError.Success) {
				sendStatus.Off();
				FlushMessage();
				return;
			} else {
				Close();
			}
		}
		
		/// <summary>
		/// A false return means the receive finished synchronously and raises no Completed event,
		/// so it is handled here. With no socket, no receive is started.
		/// </summary>
		void ReceiveAsync(SocketAsyncEventArgs readEventArgs) {
			bool willRaiseEvent = true;
			if (null != socket) {
				willRaiseEvent = socket.ReceiveAsync (readEventArgs);
			}

			if(!willRaiseEvent) {
				ReceiveComplete(readEventArgs);
			}
		}
		
		void Close() {
			if (null != socket) {
				// Socket errors during shutdown are swallowed so that the cleanup and disconnect
				// notification below still run.
				if (socket.Connected) {
					try{
						socket.Shutdown(SocketShutdown.Both);
						socket.Disconnect(false);
						socket.Close();
					} catch(System.Exception) {
					}
					socket = null;
				}
			}

			receiveBuffer.Initialize ();
			packetBuffer.ClearBuffer ();

			segmentMessageBufferList.Clear ();
			segmentMessageQueue.Clear ();

			if (null != ioService.HandlerDisconnect) {
				ioService.HandlerDisconnect(this);
			}
		}
		
		void FlushMessage() {
			// A failed CasOn means another send is in flight. Its SendComplete will call
			// FlushMessage again and pick up whatever is queued now.
			if (sendStatus.CasOn () == false) {
				return;
			}
			
			lock(segmentMessageQueue) {
				if(segmentMessageQueue.Count <= 0) {
					sendStatus.Off ();
					return;
				}
				
				// All queued messages are drained into one buffer list and sent as a single gather
				// operation.
				segmentMessageBufferList.Clear ();
				while (segmentMessageQueue.Count > 0) {
					segmentMessageBufferList.Add (segmentMessageQueue.Dequeue ());
				}
			}
			
			// Trigger Send
			asyncSendArgs.BufferList = segmentMessageBufferList;
			// As with receive, a synchronous finish raises no Completed event, so SendComplete is
			// called directly.
			if( false == socket.SendAsync (asyncSendArgs) ) {
				SendComplete(asyncSendArgs);
			}
		}
	}
}
