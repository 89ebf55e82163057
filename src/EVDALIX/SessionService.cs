/*
 * Turns the client's web contents protocol into local state. Requests go out by path through one
 * request call. Answers come back to OnWebCall, which checks the error code, strips the configured
 * server prefix from the URL and dispatches the JSON "body" to a per-path handler. Notifications
 * go to OnWebNotify, which dispatches by "cmd". Each handler parses its section into a singleton
 * data store and then raises the matching public Action. Creating a session triggers login and
 * server-time requests, and joining the lobby triggers the lobby, notice, banner, daily-bonus and
 * quest requests. The class also keeps the local-mode balance in PlayerPrefs, warns near the
 * balance limit, and drives the Goldentree promotion's alarm, popup and PlayerPrefs keys.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

using SelleDor.Unity;

using EVDALIX.DataPool;
using EVDALIX.Popup;
using EVDALIX.Tools;

namespace EVDALIX
{
	public sealed class SessionService : BaseSystem<SessionService>
	{
		#region Action From Packet
		/// <summary>
		/// Each Action here is raised after its handler has written the parsed data into the
		/// stores, and it receives the raw body object. Subscribers can therefore read the updated
		/// singletons. Every raise is null-checked, so leaving one unsubscribed is allowed.
		/// </summary>
		public Action<object> ActionLogin;

		public Action<object> ActionDailyBonusInfo;
		public Action<object> ActionClaimDailyBonus;

		public Action<object> ActionLobbyInfo;
		public Action<object> ActionChannelInfo;
		public Action<object> ActionFeaturedGameInfo;
		public Action<object> ActionEventInfo;

		public Action<object> ActionQuestInfo;

		public Action<object> ActionFreeChipsInfo;
		public Action<object> ActionClaimFreeChips;
		public Action<object> ActionUserAsset;

		public Action<object> ActionTimeBonusInfo;
		public Action<object> ActionClaimTimeBonus;

		public Action<object> ActionInventoryInfo;
		public Action<object> ActionGiftInfo;
		public Action<object> ActionClaimGift;
		public Action<object> ActionLetterInfo;
		public Action<object> ActionViewLetter;
		public Action<object> ActionDeleteLetter;

		public Action<object> ActionServerTime;
		public Action<object> ActionNotice;

		public Action<object> ActionVideoAdsRewardInfo;

		public Action<object> ActionGenerateHash;

		public Action<object> ActionPromotionInfo;

		public Action<object> ActionBannerInfo;

		public Action<object> ActionGenesisOTT;
		#endregion
		#region Action From Notify
		/// <summary>
		/// The safe actions are raised from handlers registered in _callDic under "/deposit" and
		/// "/withdraw", not from _notifyDic; only the last two fields here come from notifications.
		/// </summary>
		public Action<object> ActionSafeDeposit;
		public Action<object> ActionSafeWithdraw;

		public Action<object> ActionChangeMoneyNotify;
		public Action<object> ActionAddMsgNotify;
		#endregion
		#region Dictionary
		/// <summary>
		/// Maps a notification's "cmd" string to its handler; filled once in Awake and read by
		/// OnWebNotify.
		/// </summary>
		private Dictionary<string, Action<object>> _notifyDic = new Dictionary<string, Action<object>>() ;
		/// <summary>
		/// Maps a response path such as "/login" to its handler; the key must equal the answer URL
		/// with the configured contents-server prefix removed, as computed in OnWebCall.
		/// </summary>
		private Dictionary<string, Action<object>> _callDic = new Dictionary<string, Action<object>>() ;
		#endregion

		#region Goldentree
		/// <summary>
		/// PlayerPrefs key under which the Goldentree event URL is stored; the two public strings
		/// below are the keys for the level and for the spraying flag.
		/// </summary>
		string GoldentreeSpray = "Goldentreespray";
		[HideInInspector]
		public string GoldentreeLevel = "GoldentreeLevel";
		[HideInInspector]
		public string GoldentreeSpraying = "GoldentreeSpraying";
		#endregion
		public override void Initialize()
		{
			// Resets per-session client state; the letter and gift stores must be emptied here
			// because their parsers append with AddInfo instead of replacing the whole collection.
			Singleton<SlotInfo>.Instance.LastViewPosition = 0.0f;

			Singleton<LetterInfo>.Instance.ClearInfo();
			Singleton<GiftInfo>.Instance.ClearInfo();
		}

		protected override void Awake()
		{
			base.Awake();

			#region Add Packet CallBack
			// Dictionary.Add throws on a repeated key, so each path can be registered only once; a
			// new response path needs both an entry here and a handler below.
			_callDic.Add("/login",					OnLogin);
			_callDic.Add("/server_time",			OnServerTime);

			_callDic.Add("/daily_bonus",			OnDailyBonusInfo);
			_callDic.Add("/claim_daily_bonus",		OnClaimDailyBonus);

			_callDic.Add("/lobby",					OnLobbyInfo);
			_callDic.Add("/channel",				OnChannelInfo);
			_callDic.Add("/event", 					OnEventInfo);
			_callDic.Add("/featured_game",			OnFeaturedGameInfo);

			_callDic.Add("/freechips",				OnFreeChipsInfo);
			_callDic.Add("/claim_freechips",		OnClaimFreeChips);
			_callDic.Add("/user_asset",				OnUserAsset);

			_callDic.Add("/timebonus_info",			OnTimeBonusInfo);
			_callDic.Add("/claim_time_bonus",		OnClaimTimeBonus);

			_callDic.Add("/inventory",				OnInventoryInfo);
			_callDic.Add("/gift",					OnGiftInfo);
			_callDic.Add("/claim_gift",				OnClaimGift);
			_callDic.Add("/letter",					OnLetterInfo);
			_callDic.Add("/view_letter",			OnViewLetter);
			_callDic.Add("/delete_letter",			OnDeleteLetter);

			_callDic.Add("/notice",					OnNotice);
			_callDic.Add("/gen_hash",				OnGenerateHash);
			_callDic.Add("/promotion",				OnPromotionInfo);

			_callDic.Add("/banner",					OnBannerInfo);

			_callDic.Add("/genesis_ott",			OnGenesisOTT);

			_callDic.Add("/quest/info",				OnQuestInfo);
			_callDic.Add("/quest/apply",			OnQuestApply);

			_callDic.Add("/deposit",				OnSafeDeposit);
			_callDic.Add("/withdraw",				OnSafeWithdraw);

			_callDic.Add("/user_video_reward", OnVideoRewardInfo);
			#endregion
			#region Add Notify CallBack
			// Notification keys are matched case-sensitively against the "cmd" field of the notify
			// JSON.
			_notifyDic.Add("AddMsgNotify", OnAddMsgNotify);
			_notifyDic.Add("ChangeMoneyNotify", OnChangeMoneyNotify);
			#endregion

			// The string arguments name OnWebCall and OnWebNotify below; keep them in step if
			// either method is renamed.
			Singleton<EVDALIX.ELTATEC.BribevelBusinessContents>.Instance.AddAnswerCallback(this, "OnWebCall");
			Singleton<EVDALIX.ELTATEC.BribevelBusinessContentsNtf>.Instance.AddAnswerCallback(this, "OnWebNotify");

			// These subscriptions start the request chain: session creation leads to login, and
			// lobby join leads to the lobby data requests.
			SingletonNetwork<SessionConnection>.Instance.ActionCreateSession	+= OnCreateSession;
			SingletonNetwork<SessionLobby>.Instance.ActionJoinLobby				+= OnJoinLobby;
			SingletonNetwork<Session>.Instance.ActionChangeState				+= OnChangeSessionState;

			Singleton<MyInfo>.Instance.ActionUpdateAssetInfo					+= OnUpdateMyAssetInfo;
		}

		/// <summary>
		/// Shorthand for the shared session state; writes go straight to the Session singleton.
		/// </summary>
		private Session.State SessionState
		{
			get { return SingletonNetwork<Session>.Instance.CurrentState; }
			set { SingletonNetwork<Session>.Instance.CurrentState = value; }
		}

		private void OnCreateSession(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			// The login body is a JSON object whose is_nru value is the lowercased bool, e.g. NRU
			// true gives {"is_nru":true}, which is valid JSON only because ToString is lowered.
			this.Request("/login", "{\"is_nru\":" + Singleton<MyInfo>.Instance.NRU.ToString().ToLower() + "}");
			this.Request("/server_time", "{}");
		}

		private void OnJoinLobby(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			// Lobby data is requested only while the session is in the InLobby state; in any other
			// state the join is logged and ignored.
			if (this.SessionState != Session.State.InLobby)
				{ Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > invalid state"); return; }

			this.Request("/lobby");
			this.Request("/notice");
			this.Request("/banner");
			this.Request("/daily_bonus");
			this.Request("/quest/info");

			// Quest status is reset here, while its "/quest/info" answer is handled later by
			// OnQuestInfo, which overwrites it from the server value.
			Singleton<QuestInfo>.Instance.QuestDatas.Status = QuestStatus.None;
		}

		#region Request Functions
		/// <summary>
		/// Every outgoing request uses this path; the default body "{}" is an empty JSON object.
		/// </summary>
		public void Request(string command, string body = "{}")
		{
			Singleton<EVDALIX.ELTATEC.BribevelBusinessContents>.Instance.Request( command, body);
		}

		/// <summary>
		/// Handles every web answer: casts it to the answer type, parses the JSON text and
		/// dispatches its "body" to the handler registered for the path. Any failure in the
		/// envelope is routed to OnWebCallError.
		/// </summary>
		private void OnWebCall(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			global::ELTATEC.AnsBribevelBusinessContents answer = message as global::ELTATEC.AnsBribevelBusinessContents;

			if(answer == null)
				{ Error(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > invalid message"); return; }

			if(string.IsNullOrEmpty(answer.BusinessContentsMessage))
				{ Warning(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > body is empty : " + answer.URL); return; }

			// MiniJSON returns null when the text is not a JSON object, in which case the answer
			// is logged and dropped with no error popup.
			Dictionary<string, object> dic = MiniJSON.Json.Deserialize(answer.BusinessContentsMessage) as Dictionary<string, object>;
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > url : " + answer.URL + ", body : " + answer.BusinessContentsMessage);
			if (dic != null)
			{
				// A missing "body" or a missing "error_code" is reported as code -1, which falls
				// to the Unknown popup in OnWebCallError.
				if (!dic.ContainsKey("body"))
				{
					OnWebCallError(-1);
				}
				else if (!dic.ContainsKey("error_code"))
				{
					OnWebCallError(-1);
				}
				else if ((long)dic["error_code"] != 0)
				{
					OnWebCallError((long)dic["error_code"]);
				}
				else
				{
					// Trims the contents-server URL from the answer URL to get the routing key.
					// For example, a config value of 20 characters followed by "/lobby" leaves
					// "/lobby". The answer URL must therefore start with that configured value.
					string responceURL = Singleton<ConfigInfo>.Instance.FindInfo("url.contents_server");
					responceURL = answer.URL.Substring(responceURL.Length);
					// A path with no registered handler is silently ignored even on success.
					if (_callDic.ContainsKey(responceURL))
					{
						_callDic[responceURL](dic["body"]);
					}
				}
			}
		}

		/// <summary>
		/// Handles server-pushed notifications. A missing "cmd" becomes an empty string and a
		/// missing "param" becomes null, so such a notification simply finds no handler.
		/// </summary>
		private void OnWebNotify(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			global::ELTATEC.NtfBribevelBusinessContents answer = message as global::ELTATEC.NtfBribevelBusinessContents;

			if(answer == null)
				{ Error(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > invalid message"); return; }

			if(string.IsNullOrEmpty(answer.BusinessContentsMessage))
				{ Warning(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > body is empty : "); return; }

			Dictionary<string, object> dic = MiniJSON.Json.Deserialize(answer.BusinessContentsMessage) as Dictionary<string, object>;
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > body : " + answer.BusinessContentsMessage);
			if (dic != null)
			{
				string cmd = string.Empty;
				if (dic.ContainsKey("cmd"))
					cmd = dic["cmd"] as string;

				object param = null;
				if (dic.ContainsKey("param"))
					param = dic["param"];

				if (_notifyDic.ContainsKey(cmd))
					{ _notifyDic[cmd](param); }
			}
		}

		/// <summary>
		/// Expects param to be an object holding a whole-number "balance" and writes it straight
		/// into MyInfo before raising the action.
		/// </summary>
		private void OnChangeMoneyNotify(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> notify = message as Dictionary<string, object>;
			Singleton<MyInfo>.Instance.Balance = (long)notify["balance"];
			if (ActionChangeMoneyNotify != null)
				{ ActionChangeMoneyNotify(message); }
		}

		private void OnAddMsgNotify(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			// 인벤토리 갱신
			this.Request( "/user_video_reward" );
			this.Request( "/inventory", "{\"index\":0, \"count\":1}" );

			if (ActionAddMsgNotify != null)
				{ ActionAddMsgNotify(message); }
		}
		#endregion

		#region Callback Functions
		private void OnLogin(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			if (ActionLogin != null)
				{ ActionLogin(message); }
		}

		/// <summary>
		/// Converts the server's UTC time string to local time and stores it in ClientInfo, which
		/// the local-mode day check below compares against.
		/// </summary>
		private void OnServerTime(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Singleton<ClientInfo>.Instance.ServerTime = CommonTools.UTCToLocalTime((string)dic["server_time"]);

			if (ActionServerTime != null)
				{ ActionServerTime(message); }
		}

		/// <summary>
		/// Rebuilds the daily bonus tables from "daily_bonus_info": multiplier entries come as
		/// objects with index and reward. The paytable comes as a bare list of numbers, so each
		/// number fills both Index and Reward before the list is re-indexed.
		/// </summary>
		private void OnDailyBonusInfo(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["daily_bonus_info"] as Dictionary<string, object>;

			List<object> listMulti = info["multiplier"] as List<object>;
			List<object> listPay = info["paytable"] as List<object>;

			List<DailyBonusInfo.Multiplier> newMulti = new List<DailyBonusInfo.Multiplier>();
			foreach (Dictionary<string, object> item in listMulti)
			{
				DailyBonusInfo.Multiplier multi = new DailyBonusInfo.Multiplier()
				{
					Index = (long)item["index"],
					Reward = (long)item["reward"],
				};
				newMulti.Add(multi);
			}

			List<DailyBonusInfo.Payout> newPayTable = new List<DailyBonusInfo.Payout>();
			foreach (object item in listPay)
			{
				DailyBonusInfo.Payout luckyInfo = new DailyBonusInfo.Payout()
				{
					Index = (long)item,
					Reward = (long)item,
				};
				newPayTable.Add(luckyInfo);
			}

			// sort payout
			newPayTable.Sort((DailyBonusInfo.Payout a, DailyBonusInfo.Payout b) =>
				{
					return a.Reward.CompareTo(b.Reward) * -1;
				});

			// set index
			for (int i = 0; i < newPayTable.Count; i++)
				{ newPayTable[i].Index = i; }


			Singleton<DailyBonusInfo>.Instance.ClearInfo();
			Singleton<DailyBonusInfo>.Instance.PayTable = newPayTable;
			Singleton<DailyBonusInfo>.Instance.MultiplierTable = newMulti;	

			// A state of 0 means the bonus is available; any other value makes it unavailable.
			Singleton<DailyBonusInfo>.Instance.Available = ((long)info["state"] == 0);

			if (ActionDailyBonusInfo != null)
				{ ActionDailyBonusInfo(message); }
		}

		private void OnClaimDailyBonus(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			
			// Stores the claim result, then reuses OnUserAsset on the same body, so a claim answer
			// must also carry "user_asset_info".
			DailyBonusInfo.Claim claim = new DailyBonusInfo.Claim()
			{
				Index = (long)dic["index"],
				Multiplier = (long)dic["reward_multiplier"],
				SpinLoot = (long)dic["reward_spin"],
			};
			Singleton<DailyBonusInfo>.Instance.ClaimInfo = claim;			

			OnUserAsset(message);

			if (ActionClaimDailyBonus != null)
				{ ActionClaimDailyBonus(message); }
		}

		/// <summary>
		/// One lobby answer carries several sections. It is passed whole to each parser, so it must
		/// contain user_asset_info, time_bonus_info, channel_info, event_info, gift_info and
		/// letter_info. LoadLobby runs only after all of them are stored.
		/// </summary>
		private void OnLobbyInfo(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			OnUserAsset(message);

			OnTimeBonusInfo(message);
			OnChannelInfo(message);
			OnEventInfo(message);
			OnInventoryInfo(message);

			SingletonNetwork<SessionLobby>.Instance.LoadLobby();

			if (ActionLobbyInfo != null)
				{ ActionLobbyInfo(message); }
		}

		/// <summary>
		/// Builds a fresh slot map keyed by serial and replaces SlotInfo.SlotDatas with it; a
		/// repeated serial in the list overwrites the earlier entry rather than throwing.
		/// </summary>
		private void OnChannelInfo(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["channel_info"] as Dictionary<string, object>;

			List<object> list = info["slots"] as List<object>;
			Dictionary<string, SlotData> slotDatas = new Dictionary<string, SlotData>();
			foreach (Dictionary<string, object> item in list)
			{
				SlotData slotInfo = new SlotData()
				{
					Serial		= (string)item["serial"],
					Index		= (int)(long)item["index"],

					Available	= Environment.Instance.BypassSlotMaintenance == true ? true : ((long)item["state"] == 0),

					MinBetMoney	= (long)item["minbet"],
					MaxBetMoney	= (long)item["maxbet"],

					Level		= (int)(long)item["level"],
					Lock		= (bool)item["lock"],
					Hot			= (bool)item["display_hot"],
					New			= (bool)item["display_new"]
				};

				slotDatas[slotInfo.Serial] = slotInfo;
			}
			Singleton<SlotInfo>.Instance.SlotDatas = slotDatas;

			if (ActionChannelInfo != null)
				{ ActionChannelInfo(message); }
		}

		/// <summary>
		/// Replaces the featured game map keyed by the integer serial; Dictionary.Add throws if the
		/// server sends the same serial twice.
		/// </summary>
		private void OnFeaturedGameInfo(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["featured_game_info"] as Dictionary<string, object>;

			List<object> list = info["games"] as List<object>;
			Dictionary<int, FeaturedGameData> featuredGameInfo = new Dictionary<int, FeaturedGameData>();
			foreach (Dictionary<string, object> item in list)
			{
				FeaturedGameData featuredGmeData = new FeaturedGameData()
				{
					Index		= (int)(long)item["index"],
					Serial		= (int)(long)item["serial"],
					Available	= ((long)item["state"] == 0),

					AppID		= (string)item["id"],
					ImageURL	= (string)item["image_url"],
					LaunchURL	= (string)item["launch_url"],
					InstallURL	= (string)item["install_url"],
					LargeImageURL = (string)item["large_image_url"],

					InstallCode	= (string)item["install_code"],
					TrackingCatagory = (string)item["tracking_category"],

					EndingInstallCode = (string)item["ending_install_code"],
					EndingTrackingCatagory = (string)item["ending_tracking_category"]
				};

				featuredGameInfo.Add(featuredGmeData.Serial, featuredGmeData);
			}
			Singleton<FeaturedGameInfo>.Instance.FeaturedGameDatas = featuredGameInfo;

			if (ActionFeaturedGameInfo != null)
				{ ActionFeaturedGameInfo(message); }
		}

		/// <summary>
		/// Replaces the event map and recounts unread events, using EventInfo.IsUnreadItem on each
		/// new entry.
		/// </summary>
		private void OnEventInfo(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["event_info"] as Dictionary<string, object>;

			List<object> list = info["events"] as List<object>;
			Dictionary<string, EventData> eventDatas = new Dictionary<string, EventData>();

			int newCount = 0;
			foreach (Dictionary<string, object> item in list)
			{
				EventData eventData = new EventData()
				{
					Index		= (int)(long)item["index"],
					Serial		= "event-" + (long)item["serial"] + (string)item["start_date"] + Singleton<MyInfo>.Instance.GSN,
					Available	= ((long)item["state"] == 0),

					Type		= (string)item["type"],
					Title		= (string)item["title"],
					ImageURL	= (string)item["image_url"],
					LaunchURL	= (string)item["launch_url"],
					LobbyBannerImage = (string)item["lobby_image_url"],

					StartTime	= CommonTools.UTCToLocalTime((string)item["start_date"]),
					EndTime		= CommonTools.UTCToLocalTime((string)item["end_date"])
				};

				if (EventInfo.IsUnreadItem(eventData))
					{ newCount++; }

				eventDatas.Add(eventData.Serial, eventData);
			}
			Singleton<EventInfo>.Instance.EventDatas = eventDatas;
			Singleton<EventInfo>.Instance.UnreadCount = newCount;

			if (ActionEventInfo != null)
				{ ActionEventInfo(message); }
		}

		/// <summary>
		/// Updates the existing QuestData object in place rather than replacing it, so holders of
		/// that reference see the new values; steps are cleared first and rebuilt from "steps".
		/// </summary>
		private void OnQuestInfo(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;

			QuestData data = Singleton<QuestInfo>.Instance.QuestDatas;
			data.Serial = (int)(long)dic["quest_srl"];
			data.Title = (string)dic["name"];
			data.TotalReward = (long)dic["total_reward_val"];
			data.CurrentStepIndex = (int)(long)dic["current_step"];
			// The server's integer status is cast directly to the QuestStatus enum, so its
			// numbering must match the server's codes.
			data.Status = (QuestStatus)(int)(long)dic["status"];
			data.StartTime = CommonTools.UTCToLocalTime((string)dic["start_date"]);
			data.EndTime = CommonTools.UTCToLocalTime((string)dic["end_date"]);

			data.ClearSteps();
			List<object> steps = dic["steps"] as List<object>;
			foreach (var step in steps)
			{
				Dictionary<string, object> stepDic = step as Dictionary<string, object>;
				QuestStepData stepData = new QuestStepData()
				{
					Index = (int)(long)stepDic["step_index"],
					SlotType = (string)stepDic["slot_type"],
					RewardValue = (long)stepDic["reward_val"],
					BonusRewardValue = (long)stepDic["bonus_reward_val"],
					Rewarded = (bool)stepDic["rewarded"],
					Achieved = (bool)stepDic["achieved"],
				};

				// Mission keys are the position within the step's "missions" list, starting at 0,
				// not a server id.
				int missionIndex = 0;
				List<object> missions = stepDic["missions"] as List<object>;
				foreach (var mission in missions)
				{
					Dictionary<string, object> missionDic = mission as Dictionary<string, object>;
					QuestStepMissionData missionData = new QuestStepMissionData()
					{
						Key = missionIndex,
						Type = (int)(long)missionDic["type"],
						CurrentValue = (int)(long)missionDic["ref_val"],
						ConditionValue = (int)(long)missionDic["condition_val"],
					};
					stepData.AddMission(missionData);
					missionIndex++;
				}
				data.AddStep(stepData);
			}

			// Assign Action
			if (Singleton<QuestInfo>.Instance.ActionAssign != null)
				Singleton<QuestInfo>.Instance.ActionAssign();

			// Push Status
			if (Singleton<QuestInfo>.Instance.ActionPush != null)
			{
				QuestStepData currentStepData = data.GetCurrentStep();
				if (currentStepData != null)
				{
					if (currentStepData.Achieved && currentStepData.Rewarded != true)
						Singleton<QuestInfo>.Instance.ActionPush(true);
					else
						Singleton<QuestInfo>.Instance.ActionPush(false);
				}
			}
		}

		/// <summary>
		/// Hides the loading popup shown by RequestQuestApply and hands the server's next step,
		/// completion flag and reward values to QuestInfo. Differences from the locally stored
		/// rewards are only logged; the server values win.
		/// </summary>
		private void OnQuestApply(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			PopupLoading.Show(false);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			int currentIndex = (int)(long)dic["current_step"];
			QuestStepData currentStep = Singleton<QuestInfo>.Instance.QuestDatas.GetStep(currentIndex);
			if (currentStep != null)
			{
				int nextstepIndex = (int)(long)dic["next_step"];
				long rewardValue = (long)dic["reward_val"];
				long bonusRewardValue = (long)dic["bonus_reward_val"];
				bool isCompleteQuest = (bool)dic["complete_quest"];
				if (currentStep.RewardValue != rewardValue)
					{ Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " : " + currentStep.RewardValue + "/" + rewardValue); }

				if (currentStep.BonusRewardValue != bonusRewardValue)
					{ Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " : " + currentStep.BonusRewardValue + "/" + bonusRewardValue); }

				Singleton<QuestInfo>.Instance.OnQuestApply(nextstepIndex, isCompleteQuest, rewardValue, bonusRewardValue);
				return;
			}
			// Reached when the server's current_step does not match any stored step; QuestInfo is
			// not updated in that case.
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name +  " : currentindex error " + currentIndex);
		}

		private void OnFreeChipsInfo(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["freechips_info"] as Dictionary<string, object>;
			// State 0 means free chips can be claimed; the minimum balance and remaining count
			// come straight from the server.
			Singleton<MyInfo>.Instance.FreeChips = new MyInfo.FreeChipsInfo()
			{
				Available			= ((long)info["state"] == 0),
				LeftCount			= (int)(long)info["left_count"],
				AvailableMinMoney	= (long)info["available_min_balance"]
			};

			if (ActionFreeChipsInfo != null)
				{ ActionFreeChipsInfo(message); }
		}

		private void OnClaimFreeChips(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			// Formats the localized claim text with the reward amount, shows it for 10.0f, then
			// refreshes free chip info and assets from the same body, which must hold both
			// sections.
			string description = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.MESSAGE.ClaimFreeChips"), (long)dic["reward"]);
			PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.Notice.Title", description, 10.0f, PopupMessage.Type.Ok);

			OnFreeChipsInfo(message);
			OnUserAsset(message);

			if (ActionClaimFreeChips != null)
				{ ActionClaimFreeChips(message); }
		}

		/// <summary>
		/// Rebuilds the safe, asset and level records in MyInfo from "user_asset_info". Safe fields
		/// and the extra balance are optional and default to 0 or DateTime.MinValue when absent,
		/// while balance, maxbalance and the level fields are required and throw
		/// KeyNotFoundException if missing.
		/// </summary>
		private void OnUserAsset(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["user_asset_info"] as Dictionary<string, object>;

			// parse
			MyInfo myInfo = Singleton<MyInfo>.Instance;
			myInfo.Safe = new MyInfo.SafeInfo()
			{
				Balance			= info.ContainsKey("safe_balance")		? (long)info["safe_balance"] : 0L,
				BalanceLimit	= info.ContainsKey("safe_maxbalance")	? (long)info["safe_maxbalance"] : 0L,
				Class			= info.ContainsKey("safe_class")		? (int)(long)info["safe_class"] : 0,
				ExpireDate		= info.ContainsKey("safe_enddate")		? CommonTools.UTCToLocalTime((string)info["safe_enddate"]) : DateTime.MinValue
			};

			myInfo.Asset = new MyInfo.AssetInfo()
			{
				Balance			= (long)info["balance"],
				BalanceLimit	= (long)info["maxbalance"],

				BalanceExtra	= info.ContainsKey("extra_balance")			? (long)info["extra_balance"] : 0L,
				ExtExpireDate	= info.ContainsKey("extra_balance_enddate")	? CommonTools.UTCToDateTime((string)info["extra_balance_enddate"]) : DateTime.MinValue
			};

			myInfo.Level = new MyInfo.LevelInfo()
			{
				Level		= (int)(long)info["level"],
				MaxLevel	= (int)(long)info["maxlevel"],

				Exp			= (long)info["exp"],

				MinExp		= (long)info["minexp"],
				MaxExp		= (long)info["maxexp"],
			};

			if (ActionUserAsset != null)
				{ ActionUserAsset(message); }
		}

		/// <summary>
		/// Replaces MyInfo.TimeBonus with a new object each time, so any field not set here, such
		/// as LastClaimState, returns to its default.
		/// </summary>
		private void OnTimeBonusInfo(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["time_bonus_info"] as Dictionary<string, object>;

			MyInfo myInfo = Singleton<MyInfo>.Instance;
			myInfo.TimeBonus = new MyInfo.TimeBonusInfo()
			{
				Reward = (long)info["reward"],
				State = (int)(long)info["state"],
				NextClaimTime = CommonTools.UTCToLocalTime((string)info["next_claim_date"])
			};

			if (ActionTimeBonusInfo != null)
				{ ActionTimeBonusInfo(message); }
		}

		private void OnClaimTimeBonus(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			// OnTimeBonusInfo must run before LastClaimState is set, because it replaces TimeBonus
			// with a new object and would discard a state written earlier.
			OnTimeBonusInfo(message);
			OnUserAsset(message);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Singleton<MyInfo>.Instance.TimeBonus.LastClaimState = (int)(long)dic["state"];

			if (ActionClaimTimeBonus != null)
				{ ActionClaimTimeBonus(message); }
		}

		/// <summary>
		/// An inventory answer is split into its gift and letter sections; both parsers append to
		/// their stores instead of clearing them.
		/// </summary>
		private void OnInventoryInfo(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			OnGiftInfo(message);
			OnLetterInfo(message);

			if (ActionInventoryInfo != null)
				{ ActionInventoryInfo(message); }
		}

		/// <summary>
		/// Appends each gift through AddInfo, then takes the total count from the server rather
		/// than from the list length, since the list may be one page of a larger set.
		/// </summary>
		private void OnGiftInfo(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["gift_info"] as Dictionary<string, object>;

			List<object> list = info["gifts"] as List<object>;
			foreach (Dictionary<string, object> item in list)
			{
				GiftData giftInfo = new GiftData()
				{
					Serial		= (string)item["serial"],
					Type		= (int)(long)item["type"],
					Reward		= (long)item["reward"],
					Title		= (string)item["title"],
					Contents	= (string)item["contents"],
					Sender		= (string)item["sender"],
					ReceiveDate	= CommonTools.UTCToLocalTime((string)item["receive_date"]),
					ExpireDate	= CommonTools.UTCToLocalTime((string)item["expire_date"]),
				};

				Singleton<GiftInfo>.Instance.AddInfo(giftInfo);
			}

			Singleton<GiftInfo>.Instance.TotalCount = (int)(long)info["total_count"];

			if (ActionGiftInfo != null)
				{ ActionGiftInfo(message); }
		}

		/// <summary>
		/// Removes every claimed gift by serial and lowers TotalCount by one per entry, then
		/// records the claim state and refreshes assets from the same body.
		/// </summary>
		private void OnClaimGift(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["claim_gift_info"] as Dictionary<string, object>;

			List<object> list = info["gifts"] as List<object>;
			foreach (Dictionary<string, object> item in list)
			{
				Singleton<GiftInfo>.Instance.RemoveInfo((string)item["serial"]);
				// 받은 선물은 정보를 갱신하지 않고, 로컬에서 카운트를 차감 해서 노출한다.
				Singleton<GiftInfo>.Instance.TotalCount--;
			}

			Singleton<GiftInfo>.Instance.LastClaimState = (int)(long)info["state"];
			OnUserAsset(message);

			if (ActionClaimGift != null)
				{ ActionClaimGift(message); }
		}

		/// <summary>
		/// Appends letters and takes the unread count from the server's unread_count, not from the
		/// Read flags of the letters received.
		/// </summary>
		private void OnLetterInfo(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["letter_info"] as Dictionary<string, object>;

			List<object> list = info["letters"] as List<object>;
			foreach (Dictionary<string, object> item in list)
			{
				LetterData letterInfo = new LetterData()
				{
					Serial		= (string)item["serial"],
					Type		= (int)(long)item["type"],
					Read		= (bool)item["read"],
					Title		= (string)item["title"],
					SubTitle	= (string)item["subtitle"],
					Sender		= (string)item["sender"],
					ReceiveDate	= CommonTools.UTCToLocalTime((string)item["receive_date"]),
					ExpireDate	= CommonTools.UTCToLocalTime((string)item["expire_date"]),
				};

				Singleton<LetterInfo>.Instance.AddInfo(letterInfo);
			}

			Singleton<LetterInfo>.Instance.UnreadCount = (int)(long)info["unread_count"];

			if (ActionLetterInfo != null)
				{ ActionLetterInfo(message); }
		}

		private void OnViewLetter(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["view_letter_info"] as Dictionary<string, object>;

			LetterData letterData = Singleton<LetterInfo>.Instance.FindInfo((string)info["serial"]);
			if (letterData != null)
			{
				// The unread count drops only when the letter was still unread, so viewing the
				// same letter twice lowers it once; an unknown serial changes nothing but still
				// raises the action.
				if(letterData.Read == false)
					Singleton<LetterInfo>.Instance.UnreadCount--;

				letterData.Read = true;
				Singleton<LetterInfo>.Instance.UpdateInfo(letterData);
			}

			if (ActionViewLetter != null)
				{ ActionViewLetter(message); }
		}

		/// <summary>
		/// Removes each listed letter by serial; the unread count is left unchanged here.
		/// </summary>
		private void OnDeleteLetter(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["delete_letter_info"] as Dictionary<string, object>;

			List<object> list = info["letters"] as List<object>;
			foreach (Dictionary<string, object> item in list)
			{
				Singleton<LetterInfo>.Instance.RemoveInfo((string)item["serial"]);
			}

			if (ActionDeleteLetter != null)
				{ ActionDeleteLetter(message); }
		}

		/// <summary>
		/// Notices are stored as LetterData in the letter store with a built serial of "notice-",
		/// the numeric serial, the receive date string and the GSN. Read state is not sent by the
		/// server; it is taken from whether PlayerPrefs already holds that serial as a key.
		/// </summary>
		private void OnNotice(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["notice_info"] as Dictionary<string, object>;

			int unReadNoticeCount = 0;
			List<object> list = info["notices"] as List<object>;
			foreach (Dictionary<string, object> item in list)
			{
				LetterData noticeInfo = new LetterData()
				{
					Serial		= "notice-" + (long)item["serial"] + (string)item["receive_date"] + Singleton<MyInfo>.Instance.GSN,
					Type		= (int)(long)item["type"],
					Title		= (string)item["title"],
					SubTitle	= (string)item["contents"],
					ReceiveDate	= CommonTools.UTCToLocalTime((string)item["receive_date"]),
				};

				noticeInfo.Read = PlayerPrefs.HasKey(noticeInfo.Serial);
				if (noticeInfo.Read == false)
					{ unReadNoticeCount++; }

				Singleton<LetterInfo>.Instance.AddInfo(noticeInfo);
			}

			Singleton<LetterInfo>.Instance.UnreadNoticeCount = unReadNoticeCount;

			if (ActionNotice != null)
				{ ActionNotice(message); }
		}

		/// <summary>
		/// Fills a map from view count to reward amount; Dictionary.Add throws if two entries share
		/// the same "view" value.
		/// </summary>
		private void OnVideoRewardInfo( object message )
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["video_reward_info"] as Dictionary<string, object>;

			List<object> list = info["video_reward"] as List<object>;

			Dictionary<int, int> videoAdsRewardInfo = new Dictionary<int, int>();

			Singleton<VideoAdsInfo>.Instance.TodayViewCount = (long)info["today_view_count"];

			foreach (Dictionary<string, object> item in list)
				{ videoAdsRewardInfo.Add( (int)(long)item[ "view" ], (int)(long)item[ "reward" ] ); }

			Singleton<VideoAdsInfo>.Instance.RewardInfo = videoAdsRewardInfo;

			if (ActionVideoAdsRewardInfo != null)
				{ ActionVideoAdsRewardInfo( message ); }
		}

		private void OnGenerateHash(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			if (ActionGenerateHash != null)
				{ ActionGenerateHash(message); }
		}

		/// <summary>
		/// Clears the promotion store first, then adds one PromotionData per list entry, all
		/// sharing the top-level "serial" of the answer.
		/// </summary>
		private void OnPromotionInfo(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Singleton<PromotionInfo>.Instance.Clear();

			Dictionary<string, object> dic = message as Dictionary<string, object>;

			string serial = (string)dic["serial"];
			List<object> list = dic["promotion_info"] as List<object>;
			foreach (Dictionary<string, object> item in list)
			{
				long state = (long)item["state"];
				PromotionData data = new PromotionData()
				{
					Serial = serial,
					State = state,
					Type = (string)item["type"],
					Current = (long)item["current"],
					Max = (long)item["max"]
				};

				Singleton<PromotionInfo>.Instance.Add(data);
			}

			if (ActionPromotionInfo != null)
				{ ActionPromotionInfo(message); }
		}

		/// <summary>
		/// Builds the full banner list and hands it to BannerInfo.Assign in one call.
		/// </summary>
		private void OnBannerInfo(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["banner_info"] as Dictionary<string, object>;

			List<object> list = info["banners"] as List<object>;
			List<BannerData> bannerDatas = new List<BannerData>();
			foreach (Dictionary<string, object> item in list)
			{
				BannerData newData = new BannerData()
				{
					Serial = (int)(long)item["serial"],
					Index = (int)(long)item["index"],
					Title = (string)item["title"],
					Category = (string)item["category"],
					Type = (string)item["type"],
					Frequency = (string)item["frequency"],
					ImageURL = (string)item["image_url"],
					LaunchURL = (string)item["launch_url"],
					StartTime = CommonTools.UTCToLocalTime((string)item["start_date"]),
					EndTime = CommonTools.UTCToLocalTime((string)item["end_date"]),
				};
				bannerDatas.Add(newData);
			}

			Singleton<BannerInfo>.Instance.Assign(bannerDatas);

			if (ActionBannerInfo != null)
				{ ActionBannerInfo(message); }
		}

		private void OnGenesisOTT(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			if (ActionGenesisOTT != null)
				{ ActionGenesisOTT(message); }
		}

		/// <summary>
		/// Maps the deposit state to a message: 0 formats the localized success text with the
		/// amount, 1 to 3 pick fixed localization keys, and any other value picks the error key.
		/// Assets are then refreshed from the same body.
		/// </summary>
		private void OnSafeDeposit(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["safe_info"] as Dictionary<string, object>;

			int result = (int)(long)info["state"];
			string message_string = string.Empty;
			switch (result)
			{
				case 0: message_string = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("PCS.POPUP.SAFEBOX.Deposit.Message"), CommonTools.MoneyFormatKorean((long)info["amount"], 0)); break;
				case 1: message_string = "PCS.POPUP.SAFEBOX.Deposit.NoSafe"; break;
				case 2: message_string = "PCS.POPUP.SAFEBOX.Deposit.NotEnoughMoney"; break;
				case 3: message_string = "PCS.POPUP.SAFEBOX.Deposit.FullSafe"; break;
				default: message_string = "PCS.POPUP.SAFEBOX.Deposit.Error"; break;
			}

			PopupMessage popup = PopupMessage.Create("PCS.POPUP.SAFEBOX.Deposit.Title", message_string, 0.0f, PopupMessage.Type.Ok);

			OnUserAsset(message);

			if (ActionSafeDeposit != null)
				{ ActionSafeDeposit(message); }
		}

		/// <summary>
		/// Withdraw recognizes states 0, 1 and 4; codes 2 and 3 and all others fall to the error
		/// key.
		/// </summary>
		private void OnSafeWithdraw(object message)
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dictionary<string, object> dic = message as Dictionary<string, object>;
			Dictionary<string, object> info = dic["safe_info"] as Dictionary<string, object>;

			int result = (int)(long)info["state"];
			string message_string = string.Empty;
			switch (result)
			{
				case 0: message_string = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("PCS.POPUP.SAFEBOX.Withdraw.Message"), CommonTools.MoneyFormatKorean((long)info["amount"], 0)); break;
				case 1: message_string = "PCS.POPUP.SAFEBOX.Withdraw.NoSafe"; break;
				case 4: message_string = "PCS.POPUP.SAFEBOX.Withdraw.NotEnoughMoney"; break;
				default: message_string = "PCS.POPUP.SAFEBOX.Withdraw.Error"; break;
			}

			PopupMessage popup = PopupMessage.Create("PCS.POPUP.SAFEBOX.Withdraw.Title", message_string, 0.0f, PopupMessage.Type.Ok);

			OnUserAsset(message);

			if (ActionSafeWithdraw != null)
				{ ActionSafeWithdraw(message); }
		}

		/***
		 *** 08-07-01 : Action Packet에서 return error code
		 ***/
		private void OnWebCallError(long errorCode)
		{
			// The listed codes show their own localized key "POPUP.MESSAGE.ERRORCODE." plus the
			// code. Code 800 returns with no popup and no warning log, and any other code,
			// including -1 from OnWebCall, shows the Unknown key.
			switch(errorCode)
			{
				// Universal Error Code
				case 101:
				case 102:
				case 103:
				case 104:
				case 110:

				// Service Error Code
				case 211:
				case 212:
				case 201:
				case 301:
				case 311:
				case 400:
				case 500:
					PopupMessage.Create("POPUP.MESSAGE.Error.Title", "POPUP.MESSAGE.ERRORCODE." + errorCode, 10.0f, PopupMessage.Type.Ok);
					break;

				case 800:
					return;

				default:
					PopupMessage.Create("POPUP.MESSAGE.Error.Title", "POPUP.MESSAGE.ERRORCODE.Unknown", 10.0f, PopupMessage.Type.Ok);
					break;
			}

			Warning(System.Reflection.MethodInfo.GetCurrentMethod().Name);
		}
		#endregion

		/// <summary>
		/// Starting balance written to PlayerPrefs for local mode each time a new day is detected.
		/// </summary>
		private int localBalance = 100000;

		/// <summary>
		/// Only LocalMode has work here; other state changes are ignored.
		/// </summary>
		private void OnChangeSessionState(Session.State state)
		{
			switch (state)
			{
			case Session.State.LocalMode:
				this.OnChangeLocalModeState();
				break;
			}
		}

		private void OnChangeLocalModeState()
		{
			string dateString = PlayerPrefs.GetString("local_balance_date", "20170101010101");
			DateTime lastUpdateTime = CommonTools.UTCToDateTime(dateString);
			// When the server time falls on a later day than the saved date, the local balance
			// resets to localBalance and the date is saved in yyyyMMddHHmmss form. Otherwise the
			// stored balance carries over.
			if (CommonTools.IsNextDay(ClientInfo.Instance.ServerTime, lastUpdateTime))
			{
				PlayerPrefs.SetString("local_balance_date", ClientInfo.Instance.ServerTime.ToString("yyyyMMddHHmmss"));
				PlayerPrefs.SetString("local_balance", localBalance.ToString());
			}

			long resultBalance = 0;
			// TryParse leaves resultBalance at 0 when the stored text is not a number, so a bad
			// value yields a balance of 0.
			bool ret = long.TryParse(PlayerPrefs.GetString("local_balance", localBalance.ToString()), out resultBalance);
			MyInfo.Instance.Balance = resultBalance;
		}

		/// <summary>
		/// Runs on every asset update. In local mode the balance is saved first; the limit checks
		/// that follow apply only with a positive limit, in the lobby or in game, and not for the
		/// PCS service type.
		/// </summary>
		private void OnUpdateMyAssetInfo ()
		{
			if(SingletonNetwork<Session>.Instance.CurrentState == Session.State.LocalMode)
			{
				PlayerPrefs.SetString("local_balance", MyInfo.Instance.Balance.ToString());
			}

			// Notify Check
			if(Singleton<MyInfo>.Instance.Asset.BalanceLimit <= 0)
				return;

			if (UI.UIBaseLayout<UI.Lobby.Lobby>.IsActive == true || SingletonNetwork<Session>.Instance.CurrentState == Session.State.InGame)
			{
				if(DataPool.ClientInfo.Instance.ServiceType == ClientInfo.Service.PCS)
				{
					return;
				}

				// Example with a limit of 1,000,000: a balance of 1,200,000 is clamped to
				// 1,000,000, while 950,000 passes the 90% mark of about 900,000. That case shows
				// the over-balance notice only once per GSN, tracked by a PlayerPrefs flag.
				if (MyInfo.Instance.Balance > MyInfo.Instance.Asset.BalanceLimit)
				{
					MyInfo.Instance.Balance = MyInfo.Instance.Asset.BalanceLimit;
				}
				else if (MyInfo.Instance.Balance > (long)((float)MyInfo.Instance.Asset.BalanceLimit * 0.9f))
				{
					string key = "check_balance" + DataPool.MyInfo.Instance.GSN;
					int value = PlayerPrefs.GetInt(key, 0);
					if (value == 0)
					{
						PopupMessage.Create("POPUP.MESSAGE.Notice.Title", "POPUP.MESSAGE.OverBalance", 10.0f, PopupMessage.Type.Ok);
						PlayerPrefs.SetInt(key, 1);
					}
				}
			}
		}

		#region Etc Requests
		/// <summary>
		/// Takes the last path segment of the URL as a serial and requests a hash for the code
		/// "EVT_DNK_" plus that serial; e.g. ".../event/42" gives "EVT_DNK_42". A URL ending in "/"
		/// yields an empty serial and stops with a warning.
		/// </summary>
		public void GenerateEventHash(string url, Action<string> callback)
		{
			if (string.IsNullOrEmpty(url))
				{ Warning(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > url is empty"); return; }

			int index = url.LastIndexOf("/");
			string serialString = (index >= 0 && (index + 1) <= url.Length) ? url.Substring(index + 1) : string.Empty;
			if (string.IsNullOrEmpty(serialString))
				{ Warning(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > url is empty"); return; }

			PopupLoading.Show(true, 10);
			this.Request("/gen_hash", "{\"code\":\"" + "EVT_DNK_" + serialString + "\"}");
			// Replaces ActionGenerateHash rather than adding to it, so only the latest caller's
			// callback receives the next "/gen_hash" answer, after the loading popup is hidden.
			ActionGenerateHash = (object message) =>
			{
				PopupLoading.Show(false);
				if (callback != null)
				{
					Dictionary<string, object> dic = message as Dictionary<string, object>;
					callback((string)dic["hash"]);
				}
			};
		}

		/// <summary>
		/// Does nothing offline; otherwise shows the loading popup and opens the offerwall ad with
		/// the placement name "OFFER".
		/// </summary>
		public void ShowPPIAds()
		{
			if(SingletonNetwork<SessionConnection>.Instance.CheckOnlineMode() == false)
				{ return; }

			PopupLoading popup = PopupLoading.Show(true);
			bool ppiShowResult = Zalnotro.Ads.OfferwallAd.Instance.Show("OFFER");
		}
		#endregion
		#region Quest
		/// <summary>
		/// Shows a loading popup with a value of 10 and sends the quest serial and step;
		/// OnQuestApply hides the popup when the answer arrives.
		/// </summary>
		public void RequestQuestApply(int serial, int stepIndex)
		{
			if(SingletonNetwork<SessionConnection>.Instance.CheckOnlineMode() == false)
				{ return; }

			PopupLoading popup = PopupLoading.Show(true, 10);
			this.Request("/quest/apply", "{\"quest_srl\":" + serial.ToString() + ", \"step\":" + stepIndex.ToString() + "}");
		}
		#endregion

		#region Clear
		public void ClearSession()
		{
			Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

			ClearMessage();
		}
		#endregion

		#region Promotion Goldentree Spray
		/// <summary>
		/// Removing before adding keeps exactly one subscription of OnGoldenTreePushReceived even
		/// when this is called repeatedly. The level, URL and spraying flag are then saved, and a
		/// local alarm is registered with timer scaled by 1000, e.g. 60 becomes 60000.
		/// </summary>
		public void PromotionGoldentreeSpraying(int level, int timer, string url) {

			PPPlugController.Instance.OnPushReceived -= OnGoldenTreePushReceived;
			PPPlugController.Instance.OnPushReceived += OnGoldenTreePushReceived;
			PPPlugController.Instance.SetLocalPushAllow(PPPlugController.Instance.IsPushAllow());

			PlayerPrefs.SetInt(GoldentreeLevel, level);
			PlayerPrefs.SetString(GoldentreeSpray, url);
			PlayerPrefs.SetInt(GoldentreeSpraying, 1);

			// The title in this JSON is the text that OnGoldenTreePushReceived checks for, so both
			// literals must stay identical.
			string message = "{\"title\":\"황금나무 수확시간!\", \"content\":\"이벤트 페이지에서 물을 주거나, 코인을 획득하세요.\",\"type\":\"game\"}";
			PPPlugController.Instance.RegisterAlarm(201710, timer * 1000, message);

			// The lobby badge is refreshed only when the session is in the lobby and the lobby
			// layout is active.
			if (SingletonNetwork<Session>.Instance.CurrentState == Session.State.InLobby)
            {
                if (EVDALIX.UI.UIBaseLayout<EVDALIX.UI.Lobby.Lobby>.IsActive)
				    EVDALIX.UI.UIBaseLayout<EVDALIX.UI.Lobby.Lobby>.Instance.OnGoldtreeBadge(null);
            }
		}

		/// <summary>
		/// Deletes all three Goldentree PlayerPrefs keys, then refreshes the lobby badge under the
		/// same conditions as above.
		/// </summary>
		public void PromotionGolentreeHarvest () {

			PlayerPrefs.DeleteKey(GoldentreeSpraying);
			PlayerPrefs.DeleteKey(GoldentreeSpray);
			PlayerPrefs.DeleteKey(GoldentreeLevel);

            if (SingletonNetwork<Session>.Instance.CurrentState == Session.State.InLobby)
            {
                if (EVDALIX.UI.UIBaseLayout<EVDALIX.UI.Lobby.Lobby>.IsActive)
				    EVDALIX.UI.UIBaseLayout<EVDALIX.UI.Lobby.Lobby>.Instance.OnGoldtreeBadge(null);
            }
		}

		public void LocalPushRemove() {

			PPPlugController.Instance.OnPushReceived -= OnGoldenTreePushReceived;
			PPPlugController.Instance.SetLocalPushAllow(false);
		}

		/// <summary>
		/// Parses the push JSON and then its "value" field as a second JSON object. Pushes whose
		/// title lacks the Goldentree alarm title are ignored. A match clears the spraying flag and
		/// unsubscribes, so later pushes reach this handler only after a new spraying call.
		/// </summary>
		private void OnGoldenTreePushReceived(string message) {

			var mmm = SelleDor.Unity.JSON.FromJson<Dictionary<string, object>> (message);
			var jsonObj = SelleDor.Unity.JSON.FromJson<Dictionary<string, object>> (Convert.ToString(mmm ["value"]));
			var title = Convert.ToString(jsonObj ["title"]);

			if (!title.Contains("황금나무 수확시간!")) {
				return;
			}

			PlayerPrefs.SetInt(GoldentreeSpraying, 0);

			LocalPushRemove();

			var content = Convert.ToString (jsonObj ["content"]);
			string sprayUrl = PlayerPrefs.GetString (GoldentreeSpray);
			// Inserts a line break after the first comma of the content; with no comma IndexOf
			// gives -1, so the break goes at the start.
			content = content.Insert (content.IndexOf (",") + 1, "\n\r");
			var popup = PopupMessage.Create(title, content, -1.0f, PopupMessage.Type.OkCancel);
			popup.OkText = "POPUP.MESSAGE.PROMOTION.GoEvent";
			popup.CancelText = "POPUP.MESSAGE.PROMOTION.Close";;
			// The handler clears itself on first use so one popup answer runs once. Ok fetches an
			// event hash and opens the saved URL with gsn, usn and hash query values; Ok and
			// Cancel both refresh the lobby badge.
			popup.ActionCommand = (x) =>
			{
				popup.ActionCommand = null;
				if (x == PopupMessage.Command.Ok)
				{
					Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > url : " + sprayUrl + "" + Singleton<MyInfo>.Instance.GSN);
					GenerateEventHash(sprayUrl, (string hash) =>
					{
						PopupWebView.Create(sprayUrl+"?gsn="+Singleton<MyInfo>.Instance.GSN+"&usn="+Singleton<MyInfo>.Instance.USN+"&hash="+hash, Vector4.zero);
					});
				}

				if (SingletonNetwork<Session>.Instance.CurrentState == Session.State.InLobby)
				{
					if (EVDALIX.UI.UIBaseLayout<EVDALIX.UI.Lobby.Lobby>.IsActive)
						EVDALIX.UI.UIBaseLayout<EVDALIX.UI.Lobby.Lobby>.Instance.OnGoldtreeBadge(null);
				}
			};
		}

		#endregion
	}
}
