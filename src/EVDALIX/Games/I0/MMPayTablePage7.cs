/*
 * Paytable page that swaps one sprite through the listed screenshot names every two seconds while
 * active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I001/PayTable Page 7")]
	public class MMPayTablePage7 : SlotPayTablePage
	{
		#region Constants
		protected const float mc_fDisplayTime = 2f;
		#endregion

		[SerializeField]
		protected List<string> screenShots;

		[SerializeField]
		protected UISprite activeShot;

		protected int m_nCurrentIndex;

		public override void OnActivate()
		{
			if(null != screenShots)
			{
				if(screenShots.Count > 0)
				{
					if(null != activeShot)
					{
						// The first shot shows at once. The coroutine's first change comes after
						// the 2 s wait.
						m_nCurrentIndex = 0;
						activeShot.spriteName = screenShots[m_nCurrentIndex];

						StartCoroutine("RotateScreens");
					}
				}
			}
		}

		public override void OnDeactivate()
		{
			// Stopping by name matches the string StartCoroutine. The index restarts at 0 on the
			// next activation.
			StopCoroutine("RotateScreens");
		}

		protected IEnumerator RotateScreens()
		{
			if(null == activeShot)
			{
				yield break;
			}

			if(null == screenShots)
			{
				yield break;
			}

			// Fewer than two shots need no rotation, so the first one stays shown.
			if(screenShots.Count < 2)
			{
				yield break;
			}

			while(true)
			{
				yield return new WaitForSeconds(mc_fDisplayTime);

				m_nCurrentIndex++;
				// With three shots the index runs 1, 2, 0, 1.
				m_nCurrentIndex = m_nCurrentIndex % screenShots.Count;

				activeShot.spriteName = screenShots[m_nCurrentIndex];
			}
		}
	}
}
