/*
 * Runs the main stage of a reel event on the slot machine. StartEventGirl marks the event reel
 * with the highlight and girl animation. StartEvent clears them, then either ends the event at
 * once when the type is None or lays the bonus symbol over the event symbol. StartEventChild hands
 * the bonus positions to the child matching the event type, and Reset hides the highlight, girl
 * and bonus symbol.
 */
using EVDALIX;
using EVDALIX.Games;
using EVDALIX.Tools;
using UnityEngine;
using UnityEngine.Events;

namespace EVDALIX.Games.F0
{
	public class EventMain : LinkedEventBase
	{
		[SerializeField]
		private EventChild[] eventChild;

		[SerializeField]
		private GameObject eventHighlight;

		[SerializeField]
		private GameObject eventGirl;

		[SerializeField]
		private GameObject bonusSymbol;

		[SerializeField]
		private Animator girlAnimator;

		private SlotMachine SlotMachine
		{
			get
			{
				return EVDALIX.UI.UIBaseLayout<GameMain>.Instance as SlotMachine;
			}
		}

		private SlotDataPool SlotDataPool
		{
			get
			{
				return SingletonMonoBehaviour<SlotDataPool>.Instance;
			}
		}

		private SlotInfo SlotInfo
		{
			get
			{
				return SingletonMonoBehaviour<SlotInfo>.Instance;
			}
		}

		private void SetupBonusSymbol()
		{
			// If no symbol root is found, nothing is shown and the reel symbol stays visible.
			// Otherwise the copy takes the symbol's world position and the reel symbol itself is
			// hidden, so only the copy shows.
			Transform symbol = this.SlotDataPool.GetSymbolRoot(this.SlotMachine.EventRowIndex, this.SlotMachine.EventReelIndex);
			if (symbol == null)
				return;
			this.bonusSymbol.transform.position = symbol.position;
			CommonTools.SetActive(this.bonusSymbol, true);
			this.SlotMachine.ActiveSymbol(false, this.SlotMachine.EventRowIndex, this.SlotMachine.EventReelIndex);
		}

		public void Reset()
		{
			CommonTools.SetActive(this.eventHighlight, false);
			CommonTools.SetActive(this.eventGirl, false);
			CommonTools.SetActive(this.bonusSymbol, false);
		}

		public void StartEventGirl()
		{
			// With a reel index of -1 nothing is shown. Otherwise the animator State is the reel
			// index plus one; for example, reel 2 sets State 3.
			if (this.SlotMachine.EventReelIndex == -1)
				return;
			GameObject reel = this.SlotMachine.GetReel(this.SlotMachine.EventReelIndex);
			if (reel != null)
			{
				Vector3 reelPosition = reel.transform.localPosition;
				reelPosition.y = 0;
				this.eventHighlight.transform.localPosition = reelPosition;
			}
			CommonTools.SetActive(this.eventHighlight, true);
			CommonTools.SetActive(this.eventGirl, true);
			this.girlAnimator.SetInteger("State", this.SlotMachine.EventReelIndex + 1);
		}

		public void StartEvent()
		{
			CommonTools.SetActive(this.eventHighlight, false);
			CommonTools.SetActive(this.eventGirl, false);
			if (this.SlotMachine.EventType == EventType.None)
			{
				this.OnLinkedEndEvent();
			}
			else
			{
				this.SetupBonusSymbol();
			}
		}

		public void StartEventChild()
		{
			// The index is counted from the first event (Wild, "Event_1"). Values outside the child array are ignored.
			int index = (int)(this.SlotMachine.EventType - EventType.Wild);
			if (index >= this.eventChild.Length)
				return;
			if (index < 0)
				return;
			this.eventChild[index].SetupBonusSymbols(this.SlotInfo.ResultBonus);
		}
	}
}
