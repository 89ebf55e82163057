// Stand-in for the contents (business) server reached through the KLP web gateway: answers every
// contents command the client's SessionService registers, from the state it keeps per member, in the
// envelope {"error_code":0,"body":{...}}. Dates are UTC "yyyyMMddHHmmss".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Json = MiniJSON.Json;
using Obj = System.Collections.Generic.Dictionary<string, object>;

namespace StandIn
{
	public sealed class ContentsService
	{
		/// <summary>Error codes the client shows a message for.</summary>
		public const long ErrorUnknownCommand = 400;
		public const long ErrorBadRequest = 500;

		private static readonly string[] Machines = { "A001", "A002", "A003", "A004", "B001", "C001", "D001", "D002", "D005", "E001", "F001", "G001", "G002", "H001", "I001", "I002", "I003", "I004", "I005", "I006", "I007", "I008", "I009", "I010", "I011", "I012", "I013", "I014", "I015", "I016", "I017", "I018", "I019" };
		/// <summary>Spin loot of each pay line (the daily-bonus slot's seven lines).</summary>
		private static readonly long[] DailyPayTable = { 100000, 50000, 30000, 20000, 10000, 5000, 2000 };
		/// <summary>Multipliers (percent) a box can hold; a round has nine boxes.</summary>
		private static readonly long[] DailyMultipliers = { 5, 10, 15, 20, 30, 50 };
		private const int DailyBoxCount = 9;
		private const long FreeChipsReward = 50000;
		private const long FreeChipsMinBalance = 100000;
		/// <summary>Returns from a machine a promotion asks for, and what its completion pays.</summary>
		private const int PromotionReturns = 5;
		private const long PromotionRewardMoney = 10000;
		/// <summary>The event whose page pays the completed promotions (PopupPromotion opens it by its title).</summary>
		private const long PromotionEventSerial = 2;
		private const string PromotionEventTitle = "Everyday promotion";

		private readonly Dictionary<string, Func<ContentsAccount, Obj, Obj>> commands;
		private readonly Random random;
		private readonly Func<DateTime> clock;

		/// <summary>Base of the web pages the answers link to (events, banners), e.g. "http://host:port".</summary>
		public string WebBase { get; set; }

		public ContentsService(string webBase, int seed = 0, Func<DateTime> clock = null)
		{
			this.WebBase = webBase ?? string.Empty;
			this.random = seed == 0 ? new Random() : new Random(seed);
			this.clock = clock ?? (() => DateTime.UtcNow);
			this.commands = new Dictionary<string, Func<ContentsAccount, Obj, Obj>>
			{
				{ "/login", (a, q) => new Obj { { "is_nru", q.ContainsKey("is_nru") && true.Equals(q["is_nru"]) } } },
				{ "/server_time", (a, q) => new Obj { { "server_time", Date(this.Now) } } },
				{ "/lobby", this.Lobby },
				{ "/channel", (a, q) => new Obj { { "channel_info", this.ChannelInfo() } } },
				{ "/event", (a, q) => new Obj { { "event_info", this.EventInfo() } } },
				{ "/featured_game", (a, q) => new Obj { { "featured_game_info", this.FeaturedGameInfo() } } },
				{ "/daily_bonus", (a, q) => new Obj { { "daily_bonus_info", this.DailyBonusInfo(a) } } },
				{ "/claim_daily_bonus", this.ClaimDailyBonus },
				{ "/freechips", (a, q) => new Obj { { "freechips_info", FreeChipsInfo(a) } } },
				{ "/claim_freechips", this.ClaimFreeChips },
				{ "/user_asset", (a, q) => new Obj { { "user_asset_info", AssetInfo(a) } } },
				{ "/timebonus_info", (a, q) => new Obj { { "time_bonus_info", this.TimeBonusInfo(a) } } },
				{ "/claim_time_bonus", this.ClaimTimeBonus },
				{ "/inventory", (a, q) => new Obj { { "gift_info", GiftInfo(a, q) }, { "letter_info", LetterInfo(a, q) } } },
				{ "/gift", (a, q) => new Obj { { "gift_info", GiftInfo(a, q) } } },
				{ "/claim_gift", ClaimGift },
				{ "/letter", (a, q) => new Obj { { "letter_info", LetterInfo(a, q) } } },
				{ "/view_letter", ViewLetter },
				{ "/delete_letter", DeleteLetter },
				{ "/notice", (a, q) => new Obj { { "notice_info", this.NoticeInfo() } } },
				{ "/gen_hash", (a, q) => new Obj { { "hash", Hash(a.Gsn + ":" + Text(q, "code")) } } },
				{ "/promotion", Promotion },
				{ "/banner", (a, q) => new Obj { { "banner_info", this.BannerInfo() } } },
				{ "/genesis_ott", (a, q) => new Obj { { "token", Hash("ott:" + a.Gsn + ":" + Text(q, "roomId") + ":" + this.Now.Ticks) } } },
				{ "/quest/info", this.QuestInfo },
				{ "/quest/apply", this.QuestApply },
				{ "/deposit", this.Deposit },
				{ "/withdraw", this.Withdraw },
				{ "/user_video_reward", (a, q) => new Obj { { "video_reward_info", VideoRewards.Info(a, this.Now) } } },
			};
		}

