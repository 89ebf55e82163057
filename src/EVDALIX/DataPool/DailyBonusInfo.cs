/*
 * Holds the daily bonus state: an availability flag, a pay table, a multiplier table and the claim
 * record. Each property setter stores the new value and then fires its own callback. ClearInfo
 * resets everything to empty defaults without firing any callback.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EVDALIX.DataPool
{
	public sealed class DailyBonusInfo : BasePool<DailyBonusInfo>
	{
		/// <summary>
		/// Multiplier and Payout share the same index-to-reward shape but are kept in separate
		/// tables.
		/// </summary>
		public sealed class Multiplier
		{
			public long Index;
			public long Reward;
		}
		
		public sealed class Payout
		{
			public long Index;
			public long Reward;
		}
		
		/// <summary>
		/// The claim record holds SpinLoot and Multiplier values; a fresh instance leaves all three
		/// fields at zero.
		/// </summary>
		public sealed class Claim
		{
			public long Index;
			public long SpinLoot;
			public long Multiplier;
		}
		
		public System.Action ActionAvailable;
		public System.Action ActionPayTable;
		public System.Action ActionMultiplierTable;
		public System.Action ActionClaimInfo;
		
		private bool available = false;
		private List<Payout> payTable = new List<Payout>();
		private List<Multiplier> multiplierTable = new List<Multiplier>();
		private Claim claimInfo = new Claim();
		
		public DailyBonusInfo () {
		}
		
		public void ClearInfo() {
			payTable.Clear ();
			multiplierTable.Clear ();
			claimInfo = new Claim();
			available = false;
		}
		
		public List<Payout> PayTable {
			get { return payTable; }
			set{
				payTable = value;
				if(null != ActionPayTable) {
					ActionPayTable();
				}
			}
		}
		
		public List<Multiplier> MultiplierTable {
			get { return multiplierTable; }
			set{
				multiplierTable = value;
				if(null != ActionMultiplierTable) {
					ActionMultiplierTable();
				}
			}
		}
		
		public Claim ClaimInfo {
			get { return claimInfo; }
			set{
				claimInfo = value;
				if(null != ActionClaimInfo) {
					ActionClaimInfo();
				}
			}
		}
		
		public bool Available{
			get { return available; }
			set {
				available = value;
				if (null != ActionAvailable) {
					ActionAvailable();
				}
			}
		}
	}
}
