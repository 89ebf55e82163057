/*
 * Carries a log level string as a private message, defaulting to the client-log-level type and the
 * user-gateway-to-client category, both of which callers can change.
 */
namespace ELTATEC
{
	public class ClientLogLevel : IPrivateMessage
	{
		private MessageCategory messageCategory = MessageCategory.UserGatewayToClient;
		private PrivateMessageType messageType = PrivateMessageType.ClientLogLevel;
		/// <summary>
		/// Left at its default until Key is set.
		/// </summary>
		private RequestKey requestKey;
	    public string logLevelString;

		public ClientLogLevel()
		{
		}

		public PrivateMessageType MessageType {
			get {
				return messageType;
			}
			set {
				messageType = value;
			}
		}

		public MessageCategory Category {
			get {
				return this.messageCategory;
			}
			set {
				messageCategory = value;
			}
		}

		public RequestKey Key {
			get {
				return this.requestKey;
			}
			set {
				requestKey = value;
			}
		}
	}
}