		public DateTime Now { get { return this.clock(); } }

		public IEnumerable<string> Commands { get { return this.commands.Keys; } }

		/// <summary>
		/// Answers one command for a member; null when no such command. Malformed requests give
		/// ErrorBadRequest.
		/// </summary>
		public Obj Run(string command, ContentsAccount account, Obj request, out long errorCode)
		{
			errorCode = 0;
			Func<ContentsAccount, Obj, Obj> handler;
			if (command == null || !this.commands.TryGetValue(command, out handler))
			{
				errorCode = ErrorUnknownCommand;
				return new Obj();
			}
			try
			{
				return handler(account, request ?? new Obj());
			}
			catch (Exception e) when (e is InvalidCastException || e is KeyNotFoundException || e is FormatException || e is NullReferenceException)
			{
				errorCode = ErrorBadRequest;
				return new Obj();
			}
		}

		/// <summary>The whole answer text {"error_code","body"} of one command.</summary>
		public string Handle(ContentsAccount account, string command, string body)
		{
			long errorCode;
			Obj request = string.IsNullOrEmpty(body) ? new Obj() : Json.Deserialize(body) as Obj;
			Obj reply = this.Run(command, account, request, out errorCode);
			return Json.Serialize(new Obj { { "error_code", errorCode }, { "body", reply } });
		}

		/// <summary>A server push {"cmd","param"} telling the client its balance changed.</summary>
		public static string ChangeMoneyNotify(ContentsAccount account)
		{
			return Json.Serialize(new Obj { { "cmd", "ChangeMoneyNotify" }, { "param", new Obj { { "balance", account.Balance } } } });
		}

		/// <summary>Gives a member a gift (as an operator would); returns the push that tells the client.</summary>
		public string AddGift(ContentsAccount account, long reward, string title)
		{
			DateTime now = this.Now;
			account.Gifts.Add(new ContentsGift { Serial = "gift-" + account.Gsn + "-" + now.Ticks, Type = 1, Reward = reward, Title = title, Contents = title, Sender = "Operator", ReceiveDate = now, ExpireDate = now.AddDays(7) });
			return Json.Serialize(new Obj { { "cmd", "AddMsgNotify" }, { "param", new Obj() } });
		}

		#region answers
		private Obj Lobby(ContentsAccount a, Obj q)
		{
			Obj all = new Obj { { "index", 0L }, { "count", (long)int.MaxValue } };
			return new Obj
			{
				{ "user_asset_info", AssetInfo(a) },
				{ "time_bonus_info", this.TimeBonusInfo(a) },
				{ "channel_info", this.ChannelInfo() },
				{ "event_info", this.EventInfo() },
				{ "gift_info", GiftInfo(a, all) },
				{ "letter_info", LetterInfo(a, all) },
			};
		}

		private static Obj AssetInfo(ContentsAccount a)
		{
			return new Obj
			{
				{ "balance", a.Balance }, { "maxbalance", a.MaxBalance },
				{ "level", (long)a.Level }, { "maxlevel", (long)a.MaxLevel },
				{ "exp", a.Exp }, { "minexp", a.MinExp }, { "maxexp", a.MaxExp },
				{ "safe_balance", a.SafeBalance }, { "safe_maxbalance", a.SafeLimit }, { "safe_class", (long)a.SafeClass }, { "safe_enddate", Date(a.SafeExpireDate) },
			};
		}

