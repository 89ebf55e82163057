/*
 * Runs the pick-an-egg bonus. StartPickGame hides the reels and shows the pick screen, and
 * PickGameCanPlay then enables picking and starts a 10-second auto-pick timer. Each click, real or
 * automatic, disables that egg and reveals the next entry of BonusProperties.Picks in order,
 * whichever egg was chosen. Any prize is added to the player balance, and picking is armed again.
 * The pick at the last index runs iLastPick instead, which ends the game and raises
 * OnPickGameComplete. PickReturnBaseGame and PickGameClose restore the reels and the eggs
 * afterwards.
 */
using System;
using System.Collections;
using Genesis.Audio;
using UnityEngine;
using EVDALIX.DataPool;
using Random = UnityEngine.Random;

namespace EVDALIX.Games.I0.I018
{
    public class CTCBonusPick : MonoBehaviour
    {
        /// <summary>
        /// Raised from OnPickGameEnd after the last pick has been revealed; when it is null the
        /// game simply ends with no notification.
        /// </summary>
        public EventHandler<EventArgs> OnPickGameComplete = null;

        [SerializeField]
        private Animator ReelsAnim = null;

        [SerializeField]
        private GameObject BonusPick = null;

        [SerializeField]
        private Animator[] EggsAnim = null;

        [SerializeField]
        private CTCChickenController ChickenCtrl = null;

        /// <summary>
        /// Index into BonusProperties.Picks of the next outcome to reveal; it counts picks made and
        /// is unrelated to which egg was clicked.
        /// </summary>
        int currentPick = 0;
        /// <summary>
        /// Gates EggClicked_ID: cleared at the start of every reveal so clicks during an animation
        /// are ignored, and set again when the reveal finishes.
        /// </summary>
        bool bCanPick = false;
        [SerializeField]
        UI.UIMoneySpriteText[] aPrize;
        [SerializeField]
        UISprite[] aMultiValue = null;
        [SerializeField]
        UISprite[] aMultiValueT = null;
        [SerializeField]
        GameObject[] Multi = null;
        CTCFreeSpinProperties BonusProperties;

        /// <summary>
        /// Only prepares the screen; picking stays disabled until PickGameCanPlay is called.
        /// </summary>
        public void StartPickGame(CTCFreeSpinProperties properties)
        {
            bCanPick = false;
            ReelsAnim.Play("CTC_ReelHide", 0, 0);
            BonusPick.SetActive(true);
            BonusProperties = properties;        
            currentPick = 0;
        }
        public void PickGameCanPlay()
        {          
            bCanPick = true;
            // Any click stops this countdown through StopAllCoroutines in EggClicked_ID.
            Coroutine Pend = StartCoroutine(ClickCountDown());
        }
        void OnPickGameEnd()
        {
            bCanPick = false;
            // Cancels a pending countdown so no automatic pick can fire after the game has ended.
            StopAllCoroutines();
            ChickenCtrl.ResetEggMultiValue();
            if (null != OnPickGameComplete)
                OnPickGameComplete(this, EventArgs.Empty);
        }
        public void PickReturnBaseGame()
        {
            BonusPick.SetActive(false);
            ReelsAnim.Play("CTC_ReelIdle", 0, 0);
        }
        public void PickGameClose()
        {
            currentPick = 0;
            for (int i = 0; i < EggsAnim.Length; i++)
            {
                EggsAnim[i].Play("CTC_PickEgg_Idle", 0);
                // Re-enables every collider disabled by earlier clicks, so all eggs can be picked
                // in the next bonus.
                EggsAnim[i].gameObject.GetComponent<BoxCollider>().enabled = true;
                aPrize[i].Reset();
            }
        }
        public void EggClicked_ID(GameObject go)
        {
            if (bCanPick)
            {
                StopAllCoroutines();
                // The egg's GameObject name must be its integer index, e.g. "3" selects
                // EggsAnim[3]; a non-numeric name makes int.Parse throw.
                int nID = int.Parse(go.name);
                bCanPick = false;
                EggsAnim[nID].gameObject.GetComponent<BoxCollider>().enabled = false;

                // Example with 4 picks: at currentPick 0, 1 and 2 the test passes and iPick runs;
                // at currentPick 3, 3 + 1 < 4 fails, so iLastPick ends the game.
                if (currentPick + 1 < BonusProperties.Picks.Length)
                {
                    Coroutine eggs = StartCoroutine(iPick(nID));
                }
                else
                {
                    StartCoroutine(iLastPick(nID));
                }
            }
        }

        /// <summary>
        /// After 10 seconds without a click, picks the lowest-index egg whose collider is still
        /// enabled. It does this by passing a new GameObject named with that index, since
        /// EggClicked_ID reads only the name.
        /// </summary>
        IEnumerator ClickCountDown()
        {
            yield return new WaitForSeconds(10f);
            for (int i = 0; i < EggsAnim.Length; i++)
            {
                if(EggsAnim[i].gameObject.GetComponent<BoxCollider>().enabled)
                {
                    GameObject FakeClicker = new GameObject(i.ToString());
                    EggClicked_ID(FakeClicker);
                    break;
                }
            }             
        }


