/*
 * Runs one pick-style bonus round. OnResult plays a strike, jackpot, multiplier or payout
 * animation on the picked item and counts the pick. Reveal animates the unpicked items afterwards,
 * and OnRestore hides every item that already has a result. OnResult and Reveal index items and
 * CurrentResultItems by the same position, so the two lists have to line up one to one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Thrift.Collections;

using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineG0;
using EVDALIX.Tools;


namespace EVDALIX.Games.G0
{
	[AddComponentMenu("EVDALIX/SLOTS/G0/G002/BonusGame Group")]
	public class G002BonusGameGroup : SlotBonusGameGroup
	{
		/// <summary>
		/// Result type codes compared with SlotMachineG0_BonusItem.Type. Type 0 is skipped by
		/// OnRestore and reaches Assert in OnResult.
		/// </summary>
		private const int RewardEmpty = 0;
		private const int RewardPayout = 2;
		private const int RewardMultiplier = 3;
		private const int RewardStrike = 4;
		private const int RewardJackpot = 5;

		/// <summary>
		/// Counts picks since the last Reset. GetPickableCount subtracts it from items.Count, so
		/// with 20 items and 3 picks, 17 remain.
		/// </summary>
		protected int pickCount;

		public override void Reset()
		{
			base.Reset();
			pickCount = 0;
		}

		public override void Initialize()
		{
		}

		public override int GetPickableCount()
		{
			return items.Count - pickCount;
		}

		public override IEnumerator Reveal(bool jackpot)
		{
			// When jackpot is true the coroutine ends at once and reveals nothing.
			if (jackpot == false)
			{
				// Fill in all results.
				for (int i = 0; i < items.Count; i++)
				{
					if (!items[i].Selected)
					{
						if (CurrentResultItems[i].Type == RewardJackpot)
						{
							var item = items[i] as G002BonusGameGroupItem;
							item.Reset();
							// Each unpicked jackpot is awaited before the next one starts, so
							// jackpots appear one at a time. item.Reset first restores the item's
							// cached transform.
							yield return StartCoroutine(item.Jackpot(0, true, true));
						}
					}
				}

				// Fill in remainder payouts.
				for (int i = 0; i < items.Count; i++)
				{
					if (!items[i].Selected)
					{
						var item = items[i] as G002BonusGameGroupItem;
						item.Reset();
						var resultItem = CurrentResultItems[i];

						switch (resultItem.Type)
						{
							case RewardPayout:
							{
								// Payouts and multipliers start without a yield, so they all
								// animate together.
								StartCoroutine(item.Payout(resultItem.Reward, true, false));
								break;
							}
							case RewardMultiplier:
							{
								StartCoroutine(item.Multiplier(resultItem.Reward, true, false));
								break;
							}
						}
					}
				}

				bool result = characterFx.Play("CHARACTER.Bonus.Strikeout");
				while (characterFx.isPlaying)
					yield return null;
			}
		}

		public override IEnumerator OnResult(int index, int stage, List<SlotMachineG0_BonusItem> resultItems, long accLoot, int accMultiplier, int accStrikes)
		{
			CurrentStage = stage;
			CurrentStrikes = accStrikes;
			CurrentResultItems = resultItems;
			// Every result uses up one pick, whatever its type.
			pickCount++;

			var resultItem = resultItems[index];
			var item = items[index];

			bool isSpawnSelected = (resultItem.Type == RewardPayout);
			bool isStrike = (resultItem.Type == RewardStrike);
			bool isMultiplier = (resultItem.Type == RewardMultiplier);
			bool isJackpot = (resultItem.Type == RewardJackpot);

			if (isStrike)
			{
				SingletonNetwork<Vibration>.Instance.Vibrate(400, 1);

				yield return StartCoroutine(item.Strike(false, true));

				if (characterFx != null)
				{
					characterFx.Stop();
					// The clip name carries the running strike total, so accStrikes 2 queues
					// "CHARACTER.Bonus.Strike2". Stop clears the current clip so the queued clips
					// run at once, with the angry clip after it.
					AnimationState result = characterFx.PlayQueued("CHARACTER.Bonus.Strike" + accStrikes);
					AnimationState result2 = characterFx.PlayQueued("CHARACTER.Angry");
				}
			}
			else if (isJackpot)
			{
				SingletonNetwork<Vibration>.Instance.Vibrate(400, 1);

				yield return StartCoroutine(item.Jackpot(resultItem.Reward, false, true));

				if (characterFx != null)
				{
					characterFx.Stop();
					AnimationState result = characterFx.PlayQueued("CHARACTER.Bonus.Jackpot");
					AnimationState result2 = characterFx.PlayQueued("CHARACTER.Angry");
				}
			}
			else if (isMultiplier)
			{
				yield return StartCoroutine(item.Multiplier(resultItem.Reward, false, true));
			}
			else if (isSpawnSelected)
			{
				yield return StartCoroutine(item.Payout(resultItem.Reward, false, true));
			}
			else
			{
				Assert(false);
			}
		}

		public override void OnRestore(int stage, List<SlotMachineG0_BonusItem> resultItems, long accLoot, int accMultiplier, int accStrikes)
		{
			Initialize();
			Show(true);

			CurrentStage = stage;
			CurrentStrikes = accStrikes;
			CurrentResultItems = resultItems;

			// Set all the results first.
			for (int i = 0; i < resultItems.Count; i++)
			{
				var resultItem = resultItems[i];

				if (resultItem.Type != RewardEmpty)
				{
					// Items are hidden by resultItem.Index, not by loop position, so here the
					// result list need not follow the order of items.
					items[resultItem.Index].Hide();
				}
			}
		}
	}
}
