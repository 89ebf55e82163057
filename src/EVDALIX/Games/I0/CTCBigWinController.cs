/*
 * Plays a tiered big-win celebration. StartBigWin picks a level by comparing the win-to-bet ratio
 * with the inherited BigWinRatios, shows the title animator and starts one of four level
 * coroutines. Each level coroutine raises BigWinStart, plays its sound and shows the win amount.
 * It then runs the title sequence alongside an awaited coin shower and finally raises
 * BigWinComplete. m_BigWinDelay comes from the title animator's current state length and sets the
 * title timing, the money counter speed and GetBigWinDelay. StopBigWin halts every coroutine at
 * once and hides all pieces, so a stopped celebration never raises BigWinComplete.
 */
namespace EVDALIX.Games.I0
{
	using EVDALIX.UI;
	using Genesis.Audio;
	using Genesis.Presentation.Wincycle.BigWin;
	using System;
	using System.Collections;
	using UnityEngine;

	public class CTCBigWinController : BigWinController
	{
		/// <summary>
		/// Timing, animation and sound settings for level 0, with Level1 to Level3 holding the same
		/// for higher levels; Level2 and Level3 share animation and sound and differ only in coin
		/// shower length.
		/// </summary>
		private abstract class Level0
		{
			public const float CoinShowerTime = 2f;
			public const string AnimationName = "CTC_BigWin";
			public const float TitleStayTime = 0.5f;
			public const string Sound = "Win.BigWin";
		}

		private abstract class Level1
		{
			public const float CoinShowerTime = 4f;
			public const string AnimationName = "CTC_ExtremeBigWin";
			public const float TitleStayTime = 2f;
			public const string Sound = "Win.ExtremeBigWin";
		}

		private abstract class Level2
		{
			public const float CoinShowerTime = 5f;
			public const string AnimationName = "CTC_UltraExtremeBigWin";
			public const float TitleStayTime = 2f;
			public const string Sound = "Win.UltraBigWin";
		}

		private abstract class Level3
		{
			public const float CoinShowerTime = 6f;
			public const string AnimationName = "CTC_UltraExtremeBigWin";
			public const float TitleStayTime = 2f;
			public const string Sound = "Win.UltraBigWin";
		}

		[SerializeField]
		private Animator amiBigWinTitle;
		[SerializeField]
		private UIMoneySpriteText UIMoney;
		[SerializeField]
		private ParticleSystem CoinEmitter;
		[SerializeField]
		private Camera camPresentation;
		[SerializeField]
		private UITexture texPresentation;

		public override bool StartBigWin(long nWin, long nTotalBet)
		{
			// Both values are cast to float before dividing, so a zero bet gives infinity for a
			// positive win and NaN for a zero win; NaN makes every comparison below false, so the
			// loop never breaks.
			float fWinRatio = (float)nWin / (float)nTotalBet;
			int iLevel = -1;
			// iLevel counts the thresholds passed before the first one the ratio falls below; with
			// ratios 10, 25, 50, 100 and a win of 300 on a bet of 10, ratio 30 passes 10 and 25,
			// stops at 50 and gives level 1.
			for (int i = 0; i < BigWinRatios.Count; i++)
			{
				if (fWinRatio < BigWinRatios[i])
					break;

				++iLevel;
			}

			if (iLevel >= 0)
			{
				// Play Big Win Title
				if (null != amiBigWinTitle)
				{
					amiBigWinTitle.gameObject.SetActive(true);
					// The delay is read again here because the title object has just been
					// activated; it is twice the length of the animator's current state on layer
					// 0.
					m_BigWinDelay =
						amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2;
				}
			}

			// Only levels 0 to 3 start a coroutine; level -1 means no big win, and false is
			// returned.
			switch (iLevel)
			{
				case 0: StartCoroutine(BigWinLevel0(nWin, nTotalBet));	break;
				case 1:	StartCoroutine(BigWinLevel1(nWin, nTotalBet));	break;
				case 2:	StartCoroutine(BigWinLevel2(nWin, nTotalBet));	break;
				case 3:	StartCoroutine(BigWinLevel3(nWin, nTotalBet));	break;
			}

			return iLevel >= 0;
		}

		private void Awake()
		{
			// Added to m_BigWinDelay by GetBigWinDelay.
			m_BigWinTitleStopDelay = 2f;

			if (null != amiBigWinTitle)
			{
				amiBigWinTitle.StopPlayback();
				m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2;
			}

			if (null != CoinEmitter)
				CoinEmitter.Stop();

			// Leaves the controller with the title, number, camera and texture all hidden from the
			// start.
			StopBigWin();
		}

		public override void StopBigWin()
		{
			// Stop Running Coroutine
			StopAllCoroutines();
			if (null != CoinEmitter)
				CoinEmitter.Stop();
			if (null != camPresentation)
				camPresentation.enabled = false;
			if (null != texPresentation)
				texPresentation.enabled = false;

			if (null != amiBigWinTitle)
			{
				amiBigWinTitle.gameObject.SetActive(false);
				amiBigWinTitle.Stop();
			}
			ShowWinBigNumber(false, 0);
		}

