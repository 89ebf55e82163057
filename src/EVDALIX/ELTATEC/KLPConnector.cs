/*
 * Owns the single KLP client connection and turns its events into program calls. Connect creates
 * the client on first use. Update, called every frame by KLPDispatcher, takes at most one event
 * per call, tracks the connected flag, and hands connection events to the event handler and
 * answers to the handler registered for their message type. A disconnect drops the client, so the
 * next Connect builds a new one, and it queues the registered disconnect callback on the
 * dispatcher.
 */
using UnityEngine;
using System.Collections.Generic;
using ELTATEC;
using EVDALIX.DataPool;

namespace EVDALIX.ELTATEC
{
	public sealed class KLPConnector : Singleton<KLPConnector>
	{
	
		public delegate void AnswerHandler(IAnswer ans);
		public delegate void EventHandler(KLPEventType type, IKLPEvent info);

		private bool connected = false;
		private IKLPClient client = null;
		private KLPAnswerInfo disconnectHandler = null;
		private EventHandler eventHandler = null;
		/// <summary>
		/// Holds one handler per answer type; registering again for a type replaces the earlier
		/// handler.
		/// </summary>
		private Dictionary<AnsMessageType, AnswerHandler> answerHandlers = new Dictionary<AnsMessageType, AnswerHandler>();
        
        public bool Connected
        {
            get { return this.connected; }
        }

		public void Connect()
		{
			Connect(NetworkInfo.Instance.CONNECTION_HOST, NetworkInfo.Instance.CONNECTION_PORT);
		}

		/// <summary>
		/// The return value only says whether the client accepted the connect call. The connected
		/// flag becomes true later, when Update sees EventConnected. Returns false when no client
		/// could be created.
		/// </summary>
		public bool Connect(string host, int port)
		{
			if (this.client == null)
				this.client = KLPClient.CreateClient();

			if (this.client != null)
				return this.client.Connect(host, port);

			return false;
		}
		
		private bool Connect(string[] hosts, int port)
		{
			return this.client.Connect(hosts, port);
		}

		public void Disconnect()
		{
			// The handler is removed first, so a disconnect event that arrives after this close
			// queues no callback.
			this.UnregisterDisconnectHandler();
			if (this.client != null)
				this.client.Close(false);

			this.connected = false;
		}
		
		public void SetKLPEventHandler(EventHandler handler)
		{
			// Passing null clears every handler. Any other handler is added on top of the existing
			// ones, so adding the same handler twice calls it twice.
			if (handler == null)
				this.eventHandler = null;
			else
				this.eventHandler += handler.Invoke;
		}

		public void RegisterDisconnectHandler(KLPMonoBehaviour target, string method)
		{
			this.disconnectHandler = new KLPAnswerInfo();
			this.disconnectHandler.TargetObject = target;
			this.disconnectHandler.TargetObjectMethod = method;
		}
		
		public void UnregisterDisconnectHandler()
		{
			this.disconnectHandler = null;
		}

		public void Pause(double pingAliveSeconds)
		{
			if (this.client != null)
				this.client.Pause(pingAliveSeconds);
		}

		public void Resume()
		{
			if (this.client != null)
				this.client.Resume();
		}
		
		public void Update()
		{
			if (this.client == null)
				return;

			// Only one event is taken per call, so a backlog of events drains one per Update.
			IKLPEvent notify = this.client.PopEvent();
			
			if (notify == null)
				return;

			switch (notify.EventType)
			{
				case KLPEventType.EventConnected:
					{
						this.connected = true;
						if (this.eventHandler != null)
							this.eventHandler(notify.EventType, notify);
					}
					break;
					
				case KLPEventType.EventDisconnected:
				case KLPEventType.EventExceptionDisconnected:
					{
						this.connected = false;
						this.client = null;
						if (this.eventHandler != null)
							this.eventHandler(notify.EventType, notify);

						// The close handler watches the connection it was registered on: it goes with the
						// client, so a later connect that fails is reported once, as its event.
						if (disconnectHandler != null)
							this.disconnectHandler.TargetObject.AddMessage(disconnectHandler.Clone() as KLPAnswerInfo);
						this.UnregisterDisconnectHandler();
					}
					break;
					
				case KLPEventType.EventDataArrived:
				case KLPEventType.EventDataStacked:
					break;
					
				case KLPEventType.EventAnswerArrived:
					{
						// Build answer, deliver message
						var ansMessage = notify.Message;
						
						AnswerHandler handler = null;
						this.answerHandlers.TryGetValue(ansMessage.MessageType, out handler);
						// An answer with no registered handler for its type is dropped.
						if (handler != null)
							handler(ansMessage);
					}
					break;
			}
		}
		
		public void Send(IRequest request)
		{
			if (this.client != null)
				if (this.client.Send(request)) {};
		}
		
		public void RegisterAnswerHandler(AnsMessageType type, AnswerHandler handler)
		{
			this.answerHandlers[type] = handler;
		}
    }
}
