/*
 * Defines the contents-to-contents request base, which fixes its category in the constructor and
 * holds a settable RequestKey. ForwardToObject adds a destination ObjectId and a Buffer payload.
 */
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
	/// <summary>
	///  contents to contents request
	/// </summary>
	public class ReqContents : IRequest, IMessage
	{
		private MessageCategory MessageCategory_;
		private RequestKey requestKey;
		public ReqContents(ReqMessageType Type) {
			MessageCategory_ = MessageCategory.ContentsToContents;
			MessageType_ = Type;
		}
		private ReqMessageType MessageType_;
		public ReqMessageType MessageType
		{
			get { return this.MessageType_; }
		}
		public MessageCategory Category
		{
			get { return MessageCategory_; }
		}
		/// <summary>
		/// Holds the type's default value until a caller assigns it; the getter and setter do no
		/// checks.
		/// </summary>
		public RequestKey Key
		{
			get { return requestKey; }
			set { requestKey = value; }
		}
	}


	public class ForwardToObject : ReqContents
	{
		public ObjectId Destination { get; set; }

		public Buffer Message { get; set; }

		public ForwardToObject() : base(ReqMessageType.ForwardToObject)
		{
		}

	}
}
