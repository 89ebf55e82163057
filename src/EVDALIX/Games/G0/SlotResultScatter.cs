/*
 * Shows the scatter free-spin result panel with a spin count and an "Nx" multiplier, plays the
 * intro voice, and runs the open and close clips as a coroutine. Pressing Space, or the close
 * handler, stops the clip, which ends whichever wait is running. The panel is hidden only by
 * Reset, so it stays active after PlayResult finishes. Animation events call the public trigger
 * methods to play sounds and switch character clips.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.UI;
using EVDALIX.ELTATEC.SlotMachineG0;
using EVDALIX.Tools;

namespace EVDALIX.Games.G0
{
	[AddComponentMenu ("EVDALIX/SLOTS/G0/G000/Result Scatter")]
	public class SlotResultScatter : UIBaseWidget
	{
		[SerializeField] protected UISpriteText	spriteText;
		[SerializeField] protected UILabel		multiplierText;
		[SerializeField] protected GameObject	startButton;
		[SerializeField] protected Animation	showingFx;
		[SerializeField] protected Animation	characterFx;

		protected SlotSound Sound
		{
			get { return UIBaseLayout<SlotSound>.Instance; }
		}

		protected SlotMachine Machine
		{
			get	{ return UIBaseLayout<GameMain>.Instance as SlotMachine; }
		}

		/// <summary>
		/// Holds the last count passed to UpdateSpinCount, so it can be read after the panel's text
		/// has changed.
		/// </summary>
		public int LastSpinCount { get; set; }

		//==============================================================
		// Public Methods:
		//==============================================================
		public void Reset ()
		{
			if (spriteText != null)
				spriteText.Reset();

			if (startButton != null)
				CommonTools.SetButtonEnable(startButton, true);

			// Hides the panel after clearing the count text and re-enabling the start button.
			CommonTools.SetActive(this, false);
		}

		public void UpdateSpinCount (int count)
		{
			CommonTools.SetActive(this, true);

			//Store
			LastSpinCount = count;

			if (spriteText != null)
				spriteText.Text = count.ToString();
		}

		public void UpdateMultiplier (int multiplier)
		{
			CommonTools.SetActive(this, true);

			if (multiplierText != null)
				multiplierText.text = multiplier + "x";
		}

		/// <summary>
		/// Coroutine that activates the panel and shows count and multiplier. A negative count
		/// leaves the panel visible but skips the text, the sound and both clips.
		/// </summary>
		public IEnumerator PlayResult (int count, int multiplier)
		{
			CommonTools.SetActive(this, true);

			if (count < 0)
				yield break;
			
			UpdateSpinCount(count);
			UpdateMultiplier(multiplier);

            // The intro voice starts even when there is no showingFx to animate.
            AudioSource daftVoice = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.ScatterFreeSpinIntroSound.clip, 0, false, false, false, 1, 1);
			
			if(showingFx != null)
			{
				showingFx.Play("RESULT.Scatter.Open");
				
				// Waits frame by frame. Stopping the Animation ends this wait early, and the Close
				// clip then still plays.
				while(showingFx.isPlaying)
					yield return null;

				showingFx.Play("RESULT.Scatter.Close");
				
				while(showingFx.isPlaying)
					yield return null;
			}
		}

		//==============================================================
		// Protected Methods:
		//==============================================================
		protected void OnClickClose (GameObject button)
		{
			if (startButton != null)
				CommonTools.SetButtonEnable(startButton, false);

			if (showingFx != null)
				showingFx.Stop();
		}

		/// <summary>
		/// The Space key releases the same stop as clicking close, passing a null button.
		/// </summary>
		protected virtual void Update ()
		{
			if (Input.GetKeyUp(KeyCode.Space))
				OnClickClose(null);
		}
		
		//==============================================================
		// Public Methods: Animation Events
		//==============================================================
		public virtual void PlaySoundFX (AudioClip sound)
		{
			SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(sound, 0f, false, false, false, 1f, 1f);
		}

		public virtual void TriggerCharacterFX ()
		{
			if (characterFx != null)
			{
				// The current clip is stopped first so the queued start clip plays at once and the
				// ambient clip follows it.
				characterFx.Stop();

				AnimationState state = characterFx.PlayQueued("CHARACTER.FreeSpinStart");

				state = characterFx.PlayQueued("CHARACTER.Ambient");
			}
		}

		public virtual void TriggerCharacterAnimation (string clip)
		{
			if (characterFx != null)
			{
				characterFx.Stop();

				// Play returns false when the clip name is not on the component.
				bool played = characterFx.Play(clip);
			}
		}

		public virtual void TriggerPlaySound (AudioClip sound)
		{
			PlaySoundFX(sound);
		}
	}
}
