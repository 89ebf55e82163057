/*
 * Abstract reel contract: subclasses implement spinning, stopping at an index or at given symbols,
 * highlighting and symbol swaps. They raise the four events that ReelBehaviour components
 * subscribe to. AddBehaviour attaches such a component and hands it the current symbols.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Genesis.Presentation.Reels.Events;
using Genesis.Presentation.Reels.Behaviours;
using Genesis.Presentation.Symbols;

namespace Genesis.Presentation.Reels
{
    public abstract class Reel : MonoBehaviour
    {
        /// <summary>
        /// Raised by subclasses; ReelSet subscribes to ReelStop to count stopped reels, and
        /// ReelBehaviour forwards all four to its hooks.
        /// </summary>
        public EventHandler<ReelSpinEvent> ReelSpin;
        public EventHandler<ReelStopEvent> ReelStop;
        public EventHandler<ReelSymbolEvent> SymbolAdded;
        public EventHandler<ReelSymbolEvent> SymbolRemoved;

        public abstract void Init(List<string> lsSymbols, int nIndex, int nNumVisibleSymbols);
        public abstract IList<Symbol> Symbols { get; }
        public abstract bool IsSpinning { get; }
        public abstract void Spin();
        public abstract void Stop(long nStopIndex);
        /// <summary>
        /// this is only for the retest so we can control where reels stop
        /// mainly used for logic tests which need special reel stops
        /// </summary>
        /// <param name="lsSymbols"></param>
        public abstract void DevStop(IList<String> lsSymbols);
        public abstract void QuickStop(long nStopIndex);
        public abstract void DevQuickStop(IList<string> llsSymbols);
        public abstract void PlayHighlight(int nSymbolIndex, bool bLoop);
        public abstract void StopHighlight(int nSymbolIndex);

        public abstract void HideReelSymbol(int nSymbolIndex);
        public abstract void SwitchReelSymbol(int nSymbolIndex, String strSymbols);
        public abstract void Slam(long nStopIndex);
        public abstract void DevSlam(IList<string> lsSymbols);

        public abstract Symbols.Symbol GetSymbolPrefab(string sSymbol);

        public virtual T AddBehaviour<T>() where T : ReelBehaviour
        {
            T b = this.gameObject.AddComponent<T>();
            // On an active GameObject, AddComponent runs the new component's Awake, which
            // subscribes to this reel's events, before OnInit receives the symbols.
            b.OnInit(this.Symbols);
            
            return b;
        }
    }
}
