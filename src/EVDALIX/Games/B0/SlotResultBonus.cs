/*
 * Shows the bonus result widget, plays the bonus intro sound in play mode, then hands control to
 * the special or bonus game, or hides both games and reopens the reels. The widget hides itself
 * within the same PlayResult call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.Tools;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B000/Result BonusGame")]
	public class SlotResultBonus : UIBaseWidget
	{
		protected SlotLogic Logic {
			get {
				return SlotLogic.Instance;
			}
		}

		protected SlotMachine Machine {
			get {
				return GameMain.Instance as SlotMachine;
			}
		}
		
		public void Reset()
		{
			gameObject.SetActive(false);
			// StopCoroutine with a string stops only coroutines that were started by name.
			StopCoroutine("PlayResult");
		}
		
		public IEnumerator PlayResult(bool playMode) {
			gameObject.SetActive(true);

			if (playMode) {
				SoundSystem.Instance.PlaySoundEFX(Machine.BonusGameIntroSound, 0f, false, false, false, 1, 1);
			}

			PlayGame(playMode);

			// Hides the widget right after the handover, so the coroutine finishes one frame later
			// with nothing left on screen.
			Reset();

			yield return null;
		}
		
		protected void PlayGame(bool playMode) {
			// In play mode the reels close and the special game plays if one is running, otherwise
			// the bonus game. Outside play mode both games hide and the reels reopen.
			if (playMode) {
				Machine.ReelPlayer.Close();
				
				if (Machine.IsRunSpecialGame) {
					Machine.SpecialGame.PlayGame();
				}
				else {
					Machine.BonusGame.PlayGame();
				}
			}
			else {
				if (Machine.BonusGame != null) {
					Machine.BonusGame.gameObject.SetActive(false);
				}
				
				if (Machine.SpecialGame != null) {
					Machine.SpecialGame.gameObject.SetActive(false);
				}
				
				Machine.ReelPlayer.Open();
			}
		}
		
		protected void OnClickClose() {
			GetComponent<Animation>().Stop();
		}
		
		protected virtual void Update() {
			if (Input.GetKeyUp(KeyCode.Space)) {
				OnClickClose();
			}
		}
	}
}