		internal static void Earn(ContentsAccount a, long amount)
		{
			a.Balance = Math.Min(a.MaxBalance, a.Balance + amount);
		}

		private Obj ChannelInfo()
		{
			List<object> slots = new List<object>();
			for (int i = 0; i < Machines.Length; i++)
			{
				slots.Add(new Obj
				{
					{ "serial", Machines[i] }, { "index", (long)(i + 1) }, { "state", 0L },
					{ "minbet", 100L }, { "maxbet", 100000L }, { "level", 1L }, { "lock", false },
					{ "display_hot", i == 0 }, { "display_new", i == Machines.Length - 1 },
				});
			}
			return new Obj { { "slots", slots } };
		}

		private Obj EventInfo()
		{
			DateTime now = this.Now;
			List<object> events = new List<object>();
			string[] titles = { "Weekly event", PromotionEventTitle };
			for (int i = 0; i < titles.Length; i++)
			{
				long serial = i + 1;
				events.Add(new Obj
				{
					{ "index", serial }, { "serial", serial }, { "state", 0L }, { "type", "E" }, { "title", titles[i] },
					{ "image_url", this.WebBase + "/images/event-" + serial + ".png" }, { "launch_url", this.WebBase + RemoteConfig.EventsPath + serial },
					{ "lobby_image_url", this.WebBase + "/images/event-" + serial + "-lobby.png" },
					{ "start_date", Date(now.Date.AddDays(-1)) }, { "end_date", Date(now.Date.AddDays(6)) },
				});
			}
			return new Obj { { "events", events } };
		}

		/// <summary>
		/// The page of an event (its launch_url), opened with the hash /gen_hash gave the member for it;
		/// null when the hash is not that one. The promotion's event pays the completed promotions' rewards.
		/// </summary>
		public string EventPage(ContentsAccount a, long serial, string hash)
		{
			if (hash != Hash(a.Gsn + ":EVT_DNK_" + serial))
				return null;
			string text = "Weekly event";
			if (serial == PromotionEventSerial)
			{
				text = PromotionEventTitle + ": paid " + a.PromotionReward;
				Earn(a, a.PromotionReward);
				a.PromotionReward = 0;
			}
			return "<html><body><p>" + text + "</p></body></html>";
		}

		/// <summary>The operator's other games, each launched by its page with its install code.</summary>
		private Obj FeaturedGameInfo()
		{
			List<object> games = new List<object>();
			string[] ids = { "casino.poker", "casino.bingo" };
			for (int i = 0; i < ids.Length; i++)
			{
				long serial = i + 1;
				games.Add(new Obj
				{
					{ "index", serial }, { "serial", serial }, { "state", 0L }, { "id", ids[i] },
					{ "image_url", this.WebBase + "/images/featured-" + serial + ".png" }, { "large_image_url", this.WebBase + "/images/featured-" + serial + "-large.png" },
					{ "launch_url", this.WebBase + "/featured/" + ids[i] }, { "install_url", this.WebBase + "/featured/" + ids[i] + "/install" },
					{ "install_code", "featured_" + serial }, { "tracking_category", "FEATURED_" + serial },
					{ "ending_install_code", "featured_ending_" + serial }, { "ending_tracking_category", "FEATURED_ENDING_" + serial },
				});
			}
			return new Obj { { "games", games } };
		}

		private Obj BannerInfo()
		{
			DateTime now = this.Now;
			return new Obj
			{
				{ "banners", new List<object>
					{
						new Obj
						{
							{ "serial", 1L }, { "index", 1L }, { "title", "Welcome" }, { "category", "L" }, { "type", "E" },
							{ "frequency", "O" }, { "image_url", "POPUP.Banner" }, { "launch_url", this.WebBase + "/event/1" },
							{ "start_date", Date(now.Date.AddDays(-1)) }, { "end_date", Date(now.Date.AddDays(6)) },
						},
					}
				},
			};
		}

