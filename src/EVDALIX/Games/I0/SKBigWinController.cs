/*
 * Plays a four-tier big-win presentation. StartBigWin turns the win into a multiple of the total
 * bet, counts how many of the base class's BigWinRatios that multiple meets, and starts the
 * matching level coroutine. Each level raises BigWinStart, plays a sound, shows the amount, runs
 * the title coroutine alongside a timed coin shower, and raises BigWinComplete once the shower
 * returns. StopBigWin cancels every coroutine on this component and hides the camera, texture,
 * title and amount; Awake runs it so the view starts hidden. m_BigWinDelay, read from the title
 * animator's state length, times the title and sets the amount's UpdateCount.
 */
using Genesis.Audio;
using System;
using System.Collections;
using UnityEngine;
namespace EVDALIX.Games.I0
{
	public class SKBigWinController : Genesis.Presentation.Wincycle.BigWin.BigWinController
	{
		/// <summary>
		/// Per-tier coin shower seconds, title animator state, title hold seconds and sound event.
		/// </summary>
		private abstract class Level0
		{
			public const float CoinShowerTime = 2f;

			public const string AnimationName = "BigWin";

			public const float TitleStayTime = 0.5f;

			public const string Sound = "Win.BigWin";
		}

		private abstract class Level1
		{
			public const float CoinShowerTime = 4f;

			public const string AnimationName = "ExtremeBigWin";

			public const float TitleStayTime = 1.5f;

			public const string Sound = "Win.ExtremeBigWin";
		}

		private abstract class Level2
		{
			public const float CoinShowerTime = 5f;

			public const string AnimationName = "UltraExtremeBigWin";

			public const float TitleStayTime = 1.5f;

			public const string Sound = "Win.UltraBigWin";
		}

		private abstract class Level3
		{
			public const float CoinShowerTime = 6f;

			public const string AnimationName = "UltraExtremeBigWin";

			public const float TitleStayTime = 1.5f;

			public const string Sound = "Win.UltraBigWin";
		}

		[SerializeField]
		private Animator amiBigWinTitle;

		[SerializeField]
		private EVDALIX.UI.UIMoneySpriteText UIMoney;

		[SerializeField]
		private ParticleSystem CoinEmitter;

		[SerializeField]
		private Camera camPresentation;

		[SerializeField]
		private UITexture texPresentation;

		/// <summary>
		/// Set when a level coroutine begins; cleared when the coin shower finishes or StopBigWin
		/// runs.
		/// </summary>
		private bool bIsPlaying;

		public bool m_bIsPlaying
		{
			get
			{
				return bIsPlaying;
			}
			set
			{
				bIsPlaying = value;
			}
		}

		public override bool StartBigWin(long nWin, long nTotalBet)
		{
			// Cancels any tier still running, including its shower, before a new one is chosen.
			base.StopAllCoroutines();
			// A 500 win on a 20 bet gives 25; a zero bet makes the float division yield infinity,
			// which meets every threshold.
			float num = (float)nWin / (float)nTotalBet;
			int num2 = -1;
			int i = 0;
			// Counts every threshold met rather than stopping at the first: with ratios 10, 25,
			// 50, a multiple of 25 meets two and picks tier 1, while a multiple of 5 meets none
			// and leaves -1.
			while (i < Genesis.Presentation.Wincycle.BigWin.BigWinController.BigWinRatios.Count)
			{
				if (num >= Genesis.Presentation.Wincycle.BigWin.BigWinController.BigWinRatios[i])
				{
					num2++;
				}
				i++;
			}
			// Resets m_BigWinDelay to one length of the title's current state, replacing the
			// doubled value Awake set.
			if (num2 >= 0 && (UnityEngine.Object)amiBigWinTitle != (UnityEngine.Object)null)
			{
				amiBigWinTitle.gameObject.SetActive(true);
				m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length;
			}
			switch (num2)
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
			return num2 >= 0;
		}

		private void Awake()
		{
			m_BigWinTitleStopDelay = 2f;
			if ((UnityEngine.Object)amiBigWinTitle != (UnityEngine.Object)null)
			{
				amiBigWinTitle.StopPlayback();
				// Starts at twice the current state length, for example 2.4 s for a 1.2 s state,
				// until StartBigWin recomputes it.
				m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2f;
			}
			if (null != CoinEmitter)
				CoinEmitter.Stop();
			StopBigWin();
		}

		public override void StopBigWin()
		{
			base.StopAllCoroutines();
			if (null != CoinEmitter)
				CoinEmitter.Stop();
			bIsPlaying = false;
			if ((UnityEngine.Object)camPresentation != (UnityEngine.Object)null)
			{
				camPresentation.enabled = false;
			}
			if ((UnityEngine.Object)texPresentation != (UnityEngine.Object)null)
			{
				texPresentation.enabled = false;
			}
			if ((UnityEngine.Object)amiBigWinTitle != (UnityEngine.Object)null)
			{
				amiBigWinTitle.gameObject.SetActive(false);
				amiBigWinTitle.Stop();
			}
			ShowWinBigNumber(false, 0L);
		}

		/// <summary>
		/// With an emitter the shower lasts fSeconds plus one more second before the camera and
		/// texture turn off, so a 5 s shower takes 6 s; without one it only waits fSeconds.
		/// </summary>
		private IEnumerator RunCoinShower(float fSeconds)
		{
			if (null == CoinEmitter)
			{
				yield return new WaitForSeconds(fSeconds);
				yield break;
			}
			CoinEmitter.Play();
			if ((UnityEngine.Object)camPresentation != (UnityEngine.Object)null)
			{
				camPresentation.enabled = true;
			}
			if ((UnityEngine.Object)texPresentation != (UnityEngine.Object)null)
			{
				texPresentation.enabled = true;
			}
			yield return new WaitForSeconds(fSeconds);
			CoinEmitter.Stop();
			yield return new WaitForSeconds(1f);
			if ((UnityEngine.Object)camPresentation != (UnityEngine.Object)null)
			{
				camPresentation.enabled = false;
			}
			if ((UnityEngine.Object)texPresentation != (UnityEngine.Object)null)
			{
				texPresentation.enabled = false;
			}
			// bIsPlaying is also cleared in StopBigWin, which stops this shower early.
			bIsPlaying = false;
		}

