/*
 * Makes one reel land on symbols supplied from outside rather than the ones at its computed stop
 * position, and plays per-reel bonus effects. Init sizes the row buffer, so SetSymbols must come
 * after it. enqueueFinalSymbols then turns those symbol names into strip indices. A bomb queued by
 * AddWildDropBomb waits until OnReelStop, while BonusEffect plays a wild or bomb effect at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Genesis.Presentation.Symbols.Flexible;
using UnityEngine;

namespace Genesis.Presentation.Reels
{
	public class PBDScrollingReel : ScrollingReel
	{
		private string[] overridenSymbols;

		List<string> effectList = new List<string> ();
		private Animator WildAnim;
		private int pos;
		private Vector3 bombOriPos = new Vector3(-625, 25, 695);
		private Vector3 _yTransRange = new Vector3 (0, -0.5f, 0);
		public override void Init (List<string> lsSymbolNames, int nReelIndex, int nNumVisibleSymbols)
		{
			base.Init (lsSymbolNames,nReelIndex,nNumVisibleSymbols);
			overridenSymbols = new string[m_nRows];
		}

		protected override void initMasks (float fSymbolWidth, float fSymbolHeight)
		{
			base.initMasks (fSymbolWidth, fSymbolHeight);

			m_oTopMask.transform.Translate (35, 30, 0);
		}

		protected override void enqueueFinalSymbols ()
		{
			m_queStopIndecies.Clear ();
			for (int i = 0; i < m_nRows+1; i++)
			{
				int ni = (int)m_nStopIndex + (m_nRows-1) - i;
				if (ni < 0)
				{
					ni += m_lsReelStrip.Count;
				}
				ni %=  m_lsReelStrip.Count;
				m_queStopIndecies.Enqueue (ni);
			}

			overrideFinalSymbols ();
		}

		/// <summary>
		/// Replaces the queue built from the stop index. Rows are walked from last to first, and
		/// each name maps to its first index on the strip, or -1 if it is absent. One more index,
		/// the one after the first row's, is then added with wraparound. Example: a first row at 19
		/// on a 20-symbol strip gives 0.
		/// </summary>
		private void overrideFinalSymbols()
		{
			Queue<int> overridenQue = new Queue<int> ();

			int reelIndex = -1;

			for (int i = overridenSymbols.Length-1; i >= 0; --i)
			{
				reelIndex = m_lsReelStrip.IndexOf (overridenSymbols [i]);

				overridenQue.Enqueue (reelIndex);
			}

			overridenQue.Enqueue ((reelIndex+1) % m_lsReelStrip.Count);

			m_queStopIndecies = overridenQue;
		}
		public void SetSymbols(Genesis.M4.BusinessLogic.ReelSymbol[] Symbols)
		{
			for (int i = 0; i < overridenSymbols.Length; i++)
			{
				overridenSymbols[i] = Symbols[i].Symbol;
			}
		}
		/// <summary>
		/// The bomb is reset to its start position, then moved by pos times -0.5 on y; for example,
		/// pos 2 gives -1. AddWildDropBomb stores getpos minus one, while BonusEffect stores getPos
		/// unchanged.
		/// </summary>
		void ShowWildDropedBomb()
		{
			if (null != WildAnim)
			{
				WildAnim.transform.localPosition = bombOriPos;
				WildAnim.transform.Translate (pos * _yTransRange);
				WildAnim.Play ("Bomb", 0, 0f);
			}
		}
		public void AddWildDropBomb(int getpos, Animator WildDropedBomb)
		{
			pos = getpos-1;
			WildAnim = WildDropedBomb;
			effectList.Add ("Bomb");
		}
		protected override void OnReelStop ()
		{

			// Queued effects run before the base stop handling, and the list is cleared so each
			// plays once per stop.
			if (effectList.Count > 0)
			{
				foreach (string effect in effectList)
				{

					if (effect == "Bomb")
					{
						ShowWildDropedBomb();
					}
				} 
				effectList.Clear ();
			}
			base.OnReelStop ();
		}
		#region wild symbol effect
		IEnumerator returnToIdle(int getPos)
		{
			yield return new WaitForSeconds (2f);
			PBDSymbol symbol = (Symbols[getPos]) as PBDSymbol;
			symbol.Idle ();
		}

		private void wildSymbolEffect(int getPos)
		{
			PBDSymbol symbol = (Symbols[getPos]) as PBDSymbol;
			symbol.Play (false);

			Coroutine idler = StartCoroutine (returnToIdle(getPos));
		}
		#endregion
		public void BonusEffect(eBonusEffect effect, int getPos)
		{

			pos = getPos;
			switch (effect)
			{
				case eBonusEffect.Wild:
					wildSymbolEffect (getPos);
					break;

				case eBonusEffect.Bomb:
					ShowWildDropedBomb ();
					break;
			}
		}
		
		
	}
}
