/*
 * Base for reel add-ons: Awake subscribes to the Reel on the same GameObject and forwards its
 * spin, stop and symbol events to empty virtual hooks that subclasses override. Deinit removes
 * those subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Reels.Events;

namespace Genesis.Presentation.Reels.Behaviours
{
    public class ReelBehaviour : MonoBehaviour
    {
        private Reel m_oReel;

        /// <summary>
        /// Needs a Reel on the GameObject; without one the subscription throws. Subclasses
        /// overriding Awake must call it, or no hook fires.
        /// </summary>
        public virtual void Awake()
        {
            m_oReel = gameObject.GetComponent<Reel>();
            m_oReel.ReelSpin += onSpin;
            m_oReel.ReelStop += onStop;
            m_oReel.SymbolAdded += onSymbolAdded;
            m_oReel.SymbolRemoved += onSymbolRemoved;
        }

        protected Reel reel 
        {
            get { return m_oReel; }
        }

        private void onSpin(object sender, ReelSpinEvent e)
        {
            OnReelSpinStart();
        }

        private void onStop(object sender, ReelStopEvent e)
        {
            OnReelSpinStop();
        }

        private void onSymbolAdded(object sender, ReelSymbolEvent e)
        {
            OnSymbolAdded(e.symbol);
        }

        private void onSymbolRemoved(object sender, ReelSymbolEvent e)
        {
            OnSymbolRemoved(e.symbol);
        }

        /// <summary>
        /// Called by Reel.AddBehaviour with the reel's symbols after the component is added.
        /// </summary>
        public virtual void OnInit(IList<Symbol> loSymbols)
        {

        }

        /// <summary>
        /// Subclasses that remove themselves call this first, as AnticipationBehaviour does before
        /// Destroy.
        /// </summary>
        public virtual void Deinit()
        {
            if (null != m_oReel)
            {
                m_oReel.ReelSpin -= onSpin;
                m_oReel.ReelStop -= onStop;
                m_oReel.SymbolAdded -= onSymbolAdded;
                m_oReel.SymbolRemoved -= onSymbolRemoved;
            }

        }
        public virtual void OnReelSpinStart()
        {

        }

        public virtual void OnReelSpinStop()
        {

        }

        public virtual void OnSymbolAdded(Symbol sym)
        {

        }

        public virtual void OnSymbolRemoved(Symbol sym)
        {

        }
    }
}
