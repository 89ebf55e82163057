// Stand-in for the game server: what the user gateway and the servers behind it answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using ELTATEC;
using Newtonsoft.Json.Linq;
using Thrift.Protocol;
using P = bridetia.klp.protocol;
using C2U = bridetia.klp.protocol.client_to_user_gateway;
using U2C = bridetia.klp.protocol.user_gateway_to_client;
using C2L = bridetia.klp.protocol.client_to_lobby;
using L2C = bridetia.klp.protocol.lobby_to_client;
using C2R = bridetia.klp.protocol.client_to_room;
using C2W = bridetia.klp.protocol.client_to_web_gateway;
using WG2C = bridetia.klp.protocol.web_gateway_to_client;
using C2C = bridetia.klp.protocol.contents_to_contents;
using C2F = bridetia.klp.protocol.client_to_friends;
using F2C = bridetia.klp.protocol.friends_to_client;

namespace StandIn
{
	public partial class KlpSession
	{
		/// <summary>error_code of a login refused because the account is logged in elsewhere (SessionConnection.LoginError.Duplicated).</summary>
		public const int LoginDuplicated = 1;

		void Handle(Datagram datagram)
		{
			TBase request = ReadRequest(datagram);
			if (request == null)
			{
				Console.WriteLine("[GameServer] unknown message " + datagram.Category + "/" + datagram.Type);
				return;
			}
			if (!(request is C2U.Ping || request is C2U.Pong || request is C2U.ForwardMessage))
				Console.WriteLine("[GameServer] " + request.GetType().Name);

			switch ((P.MessageCategory)datagram.Category)
			{
				case P.MessageCategory.kClientToUserGateway:
					this.HandleGateway((C2U.MessageType)datagram.Type, request);
					break;
				case P.MessageCategory.kContentsToContents:
					this.HandleForwardToObject(request as C2C.ForwardToObject);
					break;
			}
		}