		/// <summary>
		/// The presentation camera and texture are enabled only when a coin emitter exists; the
		/// extra second after stopping emission keeps them on while particles already emitted are
		/// still alive, so the shower takes fSeconds plus one second, or just fSeconds without an
		/// emitter.
		/// </summary>
		private IEnumerator RunCoinShower(float fSeconds)
		{
			if (null != CoinEmitter)
			{
				CoinEmitter.Play();
				if (null != camPresentation)
					camPresentation.enabled = true;
				if (null != texPresentation)
					texPresentation.enabled = true;

				yield return new WaitForSeconds(fSeconds);

				CoinEmitter.Stop();
				yield return new WaitForSeconds(1f);

				if (null != camPresentation)
					camPresentation.enabled = false;
				if (null != texPresentation)
					texPresentation.enabled = false;
			}
			else
			{
				yield return new WaitForSeconds(fSeconds);
			}
		}

		private IEnumerator BigWinLevel0(long nWin, long nTotalBet)
		{
			if (null != this.BigWinStart)
				this.BigWinStart(this, EventArgs.Empty);

			var audioManager			= AudioManager.Get();
			if (null != audioManager)
				audioManager.Play(Level0.Sound);			

			ShowWinBigNumber(true, nWin);
			// The title sequence runs alongside and is not awaited, so BigWinComplete follows the
			// coin shower alone, here 2 plus 1 seconds with an emitter.
			Coroutine moveCoinsProc		= StartCoroutine(BigWinTitleController(Level0.AnimationName, Level0.TitleStayTime));
			yield return StartCoroutine(RunCoinShower(Level0.CoinShowerTime));
			
			if (null != this.BigWinComplete)
				this.BigWinComplete(this, EventArgs.Empty);
		}

		private IEnumerator BigWinLevel1(long nWin, long nTotalBet)
		{
			if (null != this.BigWinStart)
				this.BigWinStart(this, EventArgs.Empty);

			var audioManager			= AudioManager.Get();
			if (null != audioManager)
				audioManager.Play(Level1.Sound);

			ShowWinBigNumber(true, nWin);
			Coroutine moveCoinsProc		= StartCoroutine(BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime));
			yield return StartCoroutine(RunCoinShower(Level1.CoinShowerTime));

			if (null != this.BigWinComplete)
				this.BigWinComplete(this, EventArgs.Empty);
		}

		private IEnumerator BigWinLevel2(long nWin, long nTotalBet)
		{
			if (null != this.BigWinStart)
				this.BigWinStart(this, EventArgs.Empty);

			var audioManager			= AudioManager.Get();
			if (null != audioManager)
				audioManager.Play(Level2.Sound);

			ShowWinBigNumber(true, nWin);
			Coroutine moveCoinsProc		= StartCoroutine(BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime));
			yield return StartCoroutine(RunCoinShower(Level2.CoinShowerTime));

			if (null != this.BigWinComplete)
				this.BigWinComplete(this, EventArgs.Empty);
		}

		private IEnumerator BigWinLevel3(long nWin, long nTotalBet)
		{
			if (null != this.BigWinStart)
				this.BigWinStart(this, EventArgs.Empty);

			var audioManager			= AudioManager.Get();
			if (null != audioManager)
				audioManager.Play(Level3.Sound);

			ShowWinBigNumber(true, nWin);
			Coroutine moveCoinsProc		= StartCoroutine(BigWinTitleController(Level3.AnimationName, Level3.TitleStayTime));
			yield return StartCoroutine(RunCoinShower(Level3.CoinShowerTime));

			if (null != this.BigWinComplete)
				BigWinComplete(this, EventArgs.Empty);
		}

		/// <summary>
		/// Plays the given state, waits m_BigWinDelay, stops the animator, keeps the title for
		/// titleStayTime more, then hides it and the win number; without an animator it only yields
		/// one frame.
		/// </summary>
		private IEnumerator BigWinTitleController(string animationName, float titleStayTime)
		{
			if (null != amiBigWinTitle)
			{
				amiBigWinTitle.Play(animationName);
				yield return new WaitForSeconds(m_BigWinDelay);

				amiBigWinTitle.Stop();
				yield return new WaitForSeconds(titleStayTime);
				amiBigWinTitle.gameObject.SetActive(false);
				ShowWinBigNumber(false, 0);
			}
			else
			{
				yield return 0;
			}
		}

		public override float GetBigWinDelay()
		{
			// With a 3-second title delay this returns 3 + 2 = 5 seconds.
			return m_BigWinDelay + m_BigWinTitleStopDelay;
		}

		protected override void ShowWinBigNumber(bool isActive, long money)
		{
			if (null != UIMoney)
			{
				UIMoney.Reset();

				if (isActive)
				{
					// Two thirds of the title delay divided by 0.04 and truncated to int; a
					// 3-second delay gives (3 - 1) / 0.04 = 50.
					UIMoney.UpdateCount = (int)((m_BigWinDelay - m_BigWinDelay / 3.0f) / 0.04f);
					UIMoney.Money = money;
				}
			}
		}
	}
}
