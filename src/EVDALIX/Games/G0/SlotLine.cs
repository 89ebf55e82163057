/*
 * Highlights a pay line by placing copies of selected reel cards under itself and playing line
 * animations whose returned durations callers receive. Reset stops the animation, re-enables the
 * originals, destroys the copies, then hides the line.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.Games.G0
{
	[AddComponentMenu("EVDALIX/SLOTS/G0/G000/Line")]
	public class SlotLine : EVDALIX.UI.UIBaseWidget
	{
		/// <summary>
		/// Set by the first Show(true), so later Show(true) calls return 0 without replaying the
		/// keep animation; only ResetLine clears it.
		/// </summary>
		protected bool keepShown;

		protected List<SlotCard> reelCards = new List<SlotCard>();

		/// <summary>
		/// Copies owned by this line, added alongside their originals in reelCards; ResetLineCards
		/// destroys them.
		/// </summary>
		protected List<SlotCard> lineCards = new List<SlotCard>();

		public SlotLine()
		{
		}

		public void Reset()
		{
			ResetAnimation();
			ResetReelCards();
			ResetLineCards();
			ResetLine();
		}

		public void ResetAnimation()
		{
			EVDALIX.Tools.CommonTools.StopAnimation(GetComponent<Animation>());
		}

		public void ResetReelCards()
		{
			foreach (SlotCard reelCard in reelCards)
			{
				EVDALIX.Tools.CommonTools.SetActive(reelCard, true);
			}
			reelCards.Clear();
		}

		public void ResetLineCards()
		{
			foreach (SlotCard lineCard in lineCards)
			{
				Object.Destroy(lineCard.gameObject);
			}
			lineCards.Clear();
		}

		public void ResetLine()
		{
			keepShown = false;
			EVDALIX.Tools.CommonTools.SetActive(this, false);
		}

		public float Activate()
		{
			EVDALIX.Tools.CommonTools.SetActive(this, true);
			return PlayAnimation("REELPLAYER.PayLine.Activate");
		}

		public float Show(bool keep)
		{
			EVDALIX.Tools.CommonTools.SetActive(this, true);
			if (keep)
			{
				if (!keepShown)
				{
					keepShown = true;
					return PlayAnimation("REELPLAYER.PayLine.Show.Keep");
				}
				return 0f;
			}
			return PlayAnimation("REELPLAYER.PayLine.Show");
		}

		public void SelectCard(SlotCard card)
		{
			EVDALIX.Tools.CommonTools.SetActive(this, true);
			SlotCard component = NGUITools.AddChild(base.gameObject, card.gameObject).GetComponent<SlotCard>();
			// The copy keeps the original's world x and y, with z fixed at -1.
			component.transform.position = new Vector3(card.transform.position.x, card.transform.position.y, -1f);
			// Kind is assigned explicitly before Select is called on the copy.
			component.Kind = card.Kind;
			component.Select();
			reelCards.Add(card);
			lineCards.Add(component);
		}

		public float PlayAnimation(string name)
		{
			return EVDALIX.Tools.CommonTools.PlayAnimation(GetComponent<Animation>(), name, 1f);
		}
	}
}
