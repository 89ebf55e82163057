/*
 * Drives one reel column of the slot machine. Its cards sit in panels, of which panel 1 holds the
 * rows that stay visible and receive the result, while panels 0 and 2 only get random strips. Play
 * schedules the spin clips, and each OnUpdateReel1 pass counts one spin: it queues another spin
 * or, once MaxSpinCount is reached, queues the stop clip and writes the result from
 * SlotLogic.ResultTable. Stop forces that ending early. ReelIndex must be set before spinning,
 * because it selects both the reel strip and the result column.
 */
using UnityEngine;
using EVDALIX.UI;
using System;
using System.Collections;
using System.Reflection;

namespace EVDALIX.Games.A0
{
    [AddComponentMenu("EVDALIX/SLOTS/A0/A000/Reel")]
    public class SlotReel : UIBaseWidget
    {
        [Serializable]
        public class CardPanel
        {
            public SlotCard[] cards = null;
        }

        [SerializeField]
        protected CardPanel[] panels = null;
        /// <summary>
        /// -1 means not yet computed; RowBuffer computes it once and caches it.
        /// </summary>
        protected int rowBuffer = -1;
        protected int reelIndex = -1;

        // spin info
        protected int maxSpinCount = -1;
        /// <summary>
        /// -1 means idle, 0 means a spin has been scheduled or started; OnUpdateReel1 counts up
        /// from there.
        /// </summary>
        protected int currentSpinCount = -1;
        protected float currentSpinSpeed = 1.0f;


        protected override void Awake()
        {
            base.Awake();

            if(panels == null || panels.Length <= 0)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > [Panels] must not be empty");
            }
        }

        protected SlotLogic Logic
        {
            get
            {
                return SlotLogic.Instance;
            }
        }

        protected SlotMachine Machine
        {
            get
            {
                return GameMain.Instance as SlotMachine;
            }
        }

        public int MaxSpinCount
        {
            get
            {
                return maxSpinCount;
            }
            set
            {
                maxSpinCount = value;
            }
        }

        public int CurrentSpinCount
        {
            get
            {
                return currentSpinCount;
            }
            set
            {
                currentSpinCount = value;
            }
        }

        public float CurrentSpinSpeed
        {
            get
            {
                return currentSpinSpeed;
            }
            set
            {
                currentSpinSpeed = value;
            }
        }

        public int ReelIndex
        {
            get
            {
                return reelIndex;
            }
            set
            {
                reelIndex = value;
            }
        }

        public int CardCount
        {
            get
            {
                return panels[1].cards.Length;
            }
        }

        public int RowBuffer
        {
            get
            {
                if(rowBuffer < 0)
                {
                    // Splits the surplus cards evenly above and below the visible rows. For
                    // example, 5 cards and 3 rows give 1, so rows sit at indices 1 to 3. Because
                    // the value is cached, a later change to RowCount is not picked up.
                    rowBuffer = (CardCount - Logic.RowCount) / 2;
                }

                return rowBuffer;
            }
        }        

        public SlotCard[] VisibleCards
        {
            get
            {
                SlotCard[] cards = panels[1].cards;
                SlotCard[] symbols = new SlotCard[SlotLogic.Instance.RowCount];                
                // The loop also stops at the lower buffer, so if panel 1 is too short, the
                // trailing entries of the returned array stay null.
                for(int i = 0, j = RowBuffer; i < Logic.RowCount && j < cards.Length - RowBuffer; ++i, ++j)
                {
                    symbols[i] = cards[j];
                }
                return symbols;
            }
        }

        public void Reset()
        {
            // Cancelling the pending Invoke keeps a spin scheduled earlier from starting after the
            // reset.
            CancelInvoke("Play");
            CurrentSpinCount = -1;
            CurrentSpinSpeed = Machine.CurrentSpinSpeed;
            MaxSpinCount = Machine.SpinCount;

            // init cards
            foreach(var panel in panels)
            {
                foreach(var card in panel.cards)
                {
                    card.Reset();
                }                
            }

            // stop MMA
            GetComponent<Animation>().Stop();
        }

        public bool IsPlay()
        {
            return CurrentSpinCount == 0 || GetComponent<Animation>().isPlaying == true;
        }

        public bool IsStop()
        {
            // This state exists only after Stop, which zeroes both counts before OnUpdateReel1
            // raises the spin count to 1. A natural finish has the spin count equal to
            // MaxSpinCount instead.
            return CurrentSpinCount == 1 && MaxSpinCount == 0;
        }