		#region User gateway
		void HandleGateway(C2U.MessageType type, TBase request)
		{
			switch (type)
			{
				case C2U.MessageType.kReqVersion:
					{
						C2U.ReqVersion req = request as C2U.ReqVersion;
						U2C.AnsVersion ans = new U2C.AnsVersion();
						ans.Request_key = req.Request_key;
						bool same = req.Klp_protocol == P.Constants.klp_protocol_version;
						ans.Result = same ? Result(P.error.ErrorCode.kSuccess) : Result(P.error.ErrorCode.kInternal, "klp protocol " + req.Klp_protocol + " is not " + P.Constants.klp_protocol_version);
						ans.Ssn = req.Ssn;
						ans.Klp_server = KLPAttributes.LibraryVersion;
						ans.Klp_protocol = P.Constants.klp_protocol_version;
						ans.Contents_server = req.Contents_client;
						ans.Contents_protocol = req.Contents_protocol;
						this.SendGateway(U2C.MessageType.kAnsVersion, ans);
						break;
					}
				case C2U.MessageType.kReqLogin:
					this.HandleLogin(request as C2U.ReqLogin);
					break;
				case C2U.MessageType.kReqLogout:
					{
						U2C.AnsLogout ans = new U2C.AnsLogout();
						ans.Request_key = (request as C2U.ReqLogout).Request_key;
						ans.Result = Result(this.Account == null ? P.error.ErrorCode.kInternal : P.error.ErrorCode.kSuccess, this.Account == null ? "not logged in" : "");
						if (this.Account != null)
						{
							this.server.LeaveRoom(this.Account);
							this.Account.Session = null;
							this.Account = null;
						}
						this.SendGateway(U2C.MessageType.kAnsLogout, ans);
						break;
					}
				case C2U.MessageType.kPing:
					{
						C2U.Ping ping = request as C2U.Ping;
						this.PingCount++;
						U2C.Pong pong = new U2C.Pong();
						pong.Request_key = ping.Request_key;
						pong.Time_stamp = ping.Time_stamp;
						this.SendGateway(U2C.MessageType.kPong, pong);
						break;
					}
				case C2U.MessageType.kPong:
					break;
				case C2U.MessageType.kNtfPause:
					if (this.Account != null)
						this.Account.PausedUntil = DateTime.Now.AddSeconds((request as C2U.NtfPause).Pause_time_sec);
					break;
				case C2U.MessageType.kNtfResume:
					if (this.Account != null)
						this.Account.PausedUntil = DateTime.MinValue;
					break;
				case C2U.MessageType.kReqCreateAndJoinRoom:
					{
						C2U.ReqCreateAndJoinRoom req = request as C2U.ReqCreateAndJoinRoom;
						U2C.AnsCreateAndJoinRoom ans = new U2C.AnsCreateAndJoinRoom();
						ans.Request_key = req.Request_key;
						ans.Category_id = req.Category_id;
						Room room = null;
						if (this.Account != null)
						{
							this.Account.UserInfo = Text(req.User_info);
							room = this.server.CreateRoom(req.Category_id, this.server.DefaultMaxUsers, req.Room_option);
						}
						if (room != null)
							ans.Room_id = room.Id;
						ans.Result = this.Join(room);
						this.SendGateway(U2C.MessageType.kAnsCreateAndJoinRoom, ans);
						break;
					}
				case C2U.MessageType.kReqJoinRoom:
					{
						C2U.ReqJoinRoom req = request as C2U.ReqJoinRoom;
						U2C.AnsJoinRoom ans = new U2C.AnsJoinRoom();
						ans.Request_key = req.Request_key;
						ans.Room_id = req.Room_id;
						Room room = this.server.FindRoom(req.Room_id);
						if (room != null)
							ans.Category_id = room.CategoryId;
						if (this.Account != null)
							this.Account.UserInfo = Text(req.User_info);
						if (room != null && room.IsFull && !room.Members.Contains(this.Account))
						{
							ans.Result = Result(P.error.ErrorCode.kContentsError, "room is full");
							ans.Contents_error_code = this.server.RoomFullContentsError;
							this.SendGateway(U2C.MessageType.kAnsJoinRoom, ans);
							break;
						}
						ans.Result = room == null && this.Account != null ? Result(P.error.ErrorCode.kInternal, "no room " + req.Room_id) : this.Join(room);
						this.SendGateway(U2C.MessageType.kAnsJoinRoom, ans);
						break;
					}
				case C2U.MessageType.kReqRandomJoinRoom:
					{
						C2U.ReqRandomJoinRoom req = request as C2U.ReqRandomJoinRoom;
						U2C.AnsRandomJoinRoom ans = new U2C.AnsRandomJoinRoom();
						ans.Request_key = req.Request_key;
						ans.Category_id = req.Category_id;
						Room room = null;
						if (this.Account != null)
						{
							this.Account.UserInfo = Text(req.User_info);
							int maxUsers = ConditionValue(req.Search_condition, "max_users", this.server.DefaultMaxUsers);
							room = this.server.Rooms.FirstOrDefault(r => r.CategoryId == req.Category_id && !r.IsFull && r.MaxUsers == maxUsers);
							if (room == null && req.Auto_create)
								room = this.server.CreateRoom(req.Category_id, maxUsers, req.Room_option, ConditionValue(req.Search_condition, "game_type", 0));
						}
						if (room != null)
							ans.Room_id = room.Id;
						ans.Result = room == null && this.Account != null ? Result(P.error.ErrorCode.kInternal, "no free room") : this.Join(room);
						this.SendGateway(U2C.MessageType.kAnsRandomJoinRoom, ans);
						break;
					}
				case C2U.MessageType.kReqLeaveRoom:
					{
						U2C.AnsLeaveRoom ans = new U2C.AnsLeaveRoom();
						ans.Request_key = (request as C2U.ReqLeaveRoom).Request_key;
						ans.Result = Result(this.Account == null ? P.error.ErrorCode.kInternal : P.error.ErrorCode.kSuccess, this.Account == null ? "not logged in" : "");
						if (this.Account != null)
							this.server.LeaveRoom(this.Account);
						this.SendGateway(U2C.MessageType.kAnsLeaveRoom, ans);
						break;
					}
				case C2U.MessageType.kForwardMessage:
					this.HandleForward(request as C2U.ForwardMessage);
					break;
			}
		}