		private Obj NoticeInfo()
		{
			return new Obj
			{
				{ "notices", new List<object>
					{
						new Obj { { "serial", 1L }, { "type", 0L }, { "title", "Notice" }, { "contents", "Server maintenance is announced in the lobby." }, { "receive_date", Date(this.Now.Date) } },
					}
				},
			};
		}

		private bool DailyBonusAvailable(ContentsAccount a)
		{
			return a.DailyBonusClaimed.Date < this.Now.Date;
		}

		private Obj DailyBonusInfo(ContentsAccount a)
		{
			List<object> opened = new List<object>();
			foreach (KeyValuePair<long, long> box in a.DailyBoxes)
				opened.Add(new Obj { { "index", box.Key }, { "reward", box.Value } });

			return new Obj
			{
				{ "multiplier", opened },
				{ "paytable", DailyPayTable.Cast<object>().ToList() },
				{ "state", this.DailyBonusAvailable(a) ? 0L : 1L },
			};
		}

		/// <summary>
		/// Once a day: opens the chosen box (a random multiplier) and spins the pay table; the reward is
		/// the loot plus the loot times every multiplier of the round. A full round starts over.
		/// </summary>
		private Obj ClaimDailyBonus(ContentsAccount a, Obj q)
		{
			long index = Number(q, "index");
			if (a.DailyBoxes.Count >= DailyBoxCount)
				a.DailyBoxes.Clear();
			if (!this.DailyBonusAvailable(a) || index < 0 || index >= DailyBoxCount || a.DailyBoxes.Exists(b => b.Key == index))
				throw new FormatException("daily bonus not available");

			long multiplier = DailyMultipliers[this.random.Next(DailyMultipliers.Length)];
			long spin = DailyPayTable[this.random.Next(DailyPayTable.Length)];
			long total = multiplier;
			foreach (KeyValuePair<long, long> box in a.DailyBoxes)
				total += box.Value;
			a.DailyBoxes.Add(new KeyValuePair<long, long>(index, multiplier));
			a.DailyBonusClaimed = this.Now;
			Earn(a, spin + spin * total / 100);

			return new Obj { { "index", index }, { "reward_multiplier", multiplier }, { "reward_spin", spin }, { "user_asset_info", AssetInfo(a) } };
		}

		private static Obj FreeChipsInfo(ContentsAccount a)
		{
			return new Obj { { "state", a.FreeChipsLeft > 0 ? 0L : 1L }, { "left_count", (long)a.FreeChipsLeft }, { "available_min_balance", FreeChipsMinBalance } };
		}

		private Obj ClaimFreeChips(ContentsAccount a, Obj q)
		{
			long reward = 0;
			if (a.FreeChipsLeft > 0 && a.Balance + a.SafeBalance <= FreeChipsMinBalance)
			{
				a.FreeChipsLeft--;
				reward = FreeChipsReward;
				Earn(a, reward);
			}
			return new Obj { { "reward", reward }, { "freechips_info", FreeChipsInfo(a) }, { "user_asset_info", AssetInfo(a) } };
		}

		private Obj TimeBonusInfo(ContentsAccount a)
		{
			return new Obj { { "reward", a.TimeBonusReward }, { "state", 0L }, { "next_claim_date", Date(a.NextTimeBonus) } };
		}

		/// <summary>State 0: claimed (next one in an hour); 1: not yet time.</summary>
		private Obj ClaimTimeBonus(ContentsAccount a, Obj q)
		{
			long state = 1;
			if (a.NextTimeBonus <= this.Now)
			{
				Earn(a, a.TimeBonusReward);
				a.NextTimeBonus = this.Now.AddHours(1);
				state = 0;
			}
			return new Obj { { "time_bonus_info", this.TimeBonusInfo(a) }, { "user_asset_info", AssetInfo(a) }, { "state", state } };
		}

		private static IEnumerable<T> Page<T>(List<T> items, Obj q)
		{
			int index = q.ContainsKey("index") ? (int)Number(q, "index") : 0;
			int count = q.ContainsKey("count") ? (int)Math.Min(Number(q, "count"), int.MaxValue) : items.Count;
			return items.Skip(Math.Max(0, index)).Take(Math.Max(0, count));
		}

