/*
 * Second intro page that alternates between two parts in a loop. Part 1 shows the first index, one
 * localized text and the scatter clips. Part 2 shows the second index, the paytable, another text
 * and the transition symbols. Each part's coroutine waits 0.8 s, stops its clips, waits 0.3 s more
 * and plays them once. The last-frame trigger picks the next part: part 1 ending leads to part 2,
 * and part 2 ending schedules part 1 after 1.5 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GAF.Core;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I001/Intro Page 2")]
	public class MMIntroPage2 : SlotIntroPage
	{
		[SerializeField]
		protected GameObject part1Root;
		[SerializeField]
		protected GameObject part2Root;

		[SerializeField]
		protected List<GAFMovieClip> scatterObjects;

		[SerializeField]
		protected UISprite index1;
		[SerializeField]
		protected UISprite index2;

		[SerializeField]
		protected UILabel text1;
		[SerializeField]
		protected UILabel text2;

		[SerializeField]
		protected GameObject paytable;

		[SerializeField]
		protected List<GAFMovieClip> objTransitionSymbols;

		protected override void Awake()
		{
			base.Awake();

			// Only the first clip of each list is hooked, so a part advances when that clip ends,
			// whatever the others are doing.
			if(null != scatterObjects)
			{
				if(scatterObjects.Count > 0)
				{
					var clip = scatterObjects[0];
					clip.addTrigger(OnAnimationFinished, clip.getFramesCount()-1);
				}
			}

			if(null != objTransitionSymbols)
			{
				if(objTransitionSymbols.Count > 0)
				{
					var clip = objTransitionSymbols[0];
					clip.addTrigger(OnAnimationFinished, clip.getFramesCount()-1);
				}
			}
		}

		public override void OnActivate()
		{
			ShowPart1();
		}

		public override void OnDeactivate()
		{
			// Drops the pending ShowPart1 and the part coroutines before hiding, so nothing
			// re-shows the page after it leaves.
			CancelInvoke();
			StopAllCoroutines();

			HidePart1();
			HidePart2();
		}

		protected void OnAnimationFinished(GAFInternal.Core.GAFBaseClip c)
		{
			// part1Root stays active until ResetPart2 turns it off, so its state tells which part
			// just ended.
			if(part1Root.gameObject.activeSelf)
			{
				ShowPart2();
			}
			else
			{
				Invoke("ShowPart1", 1.5f);
			}
		}

		protected void ShowPart1()
		{
			// Drops a ShowPart1 still pending from Invoke, so an early call is not repeated 1.5 s
			// later.
			CancelInvoke();

			part1Root.SetActive(true);
			part2Root.SetActive(false);
			paytable.gameObject.SetActive(false);

			index1.gameObject.SetActive(true);
			index2.gameObject.SetActive(false);

			// Ends a running ResetPart2 first, so its delayed steps cannot overwrite part 1.
			StopAllCoroutines();
			StartCoroutine("ResetPart1");
		}

		protected void ShowPart2()
		{
			StopAllCoroutines();
			Coroutine coResult = StartCoroutine("ResetPart2");
		}

		protected IEnumerator ResetPart2()
		{			
			yield return new WaitForSeconds(0.8F);

			part1Root.SetActive(false);
			part2Root.SetActive(true);
			index1.gameObject.SetActive(false);
			index2.gameObject.SetActive(true);
			paytable.gameObject.SetActive(true);

			if(null != text1)
			{
				text1.gameObject.SetActive(false);
			}

			if(null != text2)
			{
				text2.text = LocalizationSystem.Instance.Localize("SLOT.I001.Intro.4");
				text2.gameObject.SetActive(true);
			}

			if(null != objTransitionSymbols)
			{
				if(objTransitionSymbols.Count > 0)
				{
					foreach(var symbol in objTransitionSymbols)
					{
						symbol.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						symbol.stop();
					}

					yield return new WaitForSeconds(0.3F);

					foreach(var symbol in objTransitionSymbols)
					{
						symbol.gameObject.SetActive(true);
						symbol.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						symbol.play();
					}
				}
				else
				{
					// With an empty list no trigger will fire. part1Root is already off, so this
					// call schedules part 1. A null list skips both branches, and the cycle stops
					// here.
					OnAnimationFinished(null);
				}
			}
		}

		protected IEnumerator ResetPart1()
		{
			yield return new WaitForSeconds(0.8F);

			if(null != text1)
			{
				text1.text = LocalizationSystem.Instance.Localize("SLOT.I001.Intro.3");
				text1.gameObject.SetActive(true);
			}

			if(null != text2)
			{
				text2.gameObject.SetActive(false);
			}

			if(null != scatterObjects)
			{
				if(scatterObjects.Count > 0)
				{
					foreach(var obj in scatterObjects)
					{
						obj.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						obj.stop();
					}

					yield return new WaitForSeconds(0.3F);

					foreach(var obj in scatterObjects)
					{
						obj.gameObject.SetActive(true);
						obj.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						obj.play();
					}
				}
				else
				{
					// Empty scatter list: part1Root is active, so this goes straight to part 2.
					OnAnimationFinished(null);
				}
			}
		}

		protected void HidePart1()
		{
			part1Root.SetActive(false);

			foreach(var obj in scatterObjects)
			{
				obj.stop();
				obj.gameObject.SetActive(false);
			}
		}

		protected void HidePart2()
		{
			part2Root.SetActive(false);

			foreach(var symbol in objTransitionSymbols)
			{
				symbol.stop();
				symbol.gameObject.SetActive(false);
			}
		}
	}
}
