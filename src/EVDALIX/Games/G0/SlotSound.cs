/*
 * Holds the G0 slot's sound settings as one layout instance, which other components reach through
 * UIBaseLayout<SlotSound>.Instance. Each entry is a SoundInfo that pairs a clip with a volume and
 * can play itself through the shared SoundSystem. The public properties expose and replace the
 * serialized entries directly, and the intro, background music, spin, scatter, bonus, win-tier and
 * card sounds are all set in the Inspector.
 */
using UnityEngine;
using EVDALIX.UI;

namespace EVDALIX.Games.G0
{
	[AddComponentMenu ("EVDALIX/SLOTS/G0/G000/Sound")]
	public class SlotSound : UIBaseLayout<SlotSound>
	{
		/// <summary>
		/// Serializable so each entry shows as a clip and volume pair in the Inspector.
		/// </summary>
		[System.Serializable]
		public class SoundInfo
		{
			public AudioClip clip;
			/// <summary>
			/// Defaults to full volume for entries that are never adjusted.
			/// </summary>
			public float volume = 1.0f;

			public AudioSource Play()
			{
				// Plays the clip with the configured volume. Callers that read .clip and call
				// PlaySoundEFX themselves, as the result and bonus widgets do, never read this
				// volume.
				return SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(this.clip, 0f, false, false, false, this.volume);
			}
		}

		/// <summary>
		/// Each field is exposed by a matching property of the same name, so changing a field's
		/// type or name means changing its property too.
		/// </summary>
		[SerializeField] protected SoundInfo	introSound;
		[SerializeField] protected SoundInfo	reelPlayBGM;
		[SerializeField] protected SoundInfo	freeSpinPlayBGM;
		[SerializeField] protected SoundInfo	bonusGamePlayBGMAlt;
		[SerializeField] protected SoundInfo	bonusGamePlayBGM;

		/// <summary>
		/// Arrays hold several variants for one event. Entries may be missing if none are set in
		/// the Inspector.
		/// </summary>
		[SerializeField] protected SoundInfo[]	feverMadeSound;
		[SerializeField] protected SoundInfo	spinStopSound;
		[SerializeField] protected SoundInfo	feverWheelSound;
		
		[SerializeField] protected SoundInfo	scatterMadeSound;
		[SerializeField] protected SoundInfo	scatterFreeSpinIntroSound;

		[SerializeField] protected SoundInfo	bonusMadeSound;
		[SerializeField] protected SoundInfo	bonusItemPickingSound;
		
		[SerializeField] protected SoundInfo	spinWheelSound;
		[SerializeField] protected SoundInfo	lineMadeSound;

		/// <summary>
		/// Three separate win-tier sounds; SlotResultWin picks one by win tier and may loop it.
		/// </summary>
		[SerializeField] protected SoundInfo	bigWinSound;
		[SerializeField] protected SoundInfo	superWinSound;
		[SerializeField] protected SoundInfo	megaWinSound;

		[SerializeField] protected SoundInfo[]	cardSounds;
		
		protected static SlotSound	instance;

		public SoundInfo IntroSound
		{
			get { return introSound; }
			set { introSound = value; }
		}

		public SoundInfo ReelPlayBGM
		{
			get { return reelPlayBGM; }
			set { reelPlayBGM = value; }
		}

		public SoundInfo FreeSpinPlayBGM
		{
			get { return freeSpinPlayBGM; }
			set { freeSpinPlayBGM = value; }
		}

		public SoundInfo BonusGamePlayBGMAlt
		{
			get { return bonusGamePlayBGMAlt; }
			set { bonusGamePlayBGMAlt = value; }
		}

		public SoundInfo BonusGamePlayBGM
		{
			get { return bonusGamePlayBGM; }
			set { bonusGamePlayBGM = value; }
		}

		public SoundInfo[] FeverMadeSound
		{
			get { return feverMadeSound; }
			set { feverMadeSound = value; }
		}

		public SoundInfo SpinStopSound
		{
			get { return spinStopSound; }
			set { spinStopSound = value; }
		}

		public SoundInfo FeverWheelSound
		{
			get { return feverWheelSound; }
			set { feverWheelSound = value; }
		}

		public SoundInfo ScatterMadeSound
		{
			get { return scatterMadeSound; }
			set { scatterMadeSound = value; }
		}

		public SoundInfo ScatterFreeSpinIntroSound
		{
			get { return scatterFreeSpinIntroSound; }
			set { scatterFreeSpinIntroSound = value; }
		}

		public SoundInfo BonusMadeSound
		{
			get { return bonusMadeSound; }
			set { bonusMadeSound = value; }
		}

		public SoundInfo BonusItemPickingSound
		{
			get { return bonusItemPickingSound; }
			set { bonusItemPickingSound = value; }
		}

		public SoundInfo SpinWheelSound
		{
			get { return spinWheelSound; }
			set { spinWheelSound = value; }
		}

		public SoundInfo LineMadeSound
		{
			get { return lineMadeSound; }
			set { lineMadeSound = value; }
		}

		public SoundInfo BigWinSound
		{
			get { return bigWinSound; }
			set { bigWinSound = value; }
		}

		public SoundInfo SuperWinSound
		{
			get { return superWinSound; }
			set { superWinSound = value; }
		}

		public SoundInfo MegaWinSound
		{
			get { return megaWinSound; }
			set { megaWinSound = value; }
		}

		public SoundInfo[] CardSounds
		{
			get { return cardSounds; }
			set { cardSounds = value; }
		}
	}
}
