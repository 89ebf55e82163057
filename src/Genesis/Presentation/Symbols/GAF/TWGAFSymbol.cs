/*
 * Drives a reel symbol through display states with an Animator and an optional GAF win clip.
 * Reset, Play, Lose, Blur and onReelStop only set M_Status. Its setter turns eWin into eWinGaf
 * when WinMovie exists, then calls SetSymbolStatus. That method plays the Animator state named
 * after the enum value and calls the matching virtual hook that subclasses override. The Animator
 * is fetched in Awake; without one, the status is stored but nothing plays.
 */
using GAF.Core;
using UnityEngine;

namespace Genesis.Presentation.Symbols.GAF
{
	/// <summary>GAF Symbol控制 承繼使用</summary>
	public class TWGAFSymbol : GAFSymbol
	{
		/// <summary>狀態類型</summary>
		protected enum E_Status
		{
			/// <summary>
			/// Member names are passed to the Animator through ToString, so each one must match a
			/// state name. eIdel has no case in SetSymbolStatus and is never set here.
			/// </summary>
			eNormal,
			eBlur,		//模糊
			eLose,		//沒中獎
			eWin,		//中獎
			eWinGaf,
			eIdel,		//閑置
		}
		
		/// <summary>人物動畫Controller</summary>
		private Animator SymbolAnimator;

		private E_Status eStatus;

		/// <summary>狀態改變</summary>
		protected E_Status M_Status
		{
			get { return eStatus; }
			set
			{
				eStatus = value;
				switch (eStatus)
				{
					case E_Status.eWin:
						//找出有沒有可撥的動畫
						if (WinMovie != null)
						{
							// eWin therefore remains only when there is no win clip, and Stop
							// depends on this to choose between resetting and stopping the clip.
							eStatus = E_Status.eWinGaf;
						}
						break;
				}
				SetSymbolStatus();
			}
		}

		/// <summary>入口</summary>
		private void SetSymbolStatus()
		{
			if (SymbolAnimator != null)
			{
				// The Animator state is played before the hook runs, for every status including
				// eWinGaf.
				SetAnimatorStatus(M_Status);
				switch (M_Status)
				{
					case E_Status.eNormal:
						SetNormal();
						break;
					case E_Status.eBlur:
						SetBlur();
						break;
					case E_Status.eLose:
						SetLose();
						break;
					case E_Status.eWin:
						SetWin();
						break;
					case E_Status.eWinGaf:
						SetWinGaf();
						break;
				}
			}
		}

		/// <summary>取得人物控制器，播動畫</summary>
		/// <param name="status"></param>
		protected virtual void SetAnimatorStatus(E_Status status)
		{
			SymbolAnimator.enabled = false;
			SymbolAnimator.enabled = true;
			SymbolAnimator.Play(status.ToString());
		}

		/// <summary>保持原狀</summary>
		protected virtual void SetNormal()
		{
			// Normal, blur and lose all hide the win clip, so a looping clip from eWinGaf
			// disappears when any of them is entered.
			SetMovieActive(WinMovie, false);
		}

		/// <summary>進入模糊狀態</summary>
		protected virtual void SetBlur()
		{
			SetMovieActive(WinMovie, false);
		}

		/// <summary>失敗</summary>
		protected virtual void SetLose()
		{
			SetMovieActive(WinMovie, false);
		}

		/// <summary>成功</summary>
		protected virtual void SetWin()
		{

		}

		/// <summary>中獎，GAF撥放</summary>
		protected virtual void SetWinGaf()
		{
			// The win clip loops until Stop halts it or another state hides it.
			var bBool = PlayMovieClip(WinMovie, true);
		}

		/// <summary>GAF撥放</summary>
		/// <param name="clip"></param>
		/// <param name="bLoop">是否loop播放</param>
		/// <returns></returns>
		protected virtual bool PlayMovieClip(GAFMovieClip clip, bool bLoop)
		{
			if (clip == null) return false;
			if (bLoop)
				clip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Loop);
			else
				clip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);
			SetMovieActive(clip, true);
			clip.play();
			return true;
		}

		/// <summary>GAF停止</summary>
		/// <param name="clip"></param>
		/// <returns></returns>
		protected virtual bool StopMovieClip(GAFMovieClip clip)
		{
			if (clip == null) return false;
			// The clip is kept active while stopped, so it stays shown until a later normal, blur
			// or lose state hides it.
			SetMovieActive(clip, true);
			clip.stop();
			return true;
		}
		
		protected override void Awake()
		{
			base.Awake();
			// The Animator is taken from this same GameObject, and every state change is skipped
			// if there is none.
			SymbolAnimator = gameObject.GetComponent<Animator>();
		}

		/// <summary>起始</summary>
		public override void onReelStop()
		{
			Reset();
		}

		/// <summary>回復預設</summary>
		public override void Reset()
		{
			M_Status = E_Status.eNormal;
		}

		/// <summary>Play</summary>
		/// <param type="bLoop">是否loop</param>
		public override void Play(bool bLoop)
		{
			M_Status = E_Status.eWin;
		}

		/// <summary>中獎動畫停止</summary>
		public override void Stop()
		{
			// In eWinGaf the clip only stops and the status stays eWinGaf. Any status other than
			// eWin and eWinGaf is left unchanged.
			if (M_Status == E_Status.eWin)
			{
				Reset();
			}
			else if (M_Status == E_Status.eWinGaf)
			{
				bool bBool = StopMovieClip(WinMovie);
			}
		}

		/// <summary>未中獎</summary>
		/// <param type = "isActive">啟用</param>
		public override void Lose(bool isActive)
		{
			if (isActive)
			{
				M_Status = E_Status.eLose;
			}
			else
			{
				// Deactivating the lose state returns to eNormal through Reset instead of
				// restoring the previous status.
				Reset();
			}
		}
		
		/// <summary>模糊</summary>
		public override void Blur()
		{
			M_Status = E_Status.eBlur;
		}
	}
}
