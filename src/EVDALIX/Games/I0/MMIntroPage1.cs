/*
 * First intro page, played as two steps. On activation the scatter clip plays once beside the
 * first localized text. Its last-frame trigger plays the transition clips, swaps to the second
 * text and plays the circle clip once. The circle's last-frame trigger asks the parent MMIntro to
 * advance, so SetParent must run first, which MMIntro.Show does. Deactivation stops and hides
 * every clip.
 */
using UnityEngine;
using System.Collections.Generic;

using GAF.Core;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I001/Intro Page 1")]
	public class MMIntroPage1 : SlotIntroPage
	{
		[SerializeField]
		protected List<GAFMovieClip> transitionObjects;

		[SerializeField]
		protected GAFMovieClip scatterObject;

		[SerializeField]
		protected GAFMovieClip circleObject;

		[SerializeField]
		protected string text1LocalKey = "SLOT.I001.Intro.1";

		[SerializeField]
		protected UILabel text1;

		[SerializeField]
		protected string text2LocalKey = "SLOT.I001.Intro.2";

		[SerializeField]
		protected UILabel text2;

		protected MMIntro cParent;

		protected int m_nTriggerID;

		protected override void Awake()
		{
			base.Awake();

			if(null != scatterObject)
			{
				// Hooks the scatter clip's final frame, so the end of its single play drives the
				// next step.
				scatterObject.addTrigger(OnScatterFinished, scatterObject.getFramesCount()-1);
			}

			if(null != circleObject)
			{
				circleObject.addTrigger(OnCircleFinished, circleObject.getFramesCount()-1);
			}
		}

		public void SetParent(MMIntro parent)
		{
			cParent = parent;
		}

		public override void OnActivate()
		{			
			if(transitionObjects != null && transitionObjects.Count > 0)
			{
				foreach(var clip in transitionObjects)
				{
					if(null == clip)
					{
						continue;
					}

					clip.gameObject.SetActive(true);
					clip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
					// Stopped but not played. The transition clips wait here until
					// OnScatterFinished plays them.
					clip.stop();
				}
			}

			if(null != scatterObject)
			{
				scatterObject.gameObject.SetActive(true);
				scatterObject.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
				scatterObject.stop();
				scatterObject.play();
			}

			if(null != circleObject)
			{
				// Hidden until the scatter ends.
				circleObject.gameObject.SetActive(false);
			}
			if(null != text1)
			{
				text1.text = LocalizationSystem.Instance.Localize(text1LocalKey);
				text1.gameObject.SetActive(true);
			}

			if(null != text2)
			{
				text2.text = LocalizationSystem.Instance.Localize(text2LocalKey);
				// Filled now but kept hidden until the scatter ends.
				text2.gameObject.SetActive(false);
			}
		}

		protected void OnScatterFinished(GAFInternal.Core.GAFBaseClip c)
		{
			if(transitionObjects != null && transitionObjects.Count > 0)
			{
				foreach(var clip in transitionObjects)
				{
					if(null == clip)
					{
						continue;
					}

					clip.gameObject.SetActive(true);
					clip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
					clip.stop();
					clip.play();
				}
			}

			if(null != text1)
			{
				text1.gameObject.SetActive(false);
			}

			if(null != text2)
			{
				text2.gameObject.SetActive(true);
			}

			if(null != circleObject)
			{
				circleObject.gameObject.SetActive(true);
				circleObject.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
				circleObject.stop();
				circleObject.play();
			}
			else
			{
				// With no circle clip there is no trigger to wait for, so the page advances
				// straight away.
				OnCircleFinished(null);
			}
		}

		protected void OnCircleFinished(GAFInternal.Core.GAFBaseClip c)
		{
			// Does nothing when no parent is set or the page object is inactive, so a late trigger
			// from a hidden page does not move the intro.
			if(cParent != null && gameObject.activeSelf)
			{
				cParent.GoNextPage();
			}
		}

		public override void OnDeactivate()
		{	
			StopAllCoroutines();
			TurnOff();
		}

		protected void TurnOff()
		{
			if(transitionObjects != null && transitionObjects.Count > 0)
			{
				foreach(var clip in transitionObjects)
				{
					if(null == clip)
					{
						continue;
					}

					clip.stop();
					clip.gameObject.SetActive(false);
				}
			}
			if(null != scatterObject)
			{
				scatterObject.stop();
				scatterObject.gameObject.SetActive(false);
			}

			if(null != circleObject)
			{
				circleObject.stop();
				circleObject.gameObject.SetActive(false);
			}
		}
	}
}
