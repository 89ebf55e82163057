/*
 * Builds the reel set from the server's game data, spins and stops it, and runs the sequences that
 * follow a spin: locking wilds, sliding reels and switching symbols to wild. The lock and slide
 * sequences subscribe to a completion event of the win cycle or reel set and count the callbacks
 * down. At zero they unsubscribe and raise their own public event; the wild switch raises its
 * event after its last timed step. Reels report their stops through OnStopReel, which counts them
 * against the slot logic's reel count. InitReels sets up the reel set, lines and win cycle that
 * the later calls use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EVDALIX.UI;
using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.Presentation;
using Genesis.Presentation.Paylines;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Behaviours;
using Genesis.Presentation.Reels.Behaviours.Gaf;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Wincycle;
using UnityEngine;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/Reel Player")]
	public class SlotReelPlayer : UIBaseWidget
	{
		[SerializeField] protected SlotLine[] lines = null;

		[SerializeField] protected float cardIdleIntervalMin = 0;
		[SerializeField] protected float cardIdleIntervalMax = 0;
		[SerializeField] protected float cardIdleFadeOutTime = 0;

		[SerializeField] protected Animation introFx = null;

		[SerializeField] protected float spinTime = 0;

		[SerializeField] protected ScrollingReelSet reels = null;
		[SerializeField] protected SymbolList symbolList = null;
		[SerializeField] protected SymbolPool symbolPool = null;
		[SerializeField] protected PaylineGenerator paylines = null;
		[SerializeField] protected WincycleController winCycle = null;
		/// <summary>
		/// The cast gives null unless the assigned controller is a TimedWinCycleController, and
		/// OnLockWild needs it.
		/// </summary>
		public TimedWinCycleController WinCycle {get{ return winCycle as TimedWinCycleController;}}

		protected int iLockCounter;
		protected int iSlideCounter;

		protected PaylineController paylineCntrl;

		protected AudioSource spinPlayer;

		public EventHandler<EventArgs> LockWildComplete;
		public EventHandler<EventArgs> ReelsSlideComplete;
		public EventHandler<EventArgs> ReplaceWildComplete;

		/// <summary>
		/// StartSwitchWild goes through this in ascending key order; each value holds the positions
		/// handed to SwitchReelSymbol.
		/// </summary>
		public SortedList<int, List<int>> ReplaceWild = new SortedList<int, List<int>>();

		protected override void Awake()
		{
			base.Awake();

			if(null != Reels)
				Reels.Constructed += OnReelConstruction;
		}
		
		protected virtual void OnReelConstruction(object sender, EventArgs e)
		{
			// Unsubscribing on the first construction means the blur behaviour is applied only
			// once.
			Reels.Constructed -= OnReelConstruction;

			List<GafSymbolBlurBehaviour> reelBehaviours = Reels.ApplyReelBehaviour<GafSymbolBlurBehaviour>();
		}

		#region PROPERTIES
		public int StoppedReelCount { get; set;}
		public ScrollingReelSet Reels {get{ return reels;}}
		public float SpinTime { get { return spinTime; } }
		public Animation IntroFx {get{ return introFx;}}

		private SlotLogic Logic { get { return UIBaseLayout<SlotLogic>.Instance; } }
		private SlotMachine Machine { get { return UIBaseLayout<GameMain>.Instance as SlotMachine; } }
		#endregion

		#region OPERATIONS
		/// <summary>
		/// Builds the reels from the game the server sent: each reel's strip in position order,
		/// shown from its first position; then the game's lines and the win cycle over both.
		/// </summary>
		public virtual void InitReels(SimpleGameArtifact ga)
		{
			List<List<string>> llStrips = new List<List<string>>();
			foreach(ReelArtifact oReel in ga.Reels.Reels)
			{
				List<ReelElementArtifact> loElements = new List<ReelElementArtifact>(oReel.Elements);
				// Strips follow Position, not arrival order: positions 2, 0, 1 holding C, A, B
				// give the strip A, B, C.
				loElements.Sort((a, b) => a.Position.CompareTo(b.Position));
				List<string> lsStrip = new List<string>();
				foreach(ReelElementArtifact oElement in loElements)
				{
					lsStrip.Add(oElement.Symbol);
				}
				llStrips.Add(lsStrip);
			}

			if(null != paylines)
			{
				// The lines must be set before GenerateLines below builds the controller from
				// them.
				paylines.lines = ga.Lines.Lines;
			}
			reels.Init(llStrips, symbolList, symbolPool, new long[llStrips.Count]);

			if(null != paylines)
			{
				paylineCntrl = paylines.GenerateLines();
			}
			if(null != winCycle)
			{
				// paylineCntrl stays null when no generator is assigned, and the win cycle
				// receives it as it is.
				winCycle.InitWincycleController(reels, paylineCntrl);
			}
		}

		public void Reset()
		{
		}

		private void OnDestroy()
		{
			StopSounds();
		}

		private void StopSounds()
		{
			PlaySpinSound(false);
		}

		public void UpdateRandom()
		{
		}

		public void UpdateResult()
		{
		}

		public IEnumerator ShowIntro()
		{
			yield return true;
		}

		public void Show()
		{
			if(null != IntroFx)
			{
				IntroFx.Play("REELPLAYER.Show");
			}
		}

		public SlotCard[,] FindVisibleCards()
		{
			SlotCard[,] cards = new SlotCard[Logic.RowCount, Logic.ReelCount];
			return cards;
		}

		public bool IsPlayReels()
		{
			return false;
		}

		public void PlaySpinSound(bool play)
		{
			// Stops the tracked spin source, if any, and drops the reference so a second call does
			// nothing.
			if(null != spinPlayer)
			{
				SoundSystem.Instance.StopSoundEFX(spinPlayer, false);
				spinPlayer = null;
			}
		}

		public void StopSpin()
		{
		}

		public virtual void PlaySpin()
		{
			PlaySpinSound(true);
			reels.SpinAllReels(true);
		}

		public void StopReels(long[] anReelStops)
		{
			if(null == reels)
				return;
			
			reels.Stop(anReelStops);
		}

		public void OnPlaySpin()
		{
		}

		public  void  OnStopReel(SlotReel reel)
		{
			// Example with five reels: the first four stops go to the per-reel handler, and the
			// fifth resets the count to 0 for the next spin and calls OnResult.
			StoppedReelCount++;
			if(StoppedReelCount < Logic.ReelCount)
			{
				PlaySpinSound(false);

			    OnStopReel(reel.ReelIndex);
			}
			else
			{
				StoppedReelCount = 0;
				OnResult();
			}
		}

		private void OnStopReel(int reelIndex)
		{
		}

		private void OnResult()
		{
		}
		
		public float ActivatePayLine(SlotCard[,] resultCards)
		{
			float beginTime = 0.0f;
			
			// Clamps to the range 0.1 to 1.1; with beginTime 0 it returns 0.1.
			return Math.Min (1.1f, Math.Max (beginTime, 0.1f));
		}

		public void ShowPayLine(bool show)
		{
		}

		public virtual void OnLockWild(List<int> lockWildProperties)
		{
			// The win cycle raises LockWildComplete once, when the whole list is locked.
			iLockCounter = 1;
			// Subscribing before starting also catches a completion raised during the call.
			this.WinCycle.LockWildComplete += OnLockWildCallBack;
			this.WinCycle.OnLockWild(lockWildProperties);
		}

		public virtual void OnLockWildCallBack(object sender, EventArgs e)
		{
			iLockCounter--;
			if(iLockCounter > 0)
			{
				return;
			}
			// Unsubscribing after the last callback keeps repeated runs from stacking handlers.
			this.WinCycle.LockWildComplete -= OnLockWildCallBack;
			// The handler is copied to a local so the null check and the call see the same
			// delegate.
			EventHandler<EventArgs> handler = this.LockWildComplete;
			if(handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		public virtual void OnReelSlide(List<ReelSlideProperties> reelSlideProperties)
		{
			// One OnReelSlideComplete callback is expected per slide, so the counter starts at the
			// slide count.
			iSlideCounter = reelSlideProperties.Count;
			Reels.OnReelSlideComplete += OnReelSlideCallBack;
			StartCoroutine("StartReelSlide", reelSlideProperties);
		}

		protected virtual IEnumerator StartReelSlide(List<ReelSlideProperties> reelSlideProperties)
		{
			yield return new WaitForSeconds(0.7f);
			for(int i = 0; i < reelSlideProperties.Count; i++)
			{
				if(i > 0)
				{
					// The delays assume ascending reel ids. After 0.7 seconds, each slide waits
					// 0.2 seconds per reel beyond the previous one, so ids 1 and 3 start at 0.9
					// and 1.3 seconds.
					yield return new WaitForSeconds(0.2f * (reelSlideProperties[i].iReelId - reelSlideProperties[i - 1].iReelId));
				}
				else
				{
					yield return new WaitForSeconds(0.2f * reelSlideProperties[i].iReelId);
				}
				if(reelSlideProperties[i].eSlideType == ReelSlideProperties.E_SlideType.eUp)
				{
					// The sound system plays clips; the slide sound is loaded from its resource path.
					SoundSystem.Instance.PlaySoundEFX((AudioClip)Resources.Load("UI_FX/26_Slide_Reel_Start_Win", typeof(AudioClip)));
					Reels.SlideReelUp(reelSlideProperties[i].iReelId, reelSlideProperties[i].iStartIdx, reelSlideProperties[i].iMoveCount);

				}
				else if(reelSlideProperties[i].eSlideType == ReelSlideProperties.E_SlideType.eDown)
				{
					Reels.SlideReelDown(reelSlideProperties[i].iReelId, reelSlideProperties[i].iStartIdx, reelSlideProperties[i].iMoveCount);
				}
			}
		}

		public virtual void OnReelSlideCallBack(object sender, EventArgs e)
		{
			iSlideCounter--;
			if(iSlideCounter > 0)
			{
				return;
			}
			Reels.OnReelSlideComplete -= OnReelSlideCallBack;
			EventHandler<EventArgs> handler = this.ReelsSlideComplete;
			if(handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		public virtual void StartReplaceWild(SortedList<int, List<int>> replaceWild)
		{
			// With nothing to replace, completion is raised at once, so callers still get
			// ReplaceWildComplete.
			if (replaceWild == null || replaceWild.Count <= 0)
			{
				this.OnReplaceWildCallBack ();
				return;
			}
			// Takes a copy of the caller's list in place of the old one; the passed-in list
			// is not cleared.
			this.ReplaceWild = new SortedList<int, List<int>> (replaceWild);
			Coroutine test = StartCoroutine ("StartSwitchWild");
		}

		protected virtual IEnumerator StartSwitchWild()
		{
			for (int i = 0; i < this.ReplaceWild.Count; i++) 
			{
				// The waits grow with the index: three entries switch at 0, 0.5 and 1.5 seconds,
				// and completion follows 0.5 seconds after the last.
				yield return new WaitForSeconds (0.5f * i);
				List<int> replace = new List<int> ();
				replace.AddRange (this.ReplaceWild.Values [i]);
				for (int index = 0; index < replace.Count; index++) 
				{
					// Each listed position in the reel set is switched to the symbol named WILD.
					this.Reels.SwitchReelSymbol (replace [index], "WILD");
				}
			}
			yield return new WaitForSeconds (0.5f);
			this.OnReplaceWildCallBack ();
		}

		public virtual void OnReplaceWildCallBack()
		{
			EventHandler<EventArgs> handler = this.ReplaceWildComplete;
			// With no subscriber the completion is dropped.
			if(handler == null)
			{
				return;
			}
			handler(this, EventArgs.Empty);
		}

		#endregion
	}
}