		/// <summary>Seats the account; the answer's Result.</summary>
		P.error.Error Join(Room room)
		{
			if (this.Account == null)
				return Result(P.error.ErrorCode.kInternal, "not logged in");
			this.server.JoinRoom(this.Account, room);
			return Result(P.error.ErrorCode.kSuccess);
		}

		/// <summary>A number of a search condition ("ver2|type=default|game_type=2|...|max_users=1").</summary>
		static int ConditionValue(string condition, string name, int otherwise)
		{
			foreach (string part in (condition ?? "").Split('|'))
			{
				int value;
				if (part.StartsWith(name + "=") && int.TryParse(part.Substring(name.Length + 1), out value) && value > 0)
					return value;
			}
			return otherwise;
		}

		static string Text(byte[] bytes)
		{
			return bytes == null ? "" : Encoding.UTF8.GetString(bytes);
		}

		/// <summary>
		/// Member_info is "ver2|" + JSON {selledor: access token, udid, asset_req_kick: yes/no...}. The
		/// account is the token's (else the udid's). A login while the account is online elsewhere is
		/// refused with error_code Duplicated unless asset_req_kick is "yes": then the other session gets
		/// NtfLogout(KickByAdmin, which the game shows as a duplicate login) and this one takes its seat.
		/// </summary>
		void HandleLogin(C2U.ReqLogin req)
		{
			U2C.AnsLogin ans = new U2C.AnsLogin();
			ans.Request_key = req.Request_key;
			ans.Ip = "";
			ans.Port = 0;

			if (!string.IsNullOrEmpty(this.server.LoginRedirectHost))
			{
				ans.Result = Result(P.error.ErrorCode.kIncorrectServer, "use another gateway");
				ans.Ip = this.server.LoginRedirectHost;
				ans.Port = this.server.LoginRedirectPort;
				ans.Contents_result = "";
				this.SendGateway(U2C.MessageType.kAnsLogin, ans);
				return;
			}

			JObject info = null;
			string text = Text(req.Member_info);
			int bar = text.IndexOf('|');
			try
			{
				info = JObject.Parse(bar >= 0 ? text.Substring(bar + 1) : text);
			}
			catch (Exception)
			{
			}
			string key = info == null ? null : (string)info["selledor"];
			if (string.IsNullOrEmpty(key) && info != null)
				key = (string)info["udid"];
			if (string.IsNullOrEmpty(key))
			{
				ans.Result = Result(P.error.ErrorCode.kContentsError, "invalid member info");
				ans.Contents_result = new JObject(new JProperty("error_code", 101)).ToString(Newtonsoft.Json.Formatting.None);
				this.SendGateway(U2C.MessageType.kAnsLogin, ans);
				return;
			}

			Account account = this.server.AccountFor(key);
			bool kick = (string)info["asset_req_kick"] == "yes";
			KlpSession other = account.Session;
			if (other != null && other != this && !kick)
			{
				ans.Result = Result(P.error.ErrorCode.kContentsError, "logged in elsewhere");
				ans.Gsn = account.Gsn;
				ans.Contents_result = new JObject(new JProperty("error_code", LoginDuplicated), new JProperty("error_desc", "duplicated")).ToString(Newtonsoft.Json.Formatting.None);
				this.SendGateway(U2C.MessageType.kAnsLogin, ans);
				return;
			}
			if (other != null && other != this)
			{
				U2C.NtfLogout logout = new U2C.NtfLogout();
				logout.Reason = (int)RemoveUserReason.KickByAdmin;
				other.SendGateway(U2C.MessageType.kNtfLogout, logout);
				other.Account = null;
				System.Threading.ThreadPool.QueueUserWorkItem(delegate { other.Close(); });
			}
			if (this.Account != null && this.Account != account)
			{
				this.server.LeaveRoom(this.Account);
				this.Account.Session = null;
			}

			this.Account = account;
			account.Session = this;
			account.PausedUntil = DateTime.MinValue;

			ans.Result = Result(P.error.ErrorCode.kSuccess);
			ans.Gsn = account.Gsn;
			ans.Contents_result = "";
			this.SendGateway(U2C.MessageType.kAnsLogin, ans);

			// A seat kept from the previous session (a kicked one, or a pause) is attached.
			U2C.NtfLoginComplete complete = new U2C.NtfLoginComplete();
			complete.Is_attached = account.Room != null;
			complete.User_location = Location(account);
			complete.Session_info = Encoding.UTF8.GetBytes(new JObject(
				new JProperty("gsn", account.Gsn),
				new JProperty("balance", account.Balance)).ToString(Newtonsoft.Json.Formatting.None));
			this.SendGateway(U2C.MessageType.kNtfLoginComplete, complete);
		}

