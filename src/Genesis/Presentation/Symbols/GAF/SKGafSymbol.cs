/*
 * Adds an optional win sound, played whenever the symbol's animation plays, and turns off the
 * trembling animator when the symbol leaves the reel.
 */
using UnityEngine;
using GAF;
using GAF.Core;
using Genesis.Audio;

namespace Genesis.Presentation.Symbols.GAF
{
	public class SKGafSymbol : GAFSymbol
	{
		[SerializeField]
		public Animator TremblingController;
		[SerializeField]
		string WinSoundTrigger;

		public override void Play(bool bLoop)
		{
			base.Play (bLoop);

			// An empty trigger plays no sound, and a missing audio manager is skipped.
			if (string.IsNullOrEmpty(WinSoundTrigger))
			{
				return;
			}
			AudioManager audioManager = AudioManager.Get();
			if (null != audioManager)
			{
				audioManager.Play(WinSoundTrigger);
			}
		}

		public override void offReel()
		{
			if (TremblingController.enabled)
			{
				TremblingController.enabled = false;
			}
		}
	}
}
