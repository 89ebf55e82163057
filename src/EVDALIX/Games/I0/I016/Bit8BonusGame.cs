/*
 * Runs a multi-round pick-and-shoot bonus from the round data passed to SetFreeSpinBonusData. Each
 * round runs in this order: OnCannonsCanPick; three cannon picks, by the player or by the
 * 20-second auto-pick, through CertainCannonSelect; OcCannonsSelected, which places the intruders
 * in lanes; ETsToAppearPos and the EtsCountDown coroutine, which animate, fire and award prizes;
 * AttackShield when any intruders attack; then EndOfBonusRound. EndOfBonusRound either starts the
 * next round or raises OnBonusGameComplete. CurrentRound, playersLane and ETsList are shared by
 * every one of these steps. StopAllCoroutines in CertainCannonSelect cancels every coroutine on
 * this component, not only the auto-pick timer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GAF;
using Genesis.Audio;

namespace EVDALIX.Games.I0.I016
{
    public class Bit8BonusGame : MonoBehaviour
    {
        /// <summary>
        /// Raised through ReturnToBaseGame after the last round ends. Handlers receive
        /// EventArgs.Empty.
        /// </summary>
        public EventHandler<EventArgs> OnBonusGameComplete;
        private Bit8FeatureProperties bitFeatureProperties;

        [SerializeField]
        private Bit8BonusGunSet GunSet;

        [SerializeField]
        private UILabel ScoreLabel;

        [SerializeField]
        private UILabel CountDownLabel;

        [SerializeField]
        private UILabel PickCannonsLabel;

        [SerializeField]
        private Bit8ShieldGlass Glasses;

        [SerializeField]
        private Bit8BonusIntruders[] ETs;

        [SerializeField]
        private Animator[] BonusBursts;

        [SerializeField]
        private string[] PositionNames;

        [SerializeField]
        private string[] AppearPosNames;

        [SerializeField]
        private string[] AttackPosNames;
        
        [SerializeField]
        private Vector3[] AttackedPosV3;

        private int CannonSelected;
        private int CurrentRound = -1;
        /// <summary>
        /// Indexes into PositionNames for the cells the intruders fly to on entrance, one for each
        /// of up to seven intruder slots.
        /// </summary>
        private int[] AppearedPosId = { 8, 4, 10, 0, 12, 6, 7 };
        /// <summary>
        /// Lane order. Once picking is done, the first three entries hold the chosen cannons in
        /// pick order and the last two hold the lanes nobody picked. OcCannonsSelected maps grid
        /// cells through this array.
        /// </summary>
        private int[] playersLane = { 0, 1, 2, 3, 4 };
        private List<ET> ETsList = new List<ET>();

        public void SetFreeSpinBonusData(Bit8FeatureProperties bonusProperties)
        {
            bitFeatureProperties = new Bit8FeatureProperties();
            // The new instance is replaced at once, so this keeps a reference to the caller's
            // object.
            bitFeatureProperties = bonusProperties;
        }

        public void SetupBonus()
        {
            CurrentRound = -1;
            // Only round 0's starting shields are read. The shield glasses then carry their state
            // through the later rounds.
            int InitialShield = (int)bitFeatureProperties.Rounds[0].StartingShields;
            Glasses.resetGlasses(InitialShield);
            ScoreLabel.text = string.Empty;
            CountDownLabel.text = string.Empty;
            // OnCannonsCanPick increments CurrentRound first, so resetting it to -1 makes the
            // first round 0.
            OnCannonsCanPick(); 
        }

        private void showCountDown(string num)
        {
            if (CountDownLabel != null)
            {
                CountDownLabel.text = num;
            }
        }

        private void updateBonusScore()
        {
            long totalWinning = 0;

            // Adds up every round up to and including the current one, so the label shows a
            // running total. With round wins of 100 and 250, round 1 shows 350.
            for (int i = 0; i <= CurrentRound; i++)
            {
                totalWinning += bitFeatureProperties.Rounds[i].TotalWonThisRound;
            }

            ScoreLabel.text = totalWinning.ToString();
        }

        private void showPickNotice(bool bl = false)
        {
            PickCannonsLabel.enabled = bl;
        }

        /// <summary>
        /// Slots below showAmount take this round's attack symbol and go back to idle; the rest are
        /// hidden. Every slot snaps to its appear position before the countdown starts. ETs index i
        /// lines up with Attacks index i and with ETsList index i.
        /// </summary>
        private void ETsToAppearPos(int showAmount)
        {
            for (int i = 0; i < ETs.Length;i++)
            {
                if (i < showAmount)
                {
                    ETs[i].ETSetUp(bitFeatureProperties.Rounds[CurrentRound].Attacks[i].Symbol);
                    ETs[i].ETReset();
                }
                else
                {
                    ETs[i].ETStatus(ETstat.Hide);
                }
                ETs[i].ETPos(AppearPosNames[i], 0);
            }
            StartCoroutine(EtsCountDown(showAmount));
        }

        private void ETsAppearsSound()
        {
           ETsSound("Bonus.Appears");            
        }        

        private void ETsSound(string audioName)
        {
            AudioManager AM = AudioManager.Get();
            if (null != AM)
            {
                if (AM.IsPlaying(audioName))
                {
                    AM.StopSound(audioName);            
                }
                AM.Play(audioName);      
            } 			         
        }        

        IEnumerator EtsCountDown(int showAmount)
        {
            yield return new WaitForSeconds(0.3f);
            for (int i = 0; i < showAmount; i++)
            {
                // Each shown intruder moves to its entrance cell; the crossfade value is passed as
                // a normalized duration.
                ETs[i].ETPos(PositionNames[AppearedPosId[i]],0.7f);
            }
            ETsAppearsSound();
            yield return new WaitForSeconds(1f);
            // Three decoy shuffles to random cells, 0.8 s apart, come before the real layout is
            // revealed.
            CountDownETPosition("3", showAmount);
            yield return new WaitForSeconds(0.8f);
            CountDownETPosition("2", showAmount);
            yield return new WaitForSeconds(0.8f);
            CountDownETPosition("1", showAmount);
            yield return new WaitForSeconds(0.8f);

            for (int i = 0; i < showAmount; i++)
            {
                // RealPos was worked out in OcCannonsSelected. This is the step that moves each
                // intruder to its true cell for the shot.
                ETs[i].ETPos(PositionNames[ETsList[i].RealPos],0.5f);
            }

            showCountDown("FIRE!");
            ETsAppearsSound();
            yield return new WaitForSeconds(0.6f);
            showCountDown(string.Empty);
            ETsSound("Bonus.Laser");
            BonusShooting();         
            yield return new WaitForSeconds(0.3f);
            // Prize intruders explode here. The number of attackers returned decides whether the
            // shield sequence runs or the round ends after 1 s.
            int attackAmount = ExplodeET();            
            if(attackAmount>0)
            {
                StartCoroutine(AttackShield(attackAmount));
            }
            else
            {
                yield return new WaitForSeconds(1f);
                EndOfBonusRound();
            }
        }

        void CountDownETPosition(string id, int showAmount)
        {
            ETsAppearsSound();
            int[] positions = new int[showAmount];

            // GetRandomPos draws showAmount distinct cells out of 15, so showAmount must not
            // exceed 15.
            positions = GetRandomPos(15,showAmount);
            for (int i = 0; i < showAmount; i++)
            {
                ETs[i].ETPos(PositionNames[positions[i]],0.5f);
            }

            showCountDown(id);            
        }

        void BonusShooting()
        {
            // Only the first three entries of playersLane fire, which are the three chosen lanes.
            for (int i =0; i<3; i++)
            {
                int j = playersLane[i];
                BonusBursts[j].Play("Laser_3", 0, 0);
            }
        }

        /// <summary>
        /// ETs[i] is paired with ETsList[i] because ETsList was filled in Attacks order. The score
        /// label updates right away, while each prize number shows up later through its own
        /// coroutine.
        /// </summary>
        int ExplodeET()
        {
            int totalAtk = 0;
            int prizeCount = 0;
            for (int i = 0;i< ETsList.Count; i++)
            {
                if(!ETsList[i].AttackET)
                {
                    prizeCount++;
                    ETs[i].ETStatus(ETstat.Bomb);
                    ETs[i].ETSetPrize(ETsList[i].Prize);
                }
                else
                {
                    totalAtk++;
                }               
            }
            ETsSound("Bonus.Prize");
            updateBonusScore();
            return totalAtk;
        }

        IEnumerator AttackShield(int AttackAmount)
        {
            foreach (ET i in ETsList)
            {
                if(i.AttackET)
                {
                    // RealPos % 3 gives the row inside the lane, so AttackedPosV3 needs three
                    // entries.
                    Vector3 v3 = AttackedPosV3[i.RealPos % 3];
                    ETs[i.ID].ETAttack(v3);
                    yield return new WaitForSeconds(0.5f);
                    // One shield glass closes for each attacker, 0.5 s after that attacker's hit.
                    Glasses.closeGlasses();
                }               
            }
            yield return new WaitForSeconds(1f);
            EndOfBonusRound();
        }

        void OnCannonsCanPick()
        {
            // Past the last round this returns without opening the buttons. EndOfBonusRound
            // normally ends the bonus before that can happen.
            CurrentRound ++;
            if (CurrentRound >= bitFeatureProperties.Rounds.Length)
            {
                return;
            }                
            GunSet.resetLighten();
            CannonSelected = 0;
            // The auto-pick fires after 20 s unless the first pick in CertainCannonSelect stops
            // it.
            StartCoroutine(AutoPickTimer());            
            showPickNotice(true);
            // Goes back to the identity lane order, so the swaps in CertainCannonSelect start
            // fresh each round.
            for (int i = 0; i<5;i++)
            {
                playersLane[i]= i;
            }
            GunSet.Btns(true);
        }

        IEnumerator AutoPickTimer()
        {
            yield return new WaitForSeconds(20);
            StartAutoPick();
        }

        void StartAutoPick()
        {
            GunSet.Btns(false);
            // Three distinct lanes out of five; AutoLightUp feeds them to CertainCannonSelect one
            // at a time.
            GunSet.AutoLightUp(GetRandomPos(5,3));
        }

        /// <summary>
        /// Picks by swapping. The chosen lane moves into slot CannonSelected, and the lane that was
        /// there moves to where the chosen lane sat, so playersLane stays a permutation. From the
        /// identity order, picking 3 gives [3,1,2,0,4]; picking 0 next gives [3,0,2,1,4]. Any call
        /// after the third pick is ignored.
        /// </summary>
        public void CertainCannonSelect(int chosen)
        {
            if(CannonSelected == 0)
            {
                StopAllCoroutines();
            }
            if (CannonSelected >2)
            {
                return;
            }
            ETsSound("Bonus.Select");
            int i = playersLane[CannonSelected];
            for (int j = 0; j < 5; j++)
            {
                if(playersLane[j]==chosen)
                {
                    playersLane[j] =i;
                }
            }
            playersLane[CannonSelected] = chosen;
            CannonSelected++;
            if (CannonSelected == 3)
            {
                OcCannonsSelected();
            }
        }

        void OcCannonsSelected()
        {
            GunSet.Btns(false);
            showPickNotice(false);
            int playerLaneAmount = 0;
            int enemyLaneAmount = 0;
            ETsList.Clear();
            for (int i = 0;i < bitFeatureProperties.Rounds[CurrentRound].Attacks.Length; i++ )
            {
                // LaneAttacked below 3 makes a prize intruder in a player lane. Any other value
                // makes an attacker.
                if(bitFeatureProperties.Rounds[CurrentRound].Attacks[i].LaneAttacked < 3)
                {
                    playerLaneAmount++;
                    ET et = new ET(i, false, bitFeatureProperties.Rounds[CurrentRound].Attacks[i].Symbol, bitFeatureProperties.Rounds[CurrentRound].Attacks[i].Prize);
                    ETsList.Add(et);
                }
                else
                {
                    enemyLaneAmount++;
                    ET et = new ET(i, true, bitFeatureProperties.Rounds[CurrentRound].Attacks[i].Symbol, bitFeatureProperties.Rounds[CurrentRound].Attacks[i].Prize);
                    ETsList.Add(et);
                }
            }

            // Prize intruders draw distinct cells from 0 to 8 (three chosen lanes times three
            // rows). Attackers draw from 0 to 5 and are shifted by 9 into lanes 3 and 4. Because
            // the draws are distinct, a round can hold at most 9 prizes and 6 attackers.
            int[] ETinPlayerLane = GetRandomPos(9, playerLaneAmount);
            int[] ETinEnemyLane = GetRandomPos(6, enemyLaneAmount);

            foreach(ET et in ETsList)
            {
                if (!et.AttackET)
                {
                    playerLaneAmount--;
                    // Cell c maps to slot c / 3 and row c % 3, with the slot translated through
                    // playersLane so prizes land under the chosen cannons. For example, c = 7
                    // gives slot 2, row 1; if playersLane[2] is 4, then RealPos is 13. The draws
                    // are used up from the end of the array.
                    et.RealPos = 3 * playersLane[ETinPlayerLane[playerLaneAmount] / 3] + ETinPlayerLane[playerLaneAmount] % 3;
                }
                else
                {
                    enemyLaneAmount--;
                    // For example, c = 4 gives (4 + 9) / 3 = slot 4, row 1. With playersLane[4] =
                    // 1, the attacker gets RealPos 4, which lies in a lane nobody picked.
                    et.RealPos = 3 * playersLane[(ETinEnemyLane[enemyLaneAmount] + 9) / 3] + ETinEnemyLane[enemyLaneAmount] % 3;
                }
            }
            ETsToAppearPos(bitFeatureProperties.Rounds[CurrentRound].Attacks.Length);
        }

        void EndOfBonusRound()
        {
            // Hides only the intruder slots this round used and parks them at their appear
            // positions.
            for (int i=0;i<bitFeatureProperties.Rounds[CurrentRound].Attacks.Length;i++)
            {
                ETs[i].ETStatus(ETstat.Hide);
                ETs[i].ETPos(AppearPosNames[i], 0);
            }

            // After the last round the bonus ends; otherwise the next pick phase starts.
            if (CurrentRound >= bitFeatureProperties.Rounds.Length-1)
            {
                GunSet.resetLighten();
                ReturnToBaseGame();
            }
            else
            {
                OnCannonsCanPick();
            }
        }

        void ReturnToBaseGame()
        {
            var handle = OnBonusGameComplete;
            if(handle !=null)
            {
                handle(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A partial Fisher–Yates shuffle that returns n distinct values from 0 to total - 1. Each
        /// draw takes a random entry from the part still unused, then fills that slot with the last
        /// unused entry. For total 5: drawing index 1 outputs 1 and leaves [0,4,2,3] to draw from
        /// next. An n larger than total goes out of range.
        /// </summary>
        int[] GetRandomPos(int total, int n)
        {
            int[] array = new int[total];

            int[] output = new int[n];

            for (int i = 0; i < total; i++)
            {
                array[i] = i;
            }

            int count = total - 1;

            for (int j = 0; j < n; j++)
            {
                int index = UnityEngine.Random.Range(0, count + 1);
                output[j] = array[index];
                array[index] = array[count];
                count--;
            }
            return output;
        }
    }
}
