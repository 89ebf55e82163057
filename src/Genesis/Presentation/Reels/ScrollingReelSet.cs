using System;
using System.Collections;
using System.Collections.Generic;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Reels.Events;
using Genesis.Audio;
using UnityEngine;

namespace Genesis.Presentation.Reels
{
	/// <summary>
	/// Reel set that lays reels out left to right as child objects and scrolls symbols in them.
	/// Reels already placed under this object are used first, in child order, and only the rest are
	/// generated.
	/// </summary>
	public class ScrollingReelSet : ReelSet {

		/// <summary>
		/// Number of Rows
		/// </summary>
		public int NumRows;

		/// <summary>
		/// Number of Columns
		/// </summary>
		public int NumColumns;

		/// <summary>
		/// Spacing between Symbols
		/// </summary>
		public float SymbolSpacing;

		/// <summary>
		/// Spacing between Reels
		/// </summary>
		public float ColumnSpacing;

		/// <summary>
		/// Start and Stop delay for Reels
		/// </summary>
		public List<float> StartDelays;
		/// <summary>
		/// Per-reel values are read by column index; a list shorter than the column count leaves
		/// the later reels with their own defaults.
		/// </summary>
		public List<float> StopDelays;
		/// <summary>
		/// Only positive entries replace a reel's ScrollSpeed; zero or negative keeps the reel's
		/// default.
		/// </summary>
		public List<int> SpinSpeeds;

		/// <summary>
		/// Reel Spin and Stop Sounds
		/// </summary>
		public string ReelSpinSound;
		/// <summary>
		/// Indexed by column, like StopDelays.
		/// </summary>
		public List<string> ReelStopSounds;

		/// <summary>
		/// SpinReelsSFX Sounds
		/// </summary>
		public List<string> SpinReelsSFX;

		/// <summary>
		/// Symbol origin screen coordinate
		/// </summary>
		public Vector2 SymbolOrigin = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// Symbol size to use instead of auto-determined value
		/// </summary>
		public Vector2 SymbolSizeOverride = Vector2.zero;
		
		/// <summary>
		/// Count Rows
		/// </summary>
		public override int Rows { get { return NumRows;	} }

		/// <summary>
		/// Count Columns
		/// </summary>
		public override int Columns { get { return NumColumns; } }

		/// <summary>
		/// List of reels
		/// </summary>
		private List<Reel> m_loReels = new List<Reel>();
		public override IList<Reel> Reels { get { return m_loReels; } }
		
		/// <summary>
		/// Checks if Initialized
		/// </summary>
		private bool m_bInit = false;
		public override bool Initialized { get { return m_bInit; } }
		
		/// <summary>
		/// Get total height of reel set
		/// </summary>
		public override float Height
		{
			get {
				if (m_loReels == null
					|| m_loReels.Count == 0
					|| null == m_loReels[0]
					|| m_loReels[0].Symbols == null
					|| m_loReels[0].Symbols.Count == 0
					|| null == m_loReels[0].Symbols[0])
					return 0;

				// assume all symbols are the same height
				float fSymbolHeight = m_loReels[0].Symbols[0].Height;
				// Rows plus the gaps between them, e.g. 3 rows of 100 with spacing 10 give 3*100 +
				// 2*10 = 320.
				return fSymbolHeight * NumRows + (SymbolSpacing * (NumRows - 1));
			}
		}
		
		/// <summary>
		/// Get total width of reel set
		/// </summary>
		public override float Width
		{
			get {
				if (m_loReels == null
					|| m_loReels.Count == 0
					|| null == m_loReels[0]
					|| m_loReels[0].Symbols == null
					|| m_loReels[0].Symbols.Count == 0
					|| null == m_loReels[0].Symbols[0])
					return 0;

				// assume all symbols are the same width
				float fSymbolWidth = m_loReels[0].Symbols[0].Width;
				// Same rule across columns, e.g. 5 reels of 100 with spacing 20 give 5*100 + 4*20
				// = 580.
				return fSymbolWidth * NumColumns + (ColumnSpacing * (NumColumns - 1));
			}
		}

		public EventHandler<EventArgs> OnReelSlideComplete;						/// <summary>When SlideReel is complete</summary>
		public EventHandler<EventArgs> OnSwitchSymbolComplete;					/// <summary>When virtual reel index is updated</summary>
		private int m_nCurrentSFX;												/// <summary>Current SFX to play from SpinReelsSFX</summary>

		/// <summary>
		/// Get the Symbol based on the Reel and Row
		/// </summary>
		/// <param name="nRow">Which Row</param>
		/// <param name="nColumn">Which Reel</param>
		/// <returns></returns>
		public virtual Symbol GetSymbol(int nRow, int nColumn) { 
			return m_loReels[nColumn].Symbols[nRow]; 
		}

