/*
 * Turns a slider drag into a lever animation. SetPos drives the Blend parameter, and LeverBack
 * starts a timed blend back to zero. During the blend back, Update ignores the drag; while
 * dragging, Update raises the start and spin-enable events as thresholds are crossed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using EVDALIX.Tools;

namespace EVDALIX.Games.H0
{
	public class Lever : LinkedEventBase
	{
		[SerializeField]
		public UnityEvent linkedEventSpinEnable;

		[SerializeField]
		public UnityEvent linkedEventLeverBack;

		[SerializeField]
		private GameObject laver = null;

		[SerializeField]
		private float backBlendTime = 0;

		[SerializeField]
		private float blackSoundLine = 0;

		[SerializeField]
		private float spinEnableLine = 0;

		[SerializeField]
		private float downSoundPos = 0;

		[SerializeField]
		private Animator animator = null;

		[SerializeField]
		private Slider slider = null;

		private float spinPos;

		private float downPos;

		private bool leverBack;

		private float startTime;

		private bool shake;

		private bool enableSound;

		public void SetPos(float value)
		{
			if (leverBack)
				return;

			spinPos = value;
			animator.SetFloat("Blend", value);
		}

		public void LeverBack()
		{
			leverBack = true;
			startTime = Time.time;
			slider.value = 0;

			// Released past blackSoundLine, the lever raises linkedEventLeverBack and arms a shake
			// for when it comes to rest. Released past spinEnableLine, it also ends the linked
			// event.
			if (blackSoundLine <= spinPos)
			{
				shake = true;
				linkedEventLeverBack.Invoke();
			}

			if (spinEnableLine <= spinPos)
				OnLinkedEndEvent();
		}

		private void Update()
		{
			if (leverBack)
			{
				spinPos = CommonTools.BlendLeaner(spinPos, 0, startTime, backBlendTime);

				animator.SetFloat("Blend", spinPos);

				// Within 0.02 of zero the blend snaps to rest and dragging takes over again.
				if (spinPos <= 0.02f)
				{
					if (shake)
						animator.SetTrigger("Shake");

					shake = false;
					leverBack = false;
					spinPos = 0;
				}
			}
			else
			{
				// With downSoundPos 0.1 and downPos 0, moving past 0.1 fires the start event and
				// moves downPos there. Pulling back lowers downPos again.
				if (spinPos > downPos + downSoundPos)
				{
					downPos = spinPos;
					OnLinkedStartEvent();
				}
				else if (spinPos < downPos)
				{
					downPos = spinPos;
				}

				if (spinEnableLine <= spinPos)
				{
					// Fires once per crossing; falling below the line re-arms it.
					if (enableSound == false)
					{
						enableSound = true;
						linkedEventSpinEnable.Invoke();
					}
				}
				else
				{
					enableSound = false;
				}
			}
		}
	}
}
