/*
 * Shows a pay line with its winning cards drawn above it. SelectCard clones a reel card as a child
 * of the line, hides the original, and records both, so Reset can destroy the clones and re-show
 * the originals before hiding the line. Show and Activate play named clips and return their length
 * so callers can wait for them to finish.
 */
using UnityEngine;
using System.Collections.Generic;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.C0
{
        [AddComponentMenu("EVDALIX/SLOTS/C0/C000/Line")]
	public class SlotLine : UIBaseWidget
	{
                /// <summary>
                /// Set once the keep-show clip has played, so repeated Show(true) calls do not
                /// restart it until ResetLine clears it.
                /// </summary>
                protected bool keepShown;

		/// <summary>
		/// Original reel cards hidden by SelectCard; each is re-shown on reset.
		/// </summary>
		protected List<SlotCard> reelCards = new List<SlotCard>();
                /// <summary>
                /// Clones parented to this line; each is destroyed on reset.
                /// </summary>
                protected List<SlotCard> lineCards = new List<SlotCard>();

		public void Reset()
		{
                        ResetAnimation();
                        ResetReelCards();
                        ResetLineCards();
                        ResetLine();
		}

		public void ResetAnimation()
		{
			if(GetComponent<Animation>() != null)
			{
				GetComponent<Animation>().Stop();
			}
		}

		public void ResetReelCards()
		{
			for(int i = 0; i < reelCards.Count; i++)
			{
				CommonTools.SetActive(reelCards[i], true);
			}

			// The list is cleared after re-showing so the next win starts empty.
			reelCards.Clear();
		}

		public void ResetLineCards()
		{
			for(int i = 0; i < lineCards.Count; i++)
			{
				Destroy(lineCards[i].gameObject);
			}

			lineCards.Clear();
		}

                public void ResetLine()
		{
                        keepShown = false;
                        CommonTools.SetActive(gameObject, false);
		}

                public float Activate()
		{
                        CommonTools.SetActive(gameObject, true);
			return PlayAnimation("REELPLAYER.PayLine.Activate");
		}

                public float Show(bool keep)
		{
                        CommonTools.SetActive(gameObject, true);

			if(keep == true)
			{
				if(keepShown == false)
				{
                                        keepShown = true;
					return PlayAnimation("REELPLAYER.PayLine.Show.Keep");
				}
			}
			else
			{
				return PlayAnimation("REELPLAYER.PayLine.Show");
			}

			// Reached only when the line is already kept shown, so no new clip plays and the wait
			// is zero.
			return 0;
		}

                public void SelectCard(SlotCard card)
		{
                        CommonTools.SetActive(gameObject, true);

                        var lineCard = NGUITools.AddChild(gameObject, card.gameObject).GetComponent<SlotCard>();

                        // World position is copied so the clone sits exactly over the hidden reel
                        // card.
                        lineCard.transform.position = card.transform.position;
                        lineCard.Kind = card.Kind;
                        lineCard.Select();

                        CommonTools.SetActive(card, false);

                        reelCards.Add(card);
                        lineCards.Add(lineCard);
		}

		/// <summary>
		/// Returns the clip's length in seconds, or 0 when there is no Animation component or no
		/// clip with that name, so callers can always use the result as a wait time.
		/// </summary>
		public float PlayAnimation(string name)
		{
			if(GetComponent<Animation>() == null)
			{
				return 0;
			}

			var clip = GetComponent<Animation>().GetClip(name);

			if(clip == null)
			{
				return 0;
			}

			// Stopping first restarts the clip from the beginning even if it is already playing.
			GetComponent<Animation>().Stop();
			GetComponent<Animation>().Play(name);

			return clip.length;
		}
	}
}