		static P.UserLocation Location(Account account)
		{
			P.UserLocation location = new P.UserLocation();
			if (account.Room != null)
			{
				location.Type = P.UserLocationType.kRoom;
				location.Category_id = account.Room.CategoryId;
				location.Room_id = account.Room.Id;
			}
			else
			{
				location.Type = account.Session != null ? P.UserLocationType.kLobby : P.UserLocationType.kNone;
			}
			return location;
		}
		#endregion

		#region Backend servers
		/// <summary>The envelope's datagram goes to the server Server_type names; what none takes comes back as ErrorForwardMessage.</summary>
		void HandleForward(C2U.ForwardMessage forward)
		{
			byte[] enveloped = forward.Enveloped_message ?? new byte[0];
			Datagram inner = Datagram.Deserialize(enveloped, enveloped.Length);
			TBase request = inner == null ? null : ReadRequest(inner);
			bool handled = false;
			if (request != null && !(request is C2W.ReqBribevelBusinessContents))
				Console.WriteLine("[GameServer] " + request.GetType().Name);
			if (request != null && this.Account != null)
			{
				switch ((P.MessageCategory)inner.Category)
				{
					case P.MessageCategory.kClientToLobby:
						handled = this.HandleLobby((C2L.MessageType)inner.Type, request);
						break;
					case P.MessageCategory.kClientToRoom:
						handled = this.HandleRoom(request as C2R.ForwardToRoomContents);
						break;
					case P.MessageCategory.kClientToWebGateway:
						handled = this.HandleWebGateway(request as C2W.ReqBribevelBusinessContents);
						break;
					case P.MessageCategory.kClientToFriends:
						handled = this.HandleFriends((C2F.MessageType)inner.Type, request);
						break;
				}
			}
			if (!handled)
			{
				U2C.ErrorForwardMessage error = new U2C.ErrorForwardMessage();
				error.Result = Result(P.error.ErrorCode.kInternal, this.Account == null ? "not logged in" : "not routable");
				error.Enveloped_message = enveloped;
				error.Server_type = forward.Server_type;
				this.SendGateway(U2C.MessageType.kErrorForwardMessage, error);
			}
		}

		bool HandleLobby(C2L.MessageType type, TBase request)
		{
			switch (type)
			{
				case C2L.MessageType.kReqCategoryList:
					{
						L2C.AnsCategoryList ans = new L2C.AnsCategoryList();
						ans.Request_key = (request as C2L.ReqCategoryList).Request_key;
						ans.Result = Result(P.error.ErrorCode.kSuccess);
						ans.Categories = this.server.Rooms.GroupBy(r => r.CategoryId).OrderBy(g => g.Key).Select(g =>
						{
							L2C.CategoryInfo info = new L2C.CategoryInfo();
							info.Category_id = g.Key;
							info.Title = RoomHandlers.MachineOf(g.Key);
							info.Max_user_count = g.Sum(r => r.MaxUsers);
							info.Current_user_count = g.Sum(r => r.Members.Count);
							return info;
						}).ToList();
						this.SendBackend(P.MessageCategory.kLobbyToClient, (short)L2C.MessageType.kAnsCategoryList, ans, P.Constants.kLobbyServer);
						return true;
					}
				case C2L.MessageType.kReqSearchRoom:
					{
						C2L.ReqSearchRoom req = request as C2L.ReqSearchRoom;
						L2C.AnsSearchRoom ans = new L2C.AnsSearchRoom();
						ans.Request_key = req.Request_key;
						ans.Result = Result(P.error.ErrorCode.kSuccess);
						ans.Room_infos = this.server.Rooms.Where(r => r.CategoryId == req.Category_id && !r.IsFull)
							.OrderBy(r => r.Id).Take(Math.Max(0, req.Max_room_count)).Select(Info).ToList();
						this.SendBackend(P.MessageCategory.kLobbyToClient, (short)L2C.MessageType.kAnsSearchRoom, ans, P.Constants.kLobbyServer);
						return true;
					}
				case C2L.MessageType.kReqRoomInfoList:
					{
						C2L.ReqRoomInfoList req = request as C2L.ReqRoomInfoList;
						L2C.AnsRoomInfoList ans = new L2C.AnsRoomInfoList();
						ans.Request_key = req.Request_key;
						ans.Result = Result(P.error.ErrorCode.kSuccess);
						ans.Room_infos = (req.Room_ids ?? new List<long>()).Select(id => this.server.FindRoom(id)).Where(r => r != null).Select(Info).ToList();
						this.SendBackend(P.MessageCategory.kLobbyToClient, (short)L2C.MessageType.kAnsRoomInfoList, ans, P.Constants.kLobbyServer);
						return true;
					}
			}
			return false;
		}

