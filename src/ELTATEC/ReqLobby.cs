/*
 * Declares client-to-lobby requests. The ReqLobby base stores the message type its subclass passes
 * in and reports the ClientToLobby category; subclasses add settable query parameters or a
 * forwarded Buffer.
 */
using System;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
	/// <summary>
	///  client to lobby request
	/// </summary>
	public class ReqLobby : IRequest, IMessage
	{
		private MessageCategory MessageCategory_;
		private RequestKey requestKey;
		public ReqLobby(ReqMessageType Type) {
			MessageCategory_ = MessageCategory.ClientToLobby;
			MessageType_ = Type;
		}
		private ReqMessageType MessageType_;
		public ReqMessageType MessageType
		{
			get { return this.MessageType_; }
		}
		public MessageCategory Category
		{
			// Returns the constant rather than the stored field; both hold ClientToLobby.
			get { return MessageCategory.ClientToLobby; }
		}
		public RequestKey Key
		{
			get { return requestKey; }
			set { requestKey = value; }
		}
	}


	public class ReqCategoryList : ReqLobby
	{

		public ReqCategoryList() : base(ReqMessageType.ReqCategoryList)
		{
		}

	}

	public class ReqSearchRoom : ReqLobby
	{
		/// <summary>
		/// Stays 0 until set; nothing in this class checks the value.
		/// </summary>
		public int MaxRoomCount { get; set; }

		public CategoryID CategoryID { get; set; }

		public string SearchCondition { get; set; }

		public ReqSearchRoom() : base(ReqMessageType.ReqSearchRoom)
		{
		}


	}

	public class ReqRoomInfoList : ReqLobby
	{
		/// <summary>
		/// Starts as null, not an empty list, because the auto-property has no initializer.
		/// </summary>
		public List<long> RoomIDs { get; set; }

		public ReqRoomInfoList() : base(ReqMessageType.ReqRoomInfoList)
		{
		}


	}

	public class ForwardToLobbyContents : ReqLobby
	{
		public Buffer ContentsMessage { get; set; }

		public ForwardToLobbyContents() : base(ReqMessageType.ForwardToLobbyContents)
		{
		}


	}
}
