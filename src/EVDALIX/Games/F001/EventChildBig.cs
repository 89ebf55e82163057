/*
 * Event child that, after the base bonus setup, shows the current event symbol large: the big
 * image takes the symbol's extra sprite and each small image its normal sprite. Without symbol
 * data or an extra sprite all images keep their previous sprites.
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
	public class EventChildBig : EventChild
	{
		#region #variables
		[SerializeField] Image bigSymbol;
		[SerializeField] Image[] smallSymbols;
		#endregion


		//---------------------------------------------------------
		#region #protected methods
		void SetupBigSymbol()
		{
			// The symbol comes from the machine's current event symbol, not from the bonus list
			// passed to SetupBonusSymbols.
			SymbolData symbolData = SlotDataPool.GetSymbolData(SlotMachine.EventSymbol);
			if(symbolData == null)
				return;

			if(symbolData.extraSprite == null)
				return;

			bigSymbol.sprite = symbolData.extraSprite;
			for(int i = 0; i < smallSymbols.Length; i++)
			{
				smallSymbols[i].sprite = symbolData.sprite;
			}
		}
		//---------------------------------------------------------
		public override void SetupBonusSymbols(List<SymbolPosition> list)
		{
			base.SetupBonusSymbols(list);
			SetupBigSymbol();
		}
		#endregion
	} //  class EventChildBig

} // namespace EVDALIX.Games.F001
