/*
 * Rebuilds the pay table popup text from the shared SlotLogic each time the popup is enabled. It
 * fills one label per card entry, formats the scatter and bonus entries through localized strings,
 * and shows only as many win line objects as the current maximum bet line count.
 */
using EVDALIX;
using EVDALIX.Popup;
using EVDALIX.Tools;
using UnityEngine;

namespace EVDALIX.Games.D0
{
	/// <summary>
	/// 페이 테이블.
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/D0/D000/PayTable")]
	public class SlotPayTable : PopupBase
	{
		/// <summary>
		/// Label i shows PayTable entry i.
		/// </summary>
		[SerializeField] protected UILabel[] rewardCards;

		[SerializeField] protected UILabel[] rewardScatter;

		[SerializeField] protected UILabel[] rewardBonus;

		[SerializeField] protected GameObject[] winLines;

		public void Reset()
		{
			this.Close();
		}

		protected SlotLogic Logic { get { return SlotLogic.Instance; } }

		protected override void OnEnable()
		{
			base.OnEnable();

			this.UpdatePayTable();
		}

		/// <summary>
		/// Rewards are listed from the largest match count down, skipping zero or negative payouts,
		/// and index j is shown as count j + 1; rewards {0, 0, 5, 20, 100} give "5 : 100", "4 : 20"
		/// and "3 : 5" on separate lines.
		/// </summary>
		protected void UpdatePayTable()
		{
			var s = string.Empty;
			for (int i = 0; i < this.rewardCards.Length; i++)
			{
				s = string.Empty;
				for (int j = this.Logic.PayTable[i].rewards.Length - 1; j >= 0; j--)
				{
					if (this.Logic.PayTable[i].rewards[j] <= 0)
						continue;
					if (!string.IsNullOrEmpty(s))
						s += "\n";
					s += (j + 1) + " : " + this.Logic.PayTable[i].rewards[j];
				}
				this.rewardCards[i].text = s;
			}

			// Entry 10 uses the scatter localized format with the count and payout as arguments,
			// and every scatter label gets the same text.
			s = string.Empty;
			for (int j = this.Logic.PayTable[10].rewards.Length - 1; j >= 0; j--)
			{
				if (this.Logic.PayTable[10].rewards[j] <= 0)
					continue;
				if (!string.IsNullOrEmpty(s))
					s += "\n";
				s += string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.D0.PayTable.Card.Scatter.Reward"), j + 1, this.Logic.PayTable[10].rewards[j]);
			}
			foreach (var t in this.rewardScatter)
				t.text = s;

			s = string.Empty;
			for (int j = this.Logic.PayTable[11].rewards.Length - 1; j >= 0; j--)
			{
				if (this.Logic.PayTable[11].rewards[j] <= 0)
					continue;
				if (!string.IsNullOrEmpty(s))
					s += "\n";
				s += string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.D0.PayTable.Card.Bonus.Reward"), j + 1, this.Logic.PayTable[11].rewards[j]);
			}
			foreach (var t in this.rewardBonus)
				t.text = s;

			for (int j = 0; this.winLines != null && j < this.winLines.Length; j++)
				CommonTools.SetActive(this.winLines[j], j < this.Logic.MaxBetLineCount);
		}
	}
}
