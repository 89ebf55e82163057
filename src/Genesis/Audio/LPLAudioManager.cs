/*
 * Switches background music between the base-game and bonus loops. Each Play method stops this
 * component's coroutines so only the newest request survives; a coroutine then stops the other
 * loop, waits 3 s for base or 2 s for bonus, and starts its own loop.
 */
using Genesis.Audio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Genesis.Audio
{
	public class LPLAudioManager : EvsaVoAudioManager
	{
		private const string mc_sBaseLoopTrigger = "Music.BaseGame.1";

		private const string mc_sBonusLoopTrigger = "Music.Bonus.Loop";

		private const float mc_fInitialWait = 3f;

		private const float mc_fIntroTime = 2f;

		public override void PlayBaseBGM()
		{
			base.StopAllCoroutines();
			// Started by method name, so renaming RunBGM breaks this without a compile error.
			Coroutine coroutine = StartCoroutine("RunBGM");
		}

		public override void PlayBonusBGM()
		{
			base.StopAllCoroutines();
			Coroutine coroutine = StartCoroutine("RunBonusBGM");
		}

		private IEnumerator RunBGM()
		{
			StopBGM("Music.Bonus.Loop", false);
			yield return new WaitForSeconds(3f);
			PlayBGM("Music.BaseGame.1", true);
		}

		private IEnumerator RunBonusBGM()
		{
			StopBGM("Music.BaseGame.1", false);
			yield return new WaitForSeconds(2f);
			PlayBGM("Music.Bonus.Loop", true);
		}
	}
}
