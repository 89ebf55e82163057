/*
 * Reel set whose reels are MMScrollingReel and which switches the symbols between base and bonus
 * looks. ToggleBonus informs every reel and the logo, then starts runTransitionLogic. That
 * coroutine has mirror symbols play a transition animation and hide, resets and toggles the
 * symbols after a pause, and after another pause raises TransitionComplete for MMReelPlayer to
 * forward. Symbols are addressed by a flat index that runs down one reel's rows before moving to
 * the next reel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Genesis;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Symbols.Flexible;
using Genesis.Presentation.Reels;
using Genesis.Presentation.ReelAimationSet;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I001/Scrolling Reel Set")]
	public class MMScrollingReelSet : ScrollingReelSet
	{
		protected const float mc_fTransitionSymbolTime = 0.4f;
		[SerializeField]
		protected SlotLogoController Logo = null;
		[SerializeField]
		private ReelAimationSetGenerator animationSetGenerator;

		public System.EventHandler<System.EventArgs> TransitionComplete;

		protected bool m_bBonus = false;
		protected bool m_bIdleActive = false;
		protected int m_nIdleMoviesFinished = 0;

		private string AnimationName = string.Empty;

		/// <summary>
		/// Makes the base class build MMScrollingReel components, which the casts in ToggleBonus
		/// and GetSymbolFromIndex rely on.
		/// </summary>
		protected override ScrollingReel AddReelComponent(GameObject rootObj)
		{
			ScrollingReel oReel = rootObj.AddComponent<MMScrollingReel>();
			return oReel;
		}

		public override void Init(List<List<string>> llSymbols, SymbolList symbols, SymbolPool pool, long[] anReelStops)
		{
			m_bBonus = false;
			m_nIdleMoviesFinished = 0;
			base.Init(llSymbols, symbols, pool, anReelStops);

		}


		/// <summary>
		/// Symbols added later take the new look on every reel, the logo follows, and the transition of
		/// the symbols on view raises TransitionComplete when it is done.
		/// </summary>
		public void ToggleBonus(bool bEnable)
		{
			m_bBonus = bEnable;
			foreach (Reel oReel in Reels)
				((MMScrollingReel)oReel).ToggleBonus(bEnable);

			MMLogoController oLogo = Logo as MMLogoController;
			if (null != oLogo)
				oLogo.ToggleBonus(bEnable);

			StartCoroutine(runTransitionLogic(bEnable));
		}

		/// <summary>
		/// Only mirror symbols animate: enabling the bonus plays "&lt;name&gt;Trans" and disabling
		/// plays "&lt;name&gt;Bonus" at that index, and the symbol is hidden while the animation
		/// shows. Other symbols are returned untouched.
		/// </summary>
		protected MMSymbol TransitionSymbol(int nIndex, bool bBonusActive)
		{
			MMSymbol oSymbol = GetSymbolFromIndex(nIndex);
			if(oSymbol.isMirror() && bBonusActive)
			{
				AnimationName = oSymbol.SymbolName + "Trans";
				animationSetGenerator.GetReelAimationByKey(AnimationName).Play(nIndex);
				oSymbol.Hide();
			}
			else if (oSymbol.isMirror())
			{
				AnimationName = oSymbol.SymbolName + "Bonus";
				animationSetGenerator.GetReelAimationByKey(AnimationName).Play(nIndex);
				oSymbol.Hide();
			}

			return oSymbol;
		}

		protected void ToogleSymbol(int nIndex, bool isBonus)
		{
			MMSymbol oSymbol = GetSymbolFromIndex(nIndex);
			oSymbol.Reset();
			oSymbol.ToggleBonus(isBonus);
		}

		/// <summary>
		/// For example, with 3 rows, index 7 gives reel 7 / 3 = 2 and row 7 % 3 = 1. Returns null
		/// when that reel is not an MMScrollingReel or the symbol is not an MMSymbol.
		/// </summary>
		protected MMSymbol GetSymbolFromIndex(int nIndex)
		{
			int nRow = nIndex % NumRows;
			int nReel = (nIndex / NumRows);

			MMScrollingReel oReel = Reels[nReel] as MMScrollingReel;

			if (null == oReel)
				return null;

			Symbol oSymbol = oReel.Symbols[nRow];
			return oSymbol as MMSymbol;
		}

		protected IEnumerator runTransitionLogic(bool bBonusActive)
		{
			// Indices 0 to 14 are mapped to reel and row through GetSymbolFromIndex.
			for (int i = 0; i < 15; i++)
			{
				TransitionSymbol(i, bBonusActive);
			}
			yield return new WaitForSeconds(1.0f);
				
			// Leaving bonus waits 1.3 seconds before the swap and 1.8 seconds before the event;
			// entering bonus waits 1.0 and 1.5 seconds.
			if(!bBonusActive)
				yield return new WaitForSeconds(0.3f);

			// swap out all symbols with bonus/base versions here
			for (int i = 0; i < 15; i++)
			{
				// Reset then ToggleBonus gives each of these symbols the new look once the
				// animations have had their time.
				ToogleSymbol(i, bBonusActive);
			}

			yield return new WaitForSeconds(0.5f);

			System.EventHandler<System.EventArgs> oHandler = TransitionComplete;
			if (null != oHandler)
				oHandler(this, System.EventArgs.Empty);
		}
	}
}
