/*
 * Plays a tiered big-win presentation. StartBigWin divides the win by the total bet, counts how
 * many thresholds in BigWinRatios that ratio reaches, and starts one of four level coroutines.
 * Each level coroutine raises BigWinStart, plays a sound, shows the win amount, starts the title
 * coroutine alongside, waits for the coin shower coroutine, then raises BigWinComplete.
 * m_BigWinDelay comes from the title animator's current state length and sets both how long the
 * title holds and how many steps the money count-up takes. StopBigWin cancels every coroutine and
 * hides all parts, and Awake calls it so the display starts hidden.
 */
using EVDALIX.UI;
using Genesis.Audio;
using Genesis.Presentation.Wincycle.BigWin;
using System;
using System.Collections;
using UnityEngine;

namespace EVDALIX.Games.I0
{
	/// <summary>大獎演出控制</summary>
	public class TWBigWinController : BigWinController
	{
		/// <summary>大型贏分動畫</summary>
		[SerializeField]
		private Animator amiBigWinTitle;
		/// <summary>彩金(錢)</summary>
		[SerializeField]
		private UIMoneySpriteText UIMoney;
		/// <summary>演出的金幣</summary>
		[SerializeField]
		private ParticleSystem CoinEmitter;
		/// <summary>演出的相機</summary>
		[SerializeField]
		private Camera camPresentation;
		/// <summary>Texture</summary>
		[SerializeField]
		private UITexture texPresentation;
		/// <summary>啟動</summary>
		/// <returns>true：贏分大於最低門檻、false：贏分小於最低門檻 </returns>
		public override bool StartBigWin(long nWin, long nTotalBet)
		{
			// A zero total bet with a positive win gives infinity, which reaches every threshold;
			// 0 divided by 0 gives NaN, which fails every comparison, so nothing plays and the
			// method returns false.
			var fRatio = (float)nWin / (float)nTotalBet;
			var iIndex = -1;

			// The index is the number of thresholds reached minus one, not a search position. With
			// ratios 10, 25, 50 and a ratio of 30, two thresholds pass, so iIndex is 1 and level 1
			// plays.
			for (int iI = 0; iI < BigWinRatios.Count; iI++)
			{
				if (fRatio >= BigWinRatios[iI])
				{
					iIndex++;
				}
			}
			
			if(iIndex >= 0)
			{
				if(amiBigWinTitle != null)
				{
					amiBigWinTitle.gameObject.SetActive(true);
					// The delay is read when the title object is switched on, so it is twice the
					// length of whatever state the animator is in then. For example, a 1.5 s state
					// gives 3 s.
					m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2.0f;	//動畫 * 2 = 撥放時間
				}
			}

			switch (iIndex)
			{
				case 0:
					StartCoroutine(BigWinLevel0(nWin, nTotalBet));
					break;
				case 1:
					StartCoroutine(BigWinLevel1(nWin, nTotalBet));
					break;
				case 2:
					StartCoroutine(BigWinLevel2(nWin, nTotalBet));
					break;
				case 3:
					StartCoroutine(BigWinLevel3(nWin, nTotalBet));
					break;
			}

			return iIndex >= 0;
		}

		/// <summary>重設</summary>
		private void Awake()
		{
			// This fixed 2 s is added on top of m_BigWinDelay in GetBigWinDelay.
			m_BigWinTitleStopDelay = 2;
			if (amiBigWinTitle != null)
			{
				amiBigWinTitle.StopPlayback();
				m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2.0f;
			}
			if (null != CoinEmitter)
				CoinEmitter.Stop();
			// Calling StopBigWin here switches off the camera, texture and title and clears the
			// money before anything plays.
			StopBigWin();
		}

		/// <summary>停止</summary>
		public override void StopBigWin()
		{
			// This also cancels a running level coroutine, so BigWinComplete is not raised when a
			// presentation is stopped early.
			StopAllCoroutines();
			if (null != CoinEmitter)
				CoinEmitter.Stop();
			if (camPresentation != null)
				camPresentation.enabled = false;
			if (texPresentation != null)
				texPresentation.enabled = false;
			if (amiBigWinTitle != null)
			{
				amiBigWinTitle.gameObject.SetActive(false);
				amiBigWinTitle.Stop();
			}
			ShowWinBigNumber(false, 0);
		}

