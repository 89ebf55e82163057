/*
 * Drives one reel column made of three card panels. Panel 1's middle rows show the result, and
 * panels 0 and 2 get random filler. Play schedules the start and spin animations. OnUpdateReel1
 * counts spin loops, queuing another spin with fresh random cards until MaxSpinCount is reached;
 * it then queues the stop clip and copies the ResultTable column into the visible rows.
 * CurrentSpinCount is -1 after Reset and 0 while starting. Stop forces both counts to 0 so the
 * reel ends at once.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.UI;

namespace EVDALIX.Games.B0
{
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/Reel")]
    public class SlotReel : UIBaseWidget 
    {
        [System.Serializable]
        public class CardPanel
        {
            public SlotCard[] cards;
        }
        
        [SerializeField]
        protected CardPanel[] panels;

        /// <summary>
        /// -1 marks rowBuffer as not yet computed; RowBuffer fills it lazily.
        /// </summary>
        protected int rowBuffer = -1;
        protected int reelIndex = -1;
        protected int maxSpinCount = -1;
        protected int currentSpinCount = -1;
        protected float currentSpinSpeed = 1.0f;

        protected override void Awake()
        {
            base.Awake();
            if (panels == null || panels.Length <= 0) { Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Panels] must not be empty"); return; }
        }
        

        protected SlotLogic Logic
        {
            get
            {
                return UIBaseLayout<SlotLogic>.Instance;
            }
        }

        protected SlotMachine Machine
        {
            get
            {
                return UIBaseLayout<GameMain>.Instance as SlotMachine;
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
                // Only panel 1 is measured, so panels needs at least two entries.
                return panels[1].cards.Length; 
            }
        }

        public int RowBuffer
        {
            get
            {
                // Computed once and cached. Example: 5 cards with RowCount 3 gives (5-3)/2 = 1
                // hidden card above and below the visible rows.
                if (rowBuffer < 0) rowBuffer = (CardCount - Logic.RowCount) / 2;
                return rowBuffer;
            }
        }

        public SlotCard[] VisibleCards
        {
            get
            {
                SlotCard[] source = panels[1].cards;
                SlotCard[] data = new SlotCard[UIBaseLayout<SlotLogic>.Instance.RowCount];

                // Copies RowCount cards starting at RowBuffer; if the panel is too short the loop
                // stops early and the rest of data stays null.
                for (int i = 0, j = RowBuffer; i < Logic.RowCount && j < source.Length - RowBuffer; i++, j++)
                {
                    data[i] = source[j];
                }

                return data;
            }
        }

        /// <summary>
        /// Cancels a pending start, reloads speed and count from the machine, resets every card and
        /// stops the animation. CurrentSpinCount -1 makes both IsPlay and IsStop false.
        /// </summary>
        public void Reset()
        {
            CancelInvoke("Play");
            CurrentSpinCount = -1;
            CurrentSpinSpeed = Machine.CurrentSpinSpeed;
            MaxSpinCount = Machine.SpinCount;

            foreach (CardPanel panel in panels)
            {
                foreach (SlotCard card in panel.cards) card.Reset();
            }

            GetComponent<Animation>().Stop();
        }

        public bool IsPlay()
        {
            // A count of 0 also covers the delay before the scheduled Play runs, when no animation
            // is playing yet.
            return CurrentSpinCount == 0 || GetComponent<Animation>().isPlaying == true ;
        }

        public bool IsStop()
        {
            // True only after Stop: it sets both counts to 0, then OnUpdateReel1 raises
            // CurrentSpinCount to 1. A normal finish leaves MaxSpinCount above 0, so this stays
            // false.
            return CurrentSpinCount == 1 && MaxSpinCount == 0;
        }

        /// <summary>
        /// Speed and count of zero or less keep the current values. A negative delay updates them
        /// without starting the reel.
        /// </summary>
        public void Play(float delay, float spinSpeed, int spinCount)
        {
            // 게임중에 속도가 변경될 수 있어서 추가됨 (2015-07-21)
            if (0 < spinSpeed)
            {
                this.CurrentSpinSpeed = spinSpeed;
            }

            if (0 < spinCount)
            {
                this.MaxSpinCount = spinCount;
            }

            if (0 <= delay)
            {
                CurrentSpinCount = 0;
                Invoke("Play", delay);
            }
        }

        protected void Play()
        {
            // PlayQueued runs the clips after whatever is playing, so the start clip is followed
            // by one spin loop. The speed is set on each queued state.
            GetComponent<Animation>().PlayQueued("REELPLAYER.Spin.Start").speed = CurrentSpinSpeed;
            GetComponent<Animation>().PlayQueued("REELPLAYER.Spin").speed = CurrentSpinSpeed;
        }

        public void Stop()
        {
            if (!IsPlay()) return;
            if (IsStop()) return;

            // Cancels the pending start and current animation, then calls OnUpdateReel1 directly.
            // With both counts at 0 it takes the else branch at once, queuing the stop clip and
            // writing the result.
            CancelInvoke("Play");
            GetComponent<Animation>().Stop();
            MaxSpinCount = CurrentSpinCount = 0;
            OnUpdateReel1();
        }

        public void UpdateRandom()
        {
            for (int i = 0; i < panels.Length; i++ )
                UpdateRandom(i);
        }

        protected void OnUpdateReel0()
        {
            UpdateRandom(0);
        }

        protected void OnUpdateReel1()
        {
            CurrentSpinCount++;

            // Example: with MaxSpinCount 3, the calls at counts 1 and 2 queue another spin, and
            // the third call stops the reel.
            if (CurrentSpinCount < MaxSpinCount)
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
            // The strip is read from a random offset and wraps around. Example: 20 kinds, start
            // 18, 4 cards gives kinds 18, 19, 0, 1. reelIndex must be set through ReelIndex first.
            int kindIndex = Random.Range(0, Logic.ReelTableCardCount);
            SlotCard[] cards = panels[panelIndex].cards;

            for (int i = 0; i < cards.Length; i++)
            {
                if (kindIndex >= Logic.ReelTableCardCount) kindIndex = 0;
                cards[i].Kind = Logic.ReelTable.reels[reelIndex].kinds[kindIndex];
                kindIndex++;
            }
        }

        public void UpdateResult()
        {
            SlotCard[] source = panels[1].cards;
            for (int i = 0, j = RowBuffer; i < Logic.RowCount && j < source.Length - RowBuffer; i++, j++)
            {
                // ResultTable is indexed [row, reel]; only the visible rows of panel 1 get result
                // kinds.
                source[j].Kind = Logic.ResultTable[i,reelIndex];
            }
        }

        protected IEnumerator OnStop1()
        {
            // Waits one frame, then plays the stop sound only when the reel was not ended by Stop.
            yield return null;
            if (IsStop() == false) SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.SpinStopSound);
        }

        protected IEnumerator OnStop2()
        {
            yield return null;
            // After one frame, tells the machine's ReelPlayer that this reel has stopped.
            Machine.ReelPlayer.OnStopReel(this);
        }
    }
}