		/// <summary>
		/// Builds each reel, setup them as needed
		/// </summary>
		/// <param name="llSymbols">Initial visible symbols per reel</param>
		/// <param name="symbols">Symbol list</param>
		/// <param name="pool">Pool</param>
		/// <param name="anReelStops">Where each reel is initially stopped</param>
		public virtual void Init(List<List<string>> llSymbols, SymbolList symbols, SymbolPool pool, long[] anReelStops)
		{
			// Marked initialized before the reels are built, so Initialized reads true even while
			// construction is still running.
			m_bInit = true;
			m_nCurrentSFX = 0;

			constructReels(llSymbols, symbols, pool, anReelStops);
		}

		protected virtual ScrollingReel AddReelComponent(GameObject rootObj)
		{
			return rootObj.AddComponent<ScrollingReel>();
		}

		/// <summary>
		/// Build the reels
		/// </summary>
		protected virtual void constructReels(List<List<string>> llSymbols, SymbolList symbols, SymbolPool pool, long[] anReelStops)
		{		
			// Reels placed by hand under this object take the first columns; any extra beyond
			// Columns are ignored.
			ScrollingReel[] nonGenReels = GetComponentsInChildren<ScrollingReel>();
			if (nonGenReels != null && nonGenReels.Length > 0)
			{
				for (int i = 0; i < nonGenReels.Length; i++)
				{
					if (i == this.Columns)
						break;

					ScrollingReel R = nonGenReels[i];
					m_loReels.Add(R);

					// Hand-placed reels only get Init; spacing, sounds, delays and pools are
					// expected to be set on them already.
					R.Init(llSymbols[i], (int)anReelStops[i], Rows);
				}
			}

			// construct any remaining reels
			for (int i = m_loReels.Count; i < this.Columns; i++)
			{
				// The first reel stays at local x 0. Each later reel starts one symbol width plus
				// ColumnSpacing to the right of the previous reel.
				float fPrevSymWidth = 0, fNewReelSpacing = 0, fPrevLocalX = 0;
				if (i != 0)
				{	
					// The override width is used when set, because it is the size the reels were
					// told to use.
					if (SymbolSizeOverride != Vector2.zero)
						fPrevSymWidth = SymbolSizeOverride.x;
					else
						fPrevSymWidth = m_loReels[i - 1].Symbols[0].Width;
					
					fPrevLocalX = m_loReels[i - 1].gameObject.transform.localPosition.x;
					fNewReelSpacing = this.ColumnSpacing;
				}

				GameObject rootObj = new GameObject("ScrollingReel(" + i + ")");
				rootObj.transform.parent = this.transform;
				// With width 100 and spacing 20, reel 2 goes at x = 120 + 100 + 20 = 240.
				rootObj.transform.localPosition = new Vector3(fPrevLocalX + fPrevSymWidth + fNewReelSpacing, 0, 0);
				rootObj.transform.localScale = new Vector3(1, 1, 1);  // symbols do last-ditch scaling, so make sure our scale is positive
				
				ScrollingReel R = this.AddReelComponent(rootObj);
				m_loReels.Add(R);
			
				R.gameObject.layer = this.gameObject.layer;
				R.symbolSpacing = SymbolSpacing;
				R.SetSymbolList(symbols);
				R.SetSymbolPool(pool);
				R.SpinSound = ReelSpinSound;
				R.SymbolOrigin = SymbolOrigin;
				R.SymbolSizeOverride = SymbolSizeOverride;
				
				if (StartDelays != null && StartDelays.Count > i)
					R.StartDelay = StartDelays[i];
				if (StopDelays != null && StopDelays.Count > i)
					R.StopDelay = StopDelays[i];
				
				if (ReelStopSounds != null && ReelStopSounds.Count > i)
					R.StopSound = ReelStopSounds[i];

				if (SpinSpeeds != null && SpinSpeeds.Count > i && SpinSpeeds[i] > 0)
					R.ScrollSpeed = SpinSpeeds[i];

				// llSymbols and anReelStops need an entry for every column, or this throws.
				R.Init(llSymbols[i], (int)anReelStops[i], Rows);
			}

			// Copied to a local so a listener unsubscribing during the call can't null the field
			// between check and invoke.
			EventHandler<ReelSetConstructedEvent> Temp = this.Constructed;
            if (Temp != null)
                Temp(this, new ReelSetConstructedEvent());
		}

		/// <summary>
		/// Adds a behaviour of type T to every reel and returns them in reel order.
		/// </summary>
		public List<T> ApplyReelBehaviour<T>() where T : Behaviours.ReelBehaviour
		{
			List<T> loBehaviours = new List<T>();
			foreach (Reel oReel in this.Reels)
			{
				loBehaviours.Add(oReel.AddBehaviour<T>());
			}
			return loBehaviours;
		}

