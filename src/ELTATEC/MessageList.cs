/*
 * Defines client-side private messages for ping, pong, forwarded contents, pause and resume. Each
 * class implements IPrivateMessage, which makes AnswerMessageConverter.IsPrivateMessage return
 * true for it. All follow one pattern: the constructor fixes Category to ClientToUserGateway and
 * MessageType to the class's own PrivateMessageType, while Key keeps its default until a caller or
 * converter assigns it. Category and type stay settable, so a message can be relabelled after
 * construction.
 */
namespace ELTATEC
{
    public class Pong : IPrivateMessage
    {
        private MessageCategory messageCategory;
        private PrivateMessageType messageType;
        private RequestKey requestKey;

        public Pong()
        {
            // These defaults hold even when AnswerMessageConverter builds a Pong from a server
            // answer, since it copies only Key and TimeStamp and leaves the category as set here.
            messageCategory = MessageCategory.ClientToUserGateway;
            messageType = PrivateMessageType.Pong;
        }

        #region IPrivateMessage Members

        public PrivateMessageType MessageType
        {
            get { return messageType; }
            set { messageType = value; }
        }

        #endregion

        #region IMessage Members

        public MessageCategory Category
        {
            get { return messageCategory; }
            set { messageCategory = value; }
        }

        #endregion

        #region ISendInfo Members

        /// <summary>
        /// A plain field-backed property; the converter assigns it from Request_key and nothing in
        /// the class validates it.
        /// </summary>
        public RequestKey Key
        {
            get { return requestKey; }
            set { requestKey = value; }
        }

        #endregion

        /// <summary>
        /// Copied straight from the Thrift Time_stamp field by AnswerMessageConverter; this class
        /// does no unit conversion.
        /// </summary>
        public long TimeStamp { get; set; }
    }

    public class Ping : IPrivateMessage
    {
        private MessageCategory messageCategory;
        private PrivateMessageType messageType;
        private RequestKey requestKey;

        public Ping()
        {
            messageCategory = MessageCategory.ClientToUserGateway;
            messageType = PrivateMessageType.Ping;
        }

        #region IPrivateMessage Members

        public PrivateMessageType MessageType
        {
            get { return messageType; }
            set { messageType = value; }
        }

        #endregion

        #region IMessage Members

        public MessageCategory Category
        {
            get { return messageCategory; }
            set { messageCategory = value; }
        }

        #endregion

        #region ISendInfo Members

        public RequestKey Key
        {
            get { return requestKey; }
            set { requestKey = value; }
        }

        #endregion

        public long TimeStamp { get; set; }
    }

    public class ForwardMessage : IPrivateMessage
    {
        private MessageCategory messageCategory;
        private PrivateMessageType messageType;
        private RequestKey requestKey;

        public ForwardMessage()
        {
            messageCategory = MessageCategory.ClientToUserGateway;
            messageType = PrivateMessageType.ForwardMessage;
        }

        #region IPrivateMessage Members

        public PrivateMessageType MessageType
        {
            get { return messageType; }
            set { messageType = value; }
        }

        #endregion

        #region IMessage Members

        public MessageCategory Category
        {
            get { return messageCategory; }
            set { messageCategory = value; }
        }

        #endregion

        #region ISendInfo Members

        public RequestKey Key
        {
            get { return requestKey; }
            set { requestKey = value; }
        }

        #endregion

        /// <summary>
        /// Holds the Enveloped_message from a user-gateway ForwardMessage, while ServerType holds
        /// its Server_type; neither is decoded here.
        /// </summary>
        public Buffer ContentsMessage { get; set; }

        public int ServerType { get; set; }
    }

    public class NtfPause : IPrivateMessage
    {
        private MessageCategory messageCategory;
        private PrivateMessageType messageType;
        private RequestKey requestKey;

        /// <summary>
        /// AnswerMessageConverter builds neither NtfPause nor NtfResume; the two share the same
        /// category default and differ only in PauseTime, which only the pause message carries.
        /// </summary>
        public NtfPause()
        {
            messageCategory = MessageCategory.ClientToUserGateway;
            messageType = PrivateMessageType.NtfPause;
        }

        #region IPrivateMessage Members

        public PrivateMessageType MessageType
        {
            get { return messageType; }
            set { messageType = value; }
        }

        #endregion

        #region IMessage Members

        public MessageCategory Category
        {
            get { return messageCategory; }
            set { messageCategory = value; }
        }

        #endregion

        #region ISendInfo Members

        public RequestKey Key
        {
            get { return requestKey; }
            set { requestKey = value; }
        }

        #endregion

        public double PauseTime { get; set; }
    }

    public class NtfResume : IPrivateMessage
    {
        private MessageCategory messageCategory;
        private PrivateMessageType messageType;
        private RequestKey requestKey;

        public NtfResume()
        {
            messageCategory = MessageCategory.ClientToUserGateway;
            messageType = PrivateMessageType.NtfResume;
        }

        #region IPrivateMessage Members

        public PrivateMessageType MessageType
        {
            get { return messageType; }
            set { messageType = value; }
        }

        #endregion

        #region IMessage Members

        public MessageCategory Category
        {
            get { return messageCategory; }
            set { messageCategory = value; }
        }

        #endregion

        #region ISendInfo Members

        public RequestKey Key
        {
            get { return requestKey; }
            set { requestKey = value; }
        }
        #endregion
    }
}
