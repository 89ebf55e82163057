/*
 * Blinks a sprite between its on and off names at random intervals. ChangeLight flips the sprite,
 * picks the next wait and starts LightTimer. After the wait, LightTimer sets isDirty so that the
 * next Update flips the sprite again.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.UI;


namespace EVDALIX.Games.G0
{
	[AddComponentMenu("EVDALIX/SLOTS/G0/G002/Light Bulb")]
	public class G002LightBulb : UIBaseWidget
	{
		[SerializeField]
		protected UISprite sprite;

		[SerializeField]
		protected int maxSecondsActive = 4;

		[SerializeField]
		protected int minSecondsActive = 1;

		[SerializeField]
		protected int maxSecondsInactive = 4;

		[SerializeField]
		protected int minSecondsInactive = 1;

		[SerializeField]
		protected string ONSpriteName = "bulb-on";

		[SerializeField]
		protected string OFFSpriteName = "bulb-off";

		protected int waitTime;

		protected bool isDirty;

		protected void Start()
		{
			// Without a sprite the cycle never starts, because only a LightTimer started by
			// ChangeLight sets isDirty.
			if (sprite != null)
			{
				// Set the initial light state.
				ChangeLight();
			}
		}

		protected void Update()
		{
			if (isDirty)
			{
				ChangeLight();
				isDirty = false;
			}
		}

		protected void ChangeLight()
		{
			int newWaitTime;
			string newSpriteName;

			// Start opposite of current and go.
			if (sprite.spriteName == OFFSpriteName)
			{
				newSpriteName = ONSpriteName;
				newWaitTime = GetSecondsToWait(true);
			}
			else
			{
				newSpriteName = OFFSpriteName;
				newWaitTime = GetSecondsToWait(false);
			}

			// Set waitTime here so that the animated value can get it.
			waitTime = newWaitTime;
			sprite.spriteName = newSpriteName;

			StartCoroutine("LightTimer");
		}

		protected void Destroy()
		{
			StopCoroutine("LightTimer");
		}

		protected IEnumerator LightTimer()
		{
			yield return new WaitForSeconds(waitTime);

			isDirty = true;
		}

		protected int GetSecondsToWait(bool isActive)
		{
			int from = (isActive ? minSecondsActive : minSecondsInactive);
			int to = (isActive ? maxSecondsActive : maxSecondsInactive);

			// The int overload of Random.Range excludes its upper bound, so min 1 and max 4 give
			// 1, 2 or 3 seconds.
			int secondsToWait = Random.Range(from, to);
			return secondsToWait;
		}
	}
}