        public void Play(float delay, float spinSpeed, int spinCount)
        {
            // A speed or count of zero or less keeps the current value, which Reset took from the
            // machine.
            if(spinSpeed > 0.0f)
            {
                CurrentSpinSpeed = spinSpeed;
            }            

            if(spinCount > 0)
            {
                MaxSpinCount = spinCount;
            }

            // A negative delay schedules nothing and leaves the spin state untouched.
            if(delay >= 0.0f)
            {
                CurrentSpinCount = 0;
                Invoke("Play", delay);
            }
        }

        public void Stop()
        {
            // Stop does nothing on an idle reel or on one already forced to stop, so repeated
            // calls are harmless.
            if(!IsPlay())
            {
                return;
            }
            if(IsStop())
            {
                return;
            }

            CancelInvoke("Play");

            GetComponent<Animation>().Stop();

            // Zeroing both counts makes the OnUpdateReel1 call below take its stop branch at once,
            // queueing the stop clip and the result.
            MaxSpinCount = CurrentSpinCount = 0;
            OnUpdateReel1();
        }

        protected void Play()
        {
            Blur(true);
            GetComponent<Animation>().PlayQueued("REELPLAYER.Spin.Start").speed = CurrentSpinSpeed;
            GetComponent<Animation>().PlayQueued("REELPLAYER.Spin").speed = CurrentSpinSpeed;
        }

        public void UpdateRandom()
        {
            for(int i = 0; i < panels.Length; ++i)
            {
                UpdateRandom(i);
            }
        }

        protected void OnUpdateReel0()
        {
            UpdateRandom(0);
        }

        protected void OnUpdateReel1()
        {
            CurrentSpinCount++;
            // Example with MaxSpinCount 3: passes 1 and 2 queue another spin and reshuffle panel
            // 1, and pass 3 queues the stop clip.
            if(CurrentSpinCount < MaxSpinCount)
            {
                GetComponent<Animation>().PlayQueued("REELPLAYER.Spin").speed = CurrentSpinSpeed;
                UpdateRandom(1);
            }
            else
            {
                GetComponent<Animation>().PlayQueued("REELPLAYER.Spin.Stop").speed = CurrentSpinSpeed;
                UpdateResult();
            }
        }

        protected void OnUpdateReel2()
        {
            UpdateRandom(2);
        }

        protected void UpdateRandom(int panelIndex)
        {
            // Starts at a random position on this reel's strip and fills the cards consecutively,
            // wrapping to 0. With 20 strip cards and a start of 19, five cards get kinds 19, 0, 1,
            // 2, 3.
            int kindIndex = UnityEngine.Random.Range(0, Logic.ReelTableCardCount);
            SlotCard[] cards = panels[panelIndex].cards;

            for(int i = 0; i < cards.Length; ++i)
            {
                if(kindIndex >= Logic.ReelTableCardCount)
                {
                    kindIndex = 0;
                }

                cards[i].Kind = Logic.ReelTable.reels[reelIndex].kinds[kindIndex];
                ++kindIndex;
            }
        }

        public void UpdateResult()
        {
            SlotCard[] cards = panels[1].cards;
            for(int i = 0, j = RowBuffer; i < Logic.RowCount && j < cards.Length - RowBuffer; ++i, ++j)
            {
                // ResultTable is indexed as [row, reel], and row i lands on card RowBuffer+i.
                cards[j].Kind = Logic.ResultTable[i, reelIndex];
                cards[j].IdleAnimation();
            }
        }

        protected IEnumerator OnStop1()
        {
            // Each stop handler waits one frame before acting.
            yield return null;

            // The stop sound plays only in the forced-stop state that IsStop reports.
            if(IsStop())
            {
                AudioSource sound = SoundSystem.Instance.PlaySoundEFX(Machine.SpinStopSound);
            }
        }

        protected IEnumerator OnStop2()
        {
            yield return null;
            // The ReelPlayer is told that the reel stopped before the blur is cleared.
            Machine.ReelPlayer.OnStopReel(this);
            Blur(false);
        }

        protected void Blur(bool on)
        {
            for(int j = 0; j < panels.Length; ++j)
            {
                for(int i = 0; i < panels[j].cards.Length; ++i)
                {
                    panels[j].cards[i].Blur = on;
                }
            }
        }

        public void ShowIdleAnimation()
        {
            SlotCard[] cards = panels[1].cards;
            // Covers the cards between the two buffers, which is the same range UpdateResult fills
            // when the panel is sized as RowBuffer assumes.
            for(int i = RowBuffer; i < cards.Length - RowBuffer; ++i)
            {
                cards[i].IdleAnimation();
            }
        }
    }
}
