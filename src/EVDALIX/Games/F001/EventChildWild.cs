/*
 * Event child that sends each bonus symbol flying from the event cell to its bonus position,
 * raises the linked start event, and raises the end event once every symbol has reported back.
 * Setup stores the bonus list even when there are no bonus symbols; it then returns early and no
 * start event is raised.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using EVDALIX.Tools;
using EVDALIX.Games.F0;

namespace EVDALIX.Games.F001
{
	//-------------------------------------------------------------
	[System.Serializable]
	public class EventChildWild : EventChild
	{
		#region #variables
		int endSymbolCount = 0;
		#endregion


		//---------------------------------------------------------
		#region #public methods
		public override void SetupBonusSymbols(List<SymbolPosition> list)
		{
			ResultBonus = list;
			if(bonusSymbols.Length <= 0)
				return;

			Transform source = SlotDataPool.GetSymbolRoot(SlotMachine.EventRowIndex, SlotMachine.EventReelIndex);
			for(int i = 0; i < ResultBonus.Count; i++)
			{
				if(bonusSymbols.Length <= i)
					break;

				SymbolPosition symbol = ResultBonus[i];
				// The full X and Y of the bonus position pick the destination cell, unlike the
				// long variant, which uses row 0 of the reel.
				Transform destination = SlotDataPool.GetSymbolRoot(symbol.X, symbol.Y);
				// A missing cell returns at once, so earlier symbols stay set up but the count is
				// not reset and the linked start event is not raised.
				if(destination == null)
					return;

				// Bonus objects without an EventSymbol component are left where they are.
				EventSymbol eventSymbol = bonusSymbols[i].GetComponent<EventSymbol>();
				if(eventSymbol)
					eventSymbol.Setup(symbol, source.localPosition, destination.localPosition);
			}

			endSymbolCount = 0;
			OnLinkedStartEvent();
		}

		public void SetEndEvent()
		{
			++endSymbolCount;
			// One callback per bonus position; the last one raises the linked end event and zeroes
			// the count.
			if(endSymbolCount == ResultBonus.Count)
			{
				OnLinkedEndEvent();
				endSymbolCount = 0;
			}
		}
		#endregion
	} //  class EventChildWild

} // namespace EVDALIX.Games.F001
