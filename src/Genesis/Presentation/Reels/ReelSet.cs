using System;
using System.Collections.Generic;
using UnityEngine;
using Genesis.Presentation.Reels.Events;

namespace Genesis.Presentation.Reels
{
    /// <summary>
    /// Base for a group of reels. Stop commands go to every reel in the order of Reels.
    /// </summary>
    public abstract class ReelSet : MonoBehaviour
    {
        public EventHandler<ReelSetConstructedEvent> Constructed;
        public EventHandler<ReelSetSpinStartedEvent> SpinStarted;
        public EventHandler<ReelSetSpinCompleteEvent> SpinComplete;
        int m_nStopCount;
        bool bIsTriggerStop = false;
        /// <summary>
        /// Once set, every further Stop, QuickStop, DevStop and DevQuickStop is ignored until a
        /// subclass clears it.
        /// </summary>
        protected bool m_bIsTriggerStop
        {
            get { return bIsTriggerStop; }
            set { bIsTriggerStop = value; }
        }

        public abstract int Rows { get; }
        public abstract int Columns { get; }
        public abstract float Height { get; }
        public abstract float Width { get; }

        public abstract IList<Reel> Reels { get; }
        /// <summary>
        /// Overridable; the default counts Reels.
        /// </summary>
        public virtual int NumberOfReels { get { return this.Reels.Count; } }


        /// <summary>
        /// nIndex must be a valid index into Reels.
        /// </summary>
        public void SpinReel(int nIndex)
        {
            this.Reels[nIndex].Spin();
        }

        /// <summary>
        /// True while any reel still spins.
        /// </summary>
        public bool IsSpinning()
        {
            foreach (Reel r in this.Reels)
            {
                if (r.IsSpinning)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The array needs at least one entry per reel; extra entries are ignored, too few throw.
        /// Only the first stop request of a spin takes effect.
        /// </summary>
        public virtual void Stop(long[] anReelStops)
        {
            if (m_bIsTriggerStop)
                return;
            m_bIsTriggerStop = true;
            for (int i = 0; i < this.Reels.Count; i++)
            {
                this.Reels[i].Stop(anReelStops[i]);
            }
        }

        public virtual void QuickStop(long[] anReelStops)
        {
            if (m_bIsTriggerStop)
                return;
            m_bIsTriggerStop = true;
            for (int i = 0; i < this.Reels.Count; i++)
            {
                this.Reels[i].QuickStop(anReelStops[i]);
            }
        }

        /// <summary>
        /// this is only for the retest so we can control where reels stop
        /// mainly used for logic tests which need special reel stops
        /// list is a list of reels that hold the list of symbols they need to stop on
        /// </summary>
        /// <param name="llsSymbols"></param>
        public virtual void DevStop(List<List<String>> llsSymbols)
        {
            if (m_bIsTriggerStop)
                return;
            m_bIsTriggerStop = true;
            for (int i = 0; i < this.Reels.Count; i++)
            {
                List<String> lsSymbols = llsSymbols[i];
                this.Reels[i].DevStop(lsSymbols);
            }
        }

        /// <summary>
        /// this is only for the retest so we can control where reels stop
        /// mainly used for logic tests which need special reel stops
        /// list is a list of reels that hold the list of symbols they need to stop on
        /// </summary>
        /// <param name="llsSymbols"></param>
        public virtual void DevQuickStop(List<List<String>> llsSymbols)
        {
            if (m_bIsTriggerStop)
                return;
            m_bIsTriggerStop = true;
            for (int i = 0; i < this.Reels.Count; i++)
            {
                List<String> lsSymbols = llsSymbols[i];
                this.Reels[i].DevQuickStop(lsSymbols);
            }
        }

        /// <summary>
        /// slam your way into the scroll where possible
        /// </summary>
        /// <param name="anReelStops"></param>
        public virtual void Slam(long[] anReelStops)
        {
            for (int i = 0; i < this.Reels.Count; i++)
            {
                this.Reels[i].Slam(anReelStops[i]);
            }
        }

        /// <summary>
        /// slam into this one for debugging or retest
        /// </summary>
        /// <param name="llsSymbols"></param>
        public virtual void DevSlam(List<List<String>> llsSymbols)
        {
            // Same one-list-per-reel rule as DevStop, without the trigger guard.
            for (int i = 0; i < this.Reels.Count; i++)
            {
                List<String> lsSymbols = llsSymbols[i];
                this.Reels[i].DevSlam(lsSymbols);
            }
        }

        /// <summary>
        /// Starts every reel and opens the set for the next stop request; once every reel has
        /// stopped, onSpinCompleted runs and SpinComplete is raised. The flag is for subclasses
        /// that play a spin sound of their own.
        /// </summary>
        public virtual void SpinAllReels(bool isPlaySound = true)
        {
            m_bIsTriggerStop = false;
            m_nStopCount = 0;
            for (int i = 0; i < this.Reels.Count; i++)
            {
                this.Reels[i].ReelStop -= this.onReelStopped;
                this.Reels[i].ReelStop += this.onReelStopped;
                this.Reels[i].Spin();
            }

            EventHandler<ReelSetSpinStartedEvent> handler = this.SpinStarted;
            if (handler != null)
                handler(this, new ReelSetSpinStartedEvent());
        }

        void onReelStopped(object sender, ReelStopEvent e)
        {
            ((Reel)sender).ReelStop -= this.onReelStopped;
            if (++m_nStopCount < this.Reels.Count)
                return;

            this.onSpinCompleted();
            EventHandler<ReelSetSpinCompleteEvent> handler = this.SpinComplete;
            if (handler != null)
                handler(this, new ReelSetSpinCompleteEvent());
        }

        protected abstract void onSpinCompleted();
        /// <summary>
        /// The base reports true; subclasses can override it.
        /// </summary>
        public virtual bool Initialized { get { return true; } }

    }
}
