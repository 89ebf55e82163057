/*
 * Plays a slot big-win celebration whose level depends on how the prize compares with the stake.
 * StartBigWin picks one of four level coroutines. Each level raises BigWinStart, plays its sound
 * and starts the title animation alongside. It then shows the counting win amount and waits for
 * the coin shower before raising BigWinComplete. Awake derives m_BigWinDelay from the title
 * animator, and that value sets the title timing, the money counter's speed and GetBigWinDelay.
 * StopBigWin halts every running coroutine and hides the title, coins and presentation camera;
 * Awake also calls it, so the scene starts with everything hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Genesis.Presentation.Wincycle.BigWin;
using Genesis.Audio;

namespace EVDALIX.Games.I0{

	[AddComponentMenu("EVDALIX/SLOTS/I0/I001/BigWin Controller")]
	public class MMBigWinController : BigWinController {

		/// <summary>
		/// The title animator.
		/// </summary>
		[SerializeField]
		protected Animator amiBigWinTitle;
		[SerializeField] private EVDALIX.UI.UIMoneySpriteText UIMoney;
		[SerializeField] protected ParticleSystem CoinEmitter;
		[SerializeField] private Camera camPresentation;
		[SerializeField] private UITexture texPresentation;

		[SerializeField] private MMDialogMessage dialog;

		/// <summary>
		/// Per-level timing in seconds plus the audio cue name; CoinShowerTime is how long coins
		/// are emitted, before the extra one-second wind-down in RunCoinShower.
		/// </summary>
		private abstract class Level0 {
			public const float CoinShowerTime	= 2.0f;
			public const float TitleStayTime	= 0.5f;
			public const string Sound = "Win.BigWin";
		}

		private abstract class Level1 {
			public const float CoinShowerTime	= 3.0f;
			public const float TitleStayTime	= 0.5f;
			public const string Sound = "Win.ExtremeBigWin";
		}

		private abstract class Level2 {
			public const float CoinShowerTime	= 3.0f;
			public const float TitleStayTime	= 0.5f;
			public const string Sound = "Win.UltraBigWin";
		}

		private abstract class Level3 {
			public const float CoinShowerTime	= 3.0f;
			public const float TitleStayTime	= 0.5f;
			public const string Sound = "Win.UltraBigWin";
		}

		/// <summary>
		/// Starts the big win sequence.
		/// </summary>
		/// <returns><c>true</c>, if big win was started, <c>false</c> otherwise.</returns>
		/// <param name="nWin">Prize.</param>
		/// <param name="nTotalBet">Stake.</param>
		public override bool StartBigWin (long nWin, long nTotalBet)
		{
			// Float division does not throw on a zero stake: a positive prize gives infinity,
			// which meets every threshold, and a zero prize gives NaN, which meets none and
			// returns false.
			float fRatio = (float)nWin/(float)nTotalBet;
			int iRatio = -1;

			// iRatio ends as the number of thresholds met minus one. For example, thresholds 10,
			// 25, 50 and 100 with a win of 300 on a stake of 10 (ratio 30) meet two, which selects
			// level 1. Below every threshold it stays -1 and no sequence starts.
			for(int i = 0; i < BigWinRatios.Count; i++)
				if(fRatio >= BigWinRatios[i])
					iRatio++;
			
			switch(iRatio)
			{
			case 0:	StartCoroutine(BigWinLevel0(nWin, nTotalBet)); break;
			case 1:	StartCoroutine(BigWinLevel1(nWin, nTotalBet)); break;
			case 2: StartCoroutine(BigWinLevel2(nWin, nTotalBet)); break;
			case 3: StartCoroutine(BigWinLevel3(nWin, nTotalBet)); break;
			}

			return iRatio >=0;
		}

		void Awake()
		{
			m_BigWinTitleStopDelay = 2.0f;
			
			// The title stays visible for twice the length of the animator's current state at
			// startup.
			if(amiBigWinTitle != null) m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length*2f;

			// StopBigWin also stops the emitter, which may be absent.
			if(CoinEmitter != null) CoinEmitter.Stop();
			StopBigWin();

		}


		/// <summary>
		/// Stops the big win sequence.
		/// </summary>
		public override void StopBigWin()
		{
			// Stops the level, title and coin coroutines together, so an interrupted sequence
			// never raises BigWinComplete.
			StopAllCoroutines();
			if(CoinEmitter != null) CoinEmitter.Stop();

			if(amiBigWinTitle != null)
			{
				amiBigWinTitle.gameObject.SetActive(false);
				amiBigWinTitle.Stop();
			}

			// Passing false leaves the money display untouched, because ShowWinBigNumber only acts
			// when activating.
			ShowWinBigNumber(false, 0);

			if(camPresentation != null ) camPresentation.enabled = false;
			if(texPresentation != null) texPresentation.enabled = false;
		}

		/// <summary>
		/// Takes fSeconds when there is no emitter. Otherwise it takes fSeconds plus one second,
		/// because the presentation camera and texture stay on for a second after emission stops.
		/// </summary>
		IEnumerator RunCoinShower(float fSeconds)
		{
			if(null == CoinEmitter)
			{
				yield return new WaitForSeconds(fSeconds);
			}
			else
			{
				CoinEmitter.Play();
				
				if(camPresentation != null){
					camPresentation.enabled = true;
				}
				if(texPresentation != null) {
					texPresentation.enabled = true;
				}
				yield return new WaitForSeconds(fSeconds);

				CoinEmitter.Stop();
				yield return new WaitForSeconds(1.0f);

				if(camPresentation != null){
					camPresentation.enabled = false;
				}
				if(texPresentation != null) {
					texPresentation.enabled = false;
				}

			}

		}

		/// <summary>
		/// The level coroutines differ only in sound and shower length. BigWinComplete waits for
		/// the coin shower alone, so the title coroutine may still be running when it is raised.
		/// </summary>
		IEnumerator BigWinLevel0(long nWin, long nTotalBet)
		{
			if(BigWinStart != null)
				BigWinStart(this, System.EventArgs.Empty);
			
			AudioManager am = AudioManager.Get();
			
			if(null != am)
			{
				
				am.Play(Level0.Sound);
			}

			// Started by name and not awaited, so the title plays at the same time as the number
			// and the coins.
			StartCoroutine("BigWinTitleController");
			ShowWinBigNumber(true, nWin);
			
			yield return StartCoroutine(RunCoinShower(Level0.CoinShowerTime));
			
			if(BigWinComplete != null)
				BigWinComplete(this, System.EventArgs.Empty);
		}
	
		
		IEnumerator BigWinLevel1(long nWin, long nTotalBet)
		{
			if(BigWinStart != null)
				BigWinStart(this, System.EventArgs.Empty);

			AudioManager am = AudioManager.Get();
			
			if(null != am)
			{

				am.Play(Level1.Sound);
			}
			StartCoroutine("BigWinTitleController");
			ShowWinBigNumber(true, nWin);
			
			yield return StartCoroutine(RunCoinShower(Level1.CoinShowerTime));
			
			if(BigWinComplete != null)
				BigWinComplete(this, System.EventArgs.Empty);
		}
		
		IEnumerator BigWinLevel2(long nWin, long nTotalBet)
		{
			if(BigWinStart != null)
				BigWinStart(this, System.EventArgs.Empty);
			
			AudioManager am = AudioManager.Get();
			
			if(null != am)
			{
				am.Play(Level2.Sound);
			}
			StartCoroutine("BigWinTitleController");
			ShowWinBigNumber(true, nWin);
			
			yield return StartCoroutine(RunCoinShower(Level2.CoinShowerTime));
			
			if(BigWinComplete != null)
				BigWinComplete(this, System.EventArgs.Empty);
		}
		
		IEnumerator BigWinLevel3(long nWin, long nTotalBet)
		{
			if(BigWinStart != null)
				BigWinStart(this, System.EventArgs.Empty);
			
			AudioManager am = AudioManager.Get();
			
			if(null != am)
			{
				am.Play(Level3.Sound);
			}
			
			StartCoroutine("BigWinTitleController");
			ShowWinBigNumber(true, nWin);
			
			yield return StartCoroutine(RunCoinShower(Level3.CoinShowerTime));
			
			if(BigWinComplete != null)
				BigWinComplete(this, System.EventArgs.Empty);
		}

		
		/// <summary>
		/// Shows the title for m_BigWinDelay, stops the animator, keeps the frozen title up for two
		/// more seconds, then hides it. Without a title it ends after one frame.
		/// </summary>
		IEnumerator BigWinTitleController()
		{

			if(amiBigWinTitle != null)
			{
				amiBigWinTitle.Stop();
				amiBigWinTitle.gameObject.SetActive(true);

				yield return new WaitForSeconds(m_BigWinDelay);
				
				amiBigWinTitle.Stop();
				
				yield return new WaitForSeconds(2.0f);
				
				amiBigWinTitle.gameObject.SetActive(false);
			}
			else
			{
				yield return 0;
			}
		}
		
		public override float GetBigWinDelay ()
		{
			// Total title time: m_BigWinDelay plus the two-second stop delay set in Awake, which
			// matches the waits in BigWinTitleController.
			return m_BigWinDelay + m_BigWinTitleStopDelay;
		}

		protected override void ShowWinBigNumber(bool isActive, long money)
		{
			if(UIMoney != null && isActive) {
				UIMoney.Reset();
				// The counter spreads its steps over two thirds of the title time at 0.04 per
				// step. For example, a 3-second delay gives (3 - 1) / 0.04 = 50 updates.
				UIMoney.UpdateCount = (int)((m_BigWinDelay-(m_BigWinDelay/3))/0.04f);
				UIMoney.Money = money;
			}
		}
	}
	
}
