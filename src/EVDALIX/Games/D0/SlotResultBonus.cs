/*
 * Shows the bonus result banner and waits for its open animation. It then launches the bonus game,
 * before or after the close animation as gameLaunchingMode says, and hides itself. Pressing Space
 * stops the open animation early and ends the wait.
 */
using UnityEngine;
using System.Collections;

using EVDALIX.UI;
using EVDALIX.Tools;

namespace EVDALIX.Games.D0
{
	[AddComponentMenu ("EVDALIX/SLOTS/D0/D000/Result Bonus")]
	public class SlotResultBonus : UIBaseWidget
	{
		public enum GameLaunchingMode
		{
			AfterOpen,
			AfterClose
		}

		[SerializeField] protected GameLaunchingMode gameLaunchingMode = GameLaunchingMode.AfterClose;

		protected SlotLogic Logic { get { return SlotLogic.Instance; } }
		protected SlotMachine Machine { get { return GameMain.Instance as SlotMachine; } }

		public void Reset()
		{
			CommonTools.SetActive( gameObject, false );
			// A string StopCoroutine only stops a PlayResult started by name.
			StopCoroutine( "PlayResult" );
		}

		public IEnumerator PlayResult(bool playMode = true)
		{
			CommonTools.SetActive(gameObject, true);
			GetComponent<Animation>().Play("RESULT.Bonus.Open");
			SoundSystem.Instance.PlaySoundEFX(Machine.BonusShotIntroSound);
			
			// Waits at least one frame, then until Open ends or OnClickClose cuts it short.
			do
				yield return null;
			while (GetComponent<Animation>().isPlaying);

			if (gameLaunchingMode == GameLaunchingMode.AfterOpen)
				PlayGame(playMode);

			GetComponent<Animation>().Play("RESULT.Bonus.Close");
			yield return new WaitForSeconds(GetComponent<Animation>().GetClip("RESULT.Bonus.Close").length);

			if (gameLaunchingMode == GameLaunchingMode.AfterClose)
				PlayGame(playMode);

			Reset();
		}

		public void PlayGame(bool playMode)
		{
			// With playMode false no bonus game starts; the ambient sound is only switched back
			// on.
			if (playMode)
			{
				CommonTools.SetActive(Machine.AmbientSoundObject, false);
				Machine.BonusShot.PlayGame();
			}
			else
				CommonTools.SetActive(Machine.AmbientSoundObject, true);
		}
		
		protected void OnClickClose()
		{
			GetComponent<Animation>().Stop();
		}

		protected virtual void Update()
		{
			if (Input.GetKeyUp(KeyCode.Space))
				OnClickClose();
		}
	}
}
