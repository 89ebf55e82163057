/*
 * Runs the wheel bonus. StartWheelGame hides the reels and shows the wheel with spinning disabled,
 * and WheelGameCanPlay arms the spin button and a 20-second auto-spin. Each spin, from the button
 * or the timer, increments currentSpin and runs iSpin. iSpin rotates the wheel from currentPos to
 * the Position of the matching Picks entry by choosing one of ten rotation clips. Every spin
 * before the one where currentSpin reaches Picks.Length opens an egg, pays its prize into the
 * balance and re-arms; that final spin plays a loss sequence and raises OnWheelGameComplete.
 * isPending guards against overlapping spins.
 */
using System;
using System.Collections;
using Genesis.Audio;
using UnityEngine;
using EVDALIX.DataPool;

namespace EVDALIX.Games.I0.I018
{
    public class CTCBonusWheel : MonoBehaviour
    {
        public EventHandler<EventArgs> OnWheelGameComplete = null;

        [SerializeField]
        private GameObject BonusWheel = null;

        [SerializeField]
        private Animator ReelsAnim = null;
        [SerializeField]
        private Animator[] EggsAnim;
        [SerializeField]
        private Animator WheelAnim = null;
        [SerializeField]
        BoxCollider bcSpinTrigger = null;
        [SerializeField]
        UIImageButton btSpin;
        [SerializeField]
        UISprite sprSpin;
        [SerializeField]
        UI.UIMoneySpriteText Prize1;
        [SerializeField]
        UI.UIMoneySpriteText Prize2;
        [SerializeField]
        UISprite MultiSpr = null;
        [SerializeField]
        UISprite MultiValue = null;
        CTCFreeSpinProperties BonusProperties;
        /// <summary>
        /// Count of spins taken, so Picks[currentSpin - 1] is the outcome of the spin in progress.
        /// </summary>
        int currentSpin = 0;
        /// <summary>
        /// True only while waiting for a spin; OnSpinClicked ignores calls while it is false.
        /// </summary>
        bool isPending = false;
        /// <summary>
        /// Position the previous spin landed on, starting at 0; WheelRotation needs it to work out
        /// how far to turn.
        /// </summary>
        int currentPos = 0;


        [SerializeField]
        Transform RotateParent;
        [SerializeField]
        Transform WheelParent;
        [SerializeField]
        Transform ChildWheel;
        /// <summary>
        /// Indexed by the number of steps to turn forward, 0 to 9; index 0 holds the clip named
        /// with 10, used when the target equals the current position.
        /// </summary>
        string[] strRotateClips =new string[10]{"CTC_WheelRotate 10","CTC_WheelRotate 1","CTC_WheelRotate 2","CTC_WheelRotate 3","CTC_WheelRotate 4",
                                "CTC_WheelRotate 5","CTC_WheelRotate 6","CTC_WheelRotate 7","CTC_WheelRotate 8","CTC_WheelRotate 9"};

        public void StartWheelGame(CTCFreeSpinProperties properties)
        {
            currentSpin = 0;
            currentPos = 0;
            BonusProperties = properties;
            ReelsAnim.Play("CTC_ReelHide", 0, 0);
            BonusWheel.SetActive(true);
            setSpinTrigger(false);
            LightSpinBtn(false);
            isPending = false;
            WheelAnim.Play("CTC_WheelEnd", 0, 0f);
            // Layer 0 resets the wheel state while layer 1 plays the chicken idle.
            WheelAnim.Play("IdelChicken", 1, 0f);
        }

        public void WheelGameCanPlay()
        {
            // Game can play   
            LightSpinBtn();
            setSpinTrigger(true);
            isPending = true;
            // If the player does nothing, the countdown spins for them after 20 seconds.
            Coroutine Pend = StartCoroutine(autoSpinCountDown());
        }

        void OnWheelGameEnd()
        {
            StopAllCoroutines();
            setSpinTrigger(false);
            LightSpinBtn(false);
            isPending = false;
            if (null != OnWheelGameComplete)
                OnWheelGameComplete(this, EventArgs.Empty);
        }

        public void WheelReturnBaseGame()
        {
            BonusWheel.SetActive(false);
            ReelsAnim.Play("CTC_ReelIdle", 0, 0);
        }

        public void WheelGameClose()
        {

            for (int i = 0; i < EggsAnim.Length; i++)
            {
                EggsAnim[i].Play("CTC_WheelEgg_Idle", 0);
            }
            
            // Resets the wheel's rotation so the next bonus starts from position 0, matching
            // currentPos.
            ChildWheel.localRotation = Quaternion.Euler(0f, 0f, 0f);
        }