		/// <summary>
		/// Spin all reels
		/// </summary>
		public override void SpinAllReels(bool isPlaySound = true)
		{	
			// The base always gets true, so the spin sound is passed through even when isPlaySound
			// is false; the flag only gates the SpinReelsSFX series.
			base.SpinAllReels(true);
			// Play SpinReelsSFX
			if (isPlaySound) {
				PlaySpinReelsSFX();
			}
		}

		/// <summary>
		/// Stop the spinning sound effects, and play the next sfx in the series.
		/// </summary>
		public virtual void PlaySpinReelsSFX()
		{
			// This direct cast throws if AudioManager.Get returns a different manager type.
			EvsaVoAudioManager audioManager = (EvsaVoAudioManager)AudioManager.Get ();
			if (null != audioManager) {
				// Play spinning sound effects; stop the last one and play the next one.
				if (SpinReelsSFX != null && SpinReelsSFX.Count > 0) {
					// Wraps the previous index; with 3 entries and m_nCurrentSFX 0, the entry
					// stopped is index 2.
					string sfxPrev = SpinReelsSFX [(m_nCurrentSFX - 1 < 0) ? m_nCurrentSFX - 1 + SpinReelsSFX.Count : m_nCurrentSFX - 1];
					audioManager.StopEFX (sfxPrev);

					string sfxCurrent = SpinReelsSFX [m_nCurrentSFX];
					// Steps through the list in a cycle so each spin plays the next entry.
					m_nCurrentSFX = (m_nCurrentSFX + 1) % SpinReelsSFX.Count;

					audioManager.Play (sfxCurrent);
				}
				// NOTE: Don't stop the spin sound until all reels have completely spun.
				// NOTE: Don't play individual reel start / stop sounds on a reel-by-reel-stop basis. Use the onSpinCompleted() call.
			}			
		}

		/// <summary>
		/// Call when spin completed.
		/// </summary>
		protected override void onSpinCompleted() {
			AudioManager audioManager = AudioManager.Get ();
			if (null != audioManager) {
				// Stop the spinning sound.
				if (!string.IsNullOrEmpty (ReelSpinSound)) {
					audioManager.StopSound (ReelSpinSound);
				}					
			}
		}

		/// <summary>
		/// Slides the reel up.
		/// </summary>
		/// <param name="iReelIdx">I reel index.</param>
		/// <param name="startIdx">The starting index into the reel.</param>
		/// <param name="iMoveCounter">The amount to move the reel.</param>
		public void SlideReelUp(int iReelIdx, int startIdx, int iMoveCounter)
		{
			ScrollingReel scrollingReel = (ScrollingReel)this.Reels[iReelIdx];
			// The handler is subscribed on each slide and removed when it fires, so one completion
			// raises exactly one OnReelSlideComplete.
			scrollingReel.OnReelSlideComplete += this.OnReelSlideFinishedCallback;
			scrollingReel.SlideUp(startIdx, iMoveCounter);
		}
		/// <summary>
		/// Slides the reel down.
		/// </summary>
		/// <param name="iReelIdx">I reel index.</param>
		/// <param name="startIdx">The starting index where we move from.</param>
		/// <param name="iMoveCounter">The target index where we should stop.</param>
		public void SlideReelDown(int iReelIdx, int startIdx, int iMoveCounter)
		{
			ScrollingReel scrollingReel = (ScrollingReel)this.Reels[iReelIdx];
			scrollingReel.OnReelSlideComplete += this.OnReelSlideFinishedCallback;
			scrollingReel.SlideDown(startIdx, iMoveCounter);
		}
		protected virtual void OnReelSlideFinishedCallback(object sender, EventArgs e)
		{
			ScrollingReel scrollingReel = (ScrollingReel)sender;
			// Unsubscribes first so a later slide on the same reel does not fire this twice.
			scrollingReel.OnReelSlideComplete -= this.OnReelSlideFinishedCallback;

			EventHandler<EventArgs> eventHandler = this.OnReelSlideComplete;			
			if (null != eventHandler)
			{
				eventHandler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// MaxQT only: Instantly switch a symbol on a reel for another
		/// </summary>
		public void SwitchReelSymbol(int nSymbolIndex, string strSymbols)
		{			
			// nSymbolIndex counts down each column in turn: the column is index / Rows and the row
			// is index % Rows, shifted by one for the reel's own indexing. With 3 rows, index 7 is
			// reel 2, row 1, passed as 2.
			this.Reels[nSymbolIndex / Rows].SwitchReelSymbol((nSymbolIndex % Rows) + 1, strSymbols);

			EventHandler<EventArgs> eventHandler = this.OnSwitchSymbolComplete;			
			if (null != eventHandler)
			{
				eventHandler(this, EventArgs.Empty);
			}
		}
	}
}