		private static Obj GiftInfo(ContentsAccount a, Obj q)
		{
			List<object> gifts = new List<object>();
			foreach (ContentsGift g in Page(a.Gifts, q))
			{
				gifts.Add(new Obj
				{
					{ "serial", g.Serial }, { "type", (long)g.Type }, { "reward", g.Reward }, { "title", g.Title }, { "contents", g.Contents },
					{ "sender", g.Sender }, { "receive_date", Date(g.ReceiveDate) }, { "expire_date", Date(g.ExpireDate) },
				});
			}
			return new Obj { { "gifts", gifts }, { "total_count", (long)a.Gifts.Count } };
		}

		/// <summary>Pays out each named gift the member holds; state 0 when all were found.</summary>
		private static Obj ClaimGift(ContentsAccount a, Obj q)
		{
			List<object> serials = q.ContainsKey("serials") ? q["serials"] as List<object> : new List<object> { Text(q, "serial") };
			List<object> claimed = new List<object>();
			long state = 0;
			foreach (object serial in serials ?? new List<object>())
			{
				ContentsGift gift = a.Gifts.Find(g => g.Serial == serial as string);
				if (gift == null)
				{
					state = 1;
					continue;
				}
				a.Gifts.Remove(gift);
				Earn(a, gift.Reward);
				claimed.Add(new Obj { { "serial", gift.Serial } });
			}
			return new Obj { { "claim_gift_info", new Obj { { "gifts", claimed }, { "state", state } } }, { "user_asset_info", AssetInfo(a) } };
		}

		private static Obj LetterInfo(ContentsAccount a, Obj q)
		{
			List<object> letters = new List<object>();
			foreach (ContentsLetter l in Page(a.Letters, q))
			{
				letters.Add(new Obj
				{
					{ "serial", l.Serial }, { "type", (long)l.Type }, { "read", l.Read }, { "title", l.Title }, { "subtitle", l.SubTitle },
					{ "sender", l.Sender }, { "receive_date", Date(l.ReceiveDate) }, { "expire_date", Date(l.ExpireDate) },
				});
			}
			return new Obj { { "letters", letters }, { "unread_count", (long)a.Letters.Count(l => !l.Read) } };
		}

		private static Obj ViewLetter(ContentsAccount a, Obj q)
		{
			ContentsLetter letter = a.Letters.Find(l => l.Serial == Text(q, "serial"));
			if (letter == null)
				throw new KeyNotFoundException("no letter");
			letter.Read = true;
			return new Obj { { "view_letter_info", new Obj { { "serial", letter.Serial }, { "title", letter.Title }, { "contents", letter.Contents } } } };
		}

		private static Obj DeleteLetter(ContentsAccount a, Obj q)
		{
			string serial = Text(q, "serial");
			List<object> deleted = new List<object>();
			if (a.Letters.RemoveAll(l => l.Serial == serial) > 0)
				deleted.Add(new Obj { { "serial", serial } });
			return new Obj { { "delete_letter_info", new Obj { { "letters", deleted } } } };
		}

		/// <summary>
		/// Counts the member's returns from a machine; the promotion completes at every fifth, and its reward waits
		/// for the promotion's event page.
		/// </summary>
		private static Obj Promotion(ContentsAccount a, Obj q)
		{
			string serial = Text(q, "serial");
			int count;
			a.PromotionCounts.TryGetValue(serial, out count);
			a.PromotionCounts[serial] = ++count;
			if (count % PromotionReturns == 0)
				a.PromotionReward += PromotionRewardMoney;
			return new Obj
			{
				{ "serial", serial },
				{ "promotion_info", new List<object> { new Obj { { "state", 0L }, { "type", "play" }, { "current", (long)(count % PromotionReturns == 0 ? PromotionReturns : count % PromotionReturns) }, { "max", (long)PromotionReturns } } } },
			};
		}

		private static long QuestReward(int step)
		{
			return 10000L * (step + 1);
		}

		/// <summary>The last step's reward adds the quest's bonus.</summary>
		private static long QuestBonus(int step)
		{
			return step == ContentsAccount.QuestSlots.Length - 1 ? 50000L : 0L;
		}

