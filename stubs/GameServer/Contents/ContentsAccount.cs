// Stand-in for the contents (business) server: what it keeps for one member (money, level, gifts,
// letters, bonuses, quest, safe). Values start from plain defaults and change only by the commands sent and
// the spins the rooms report.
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
		/// <summary>The safe: a new member holds a silver one (class 1) for 30 days.</summary>
		public long SafeBalance;
		public int SafeClass = 1;
		public DateTime SafeExpireDate;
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

		/// <summary>The quest's steps: the machine whose paid spins each asks for.</summary>
		public static readonly string[] QuestSlots = { "I004", "I001", "I007" };
		/// <summary>The step in play: the steps before it are paid (all of them once it reaches QuestSlots.Length).</summary>
		public int QuestStep;
		/// <summary>Paid spins of its machine counted toward the step in play.</summary>
		public int QuestSpins;

		public readonly Dictionary<string, int> PromotionCounts = new Dictionary<string, int>();
		/// <summary>Rewards of completed promotions, paid by the promotion's event page.</summary>
		public long PromotionReward;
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
			this.SafeExpireDate = now.AddDays(30);
			this.Gifts.Add(new ContentsGift { Serial = "gift-" + gsn + "-1", Type = 1, Reward = 10000, Title = "Welcome gift", Contents = "Welcome!", Sender = "Operator", ReceiveDate = now, ExpireDate = now.AddDays(7) });
			this.Gifts.Add(new ContentsGift { Serial = "gift-" + gsn + "-2", Type = 1, Reward = 50000, Title = "Bonus gift", Contents = "Have fun!", Sender = "Operator", ReceiveDate = now.AddSeconds(-1), ExpireDate = now.AddDays(7) });
			this.Letters.Add(new ContentsLetter { Serial = "letter-" + gsn + "-1", Type = 0, Read = false, Title = "Welcome", SubTitle = "Welcome to the casino", Contents = "Your first spins are waiting.", Sender = "Operator", ReceiveDate = now, ExpireDate = now.AddDays(30) });
		}

		/// <summary>Paid spins a quest step asks for.</summary>
		public static int QuestCondition(int step)
		{
			return 5 * (step + 1);
		}

		public bool QuestFinished
		{
			get { return this.QuestStep >= QuestSlots.Length; }
		}

		public bool QuestAchieved(int step)
		{
			return step < this.QuestStep || (step == this.QuestStep && this.QuestSpins >= QuestCondition(step));
		}

		/// <summary>A paid spin of a machine (its serial, e.g. "I004"): counts when it is the machine of the step in play.</summary>
		public bool CountQuestSpin(string serial)
		{
			if (this.QuestFinished || QuestSlots[this.QuestStep] != serial)
				return false;
			this.QuestSpins = Math.Min(this.QuestSpins + 1, QuestCondition(this.QuestStep));
			return true;
		}
	}
}
