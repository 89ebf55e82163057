// Stand-in for the contents (business) server: what it keeps for one member (money, level, gifts,
// letters, bonuses, quest). Values start from plain defaults and change only by the commands sent.
using System;
using System.Collections.Generic;

namespace StandIn
{
	public sealed class ContentsGift
	{
		public string Serial;
		public int Type;
		public long Reward;
		public string Title;
		public string Contents;
		public string Sender;
		public DateTime ReceiveDate;
		public DateTime ExpireDate;
	}

	public sealed class ContentsLetter
	{
		public string Serial;
		public int Type;
		public bool Read;
		public string Title;
		public string SubTitle;
		public string Contents;
		public string Sender;
		public DateTime ReceiveDate;
		public DateTime ExpireDate;
	}

	public partial class Account
	{
		ContentsAccount contents;

		/// <summary>The member's contents-server state, made on first use.</summary>
		public ContentsAccount Contents
		{
			get { return this.contents ?? (this.contents = new ContentsAccount(this, DateTime.UtcNow)); }
		}
	}

	public sealed class ContentsAccount
	{
		public readonly Account Account;
		public long Gsn { get { return this.Account.Gsn; } }
		/// <summary>The money the game server keeps for the account (rooms change it too).</summary>
		public long Balance { get { return this.Account.Balance; } set { this.Account.Balance = value; } }
		public long MaxBalance = 100000000000L;
		public long SafeBalance;
		public int SafeClass;
		public long SafeLimit = 10000000;
		public int Level = 1;
		public int MaxLevel = 100;
		public long Exp;
		public long MinExp;
		public long MaxExp = 1000;

		public long TimeBonusReward = 5000;
		public DateTime NextTimeBonus;

		public DateTime DailyBonusClaimed = DateTime.MinValue;
		/// <summary>Boxes opened so far in the daily-bonus round: box index and its multiplier (percent).</summary>
		public readonly List<KeyValuePair<long, long>> DailyBoxes = new List<KeyValuePair<long, long>>();
		public int FreeChipsLeft = 3;
		public int VideoViewsToday;
		/// <summary>The day (UTC) VideoViewsToday counts.</summary>
		public DateTime VideoViewsDay;

		public int QuestStep;
		public bool QuestFinished;
		public readonly HashSet<int> QuestRewarded = new HashSet<int>();

		public readonly Dictionary<string, int> PromotionCounts = new Dictionary<string, int>();
		public readonly List<ContentsGift> Gifts = new List<ContentsGift>();
		public readonly List<ContentsLetter> Letters = new List<ContentsLetter>();

		/// <summary>
		/// A new member starts with a welcome gift, a bonus gift and a welcome letter.
		/// </summary>
		public ContentsAccount(Account account, DateTime now)
		{
			this.Account = account;
			long gsn = account.Gsn;
			this.NextTimeBonus = now;
			this.Gifts.Add(new ContentsGift { Serial = "gift-" + gsn + "-1", Type = 1, Reward = 10000, Title = "Welcome gift", Contents = "Welcome!", Sender = "Operator", ReceiveDate = now, ExpireDate = now.AddDays(7) });
			this.Gifts.Add(new ContentsGift { Serial = "gift-" + gsn + "-2", Type = 1, Reward = 50000, Title = "Bonus gift", Contents = "Have fun!", Sender = "Operator", ReceiveDate = now.AddSeconds(-1), ExpireDate = now.AddDays(7) });
			this.Letters.Add(new ContentsLetter { Serial = "letter-" + gsn + "-1", Type = 0, Read = false, Title = "Welcome", SubTitle = "Welcome to the casino", Contents = "Your first spins are waiting.", Sender = "Operator", ReceiveDate = now, ExpireDate = now.AddDays(30) });
		}
	}
}