        IEnumerator iPick(int eggIdx)
        {
            // Total multiplier is the feature multiplier times this pick's multiplier, e.g. 2 × 3
            // = 6.
            long lMulti = BonusProperties.FeatureMultiplier * BonusProperties.Picks[currentPick].Multiplier;

            EggsAnim[eggIdx].Play("CTC_PickEgg_Open", 0, 0);

            if (BonusProperties.Picks[currentPick].Prize > 0)
            {
                PlayAudio("Pick.Win");
                // Shows the base amount first using integer division: Prize 600 with lMulti 6
                // shows 100, then the 6 multiplier, then the full 600.
                updatePrize(eggIdx, (BonusProperties.Picks[currentPick].Prize) / lMulti);
                yield return new WaitForSeconds(0.3f);
                closePrize(eggIdx);
                yield return new WaitForSeconds(0.3f);
                updateMulti(eggIdx, lMulti);
                yield return new WaitForSeconds(0.5f);
                closeMulti(eggIdx);
                updatePrize(eggIdx, BonusProperties.Picks[currentPick].Prize);
                // Only the full prize reaches the balance; the divided amount is display only.
                Singleton<MyInfo>.Instance.Balance += BonusProperties.Picks[currentPick].Prize;
            }
            else
            {
                PlayAudio("Pick.Multi");

                // A pick without a prize hands the combined multiplier to the chicken, while the
                // egg displays only the pick's own multiplier.
                ChickenCtrl.SetEggMultiValue(lMulti);
                updateMulti(eggIdx, BonusProperties.Picks[currentPick].Multiplier);
                yield return new WaitForSeconds(0.5f);
                
            }
            
            yield return new WaitForSeconds(1f);
            closeMulti(eggIdx);
            closePrize(eggIdx);          
            // Advance and re-arm only after the animations, so the next reveal reads the next
            // Picks entry.
            currentPick++;
            bCanPick = true;
            Coroutine Pend = StartCoroutine(ClickCountDown());
        }

        IEnumerator iLastPick(int eggIdx)
        {
            long lMulti = BonusProperties.FeatureMultiplier * BonusProperties.Picks[currentPick].Multiplier;

            // Same reveal as iPick but with the collect animation; a last pick without a prize
            // shows only that animation before the game ends.
            EggsAnim[eggIdx].Play("CTC_PickEgg_OpenCollect", 0, 0);

            if (BonusProperties.Picks[currentPick].Prize > 0)
            {
                PlayAudio("Pick.Win");
                updatePrize(eggIdx, (BonusProperties.Picks[currentPick].Prize) / lMulti);
                yield return new WaitForSeconds(0.3f);
                closePrize(eggIdx);
                yield return new WaitForSeconds(0.3f);
                updateMulti(eggIdx, lMulti);
                ChickenCtrl.SetEggMultiValue(lMulti);
                yield return new WaitForSeconds(0.5f);                
                closeMulti(eggIdx);
                updatePrize(eggIdx, BonusProperties.Picks[currentPick].Prize);
                Singleton<MyInfo>.Instance.Balance += BonusProperties.Picks[currentPick].Prize;
            }

            yield return new WaitForSeconds(1f);
            closeMulti(eggIdx);
            closePrize(eggIdx);
            // OnPickGameEnd also clears the chicken's multiplier set during the bonus.
            OnPickGameEnd();
        }

        void updatePrize(int eggIdx, long lPrize)
        {
            aPrize[eggIdx].Money = lPrize;
        }
        void closePrize(int eggIdx)
        {
            aPrize[eggIdx].Reset();
        }

        void updateMulti(int eggIdx, long lMulti)
        {
            Multi[eggIdx].SetActive(true);
            // Two-digit values are split across two sprites, e.g. 12 shows "1" and "2"; a single
            // digit uses the first sprite and hides the second.
            if (lMulti >= 10)
            {
                aMultiValue[eggIdx].spriteName = (lMulti / 10).ToString();
                aMultiValueT[eggIdx].spriteName = (lMulti % 10).ToString();
                aMultiValueT[eggIdx].enabled = true;
            }
            else
            {
                aMultiValue[eggIdx].spriteName = lMulti.ToString();
                aMultiValueT[eggIdx].enabled = false;
            }
        }

        void closeMulti(int eggIdx)
        {
            Multi[eggIdx].SetActive(false);
        }

        /// <summary>
        /// Does nothing when no AudioManager is available.
        /// </summary>
        private void PlayAudio(string strAudioKey)
        {
            AudioManager cAudioMgr = AudioManager.Get();
            if (null != cAudioMgr)
            {
                cAudioMgr.Play(strAudioKey);
            }
        }
    }
}
