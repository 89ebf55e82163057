/*
 * Extends a scrolling reel with forced stop symbols, sticky overlay symbols and a position tween
 * that slides the whole reel. SetSymbols stores the server's visible symbols, and when the reel
 * stops its stop-index queue is rebuilt by looking each of them up in the reel strip.
 * AddSubstitutedSymbol creates hidden sticky symbols keyed by row; OnReelStop reveals them, and
 * they follow the highlight and lose calls for their row. SetupTweenerData needs the TweenPosition
 * that Awake creates, and the Start methods reuse that tween with swapped endpoints, raising one
 * finish event per move.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Symbols;
using Genesis.Audio;

namespace Genesis.Presentation.Reels {
    public class MysticScrollingReel : ScrollingReel {
        private const string EMPTY_SYMBOL = "*";
        private const int TOTAL_SCATTER_SOUNDS = 3;
        /// <summary>
        /// Static, so every reel shares one scatter sound rotation: starting at -1 makes the first
        /// call return 0, then 1, 2, 0 and so on.
        /// </summary>
        private static int SCATTER_SOUND_INDEX = -1;

        public EventHandler<EventArgs> OnMovingOutFinished;
        public EventHandler<EventArgs> OnMovingBackFinished;

        private int index;

        public int Index {
            get {
                return index;
            }
            set {
                this.index = value;
            }
        }

        /// <summary>
        /// Symbol names locked since the last spin started, used to choose the lock sounds when the
        /// reel stops.
        /// </summary>
        private List<string> lockedSymbolsThisTurn;
        private Dictionary<int, StickyGAFSymbol> stickySymbols;
        /// <summary>
        /// Server symbol names for the visible rows, sized to m_nRows by Init.
        /// </summary>
        private string[] overridenSymbols;

        private UnityEngine.Vector3 TweenMoveFrom = Vector3.zero;
        private UnityEngine.Vector3 TweenMoveTo = Vector3.zero;
        private AnimationCurve MovingOutCurve;
        private AnimationCurve MovingBackCurve;
        private TweenPosition SlideTweener;

        void Awake()
        {
            SlideTweener = gameObject.AddComponent<TweenPosition>();
            SlideTweener.enabled = false;
        }

        public override void Init(List<string> lsSymbolNames, int nReelIndex, int nNumVisibleSymbols) {
            base.Init(lsSymbolNames, nReelIndex, nNumVisibleSymbols);

            // Init must run before any sticky or override method, since those collections are only
            // created here.
            lockedSymbolsThisTurn = new List<string>();
            stickySymbols = new Dictionary<int, StickyGAFSymbol>();
            overridenSymbols = new string[m_nRows];
            ClearSubstitutedSymbols();
        }

        protected override void enqueueFinalSymbols() {
            m_queStopIndecies.Clear();
            // Enqueues m_nRows + 1 strip indices counting down from the last visible row and
            // wrapping past zero: with stop index 0, three rows and a 20-symbol strip the queue is
            // 2, 1, 0, 19.
            for (int i = 0; i < m_nRows + 1; i++) {
                int nIndex = (int)m_nStopIndex + (m_nRows - 1) - i;
                if (nIndex < 0) {
                    nIndex += m_lsReelStrip.Count;
                }
                nIndex %= m_lsReelStrip.Count;
                m_queStopIndecies.Enqueue(nIndex);
            }

            // Replaces the queue just built with one taken from overridenSymbols.
            overrideFinalSymbols();
        }

        /// <summary>
        /// Looks up the first strip position of each overridden symbol, last entry first. Example:
        /// entries A, B, C at strip positions 4, 7, 2 on a 10-symbol strip give the queue 2, 7, 4,
        /// 5. A name not on the strip yields -1 from IndexOf, and that -1 is enqueued unchanged.
        /// </summary>
        private void overrideFinalSymbols() {
            Queue<int> overridenIndices = new Queue<int>();
            int index = -1;
            for (int i = overridenSymbols.Length - 1; i >= 0; --i) {
                index = m_lsReelStrip.IndexOf(overridenSymbols[i]);
                overridenIndices.Enqueue(index);
            }
            // After the loop, index holds the position of overridenSymbols[0], since the loop ends
            // on i = 0; the extra symbol is the one just after it on the strip.
            overridenIndices.Enqueue((index + 1) % (m_lsReelStrip.Count));

            m_queStopIndecies = overridenIndices;
        }

        public void ClearSubstitutedSymbols() {
            // Returns every sticky symbol to the pool before the map is emptied.
            foreach (KeyValuePair<int, StickyGAFSymbol> pair in stickySymbols) {
                RecycleSymbol(pair.Value);
            }
            stickySymbols.Clear();
        }

        public void AddSubstitutedSymbol(int row, string symbol) {
            // A row that already has a sticky symbol keeps it; the new symbol is ignored and plays
            // no lock sound.
            if (stickySymbols.ContainsKey(row)) {
                return;
            }

            lockedSymbolsThisTurn.Add(symbol);
            // The row is placed one slot further on, matching the index + 1 that LoseSymbol uses
            // into m_aoSymbols.
            Symbol slot = createSymbolForPosition(
                symbol + "_STICKY",
                0f,
                getYOffsetForSymbolIndex(row + 1),
                100f
            );
            slot.Reset();
            slot.transform.localPosition = new Vector3(
                slot.transform.localPosition.x,
                slot.transform.localPosition.y,
                -20f
            );

            // Kept hidden until the reel stops, when OnReelStop shows it through
            // SetSubstitutedSymbolsEnabled.
            slot.gameObject.SetActive(false);
            stickySymbols.Add(row, slot as StickyGAFSymbol);
        }

        public void SetSubstitutedSymbolsEnabled(bool enabled) {
            foreach (KeyValuePair<int, StickyGAFSymbol> pair in stickySymbols) {
                // Only symbols whose state changes are toggled, and each toggle, whether showing
                // or hiding, also replays the sticky frame animation.
                if (pair.Value.gameObject.activeSelf != enabled) {
                    pair.Value.gameObject.SetActive(enabled);
                    pair.Value.PlayStickyFrameAnimation();
                }
            }
        }

        public void SetSymbols(ReelSymbol[] Symbols)
        {
            // Copies only the first m_nRows entries, so Symbols must have at least that many. It
            // must be called before the reel stops, because overrideFinalSymbols reads these names
            // then.
            for (int i = 0; i < overridenSymbols.Length; ++i)
            {
                overridenSymbols [i] = Symbols [i].Symbol;
            }
        }

        protected override void OnReelSpin() {
            base.OnReelSpin();

            // Sticky symbols stay on the reel across spins and are only put into their lose state,
            // while the list of lock sounds starts again from empty.
            lockedSymbolsThisTurn.Clear();
            foreach (KeyValuePair<int, StickyGAFSymbol> pair in stickySymbols) {
                pair.Value.Lose(false);
            }
        }

        protected override void OnReelStop() {
            base.OnReelStop();
            SetSubstitutedSymbolsEnabled(true);

            for(int i = 0; i < lockedSymbolsThisTurn.Count; i++)
            {
                // A name of exactly "WILD" plays the wild lock sound; any other name containing
                // "PIC" plays the sticky wild sound.
                if(lockedSymbolsThisTurn[i] == "WILD")
                {
                    AudioManager.Get().Play("WildLock");

                }
                else if(lockedSymbolsThisTurn[i].Contains("PIC"))
                {
                    AudioManager.Get().Play("StickyWild");
                }

            }

            // Each scatter row plays one scatter sound, and each takes the next clip of the shared
            // rotation.
            for(int i = 0; i < overridenSymbols.Length; i++)
            {
                if(overridenSymbols[i] == "SCATTER")
                {
                    AudioManager.Get().Play("Scatter." + getScatterSoundIndex());
                }
            }
        }

        private int getScatterSoundIndex()
        {
            SCATTER_SOUND_INDEX = (SCATTER_SOUND_INDEX + 1) % TOTAL_SCATTER_SOUNDS;
            return SCATTER_SOUND_INDEX;

        }

        public void LoseSymbol(int index) {
            // index is a visible row: the reel symbol sits one slot later, and a sticky symbol on
            // that row, if there is one, loses too.
            m_aoSymbols[index + 1].Lose(true);
            if (!stickySymbols.ContainsKey(index)) {
                return;
            }
            stickySymbols[index].Lose(true);
        }

        public override void StopHighlight(int nSymbolIndex) {
            base.StopHighlight(nSymbolIndex);
            // Stopping a highlight also stops the sticky symbol keyed by the same index.
            if (!stickySymbols.ContainsKey(nSymbolIndex)) {
                return;
            }
            stickySymbols[nSymbolIndex].Stop();
        }

        public override void PlayHighlight(int nSymbolIndex, bool bLoop) {
            base.PlayHighlight(nSymbolIndex, bLoop);
            // The highlight also plays on a sticky symbol keyed by the same index, with the same
            // loop setting.
            if (!stickySymbols.ContainsKey(nSymbolIndex)) {
                return;
            }
            stickySymbols[nSymbolIndex].Play(bLoop);
        }

        public void SetupTweenerData(AnimationCurve movingOutCurve, AnimationCurve movingBackCurve, UnityEngine.Vector3 from, UnityEngine.Vector3 to, float duration, float delay, UITweener.Method method)
        {
            TweenMoveFrom = from;
            TweenMoveTo = to;
            MovingOutCurve = movingOutCurve;
            MovingBackCurve = movingBackCurve;

            // The tween starts out set up for the move out; the Start methods set the endpoints
            // and curve again on every move.
            SlideTweener.animationCurve = movingOutCurve;

            SlideTweener.to = to;
            SlideTweener.from = from;
            SlideTweener.duration = duration;
            SlideTweener.delay = delay;
            SlideTweener.method = method;
        }

        public void HideReel()
        {
            if (!SlideTweener)
                return;

            // The endpoints are swapped as for moving back, then sampled at its end, so the reel
            // jumps straight to the tween's end point with no animation.
            SlideTweener.from = TweenMoveTo;
            SlideTweener.to = TweenMoveFrom;
            SlideTweener.animationCurve = MovingOutCurve;
            SlideTweener.Sample(1f, true);
        }

        public void StartMovingOut()
        {
            if (SlideTweener)
            {
                SlideTweener.from = TweenMoveFrom;
                SlideTweener.to = TweenMoveTo;
                SlideTweener.animationCurve = MovingOutCurve;
                // The handler removes itself when the tween finishes, so each move reports once
                // and the next move subscribes again.
                SlideTweener.onFinished += OnTweenMoingOutFinished;
                SlideTweener.Reset();
                SlideTweener.enabled = true;
            }
        }

        public void StartMovingBack()
        {
            if (SlideTweener)
            {
                SlideTweener.from = TweenMoveTo;
                SlideTweener.to = TweenMoveFrom;
                SlideTweener.animationCurve = MovingBackCurve;
                SlideTweener.onFinished += OnTweenMovingBackFinished;
                SlideTweener.Reset();
                SlideTweener.enabled = true;
            }
        }

        void OnTweenMoingOutFinished(UITweener tweener)
        {
            SlideTweener.onFinished -= OnTweenMoingOutFinished;
            if (OnMovingOutFinished != null)
                OnMovingOutFinished(this, EventArgs.Empty);
        }

        void OnTweenMovingBackFinished(UITweener tweener)
        {
            SlideTweener.onFinished -= OnTweenMovingBackFinished;
            if (OnMovingBackFinished != null)
                OnMovingBackFinished(this, EventArgs.Empty);
        }
    }
}