        public void OnSpinClicked()
        {
            if (isPending)
            {
                // Cancels the auto-spin countdown so it cannot trigger a second spin.
                StopAllCoroutines();
              
                isPending = false;
                
                setSpinTrigger(false);
                
                LightSpinBtn(false);
               
                // Incremented before iSpin starts, so the first spin reads Picks[0].
                currentSpin++;

                StartCoroutine(iSpin());                
            }
        }

        IEnumerator autoSpinCountDown()
        {
            yield return new WaitForSeconds(20f);
            OnSpinClicked();
        }

        IEnumerator iSpin()
        {
            PlayAudio("Wheel.Spin");

            // Example with 3 picks: spins 1 and 2 pay Picks[0] and Picks[1]; spin 3 lands on
            // Picks[2].Position and ends the game without adding its prize.
            if (currentSpin < BonusProperties.Picks.Length)
            {

                WheelAnim.Play("PlasyGutiar", 1,0);

                // Rotation is started before currentPos is updated because the step count needs
                // the old position.
                WheelRotation(currentPos, (int)BonusProperties.Picks[currentSpin-1].Position);              
                currentPos = (int)BonusProperties.Picks[currentSpin-1].Position;
                
                yield return new WaitForSeconds(1.3f);

                PlayAudio("Wheel.Win");

                EggsAnim[currentPos].Play("CTC_WheelEgg_Opened", 0, 0f);
                

                // The prize is first shown divided by the feature multiplier, using integer
                // division, beside that multiplier, before the full prize is shown in Prize2.
                Prize1.Money = BonusProperties.Picks[currentSpin - 1].Prize / BonusProperties.FeatureMultiplier;
                MultiValue.spriteName = BonusProperties.FeatureMultiplier.ToString();
                MultiSpr.enabled = true;

                MultiValue.enabled = true;

                yield return new WaitForSeconds(0.5f);

                Prize1.Reset();
                MultiSpr.enabled = false;

                MultiValue.enabled = false;

                

                Singleton<MyInfo>.Instance.Balance += BonusProperties.Picks[currentSpin - 1].Prize;

                // WheelRotation moves ChildWheel under RotateParent before playing the clip; this
                // puts it back under WheelParent.
                ChildWheel.SetParent(WheelParent);

                Prize2.Money = BonusProperties.Picks[currentSpin - 1].Prize;

                yield return new WaitForSeconds(1f);

                Prize2.Reset();

                WheelAnim.Play("CTC_WheelEnd", 0, 0f);
                isPending = true;
                setSpinTrigger(true);
                LightSpinBtn();
                // Re-arms the spin exactly as WheelGameCanPlay does.
                Coroutine Pend = StartCoroutine(autoSpinCountDown());
                
                

            }
            else
            {
                WheelAnim.Play("PlasyGutiar", 1, 0);

                WheelRotation(currentPos, (int)BonusProperties.Picks[currentSpin - 1].Position);
                currentPos = (int)BonusProperties.Picks[currentSpin - 1].Position;

                yield return new WaitForSeconds(1f);

                PlayAudio("Wheel.Loss");

                EggsAnim[currentPos].Play("CTC_WheelEgg_Reopen",0,0);
                yield return new WaitForSeconds(1f);
                ChildWheel.SetParent(WheelParent);
                WheelAnim.Stop();
                yield return new WaitForSeconds(0.5f);
                OnWheelGameEnd();
            }
            
        }



        void setSpinTrigger(bool bActive = false)
        {
            bcSpinTrigger.enabled = bActive;
        }

        void LightSpinBtn(bool bLightOn=true)
        {
            sprSpin.spriteName = bLightOn ? "HardBoiled_WheelSpin_BTN_Idle" : "HardBoiled_WheelSpin_BTN_Disabled";
        }

        void WheelRotation(int OriPos,int TargetPos)
        {
            // Position 10 is treated as 0, so positions wrap around ten slots.
            if(OriPos == 10)
            {
                OriPos = 0;
            }
            if(TargetPos == 10)
            {
                TargetPos = 0;
            }
            ChildWheel.SetParent(RotateParent);
            int nPos;
            if (TargetPos >= OriPos)
            {
                nPos = TargetPos - OriPos;
            }
            else
            {
                // Wraps forward: from 8 to 3 gives 10 - 8 + 3 = 5 steps; from 7 to 10 becomes 7 to
                // 0, which gives 3 steps.
                nPos = 10 - OriPos+TargetPos;
            }
            WheelAnim.Play(strRotateClips[nPos], 0, 0f);
        }

        private void PlayAudio(string strAudioKey)
        {
            AudioManager cAudioMgr = AudioManager.Get();
            if (null != cAudioMgr)
            {
                // Unlike the pick bonus, this skips a sound that is still playing instead of
                // restarting it.
                if (!cAudioMgr.IsPlaying(strAudioKey))
                    cAudioMgr.Play(strAudioKey);
            }
        }
    }
}