		static P.RoomInfo Info(Room room)
		{
			P.RoomInfo info = new P.RoomInfo();
			info.Category_id = room.CategoryId;
			info.Ssn = room.GameType;
			info.Room_id = room.Id;
			info.Room_contents_data = room.ContentsData ?? Encoding.UTF8.GetBytes(new JObject(
				new JProperty("users", room.Members.Count),
				new JProperty("max_users", room.MaxUsers)).ToString(Newtonsoft.Json.Formatting.None));
			return info;
		}

		bool HandleRoom(C2R.ForwardToRoomContents request)
		{
			Room room = this.Account.Room;
			if (room == null || request == null)
				return false;
			if (room.Handler != null)
				room.Handler.OnContents(room, this.Account, request.Contents_message ?? new byte[0]);
			else
				Console.WriteLine("[GameServer] room " + room.Id + " (" + room.Machine + ") has no handler; contents dropped");
			return true;
		}

		/// <summary>
		/// The relay: the command is the Url's path after GameServer.ContentsBasePath; the answer keeps the
		/// Url and carries {"error_code", "body"}, gzipped when the request asked for it.
		/// </summary>
		bool HandleWebGateway(C2W.ReqBribevelBusinessContents req)
		{
			if (req == null)
				return false;
			string url = req.Url ?? "";
			string path = url;
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri))
				path = uri.AbsolutePath;
			string basePath = this.server.ContentsBasePath ?? "";
			if (basePath.Length > 0 && path.StartsWith(basePath, StringComparison.Ordinal))
				path = path.Substring(basePath.Length);

			JObject body;
			try
			{
				string text = Text(req.Business_contents_message);
				JToken token = JToken.Parse(text.Trim().Length > 0 ? text : "{}");
				body = token as JObject ?? new JObject(new JProperty("value", token));
			}
			catch (Exception)
			{
				body = new JObject();
			}

			Console.WriteLine("[GameServer] contents " + path);
			string json = ContentsCommands.ToJson(this.server.ContentsCommands.Run(path, this.Account, body));
			byte[] bytes = Encoding.UTF8.GetBytes(json);

