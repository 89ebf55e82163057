/*
 * Shows bonus symbol objects over reel positions for one linked event. SetupBonusSymbols keeps the
 * position list, raises the linked start event at once, and places the objects at the end of the
 * frame, so listeners run before any object moves. Reset hides every bonus object, also at the end
 * of the frame.
 */
using System.Collections;
using EVDALIX;
using EVDALIX.Games;
using EVDALIX.Tools;
using UnityEngine;
using UnityEngine.Events;

namespace EVDALIX.Games.F0
{
	[System.Serializable]
	public class EventChild : LinkedEventBase
	{
		[SerializeField]
		protected GameObject[] bonusSymbols;

		public System.Collections.Generic.List<SymbolPosition> ResultBonus
		{
			get;
			set;
		}

		protected SlotMachine SlotMachine
		{
			get
			{
				return EVDALIX.UI.UIBaseLayout<GameMain>.Instance as SlotMachine;
			}
		}

		protected SlotDataPool SlotDataPool
		{
			get
			{
				return SingletonMonoBehaviour<SlotDataPool>.Instance;
			}
		}

		public virtual void SetupBonusSymbols(System.Collections.Generic.List<SymbolPosition> list)
		{
			this.ResultBonus = list;
			Coroutine co = base.StartCoroutine(this.SetupBonusSymbols());
			base.OnLinkedStartEvent();
		}

		protected virtual IEnumerator SetupBonusSymbols()
		{
			yield return new WaitForEndOfFrame();
			// Positions beyond the number of bonus objects are ignored; for example, four
			// positions with three objects place three.
			for (int index = 0; index < this.ResultBonus.Count; index++)
			{
				if (this.bonusSymbols.Length <= index)
					break;
				SymbolPosition pos = this.ResultBonus[index];
				// An X of -1 uses the symbol root at first index 0 and the given Y, keeping its x
				// and z but setting y to 0.
				if (pos.X == -1)
				{
					Transform centerSymbol = this.SlotDataPool.GetSymbolRoot(0, pos.Y);
					Vector3 localPosition = centerSymbol.localPosition;
					localPosition.y = 0;
					this.bonusSymbols[index].transform.localPosition = localPosition;
				}
				else
				{
					Transform symbol = this.SlotDataPool.GetSymbolRoot(pos.X, pos.Y);
					this.bonusSymbols[index].transform.localPosition = symbol.localPosition;
				}
				CommonTools.SetActive(this.bonusSymbols[index], true);
			}
		}

		protected virtual IEnumerator ResetSymbols()
		{
			yield return new WaitForEndOfFrame();
			for (int index = 0; index < this.bonusSymbols.Length; index++)
			{
				CommonTools.SetActive(this.bonusSymbols[index], false);
			}
		}

		public virtual void Reset()
		{
			Coroutine co = base.StartCoroutine(ResetSymbols());
		}
	}
}
