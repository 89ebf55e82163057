/*
 * Picks a big-win tier from the ratio of win to total bet. It then runs one coroutine per tier:
 * raise BigWinStart, play the tier's sound, show the win amount, animate the title alongside a
 * coin shower, and raise BigWinComplete once the shower ends. The title animator's clip length
 * sets m_BigWinDelay, which also paces the money counter and feeds GetBigWinDelay. StopBigWin
 * cancels every coroutine and hides the title, coins and number, and Awake calls it so the
 * controller starts hidden.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.UI;
using Genesis.Presentation.Wincycle.BigWin;

namespace EVDALIX.Games.I0 {

[AddComponentMenu("EVDALIX/SLOTS/I0/I006/BigWin Controller")]
public class JQBigWinController : BigWinController
{
	#region Reference classes

	// This is a WORKAROUND to pass a WaitForSeconds value to BigWinTitleController.
	protected abstract class Level0
	{
		/// <summary>
		/// Each nested class holds one tier's constants: coin shower seconds, animator state name,
		/// seconds the title stays after stopping, and the sound key.
		/// </summary>
		public const float CoinShowerTime = 2.0f;
		public const string AnimationName = "BigWin";
		public const float TitleStayTime = 0.5f;
		public const string Sound = "Win.BigWin";
	}

	protected abstract class Level1
	{
		public const float CoinShowerTime = 4.0f;
		public const string AnimationName = "ExtremeBigWin";
		public const float TitleStayTime = 2.0f;
		public const string Sound = "Win.ExtremeBigWin";
	}

	protected abstract class Level2
	{
		public const float CoinShowerTime = 5.0f;
		public const string AnimationName = "UltraExtremeBigWin";
		public const float TitleStayTime = 2.0f;
		public const string Sound = "Win.UltraBigWin";
	}

	/// <summary>
	/// Uses the same animation and sound as Level2; only the coin shower runs one second longer.
	/// </summary>
	protected abstract class Level3
	{
		public const float CoinShowerTime = 6.0f;
		public const string AnimationName = "UltraExtremeBigWin";
		public const float TitleStayTime = 2.0f;
		public const string Sound = "Win.UltraBigWin";
	}
	#endregion

	#region Serialized variables

	[SerializeField]
	private Animator amiBigWinTitle;    // Animator is used instead of animation.
	[SerializeField]
	private UIMoneySpriteText UIMoney;
	[SerializeField]
	private ParticleSystem CoinEmitter;

	#endregion

	public override bool StartBigWin(long nWin, long nTotalBet)
	{
		// The bet is converted to float, so a zero bet throws nothing: a positive win gives
		// infinity, which meets every threshold, and a zero win gives NaN, which meets none.
		float fWinRatio = (float)nWin / nTotalBet;

		int nBigWinLevel = -1;

		// The level is the count of thresholds met, minus one. For example, with thresholds 10, 25
		// and 50, a ratio of 30 meets two and gives level 1; a ratio below every threshold leaves
		// -1.
		for (int i = 0; i < BigWinRatios.Count; i++)
		{
			if (fWinRatio >= BigWinRatios[i])
			{
				nBigWinLevel++;
			}
		}

		if (nBigWinLevel >= 0)
		{
			// This runs before the tier coroutine starts, so m_BigWinDelay is refreshed before
			// ShowWinBigNumber uses it to pace the counter.
			if (this.amiBigWinTitle != null)
			{
			 	this.amiBigWinTitle.gameObject.SetActive(true);
				// The delay is twice the clip length (it works like a wait animation).
				this.m_BigWinDelay = this.amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2;
			}
		}

		// Only levels 0 to 3 have a sequence here.
		switch (nBigWinLevel)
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

		// True tells the caller that a big-win sequence was chosen.
		return nBigWinLevel >= 0;
	}

	private void Awake()
	{
		// This fixed part is added to the clip-based delay in GetBigWinDelay.
		this.m_BigWinTitleStopDelay = 2.0f;

		if (this.amiBigWinTitle != null)
		{
			this.amiBigWinTitle.StopPlayback();
			this.m_BigWinDelay = this.amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2;
		}

		if (null != CoinEmitter)
			CoinEmitter.Stop();

		// Starts the controller with the title inactive, the emitter stopped and the money display
		// reset.
		StopBigWin();
	}

	public override void StopBigWin()
	{
		// Stops every coroutine on this component, including the title and shower ones, so a
		// sequence cut short never raises BigWinComplete.
		StopAllCoroutines();
		if (null != CoinEmitter)
			CoinEmitter.Stop();

		if (this.amiBigWinTitle != null)
		{
			this.amiBigWinTitle.gameObject.SetActive(false);
			this.amiBigWinTitle.Stop();
		}

		ShowWinBigNumber(false, 0);
	}

	/// <summary>
	/// With an emitter, this plays it for fSeconds and then waits one more second after stopping
	/// it, so it finishes fSeconds + 1 after starting. Without an emitter, it only waits fSeconds.
	/// </summary>
	IEnumerator RunCoinShower(float fSeconds)
	{
		if (null == CoinEmitter)
		{
            yield return new WaitForSeconds(fSeconds);
            yield break;
		}

		CoinEmitter.Play();
		yield return new WaitForSeconds(fSeconds);

		CoinEmitter.Stop();
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// The title coroutine is started without being awaited, so it runs alongside the shower; only
	/// the shower decides when BigWinComplete fires. With an emitter that is 2 + 1 = 3 seconds
	/// after start.
	/// </summary>
	IEnumerator BigWinLevel0(long nWin, long nTotalBet)
	{
		// Copying the delegate into a local before the null test avoids calling a handler list
		// that was emptied in between.
		var handler = this.BigWinStart;
		if (handler != null)
		{
			handler(this, System.EventArgs.Empty);
		}

		Genesis.Audio.AudioManager audioManager = Genesis.Audio.AudioManager.Get();
		if (null != audioManager)
        {
			audioManager.Play(JQBigWinController.Level0.Sound);
        }

     	ShowWinBigNumber(true, nWin);
        StartCoroutine(this.BigWinTitleController(JQBigWinController.Level0.AnimationName, JQBigWinController.Level0.TitleStayTime));

		yield return StartCoroutine(this.RunCoinShower(JQBigWinController.Level0.CoinShowerTime));

		handler = this.BigWinComplete;
		if (handler != null)
		{
			handler(this, System.EventArgs.Empty);
		}
	}

    /// <summary>
    /// Same sequence as BigWinLevel0 with Level1 values; with an emitter, completion comes 4 + 1 =
    /// 5 seconds after start.
    /// </summary>
    IEnumerator BigWinLevel1(long nWin, long nTotalBet)
    {
		var handler = this.BigWinStart;
		if (handler != null)
		{
			handler(this, System.EventArgs.Empty);
		}

		Genesis.Audio.AudioManager audioManager = Genesis.Audio.AudioManager.Get();
		if (null != audioManager)
        {
			audioManager.Play(JQBigWinController.Level1.Sound);
        }
        ShowWinBigNumber(true, nWin);
        StartCoroutine(this.BigWinTitleController(JQBigWinController.Level1.AnimationName, JQBigWinController.Level1.TitleStayTime));

		yield return StartCoroutine(this.RunCoinShower(JQBigWinController.Level1.CoinShowerTime));

        handler = this.BigWinComplete;
        if (handler != null)
		{
			handler(this, System.EventArgs.Empty);
		}
    }

    /// <summary>
    /// Same sequence with Level2 values; with an emitter, completion comes after 6 seconds.
    /// </summary>
    IEnumerator BigWinLevel2(long nWin, long nTotalBet)
    {
		var handler = this.BigWinStart;
		if (handler != null)
		{
			handler(this, System.EventArgs.Empty);
		}

		Genesis.Audio.AudioManager audioManager = Genesis.Audio.AudioManager.Get();
		if (null != audioManager)
        {
			audioManager.Play(JQBigWinController.Level2.Sound);
        }
        ShowWinBigNumber(true, nWin);
		StartCoroutine(this.BigWinTitleController(JQBigWinController.Level2.AnimationName, JQBigWinController.Level2.TitleStayTime));
		yield return StartCoroutine(this.RunCoinShower(JQBigWinController.Level2.CoinShowerTime));

        handler = this.BigWinComplete;
        if (handler != null)
		{
			handler(this, System.EventArgs.Empty);
		}
    }

    /// <summary>
    /// Same sequence with Level3 values; with an emitter, completion comes after 7 seconds.
    /// </summary>
    IEnumerator BigWinLevel3(long nWin, long nTotalBet)
    {
		var handler = this.BigWinStart;
		if (handler != null)
		{
			handler(this, System.EventArgs.Empty);
		}

		Genesis.Audio.AudioManager audioManager = Genesis.Audio.AudioManager.Get();
		if (null != audioManager)
        {
			audioManager.Play(JQBigWinController.Level3.Sound);
        }
        ShowWinBigNumber(true, nWin);
        StartCoroutine(this.BigWinTitleController(JQBigWinController.Level3.AnimationName, JQBigWinController.Level3.TitleStayTime));

        yield return StartCoroutine(this.RunCoinShower(JQBigWinController.Level3.CoinShowerTime));

        handler = this.BigWinComplete;
        if (handler != null)
		{
			handler(this, System.EventArgs.Empty);
		}
    }

	/// <summary>
	/// Plays the named state, waits m_BigWinDelay, stops the animator, waits titleStayTime, then
	/// hides both the title and the number. For Level0 that is m_BigWinDelay + 0.5 seconds in
	/// total. Without a title it yields one frame and leaves the number shown.
	/// </summary>
	IEnumerator BigWinTitleController(string animationName, float titleStayTime)
	{
		if (this.amiBigWinTitle != null)
		{
			this.amiBigWinTitle.Play(animationName);
			yield return new WaitForSeconds(this.m_BigWinDelay);
			this.amiBigWinTitle.Stop();
			yield return new WaitForSeconds(titleStayTime);
			this.amiBigWinTitle.gameObject.SetActive(false);
			this.ShowWinBigNumber(false, 0);
		}
		else
		{
			yield return 0;
		}
	}

	public override float GetBigWinDelay()
	{
		// For example, a 1.5 second clip gives 3 + 2 = 5 seconds.
		return this.m_BigWinDelay + this.m_BigWinTitleStopDelay;
	}

	protected override void ShowWinBigNumber(bool isActive, long money)
	{
		if(UIMoney != null)
		{
			// The counter is reset on every call, so passing false only clears it.
			UIMoney.Reset();

			if(isActive)
			{
				// Counter steps are two thirds of the delay divided by 0.04. For example, a delay
				// of 3 seconds gives (3 - 1) / 0.04 = 50 steps.
				UIMoney.UpdateCount = (int)((m_BigWinDelay - m_BigWinDelay / 3f) / 0.04f);
				UIMoney.Money = money;
			}
		}
	}
}
} // namespace EVDALIX.Games.I0
