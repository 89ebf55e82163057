using System;
using System.Collections.Generic;
using UnityEngine;

namespace Genesis.Presentation.Wincycle.BigWin
{
	/// <summary>
	/// Base for the big-win sequence each game supplies. BigWinRatios is one static list shared by
	/// all controllers, so changing it affects every game.
	/// </summary>
	public abstract class BigWinController : MonoBehaviour
    {
		//Various big win ratios
        public static readonly List<float> BigWinRatios = new List<float>{
            10.0f,
            25.0f,
            50.0f,
            100.0f
        };

		protected float m_BigWinDelay;
        protected float m_BigWinTitleStopDelay;

        /// <summary>
        /// Public fields, not events, so any holder can assign or invoke them; use += to keep other
        /// handlers.
        /// </summary>
        public EventHandler<EventArgs> BigWinStart;

        public EventHandler<EventArgs> BigWinComplete;

        //Starts our sequence
        public abstract bool StartBigWin (long nWin, long nTotalBet);

        //Stops our animation, but we still going to wait for complete signal
		public abstract void StopBigWin ();

        //Returns time of serquence
		public abstract float GetBigWinDelay();

        //Setup our winnigns
        protected abstract void ShowWinBigNumber (bool isActive, long money);
	}
}
