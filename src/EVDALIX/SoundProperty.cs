/*
 * Serializable bundle of sound playback options passed to SoundSystem.PlaySound; volume and pitch
 * default to 1.
 */
using UnityEngine;
using System;

namespace EVDALIX {

	[Serializable]
	public class SoundProperty {
		public SoundType SoundType;
		public AudioClip AudioClip;
		public bool Loop;
		public float Delay;
		public float FadeInTime;
		public float FadeOutTime;
		public float Volume = 1.0f;
		public float Pitch = 1.0f;
	} // class

} // namespace
