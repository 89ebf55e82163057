/*
 * Declares client-to-user-gateway requests. The ReqGateway base records the message type its
 * subclass passes in and reports the ClientToUserGateway category, and subclasses add plain
 * settable payload properties. ReqLogout and ReqLeaveRoom carry nothing beyond the type and key.
 */
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
	/// <summary>
	///  client to user_gateway request
	/// </summary>
	public class ReqGateway : IRequest, IMessage
	{
		private MessageCategory MessageCategory_;
		private RequestKey requestKey;
		public ReqGateway(ReqMessageType Type) {
			MessageCategory_ = MessageCategory.ClientToUserGateway;
			MessageType_ = Type;
		}
		private ReqMessageType MessageType_;
		public ReqMessageType MessageType
		{
			get { return this.MessageType_; }
		}
		/// <summary>
		/// Returns the constant directly rather than the MessageCategory_ field; both hold
		/// ClientToUserGateway, so they can only diverge if one is edited alone.
		/// </summary>
		public MessageCategory Category
		{
			get { return MessageCategory.ClientToUserGateway; }
		}
		public RequestKey Key
		{
			get { return requestKey; }
			set { requestKey = value; }
		}
	}


	public class ReqVersion : ReqGateway
	{
		public SSN SSN { get; set; }

		public int ContentsProtocolVersion { get; set; }

		public int ContentsClientVersion { get; set; }

        /// <summary>
        /// Each subclass constructor passes its own ReqMessageType to the base. This is the only
        /// way MessageType gets set, since the property has no setter.
        /// </summary>
        public ReqVersion() : base(ReqMessageType.ReqVersion)
		{
		}
	}


	public class ReqLogin : ReqGateway
	{
		public SSN SSN { get; set; }

		public MembershipType MembershipType { get; set; }

		public Buffer MemberInfo { get; set; }

		public ReqLogin() : base(ReqMessageType.ReqLogin)
		{
		}
	}



	public class ReqLogout : ReqGateway
	{
		public ReqLogout() : base(ReqMessageType.ReqLogout)
		{
		}
	}


	public class ReqCreateAndJoinRoom : ReqGateway
	{
		public CategoryID CategoryID { get; set; }

		public Buffer RoomOption { get; set; }

		public Buffer UserInfo { get; set; }

		public ReqCreateAndJoinRoom() : base(ReqMessageType.ReqCreateAndJoinRoom)
		{
		}

	}

	public class ReqJoinRoom : ReqGateway
	{
		public RoomID RoomID { get; set; }

		public Buffer UserInfo { get; set; }

		public ReqJoinRoom() : base(ReqMessageType.ReqJoinRoom)
		{
		}

	}

	public class ReqRandomJoinRoom : ReqGateway
	{

		public CategoryID CategoryID { get; set; }

		public Buffer UserInfo { get; set; }

		public string SearchCondition { get; set; }

		public Buffer RoomOption { get; set; }

		public bool AutoCreate { get; set; }

		public ReqRandomJoinRoom() : base(ReqMessageType.ReqRandomJoinRoom)
		{
			// AutoCreate reads true unless a caller sets it to false; the other properties keep
			// language defaults, which is null for strings and other reference types.
			this.AutoCreate = true;
		}

	}

	public class ReqLeaveRoom : ReqGateway
	{

		public ReqLeaveRoom() : base(ReqMessageType.ReqLeaveRoom)
		{
		}

	}
}
