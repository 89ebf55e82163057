/*
 * Plays the bonus-game result panel. PlayResult opens it and waits for the open animation. It then
 * switches into or out of the bonus game either before or after the close animation, as
 * gameLaunchingMode selects, and hides the panel. Pressing Space stops the animation, which ends
 * the open wait early.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.UI;
using EVDALIX.Tools;

namespace EVDALIX.Games.A0
{
	[AddComponentMenu("EVDALIX/SLOTS/A0/A000/Result BonusGame")]
	public class SlotResultBonus : UIBaseWidget
	{
		public enum GameLaunchingMode
		{
			AfterOpen, AfterClose
		}

		#region variable

		[SerializeField]
		protected GameLaunchingMode gameLaunchingMode = GameLaunchingMode.AfterClose;

		#endregion

		#region accessor
		
		protected SlotLogic Logic
		{
			get { return SlotLogic.Instance; }
		}
		
		protected SlotMachine Machine
		{
			get { return GameMain.Instance as SlotMachine; }
		}

		#endregion

		#region collaboration

		public void Reset()
		{
			CommonTools.SetActive(gameObject, false);

			// Stopping by name only affects a PlayResult started through StartCoroutine with that
			// same string.
			StopCoroutine("PlayResult");
		}
		
		public IEnumerator PlayResult(bool playMode)
		{
			CommonTools.SetActive(gameObject, true);
			GetComponent<Animation>().Play("RESULT.Bonus.Open");
			
			// The loop waits at least one frame, and ends once the open clip finishes or
			// OnClickClose stops it.
			do
			{
				yield return null;
			}
			while (GetComponent<Animation>().isPlaying);

			if (gameLaunchingMode == GameLaunchingMode.AfterOpen)
			{
				PlayGame(playMode);
			}

			GetComponent<Animation>().Play("RESULT.Bonus.Close");
			
			yield return new WaitForSeconds(GetComponent<Animation>().GetClip("RESULT.Bonus.Close").length);
			
			if (gameLaunchingMode == GameLaunchingMode.AfterClose)
			{
				PlayGame(playMode);
			}

			Reset ();
		}

		protected void PlayGame(bool playMode)
		{
			// True hides the spin UI and reels and starts the bonus game. False brings the spin UI
			// and reel player back and replays the reel player's Show.
			if (playMode)
			{
				Machine.UISpin.gameObject.SetActive(false);
				Machine.ReelPlayer.gameObject.SetActive(false);

				Machine.BonusGame.gameObject.SetActive(true);
				Machine.BonusGame.PlayGame();
			}
			else
			{
				Machine.UISpin.gameObject.SetActive(true);
				Machine.BonusGame.gameObject.SetActive(false);

				Machine.ReelPlayer.gameObject.SetActive(true);
				Machine.ReelPlayer.Show();
			}
		}

		protected void OnClickClose()
		{
			GetComponent<Animation>().Stop();
		}

		protected virtual void Update()
		{
			if (Input.GetKeyUp(KeyCode.Space))
			{
				OnClickClose();
			}
		}

		#endregion
	}
}
