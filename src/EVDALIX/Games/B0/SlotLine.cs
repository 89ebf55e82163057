/*
 * Shows one pay line over the slot reels. SelectCard hides a reel card and puts a selected copy of
 * it on the line. Show, Activate and PlayAnimation start named clips and return the clip length in
 * seconds, so callers can wait for them. Reset stops the animation, reactivates the hidden reel
 * cards, destroys the copies and hides the line.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B000/Line")]
	public class SlotLine : EVDALIX.UI.UIBaseWidget
	{
		/// <summary>
		/// Set by the first Show(true), so later Show(true) calls return 0 without replaying. Only
		/// ResetLine clears it.
		/// </summary>
		protected bool keepShown = false;

		/// <summary>
		/// reelCards and lineCards grow together, one pair per SelectCard call.
		/// </summary>
		protected List<SlotCard> reelCards = new List<SlotCard>();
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
			if (GetComponent<Animation>() != null)
			{
				GetComponent<Animation>().Stop();
			}
		}

		public void ResetReelCards()
		{
			for (int i = 0; i < reelCards.Count; ++i)
			{
				reelCards[i].gameObject.SetActive(true);
			}

			reelCards.Clear();
		}

		public void ResetLineCards()
		{
			for (int i = 0; i < lineCards.Count; ++i)
			{
				GameObject.Destroy(lineCards[i].gameObject);
			}

			lineCards.Clear();
		}

		public void ResetLine()
		{
			keepShown = false;
			gameObject.SetActive(false);
		}

		public float Activate()
		{
			gameObject.SetActive(true);

			return PlayAnimation("REELPLAYER.PayLine.Activate");
		}

		public float Show(bool keep)
		{
			gameObject.SetActive(true);

			if (keep)
			{
				if (!keepShown)
				{
					keepShown = true;
					return PlayAnimation("REELPLAYER.PayLine.Show.Keep");
				}

				return 0.0f;
			}
			else
			{
				return PlayAnimation("REELPLAYER.PayLine.Show");
			}
		}

		public void SelectCard(SlotCard card)
		{
			gameObject.SetActive(true);

			SlotCard lineCard = NGUITools.AddChild(gameObject, card.gameObject).GetComponent<SlotCard>();

			lineCard.transform.position = new Vector3(card.transform.position.x, card.transform.position.y, -0.5f);
			lineCard.Kind = card.Kind;
			lineCard.Select();

			// Hiding the original leaves only the copy visible. ResetReelCards reactivates it.
			card.gameObject.SetActive(false);

			reelCards.Add(card);
			lineCards.Add(lineCard);
		}

		public float PlayAnimation(string name)
		{
			// Returns 0 seconds when there is no Animation component or no clip with that name.
			if (GetComponent<Animation>() == null)
			{
				return 0.0f;
			}

			AnimationClip clip = GetComponent<Animation>().GetClip(name);

			if (clip == null)
			{
				return 0.0f;
			}

			GetComponent<Animation>().Stop();
			bool isPlay = GetComponent<Animation>().Play(name); 

			return clip.length;
		}
	}
}