		#region BigWim Fields
		/// <summary>等級0</summary>
		private abstract class Level0
		{
			/// <summary>
			/// Each level holds its coin shower seconds, the animator state name, the seconds the
			/// title stays after stopping, and the audio key.
			/// </summary>
			public const float CoinShowerTime = 2.0f;
			public const string AnimationName = "BigWin";
			public const float TitleStayTime = 0.5f;
			public const string Sound = "Win.BigWin";
		}
		/// <summary>等級1</summary>
		private abstract class Level1
		{
			public const float CoinShowerTime = 4.0f;
			public const string AnimationName = "ExtremeBigWin";
			public const float TitleStayTime = 2.0f;
			public const string Sound = "Win.ExtremeBigWin";
		}
		/// <summary>等級2</summary>
		private abstract class Level2
		{
			public const float CoinShowerTime = 5.0f;
			public const string AnimationName = "UltraExtremeBigWin";
			public const float TitleStayTime = 2.0f;
			public const string Sound = "Win.UltraBigWin";
		}
		/// <summary>等級3</summary>
		private abstract class Level3
		{
			/// <summary>
			/// Level 3 differs from level 2 only by its longer coin shower.
			/// </summary>
			public const float CoinShowerTime = 6.0f;
			public const string AnimationName = "UltraExtremeBigWin";
			public const float TitleStayTime = 2.0f;
			public const string Sound = "Win.UltraBigWin";
		}
		#endregion

		/// <summary>金幣雨動畫建立</summary>
		/// <param name="fSeconds"></param>
		/// <returns></returns>
		private IEnumerator RunCoinShower(float fSeconds)
		{
			// Without an emitter it still waits the full time, so the level coroutine raises
			// BigWinComplete on the same schedule.
			if (null == CoinEmitter)
			{
				yield return new WaitForSeconds(fSeconds);
				yield break;
			}
			CoinEmitter.Play();
			//選染高畫質
			if (camPresentation != null)
				camPresentation.enabled = true;
			if (texPresentation != null)
				texPresentation.enabled = true;
			yield return new WaitForSeconds(fSeconds);

			CoinEmitter.Stop();
			// The extra second lets coins already emitted finish before the camera and texture
			// turn off. With an emitter, a level 0 shower therefore lasts 2 + 1 = 3 s.
			yield return new WaitForSeconds(1.0f);    // wait until CoinParticle alive
			if (camPresentation != null)
				camPresentation.enabled = false;
			if (texPresentation != null)
				texPresentation.enabled = false;
		}

		/// <summary>等級0入口</summary>
		/// <param name="nWin"></param>
		/// <param name="nTotalBet"></param>
		/// <returns></returns>
		private IEnumerator BigWinLevel0(long nWin, long nTotalBet)
		{
			// The event is copied to a local before the null check and the call.
			var eventHandler = BigWinStart;
			if(eventHandler != null)
				eventHandler(this, EventArgs.Empty);

			AudioManager audio = AudioManager.Get();
			if (null != audio)
				audio.Play(Level0.Sound);

			ShowWinBigNumber(true, nWin);
			StartCoroutine(BigWinTitleController(Level0.AnimationName, Level0.TitleStayTime));
			// Only the shower is awaited. The title coroutine runs on its own, so BigWinComplete
			// can fire before or after the title hides. For example, with a 3 s delay at level 1,
			// the title hides at 5 s and the shower ends at 5 s.
			yield return StartCoroutine(RunCoinShower(Level0.CoinShowerTime));
			
			eventHandler = BigWinComplete;
			if (eventHandler != null)
				eventHandler(this, EventArgs.Empty);
		}
		/// <summary>等級1入口</summary>
		/// <param name="nWin"></param>
		/// <param name="nTotalBet"></param>
		/// <returns></returns>
		private IEnumerator BigWinLevel1(long nWin, long nTotalBet)
		{
			var eventHandler = BigWinStart;
			if (eventHandler != null)
				eventHandler(this, EventArgs.Empty);

			AudioManager audio = AudioManager.Get();
			if (null != audio)
				audio.Play(Level1.Sound);

			ShowWinBigNumber(true, nWin);
			StartCoroutine(BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime));
			yield return StartCoroutine(RunCoinShower(Level1.CoinShowerTime));

