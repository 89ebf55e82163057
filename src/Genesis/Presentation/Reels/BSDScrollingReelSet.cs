/*
 * Builds the reel set from BSDScrollingReel components, re-parents each reel under a matching
 * emptyMoveReel transform, and forwards externally supplied final symbols to them. addDropEffect
 * records where a scatter landed, keyed by its scatter count, and arms a one-shot listener on that
 * reel. When that reel stops, the matching sound and GAF effect play at a grid position.
 * bonusMoveReels plays a scroll-up animation and returns the animator to idle four seconds later.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Symbols;
using Genesis.Audio;
using GAF.Core;
using EVDALIX.Games.I0.I014;

namespace Genesis.Presentation.Reels
{
	/// <summary>
	/// Inherits from <see cref="ScrollingReelSet"/> and plays scatter
	/// drop effects and the bonus reel set animation.
	/// </summary>
	public class BSDScrollingReelSet : ScrollingReelSet
	{
		//------------------------------------------------
		private List<BSDScrollingReel> bsdReel
		{
			get
				{
					// Builds a new list on each access, with a cast that relies on every reel
					// being a BSDScrollingReel, which AddReelComponent supplies.
					return Reels.Cast<BSDScrollingReel>().ToList();
				}
		}

		//------------------------------------------------
		[SerializeField]
		private Transform[] emptyMoveReel;
		[SerializeField]
		private Animator reelSetAnim;
		[SerializeField]
		private GAFMovieClip[] scatterDropEffect;
		[SerializeField]
		private string[] ScattersAudioKey;

		//------------------------------------------------
		private float[] effectPosX = new float[] {-225.0f, -140.0f, -55.0f, 30.0f, 115.0f};
		/// <summary>
		/// effectPosX is indexed by reel (five entries) and effectPosY by the col argument (four
		/// entries).
		/// </summary>
		private float[] effectPosY = new float[] {160.0f, 90.0f, 10.0f, -60.0f};

		// row, col
		private int[,] lastScatterEffectValue = new int[5, 2];

		//------------------------------------------------
		protected override void constructReels(List<List<string>> llSymbols, SymbolList symbols, SymbolPool pool, long[] anReelStops)
		{
			base.constructReels(llSymbols, symbols, pool, anReelStops);

			for (int i = 0; i < Reels.Count; ++i)
			{
				// emptyMoveReel needs an entry per reel; moving these parents moves the reels with
				// them.
				Reels[i].transform.SetParent(emptyMoveReel[i]);
			}
		}

		//-------------------------------------------------
		protected override ScrollingReel AddReelComponent(GameObject rootObj)
		{
			return rootObj.AddComponent<BSDScrollingReel>();
		}

		//------------------------------------------------
		//  overwrite reel strips and decision symbol by new M4 response
		public void SetSymbols(Genesis.M4.BusinessLogic.Reel[] newReels)
		{
			for (int i = 0; i < newReels.Length; i++)
			{
				BSDScrollingReel reel = Reels[i] as BSDScrollingReel;
				reel.SetSymbols(newReels[i].Symbols);
			}
		}

		//------------------------------------------------
		//  tell BSDScrollingReel  Scatter Count , Last Scatter position and expected
		public void addDropEffect(int ScatterCount, int reel, int col)
		{
			lastScatterEffectValue [ScatterCount, 0] = reel;
			lastScatterEffectValue [ScatterCount, 1] = col;
			bsdReel [reel].setSymbolCount (ScatterCount);

			// The handler removes itself on the first stop, so each call arms one effect.
			bsdReel [reel].OnReelSlideComplete += playDropEffect;
		}
			
		//-----------------------------------
		private void playDropEffect(object sender, BSDScatterDropEvent e)
		{
			// Unsubscribes using the reel stored for this count, so that entry must still point at
			// the sending reel.
			bsdReel[lastScatterEffectValue[e.SymbolCount, 0]].OnReelSlideComplete -= playDropEffect;
			playScatterDropDelay(e.SymbolCount, lastScatterEffectValue[e.SymbolCount, 0], lastScatterEffectValue[e.SymbolCount, 1]);
		}

		//-----------------------------------
		private void playScatterDropDelay(int ScatterCount, int reel, int col)
		{
			AudioManager am = AudioManager.Get();
			if (null != am && !string.IsNullOrEmpty(ScattersAudioKey [ScatterCount]))
			{
				am.Play(ScattersAudioKey [ScatterCount]);
            }

			// call scatter animations
			if (null != scatterDropEffect[ScatterCount])
			{
				scatterDropEffect[ScatterCount].transform.localPosition = Vector3.zero;
				// The position is reset to zero, then translated by the grid offset in the
				// effect's own axes. For example, reel 2 and col 1 give an offset of (-55, 90).
				scatterDropEffect [ScatterCount].transform.Translate (effectPosX [reel], effectPosY [col], 0);
				scatterDropEffect [ScatterCount].gotoAndPlay (0);
            }
        }

		//-----------------------------------
		public void bonusMoveReels()
		{
			reelSetAnim.Play("BSDReelSetScrollUp", 0, 0.0f);
			Coroutine timer = StartCoroutine(ReelSetMoveBack());
        }

		//-----------------------------------
		private System.Collections.IEnumerator ReelSetMoveBack()
		{
			// After four seconds the animator is sent to eIdle, whatever the state of the scroll
			// animation.
			yield return new WaitForSeconds(4.0f);
			reelSetAnim.Play("eIdle");
        }

	}
}
