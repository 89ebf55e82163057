/*
 * Component that plays its SoundProperty through SoundSystem on request or on enable, and keeps
 * the returned AudioSource as a handle for stopping it.
 */
using UnityEngine;

namespace EVDALIX {
	[AddComponentMenu("EVDALIX/FX/Sound Player")]
	public class SoundPlayer : MonoBehaviour {

		[SerializeField]
		SoundProperty property = new SoundProperty();
		public SoundProperty Property {
			get { return property; }
			set { property = value; }
		}

		[SerializeField] bool playOnEnable = false;
		[SerializeField] bool stopOnDisable = false;
		AudioSource audioSource = null;

		protected virtual void OnEnable() {
			if (playOnEnable)
				Play();
		}

		protected virtual void OnDisable() {
			if (stopOnDisable)
				Stop();
		}

		/// <summary>
		/// Any sound this component still holds is stopped first, so one component drives at most
		/// one sound.
		/// </summary>
		public void Play() {
			if (audioSource != null)
				Stop();

			audioSource = SingletonNetwork<SoundSystem>.Instance.PlaySound(property);
		}

		public void Stop() {
			if (audioSource != null) {
				// Fades out over the property's FadeOutTime.
				SingletonNetwork<SoundSystem>.Instance.StopSound(property.SoundType, audioSource, property.FadeOutTime);
				audioSource = null;
			}
		}

		public bool IsPlay() {
			if (audioSource != null)
				return audioSource.isPlaying;
			return false;
		}

	} // class

} // namespace