			eventHandler = BigWinComplete;
			if (eventHandler != null)
				eventHandler(this, EventArgs.Empty);
		}
		/// <summary>等級2入口</summary>
		/// <param name="nWin"></param>
		/// <param name="nTotalBet"></param>
		/// <returns></returns>
		private IEnumerator BigWinLevel2(long nWin, long nTotalBet)
		{
			var eventHandler = BigWinStart;
			if (eventHandler != null)
				eventHandler(this, EventArgs.Empty);

			AudioManager audio = AudioManager.Get();
			if (null != audio)
				audio.Play(Level2.Sound);

			ShowWinBigNumber(true, nWin);
			StartCoroutine(BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime));
			yield return StartCoroutine(RunCoinShower(Level2.CoinShowerTime));

			eventHandler = BigWinComplete;
			if (eventHandler != null)
				eventHandler(this, EventArgs.Empty);
		}

		/// <summary>等級3入口</summary>
		/// <param name="nWin"></param>
		/// <param name="nTotalBet"></param>
		/// <returns></returns>
		private IEnumerator BigWinLevel3(long nWin, long nTotalBet)
		{
			var eventHandler = BigWinStart;
			if (eventHandler != null)
				eventHandler(this, EventArgs.Empty);

			AudioManager audio = AudioManager.Get();
			if (null != audio)
				audio.Play(Level3.Sound);

			ShowWinBigNumber(true, nWin);
			StartCoroutine(BigWinTitleController(Level3.AnimationName, Level3.TitleStayTime));
			yield return StartCoroutine(RunCoinShower(Level3.CoinShowerTime));

			eventHandler = BigWinComplete;
			if (eventHandler != null)
				eventHandler(this, EventArgs.Empty);
		}

		/// <summary>文字撥放</summary>
		/// <param name="animationName"></param>
		/// <param name="titleStayTime"></param>
		/// <returns></returns>
		private IEnumerator BigWinTitleController(string animationName, float titleStayTime)
		{
			if (amiBigWinTitle != null)
			{
				amiBigWinTitle.Play(animationName);
				// The title plays for m_BigWinDelay, stops, stays for titleStayTime, then hides
				// along with the money.
				yield return new WaitForSeconds(m_BigWinDelay);
				amiBigWinTitle.Stop();
				yield return new WaitForSeconds(titleStayTime);
				amiBigWinTitle.gameObject.SetActive(false);
				ShowWinBigNumber(false, 0);
			}
			else
			{
				// Without a title animator it only waits one frame and the money stays shown.
				yield return 0;
			}
		}

		/// <summary>取得可撥放時間</summary>
		/// <returns></returns>
		public override float GetBigWinDelay()
		{
			// For example, a 3 s title delay gives 3 + 2 = 5 s.
			return m_BigWinDelay + m_BigWinTitleStopDelay;
		}

		/// <summary>大字體秀出彩金</summary>
		/// <param name="isActive"></param>
		/// <param name="money"></param>
		protected override void ShowWinBigNumber(bool isActive, long money)
		{
			if (UIMoney != null)
			{
				// Reset runs on every call, so a call with isActive false only clears the money.
				UIMoney.Reset();
				if (isActive)
				{
					// Two thirds of the delay divided by 0.04 gives the step count. For example, a
					// delay of 3 gives (3 - 1) / 0.04 = 50.
					UIMoney.UpdateCount = (int)((m_BigWinDelay - m_BigWinDelay / 3) / 0.04f);
					UIMoney.Money = money;
				}
			}
		}
	}
}
