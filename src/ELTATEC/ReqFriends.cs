/*
 * Request messages the client sends in the friends category. Each subclass passes its own
 * ReqMessageType to the ReqFriends constructor, and most of them also carry a list of GSN values.
 * Key is a plain settable RequestKey that the caller assigns.
 */
using System;
using System.Collections.Generic;

namespace ELTATEC
{
	/// <summary>
	///  client to friends request
	/// </summary>
	public class ReqFriends : IRequest, IMessage
	{
		private MessageCategory MessageCategory_;
		private RequestKey requestKey;
		/// <summary>
		/// Base class for friends requests. Category is always ClientToFriends.
		/// </summary>
		public ReqFriends(ReqMessageType Type) {
			MessageCategory_ = MessageCategory.ClientToFriends;
			MessageType_ = Type;
		}
		private ReqMessageType MessageType_;
		public ReqMessageType MessageType
		{
			get { return this.MessageType_; }
		}
		public MessageCategory Category
		{
			get { return MessageCategory.ClientToFriends; }
		}
		public RequestKey Key
		{
			get { return requestKey; }
			set { requestKey = value; }
		}
	}


	public class ReqUserLocations : ReqFriends
	{
		/// <summary>
		/// Not initialized here; it stays null until the caller assigns a list.
		/// </summary>
		public List<GSN> Gsns { get; set; }

		public ReqUserLocations() : base(ReqMessageType.ReqUserLocations)
		{
		}
	}

	/// <summary>
	/// Carries only its message type and Key, with no GSN list.
	/// </summary>
	public class ReqFriendLocations : ReqFriends
	{
		public ReqFriendLocations() : base(ReqMessageType.ReqFriendLocations)
		{
		}
	}

	public class ReqUpdateFriends : ReqFriends
	{
		/// <summary>
		/// Like the other Gsns lists, this one is null until assigned.
		/// </summary>
		public List<GSN> Gsns { get; set; }

		public ReqUpdateFriends() : base(ReqMessageType.ReqUpdateFriends)
		{
		}
	}

	public class ReqAddFriends : ReqFriends
	{
		public List<GSN> Gsns { get; set; }

		public ReqAddFriends() : base(ReqMessageType.ReqAddFriends)
		{
		}
	}

	public class ReqRemoveFriends : ReqFriends
	{
		public List<GSN> Gsns { get; set; }

		public ReqRemoveFriends() : base(ReqMessageType.ReqRemoveFriends)
		{
		}
	}
}
