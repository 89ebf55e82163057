/*
 * Shows the highlighted symbols of a payline or scatter win. SetScatterSymbol records which row
 * holds the scatter symbol on each reel. SetActive and SetDeactive show or hide the highlight
 * copies and pass false or true to SlotMachine.ActiveSymbol for the matching reel cells.
 * StartLineMade replays the highlight and plays the line sound only once until Reset. NextLineMade
 * ends the linked event only if SetupLinkedEndEvent has been called since the last disable.
 */
using System.Collections.Generic;

using UnityEngine;

using EVDALIX.Tools;

namespace EVDALIX.Games.H0
{
	public class LineMade : LinkedEventBase
	{
		private SlotMachine SlotMachine
		{
			get { return UI.UIBaseLayout<GameMain>.Instance as SlotMachine; }
		}

		private SlotDataPool SlotDataPool
		{
			get { return SingletonMonoBehaviour<SlotDataPool>.Instance; }
		}

		private SlotInfo SlotInfo
		{
			get { return SingletonMonoBehaviour<SlotInfo>.Instance; }
		}

		private SlotSound SlotSound
		{
			get { return SingletonMonoBehaviour<SlotSound>.Instance; }
		}

		[SerializeField]
		private GameObject lineRoot = null;


		private Animator animator;

		private Symbol.AnimationType animationType = Symbol.AnimationType.Idle;

		private LineRule lineRule;


		private List<Symbol> madeSymbolList = new List<Symbol>();


		/// <summary>
		/// Scatter row per reel, or -1 where a reel has none. It is allocated once, and Reset
		/// refills it with -1.
		/// </summary>
		private int[] scatterLine;

		private bool enableLinkedEndEvent;

		private bool oncePlaySound = true;

		private void Awake()
		{
			animator = gameObject.GetComponent<Animator>();
		}

		public void Reset()
		{
			RemoveEvents();
			SetDeactive();

			if (scatterLine != null)
			{
				for (int i = 0; i < scatterLine.Length; i++)
				{
					scatterLine[i] = -1;
				}
			}
			oncePlaySound = true;
		}

		private void OnEnable()
		{
			if (animator)
			{
				animator.enabled = true;

				if (animationType == Symbol.AnimationType.Active)
				{
					// Active maps to State 0 and Made to State 1; any other type leaves State as
					// it was.
					animator.SetInteger("State", 0);
				}
				else if (animationType == Symbol.AnimationType.Made)
				{
					animator.SetInteger("State", 1);
				}
			}
		}

		private void OnDisable()
		{
			// The flag is cleared on every disable, so SetupLinkedEndEvent has to be called again
			// after each reactivation.
			enableLinkedEndEvent = false;
			if (animator)
				animator.Stop();
		}

		public void ClearEvent()
		{
			RemoveEvents();
		}

		public void SetLineRule(LineRule rule)
		{
			lineRule = rule;
		}

		public void SetSymbol(List<Symbol> madeSymbols)
		{
			madeSymbolList = madeSymbols;
		}

		public void SetScatterSymbol(List<Symbol> madeSymbols)
		{
			madeSymbolList = madeSymbols;

			int reelCount = SlotMachine.ReelCount;

			int scatter = 7;

			if (scatterLine == null)
			{
				scatterLine = new int[reelCount];

				for (int i = 0; i < reelCount; i++)
				{
					scatterLine[i] = -1;
				}
			}

			for (int i = 0; i < reelCount; i++)
			{
				for (int j = 0; j < SlotMachine.RowCount; j++)
				{
					// ResultSymbols is indexed [row, reel]. When a reel holds several scatters,
					// the one at the highest row index is kept.
					int current = SlotInfo.ResultSymbols[j, i];
					if (current != scatter)
						continue;

					scatterLine[i] = j;
				}
			}
		}

		public void SetActive(Symbol.AnimationType type)
		{
			// animationType is set before the object is activated so that OnEnable picks the
			// matching animator State.
			animationType = type;

			CommonTools.SetActive(gameObject, true);

			if (scatterLine != null)
			{
				// index counts only reels that have a scatter, so madeSymbolList needs one entry
				// per such reel, in reel order, starting at reel 1.
				int index = 0;
				for (int i = 1; i < SlotMachine.ReelCount; i++)
				{
					int line = scatterLine[i];
					if (line < 0)
						continue;

					CommonTools.SetActive(madeSymbolList[index], true);

					madeSymbolList[index].SetAnimation(type);

					SlotMachine.ActiveSymbol(false, line, i);
					index++;
				}
			}
			else
			{
				CommonTools.SetActive(lineRoot, true);

				for (int i = 0; i < madeSymbolList.Count; i++)
				{
					CommonTools.SetActive(madeSymbolList[i], true);

					madeSymbolList[i].SetAnimation(type);

					SlotMachine.ActiveSymbol(false, 2, madeSymbolList[i].ReelIndex);
				}
			}
		}

		public void SetDeactive()
		{
			if (animator)
				animator.enabled = false;

			CommonTools.SetActive(gameObject, false);
			CommonTools.SetActive(lineRoot, false);

			if (scatterLine != null)
			{
				int index = 0;
				for (int i = 1; i < SlotMachine.ReelCount; i++)
				{
					int line = scatterLine[i];
					if (line < 0)
						continue;

					CommonTools.SetActive(madeSymbolList[index], false);

					SlotMachine.ActiveSymbol(true, line, i);
					index++;
				}
			}
			else
			{
				for (int i = 0; i < madeSymbolList.Count; i++)
				{
					CommonTools.SetActive(madeSymbolList[i], false);

					SlotMachine.ActiveSymbol(true, 2, madeSymbolList[i].ReelIndex);
				}
			}
		}

		public void SetupLinkedEndEvent()
		{
			enableLinkedEndEvent = true;
		}

		public void StartLineMade()
		{
			// Deactivating first makes SetActive re-enable the object, so OnEnable runs again and
			// restarts the animator that SetDeactive switched off.
			SetDeactive();

			SetActive(Symbol.AnimationType.Made);

			if (oncePlaySound)
			{
				SlotSound.PlaySound(SoundName.LINE_MADE);
				oncePlaySound = false;
			}
		}

		public void NextLineMade()
		{
			if (!enableLinkedEndEvent)
				return;

			OnLinkedEndEvent();
		}
	}
}
