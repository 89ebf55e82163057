/*
 * Declares the client-to-room request base, which stores its subclass's message type and reports
 * the ClientToRoom category. ForwardToRoomContents adds one Buffer of contents data.
 */
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
	/// <summary>
	/// client to room request
	/// </summary>
	public class ReqRoom : IRequest, IMessage
	{
		private MessageCategory MessageCategory_;
		private RequestKey requestKey;
		public ReqRoom(ReqMessageType Type) {
			MessageCategory_ = MessageCategory.ClientToRoom;
			MessageType_ = Type;
		}
		private ReqMessageType MessageType_;
		public ReqMessageType MessageType
		{
			get { return this.MessageType_; }
		}
		public MessageCategory Category
		{
			// Returns the constant, not the MessageCategory_ field set in the constructor; both
			// hold ClientToRoom.
			get { return MessageCategory.ClientToRoom; }
		}
		public RequestKey Key
		{
			get { return requestKey; }
			set { requestKey = value; }
		}
	}
	public class ForwardToRoomContents : ReqRoom
	{
		public Buffer ContentsMessage { get; set; }

		public ForwardToRoomContents() : base(ReqMessageType.ForwardToRoomContents)
		{
		}

	}
}
