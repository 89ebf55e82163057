/*
 * Extends a flexible reel symbol with a base or bonus look, a stacked overlay for free spins and a
 * scatter overlay. SetBonus swaps the static and lose sprites and the win movie. The win display
 * uses the scatter overlay first, then the win movie, then the base behaviour. BringStack marks
 * the symbol as stacked, which the FreeSpinStack methods require, and offReel clears that mark and
 * hides the overlay. Most status changes also hide the scatter overlay.
 */
namespace Genesis.Presentation.Symbols.Flexible
{
    using EVDALIX;
	using EVDALIX.Games.I0;
	using global::GAF.Core;
	using UnityEngine;

	public class CTCSymbol : FlexibleSymbol
	{
		/// <summary>
		/// Local position given to the stack overlay before any downward shift in DrawSwords.
		/// </summary>
		private Vector3 StackPos = new Vector3(-80f, 215f, -45f);
		public enum StackState
		{
			none,
			Stacked
		}
		[SerializeField]
		protected GAFMovieClip WinMovie;

		// UNITY: Used for ON Swords effect
		[SerializeField]
		private SpriteRenderer Stack;
		[SerializeField]
		private Sprite StackStatic;
		[SerializeField]
		private Sprite StackHide;

		private StackState isStacked = StackState.none;
		[SerializeField]
		private GAFMovieClip StackWin;

		// UNITY: Used for Base <-> Bonus symbol change
		[SerializeField]
		private Sprite spBaseStatic;
		[SerializeField]
		private Sprite spBonusStatic;
		[SerializeField]
		private SpriteRenderer sprStatic;
		[SerializeField]
		private Sprite spBaseLose;
		[SerializeField]
		private Sprite spBonusLose;
		[SerializeField]
		private SpriteRenderer sprLose;
		[SerializeField]
		private GAFMovieClip BaseWin;
		[SerializeField]
		private GAFMovieClip BonusWin;

		// UNITY: Used for Scatter Effect
		[SerializeField]
		private SpriteRenderer CrossWalk = null;

		protected bool m_bBonusActive;

		public void SetBonus(bool bEnabled)
		{
			// Calls that request the state already set change nothing.
			if (m_bBonusActive != bEnabled)
			{
				m_bBonusActive = bEnabled;
				if (m_bBonusActive)
				{
					if (null != sprStatic && null != spBonusStatic)
					{
						sprStatic.sprite = spBonusStatic;
					}
					if (null != sprLose)
					{
						if (null != spBonusLose)
						{
							sprLose.sprite = spBonusLose;
						}
					}
					// The win movie is switched only when one is already assigned, and a sprite
					// only when its replacement is set, so missing assets leave the previous look
					// in place.
					if (null != WinMovie)
					{
						if (null != BonusWin)
						{
							WinMovie = BonusWin;
						}
					}
				}
				else
				{
					if (null != sprStatic && null != spBaseStatic)
					{
						sprStatic.sprite = spBaseStatic;
					}
					if (null != sprLose)
					{
						if (null != spBaseLose)
						{
							sprLose.sprite = spBaseLose;
						}
					}
					if (null != WinMovie)
					{
						if (null != BaseWin)
						{
							WinMovie = BaseWin;
						}
					}
				}
			}
		}

		protected override void SetAnimatorStatus(FlexibleSymbol.E_Status status)
		{
			if (null != this.WinMovie)
			{
				// While a win movie exists, the base never receives eWin and gets eHide instead.
				if (E_Status.eWin == status)
				{
					base.SetAnimatorStatus(FlexibleSymbol.E_Status.eHide);
				}
				else
				{
					base.SetAnimatorStatus(status);
				}
				this.StopScatterEffect();
				return;
			}
			base.SetAnimatorStatus(status);
			this.StopScatterEffect();
		}

		/// <summary>
		/// Sets Image for normal
		/// </summary>
		protected override void SetNormal()
		{
			base.SetNormal();
			base.SetMovieActive(this.WinMovie, false);
			this.StopScatterEffect();
		}

		/// <summary>
		/// Makes symbol Glow
		/// </summary>
		protected override void SetWin()
		{
			// Only one win display runs: the scatter overlay when present, else the win movie,
			// else the base win.
			if (null != CrossWalk)
			{
				// CrossWalk effect
				CrossWalk.gameObject.SetActive(true);
				CrossWalk.enabled = true;
			}
			else if (null != WinMovie)
			{
				base.PlayMovieClip(WinMovie, true);
			}
			else
				base.SetWin();
		}

		public void FreeSpinStackPlay()
		{
			// The stack methods do nothing before BringStack marks the symbol or after offReel
			// clears the mark.
			if (StackState.Stacked == isStacked)
			{
				bool bPlayingResult = base.PlayMovieClip(StackWin, true);
			}
		}

		public void FreeSpinStackHide()
		{
			if (StackState.Stacked == isStacked)
			{
				Stack.sprite = StackHide;
			}
		}

		public void FreeSpinStackStop()
		{
			if (StackState.Stacked == isStacked)
			{
				SetMovieActive(StackWin, false);
				Stack.sprite = StackStatic;
			}
		}

		protected override void SetHide()
		{
			base.SetHide();
			if (null != WinMovie)
			{
				base.SetMovieActive(WinMovie, false);
			}

			StopScatterEffect();
		}
		public override void Stop()
		{
			// Only a symbol in win status is stopped; with a win movie it is reset instead of
			// calling the base stop.
			if (M_Status == FlexibleSymbol.E_Status.eWin)
			{
				// UNITY: Modified because impossible to finish movie reel animation.
				if (WinMovie == null)
				{
					base.Stop();
				}
				else
				{
					Reset();
				}
			}

			StopScatterEffect();
		}

		public void BringStack(bool bScrollDown)
		{
			isStacked = StackState.Stacked;
			DrawSwords(bScrollDown);
		}

		private void DrawSwords(bool bScrollDown)
		{
			if (StackState.Stacked == isStacked)
			{
				if (null != Stack)
				{
					Stack.transform.localPosition = StackPos;
					// When not scrolling down, the overlay moves 150 units along its negative y
					// axis from StackPos; the position is set again on each call, so shifts never
					// add up.
					if (!bScrollDown)
						Stack.transform.Translate(0f, -150f, 0f);
					Stack.gameObject.SetActive(true);
					Stack.enabled = true;
				}
			}
		}

		private void DropArms()
		{
			if (null != Stack)
			{
				Stack.gameObject.SetActive(false);
				Stack.enabled = false;
			}
		}

		private void StopScatterEffect()
		{
			// CrossWalk effect
			if (null != CrossWalk)
			{
				CrossWalk.gameObject.SetActive(false);
				CrossWalk.enabled = false;
			}
		}

		public override void offReel()
		{
			// The mark is cleared before the overlay is hidden, so later FreeSpinStack calls do
			// nothing until BringStack runs again.
			isStacked = StackState.none;
			DropArms();
			base.offReel();
		}
	}
}