			WG2C.AnsBribevelBusinessContents ans = new WG2C.AnsBribevelBusinessContents();
			ans.Request_key = req.Request_key;
			ans.Result = Result(P.error.ErrorCode.kSuccess);
			ans.Url = url;
			ans.Compressed = req.Compress;
			ans.Business_contents_message = req.Compress ? GZip(bytes) : bytes;
			this.SendBackend(P.MessageCategory.kWebGatewayToClient, (short)WG2C.MessageType.kAnsBribevelBusinessContents, ans, P.Constants.kWebGatewayServer);
			return true;
		}

		static byte[] GZip(byte[] bytes)
		{
			using (MemoryStream output = new MemoryStream())
			{
				using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
					gzip.Write(bytes, 0, bytes.Length);
				return output.ToArray();
			}
		}

		bool HandleFriends(C2F.MessageType type, TBase request)
		{
			switch (type)
			{
				case C2F.MessageType.kReqUserLocations:
					{
						C2F.ReqUserLocations req = request as C2F.ReqUserLocations;
						F2C.AnsUserLocations ans = new F2C.AnsUserLocations();
						ans.Request_key = req.Request_key;
						ans.Locations = this.Locations(req.Gsns);
						this.SendBackend(P.MessageCategory.kFriendsToClient, (short)F2C.MessageType.kAnsUserLocations, ans, P.Constants.kFriendsServer);
						return true;
					}
				case C2F.MessageType.kReqFriendLocations:
					{
						F2C.AnsFriendLocations ans = new F2C.AnsFriendLocations();
						ans.Request_key = (request as C2F.ReqFriendLocations).Request_key;
						ans.Locations = this.Locations(this.Account.Friends);
						this.SendBackend(P.MessageCategory.kFriendsToClient, (short)F2C.MessageType.kAnsFriendLocations, ans, P.Constants.kFriendsServer);
						return true;
					}
				case C2F.MessageType.kReqUpdateFriends:
					{
						C2F.ReqUpdateFriends req = request as C2F.ReqUpdateFriends;
						this.Account.Friends = new HashSet<long>(req.Gsns ?? new List<long>());
						F2C.AnsUpdateFriends ans = new F2C.AnsUpdateFriends();
						ans.Request_key = req.Request_key;
						ans.Result = Result(P.error.ErrorCode.kSuccess);
						this.SendBackend(P.MessageCategory.kFriendsToClient, (short)F2C.MessageType.kAnsUpdateFriends, ans, P.Constants.kFriendsServer);
						return true;
					}
				case C2F.MessageType.kReqAddFriends:
					{
						C2F.ReqAddFriends req = request as C2F.ReqAddFriends;
						this.Account.Friends.UnionWith(req.Gsns ?? new List<long>());
						F2C.AnsAddFriends ans = new F2C.AnsAddFriends();
						ans.Request_key = req.Request_key;
						ans.Result = Result(P.error.ErrorCode.kSuccess);
						this.SendBackend(P.MessageCategory.kFriendsToClient, (short)F2C.MessageType.kAnsAddFriends, ans, P.Constants.kFriendsServer);
						return true;
					}
				case C2F.MessageType.kReqRemoveFriends:
					{
						C2F.ReqRemoveFriends req = request as C2F.ReqRemoveFriends;
						this.Account.Friends.ExceptWith(req.Gsns ?? new List<long>());
						F2C.AnsRemoveFriends ans = new F2C.AnsRemoveFriends();
						ans.Request_key = req.Request_key;
						ans.Result = Result(P.error.ErrorCode.kSuccess);
						this.SendBackend(P.MessageCategory.kFriendsToClient, (short)F2C.MessageType.kAnsRemoveFriends, ans, P.Constants.kFriendsServer);
						return true;
					}
			}
			return false;
		}

		/// <summary>Known accounts only; an offline one is at kNone.</summary>
		Dictionary<long, P.UserLocation> Locations(IEnumerable<long> gsns)
		{
			Dictionary<long, P.UserLocation> locations = new Dictionary<long, P.UserLocation>();
			foreach (long gsn in gsns ?? new long[0])
			{
				Account account = this.server.FindAccount(gsn);
				if (account != null)
					locations[gsn] = Location(account);
			}
			return locations;
		}

		/// <summary>
		/// From the sender (filled in here as the user it is) to the user the destination names when
		/// online, else to every other online user (the big-win broadcast).
		/// </summary>
		void HandleForwardToObject(C2C.ForwardToObject request)
		{
			if (this.Account == null || request == null)
				return;
			C2C.ForwardToObject message = new C2C.ForwardToObject();
			message.Ssn = request.Ssn;
			message.Source = new C2C.ObjectId();
			message.Source.Type = C2C.ObjectType.kUser;
			message.Source.Serial = this.Account.Gsn;
			message.Destination = request.Destination;
			message.Message = request.Message ?? new byte[0];

			Account target = request.Destination == null ? null : this.server.FindAccount(request.Destination.Serial);
			IEnumerable<Account> receivers = target != null && target.Session != null
				? new Account[] { target }
				: this.server.OnlineAccounts.Where(a => a != this.Account);
			foreach (Account receiver in receivers)
				receiver.Session.Send(P.MessageCategory.kContentsToContents, (short)C2C.MessageType.kForwardToObject, message);
		}
		#endregion
	}
}