		/// <summary>
		/// A step asks for paid spins of its machine (counted by the rooms); it is achieved once they are counted,
		/// and stays the current one until its reward is paid.
		/// </summary>
		private Obj QuestInfo(ContentsAccount a, Obj q)
		{
			DateTime now = this.Now;
			List<object> steps = new List<object>();
			long total = 0;
			for (int i = 0; i < ContentsAccount.QuestSlots.Length; i++)
			{
				int condition = ContentsAccount.QuestCondition(i);
				total += QuestReward(i) + QuestBonus(i);
				steps.Add(new Obj
				{
					{ "step_index", (long)i }, { "slot_type", ContentsAccount.QuestSlots[i] }, { "reward_val", QuestReward(i) }, { "bonus_reward_val", QuestBonus(i) },
					{ "rewarded", i < a.QuestStep }, { "achieved", a.QuestAchieved(i) },
					{ "missions", new List<object> { new Obj { { "type", (long)EVDALIX.ELTATEC.Game.QuestMission.QuestMission_Spin }, { "ref_val", (long)(i < a.QuestStep ? condition : i == a.QuestStep ? a.QuestSpins : 0) }, { "condition_val", (long)condition } } } },
				});
			}
			return new Obj
			{
				{ "quest_srl", 1L }, { "name", "Spin quest" }, { "total_reward_val", total }, { "current_step", (long)Math.Min(a.QuestStep, ContentsAccount.QuestSlots.Length - 1) },
				{ "status", a.QuestFinished ? 1L : 0L }, { "start_date", Date(now.Date) }, { "end_date", Date(now.Date.AddDays(7)) }, { "steps", steps },
			};
		}

		/// <summary>Pays the step in play once achieved and moves to the next; the last step finishes the quest.</summary>
		private Obj QuestApply(ContentsAccount a, Obj q)
		{
			int step = (int)Number(q, "step");
			long reward = 0, bonus = 0;
			if (step == a.QuestStep && a.QuestAchieved(step))
			{
				reward = QuestReward(step);
				bonus = QuestBonus(step);
				a.QuestStep++;
				a.QuestSpins = 0;
				Earn(a, reward + bonus);
			}
			return new Obj
			{
				{ "current_step", (long)step }, { "next_step", (long)Math.Min(a.QuestStep, ContentsAccount.QuestSlots.Length - 1) }, { "reward_val", reward },
				{ "bonus_reward_val", bonus }, { "complete_quest", a.QuestFinished }, { "user_asset_info", AssetInfo(a) },
			};
		}

		private bool HasSafe(ContentsAccount a)
		{
			return a.SafeClass > 0 && a.SafeExpireDate > this.Now;
		}

		/// <summary>States: 0 done, 1 no safe, 2 not enough money, 3 safe full.</summary>
		private Obj Deposit(ContentsAccount a, Obj q)
		{
			long amount = Number(q, "amount");
			long state = !this.HasSafe(a) ? 1 : (amount <= 0 || amount > a.Balance ? 2 : (a.SafeBalance + amount > a.SafeLimit ? 3 : 0));
			if (state == 0)
			{
				a.Balance -= amount;
				a.SafeBalance += amount;
			}
			return new Obj { { "safe_info", new Obj { { "state", state }, { "amount", amount } } }, { "user_asset_info", AssetInfo(a) } };
		}

		/// <summary>States: 0 done, 1 no safe, 4 not enough in the safe.</summary>
		private Obj Withdraw(ContentsAccount a, Obj q)
		{
			long amount = Number(q, "amount");
			long state = !this.HasSafe(a) ? 1 : (amount <= 0 || amount > a.SafeBalance ? 4 : 0);
			if (state == 0)
			{
				a.SafeBalance -= amount;
				Earn(a, amount);
			}
			return new Obj { { "safe_info", new Obj { { "state", state }, { "amount", amount } } }, { "user_asset_info", AssetInfo(a) } };
		}

		#endregion

		#region helpers
		public static string Date(DateTime utc)
		{
			return utc.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
		}

		private static long Number(Obj q, string key)
		{
			object value = q[key];
			if (value is long)
				return (long)value;
			if (value is double)
				return (long)(double)value;
			return long.Parse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
		}

		private static string Text(Obj q, string key)
		{
			object value;
			return q.TryGetValue(key, out value) && value != null ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
		}

		private static string Hash(string text)
		{
			using (SHA1 sha = SHA1.Create())
				return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", string.Empty).ToLowerInvariant();
		}
		#endregion
	}
}
