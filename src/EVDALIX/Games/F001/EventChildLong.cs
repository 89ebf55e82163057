/*
 * Event child for the long-symbol bonus that moves one symbol per bonus position from the event
 * cell to the top of that position's reel, later shows the matching long symbol on request, and
 * raises the linked end event once every moving symbol has called back. Setup waits for the end of
 * the frame, places the moving and bonus symbols, resets the finish count and plays the bonus
 * sound. Reset hides both sets of symbols after the same frame-end wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using EVDALIX.Tools;
using EVDALIX.Games.F0;

namespace EVDALIX.Games.F001
{
	//-------------------------------------------------------------
	[System.Serializable]
	public class EventChildLong : EventChild
	{
		#region #variables
		[SerializeField] EventSymbol[] movingSymbols;

		int endSymbolCount = 0;
		Vector3 fixPosition = Vector3.zero;
		#endregion


		//---------------------------------------------------------
		#region #protected methods
		protected override IEnumerator SetupBonusSymbols()
		{
			yield return new WaitForEndOfFrame();

			// Every moving symbol starts from the cell at the machine's event row and reel.
			Transform source = SlotDataPool.GetSymbolRoot(SlotMachine.EventRowIndex, SlotMachine.EventReelIndex);
			for(int i = 0; i < ResultBonus.Count; i++)
			{
				// Bonus positions beyond the number of moving symbols are dropped.
				if(movingSymbols.Length <= i)
					break;

				SymbolPosition symbol = ResultBonus[i];
				// Row 0 of the position's reel (its Y) gives the column; its X is kept and its Y
				// set to 0, so a reel root at (120, -200) yields a target of (120, 0).
				Transform destination = SlotDataPool.GetSymbolRoot(0, symbol.Y);

				fixPosition = destination.localPosition;
				fixPosition.y = 0.0f;
				movingSymbols[i].Setup(symbol, source.localPosition, fixPosition);
				bonusSymbols[i].transform.localPosition = fixPosition;
			}

			// Reset before any callbacks arrive so SetEndEvent counts this round from zero.
			endSymbolCount = 0;
			SlotSound.Instance.PlaySound(SoundName.RANDOM_BONUS_E2); // the long-wild event is event 2 (EventType.LongWild)
		}

		protected override IEnumerator ResetSymbols()
		{
			yield return new WaitForEndOfFrame();

			for(int i = 0; i < bonusSymbols.Length; i++)
			{
				CommonTools.SetActive(bonusSymbols[i], false);
			}

			for(int i = 0; i < movingSymbols.Length; i++)
			{
				CommonTools.SetActive(movingSymbols[i], false);
			}
		}

		protected IEnumerator ActiveLongSymbol(int index)
		{
			// An index past the bonus symbols ends the coroutine without waiting or showing
			// anything.
			if(bonusSymbols.Length <= index)
				yield break;

			yield return new WaitForEndOfFrame();
			CommonTools.SetActive(bonusSymbols[index], true);
		} 
		#endregion


		//---------------------------------------------------------
		#region #public methods
		public void SetLongSymbol(int index)
		{
			Coroutine co = StartCoroutine(ActiveLongSymbol(index));
		}

		public void SetEndEvent()
		{
			++endSymbolCount;
			// With three bonus positions the third callback raises the linked end event and zeroes
			// the count for the next round.
			if(endSymbolCount == ResultBonus.Count)
			{
				OnLinkedEndEvent();
				endSymbolCount = 0;
			}
		}
		#endregion
	} //  class EventChildLong

} // namespace EVDALIX.Games.F001
