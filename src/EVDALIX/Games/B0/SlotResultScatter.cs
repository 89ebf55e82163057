/*
 * Shows the free spin count popup. PlayResult sets the count, plays the intro sound and, when
 * showingFx is set, waits for the open clip and then the close clip. OnClickClose, from the button
 * or the Space key, stops the open clip early so the close clip follows. PlayTicker only refreshes
 * the displayed count.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using EVDALIX.UI;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B000/Result Scatter(FreeSpin)")]
	public class SlotResultScatter : UIBaseWidget
	{
		[SerializeField]
		protected UISpriteText spriteText;
		
		[SerializeField]
		protected UIButton startButton;
		
		[SerializeField]
		protected Animation showingFx;
		
		protected override void Awake()
		{
			base.Awake();

			if (spriteText == null) {
				Error(MethodInfo.GetCurrentMethod().Name + " > [Sprite Text] must not be empty");
			}
		}
		
		/// <summary>
		/// The count most recently written to spriteText.
		/// </summary>
		public int LastCount { get; set; }
		
		protected SlotMachine Machine {
			get {
				return GameMain.Instance as SlotMachine;
			}
		}

		public void Reset()
		{
			spriteText.Reset();
			
			if (startButton != null) {
				startButton.isEnabled = true;
			}
			
			gameObject.SetActive(false);
		}
		
		protected void UpdateCount(int freeSpinCount) {
			LastCount = freeSpinCount;
			spriteText.Text = freeSpinCount.ToString();
		}
		
		public IEnumerator PlayResult(int freeSpinCount) {
			// A negative count shows nothing and ends the coroutine at once.
			if (freeSpinCount < 0) {
				yield break;
			}
			
			gameObject.SetActive(true);
			
			UpdateCount(freeSpinCount);
			SoundSystem.Instance.PlaySoundEFX(Machine.ScatterFreeSpinIntroSound, 0f, false, false, false, 1, 1);
			
			if (showingFx != null) {
				showingFx.Play("RESULT.Scatter.Open");
				
				// Waits frame by frame while showingFx plays. OnClickClose stops it early, which
				// ends the wait and moves on to the close clip.
				while (showingFx.isPlaying) {
					yield return null;
				}
				
				showingFx.Play("RESULT.Scatter.Close");
				yield return new WaitForSeconds(showingFx.GetClip("RESULT.Scatter.Close").length);
			}
		}
		
		public void PlayTicker(int freeSpinCount) {
			// Negative counts display as 0, and no sound or animation plays.
			if (freeSpinCount < 0) {
				freeSpinCount = 0;
			}
			
			gameObject.SetActive(true);

			UpdateCount(freeSpinCount);
		}
		
		protected void OnClickClose(GameObject button) {
			// Disabling startButton blocks repeat clicks until Reset enables it again. The Space
			// key calls this with a null button.
			if (startButton != null) {
				startButton.isEnabled = false;
			}
			
			if (showingFx != null) {
				showingFx.Stop();
			}
		}
		
		protected virtual void Update() {
			if (Input.GetKeyUp(KeyCode.Space)) {
				OnClickClose(null);
			}
		}
	}
}
