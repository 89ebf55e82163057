/*
 * Drives a draggable slot-machine lever: vertical drag deltas rotate the lever about its local x
 * axis within a clamped range, and releasing it tweens it back to the rest rotation captured in
 * Awake. While dragging down, a lever-down sound is re-triggered each time the lever travels past
 * a threshold from the last trigger point. Crossing spinEnableAngle arms a spin, and the spin
 * fires on release only if the machine allows spinning. Every frame, a shadow object slides in
 * proportion to how far the lever is from rest and hides past leverShadowShowAngle.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.C0
{
        [AddComponentMenu("EVDALIX/SLOTS/C0/C000/Lever")]
	public class SlotLever : UIBaseWidget
	{
		/// <summary>
		/// Must be assigned, since Awake reads its rotation without a null check.
		/// </summary>
		[SerializeField] protected GameObject lever;
		[SerializeField] protected Animation leverGuideAni;
		[SerializeField] protected GameObject leverShadow;
		[SerializeField] protected Vector2 leverShadowMoveFactor = new Vector2(0.12f, -1.8f);
		[SerializeField] protected float leverShadowShowAngle = 60;
		[SerializeField] protected float dragFactor = 0.34f;
		[SerializeField] protected float minAngle = -20;
		[SerializeField] protected float maxAngle = 80;
		[SerializeField] protected float restoreTime = 1;
		[SerializeField] protected iTween.EaseType restoreEasyType = iTween.EaseType.easeOutBack;
		[SerializeField] protected float spinEnableAngle = 90;
		[SerializeField] protected float leverDownSoundPlayRotationAmount = 5;
		
		protected AudioSource leverDownSoundPlayer;
		protected AudioSource leverUpSoundPlayer;
		protected bool enableLeverSpin;
		/// <summary>
		/// Rest rotation captured in Awake; every rotation amount is measured from it and Restore
		/// returns to it.
		/// </summary>
		protected Vector3 leverRotation = Vector3.zero;
		protected Vector3 leverShadowPos = Vector3.zero;
		/// <summary>
		/// Rotation at the last lever-down sound trigger, so the sound re-arms after each further
		/// leverDownSoundPlayRotationAmount degrees of travel.
		/// </summary>
		protected Vector3 leverDownSoundPlayRotation = Vector3.zero;

                protected SlotMachine Machine { get { return UIBaseLayout<GameMain>.Instance as SlotMachine; } }

		protected override void Awake()
		{
                        base.Awake();

                        leverRotation = lever.transform.localEulerAngles;
                        leverDownSoundPlayRotation = leverRotation;
			if(leverShadow != null)
			{
                                leverShadowPos = leverShadow.transform.localPosition;
			}
		}

		protected virtual void OnDestroy()
		{
                        if(leverDownSoundPlayer != null) leverDownSoundPlayer.Stop();
                        if(leverUpSoundPlayer != null) leverUpSoundPlayer.Stop();
		}

		protected virtual void Update()
		{
                        UpdateLeverShadow();
		}

		protected virtual void OnPress(bool isPressed)
		{
			if(isPressed == false)
			{
                                // Stopping first keeps a single Restore running; this string form
                                // only stops coroutines that were started by name, as they are
                                // here.
                                StopCoroutine("Restore");
                                StartCoroutine("Restore");

				if(enableLeverSpin == true)
				{
                                        if(Machine.IsEnableSpin == true)
                                        {
                                                Machine.OnClickSpin();
                                                SingletonNetwork<Vibration>.Instance.Vibrate(100L, 1);
                                        }

                                        // Cleared whether or not the spin went through, so each
                                        // pull can trigger at most one spin.
                                        enableLeverSpin = false;
                                        Warning(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > Lever Spin: " + Machine.IsEnableSpin.ToString());
				}
			}
		}

		protected void OnDrag(Vector2 delta)
		{
                        // Any drag hides the guide animation.
                        CommonTools.SetActive(leverGuideAni, false);

			if(lever == null)
			{
				return;
			}

                        // A new drag cuts off the lever-up sound started by a previous Restore.
                        if(leverUpSoundPlayer != null)
                        {
                                leverUpSoundPlayer.Stop();
                                leverUpSoundPlayer = null;
                        }

                        StopCoroutine("Restore");
                        iTween.Stop(lever);

                        var eulerAngles = lever.transform.localEulerAngles;
                        var delta_y = delta.y * dragFactor;

                        // Small screens scale the drag up to a 640-pixel reference height, e.g. at
                        // height 480 a delta.y of -10 becomes -10 * 0.34 * 640 / 480 ≈ -4.53
                        // degrees.
                        if(Screen.height < 640 && Screen.height > 0)
                        {
                                delta_y *= 640.0f / Screen.height;
                        }

                        eulerAngles.x  += delta_y;
                        // Wrapping maps Unity's 0..360 Euler value into a signed range so the
                        // minAngle..maxAngle clamp works for negative angles.
                        eulerAngles.x   = NGUIMath.WrapAngle(eulerAngles.x);

                        if(eulerAngles.x < minAngle) eulerAngles.x = minAngle;
                        if(eulerAngles.x > maxAngle) eulerAngles.x = maxAngle;

                        lever.transform.localEulerAngles = eulerAngles;

                        // Only downward drags (negative delta.y) play the lever-down sound.
                        if(delta.y < 0.0f)
                        {
                                if(LeverDownSoundPlayRotationAmount() > leverDownSoundPlayRotationAmount)
                                {
                                        if(leverDownSoundPlayer == null)
                                        {
                                                // The player is created once per pull and reused;
                                                // Restore stops and clears it.
                                                leverDownSoundPlayer = SoundSystem.Instance.PlaySoundEFX(Machine.LeverDownSound, 0.00001f);
                                        }
                                        else if(!leverDownSoundPlayer.isPlaying)
                                        {
                                                leverDownSoundPlayer.Play();
                                        }

                                        leverDownSoundPlayRotation = lever.transform.localEulerAngles;
                                }
                        }

			// The enable sound plays only on the transition into the armed state, not on every
			// drag frame while armed.
			if(LeverRotationAmount() > spinEnableAngle)
			{
				if(enableLeverSpin == false)
				{
                                        var enableLeverSpinSound = SoundSystem.Instance.PlaySoundEFX(Machine.LeverEnableSpinSound);
				}

				enableLeverSpin = true;
			}
		}

                /// <summary>
                /// Absolute wrapped x-angle distance from the rest rotation; 0 when there is no
                /// lever.
                /// </summary>
                protected float LeverRotationAmount()
		{
			if(lever != null)
			{
				return Mathf.Abs(NGUIMath.WrapAngle(lever.transform.localEulerAngles.x) - NGUIMath.WrapAngle(leverRotation.x));
			}

			return 0;
		}

		protected float LeverDownSoundPlayRotationAmount()
		{
			if(lever != null)
			{
				return Mathf.Abs(NGUIMath.WrapAngle(lever.transform.localEulerAngles.x) - NGUIMath.WrapAngle(leverDownSoundPlayRotation.x));
			}

			return 0;
		}

		/// <summary>
		/// Snaps y and z to rest at once and tweens only x, so the lever cannot stay twisted on
		/// other axes.
		/// </summary>
		protected IEnumerator Restore()
		{
                        if(leverDownSoundPlayer != null)
                        {
                                leverDownSoundPlayer.Stop();
                                leverDownSoundPlayer = null;
                        }

			if(lever == null)
			{
				yield break;
			}

                        iTween.Stop(lever);

			lever.transform.localEulerAngles = new Vector3(lever.transform.localEulerAngles.x, leverRotation.y, leverRotation.z);
			iTween.RotateTo(lever, iTween.Hash("islocal", true, "x", leverRotation.x, "time", restoreTime, "easeType", restoreEasyType));

			// The lever-up sound plays only if the lever is more than 5 degrees from rest at
			// release.
			if(LeverRotationAmount() > 5f)
			{
				if(leverUpSoundPlayer == null)
				{
                                        leverUpSoundPlayer = SoundSystem.Instance.PlaySoundEFX(Machine.LeverUpSound, 0.00001f);
				}
			}

			yield return new WaitForSeconds(restoreTime);
			// Forces the exact rest rotation after the tween's duration in case the tween was
			// stopped or overshot.
			lever.transform.localEulerAngles = leverRotation;
		}

		protected void UpdateLeverShadow()
		{
			if(leverShadow != null)
			{
				var amount = LeverRotationAmount();

				// The shadow offset grows linearly with rotation, e.g. 10 degrees with the default
				// factor moves it by (1.2, -18) from its start position.
				if(amount < leverShadowShowAngle)
				{
					leverShadow.SetActive(true);
                                        leverShadow.transform.localPosition = new Vector3(leverShadowPos.x + (amount * leverShadowMoveFactor.x), leverShadowPos.y + (amount * leverShadowMoveFactor.y), leverShadowPos.z);
				}
				else
				{
					leverShadow.SetActive(false);
				}
			}
		}
	}
}