		/// <summary>
		/// Tier 0 holds the title 0.5 s after its animation and raises BigWinComplete once the 2 s
		/// shower and its extra second end; the title coroutine is not awaited.
		/// </summary>
		private IEnumerator BigWinLevel0(long nWin, long nTotalBet)
		{
			bIsPlaying = true;
			EventHandler<EventArgs> bigWinStart = base.BigWinStart;
			if (bigWinStart != null)
			{
				bigWinStart(this, EventArgs.Empty);
			}
			AudioManager instance = AudioManager.Get();
			if (null != instance)
			{
				instance.Play("Win.BigWin");
			}
			ShowWinBigNumber(true, nWin);
			StartCoroutine(BigWinTitleController("BigWin", 0.5f));
			yield return StartCoroutine(RunCoinShower(2f));
			bigWinStart = base.BigWinComplete;
			if (bigWinStart != null)
			{
				bigWinStart(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Same sequence as tier 0 with the ExtremeBigWin title, a 1.5 s hold and a 4 s shower.
		/// </summary>
		private IEnumerator BigWinLevel1(long nWin, long nTotalBet)
		{
			bIsPlaying = true;
			EventHandler<EventArgs> bigWinStart = base.BigWinStart;
			if (bigWinStart != null)
			{
				bigWinStart(this, EventArgs.Empty);
			}
			AudioManager instance = AudioManager.Get();
			if (null != instance)
			{
				instance.Play("Win.ExtremeBigWin");
			}
			ShowWinBigNumber(true, nWin);
			Coroutine coroutine = StartCoroutine(BigWinTitleController("ExtremeBigWin", 1.5f));
			yield return StartCoroutine(RunCoinShower(4f));
			bigWinStart = base.BigWinComplete;
			if (bigWinStart != null)
			{
				bigWinStart(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Tiers 2 and 3 share the title and sound and differ only in shower length, 5 s against 6
		/// s.
		/// </summary>
		private IEnumerator BigWinLevel2(long nWin, long nTotalBet)
		{
			bIsPlaying = true;
			EventHandler<EventArgs> bigWinStart = base.BigWinStart;
			if (bigWinStart != null)
			{
				bigWinStart(this, EventArgs.Empty);
			}
			AudioManager instance = AudioManager.Get();
			if (null != instance)
			{
				instance.Play("Win.UltraBigWin");
			}
			ShowWinBigNumber(true, nWin);
			Coroutine coroutine = StartCoroutine(BigWinTitleController("UltraExtremeBigWin", 1.5f));
			yield return StartCoroutine(RunCoinShower(5f));
			bigWinStart = base.BigWinComplete;
			if (bigWinStart != null)
			{
				bigWinStart(this, EventArgs.Empty);
			}
		}

		private IEnumerator BigWinLevel3(long nWin, long nTotalBet)
		{
			bIsPlaying = true;
			EventHandler<EventArgs> bigWinStart = base.BigWinStart;
			if (bigWinStart != null)
			{
				bigWinStart(this, EventArgs.Empty);
			}
			AudioManager instance = AudioManager.Get();
			if (null != instance)
			{
				instance.Play("Win.UltraBigWin");
			}
			ShowWinBigNumber(true, nWin);
			StartCoroutine(BigWinTitleController("UltraExtremeBigWin", 1.5f));
			yield return StartCoroutine(RunCoinShower(6f));
			bigWinStart = base.BigWinComplete;
			if (bigWinStart != null)
			{
				bigWinStart(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Plays the state, waits m_BigWinDelay, stops the animator, holds for titleStayTime, then
		/// hides the title and amount. With a 1.2 s delay and a 1.5 s hold, the amount goes away at
		/// 2.7 s, which can be before the shower ends. With no title it yields one frame and leaves
		/// the amount shown.
		/// </summary>
		private IEnumerator BigWinTitleController(string animationName, float titleStayTime)
		{
			if ((UnityEngine.Object)amiBigWinTitle != (UnityEngine.Object)null)
			{
				amiBigWinTitle.Play(animationName);
				yield return new WaitForSeconds(m_BigWinDelay);
				amiBigWinTitle.Stop();
				yield return new WaitForSeconds(titleStayTime);
				amiBigWinTitle.gameObject.SetActive(false);
				ShowWinBigNumber(false, 0L);
				yield break;
			}
			yield return 0;
		}

		/// <summary>
		/// With m_BigWinDelay at 1.2 s this returns 1.2 + 2 = 3.2 s.
		/// </summary>
		public override float GetBigWinDelay()
		{
			return m_BigWinDelay + m_BigWinTitleStopDelay;
		}

		protected override void ShowWinBigNumber(bool isActive, long money)
		{
			if ((UnityEngine.Object)UIMoney != (UnityEngine.Object)null)
			{
				UIMoney.Reset();
				if (isActive)
				{
					// Two thirds of m_BigWinDelay split into 0.04 s steps and truncated: a 1.5 s
					// delay gives 1.0 / 0.04 = 25.
					UIMoney.UpdateCount = (int)((m_BigWinDelay - m_BigWinDelay / 3f) / 0.04f);
					UIMoney.Money = money;
				}
			}
		}
	}
}
