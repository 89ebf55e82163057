/*
 * Declares the client-to-web-gateway request base, which reports the ClientToWebGateway category
 * and the message type its subclass passes in. ReqBribevelBusinessContents adds a URL string and a
 * Buffer payload.
 */
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
	/// <summary>
	///  client to web gateway request
	/// </summary>
	public class ReqWebGateway : IRequest, IMessage
    {
        private MessageCategory MessageCategory_;
        private RequestKey requestKey;
        public ReqWebGateway(ReqMessageType Type)
        {
            MessageCategory_ = MessageCategory.ClientToWebGateway;
            MessageType_ = Type;
        }
        private ReqMessageType MessageType_;
        public ReqMessageType MessageType
        {
            get { return this.MessageType_; }
        }
        public MessageCategory Category
        {
            get { return MessageCategory.ClientToWebGateway; }
        }
        /// <summary>
        /// RequestKey stays at its default until assigned.
        /// </summary>
        public RequestKey Key
        {
            get { return requestKey; }
            set { requestKey = value; }
        }
    }


	public class ReqBribevelBusinessContents : ReqWebGateway
	{
		/// <summary>
		/// URL and BusineesContentsMessage are null until set, because neither has an initializer.
		/// </summary>
		public string URL { get; set; }

		public Buffer BusineesContentsMessage { get; set; }

		public ReqBribevelBusinessContents() : base(ReqMessageType.ReqBribevelBusinessContents)
		{
		}

	}
}
