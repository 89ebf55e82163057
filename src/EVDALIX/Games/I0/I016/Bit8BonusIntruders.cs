/*
 * Controls one bonus intruder view. It picks which variant to show from the symbol, moves it
 * between named position states on a movement Animator, and switches it between idle, bomb and
 * hide. It also shows its prize number after an explosion and passes attacks on to the background
 * controller. ETSetUp rebinds Num, ETAnim and prizeFxAnim to the chosen variant's children, so
 * later state, reset and prize calls act on that variant.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Genesis.Audio;

namespace EVDALIX.Games.I0.I016
{
    public class Bit8BonusIntruders : MonoBehaviour
    {
        [SerializeField]
        private Bit8BackgroundController BG;

        [SerializeField]
        private Animator ETMoveAnim;
        
        [SerializeField]
        private GameObject[] Instruders;

        [SerializeField]        
        private Bit8UIMoneySpriteText Num;

        [SerializeField]
        private Animator ETAnim;

        [SerializeField]
        private Animator prizeFxAnim;

        public void ETSetUp(string ETName)
        {
            int showId = 0;
            // PIC1 to PIC4 map to variants 0 to 3. Any other symbol falls back to variant 0.
            switch (ETName)
            {
                
                case "PIC1":
                    showId = 0;
                    break;
                case "PIC2":
                    showId = 1;
                    break;
                case "PIC3":
                    showId = 2;
                    break;
                case "PIC4":
                    showId = 3;
                    break;
                default:
                    break;
            }
            // Looked up by the child names Num and Explosion, so every variant needs both.
            Num = Instruders[showId].transform.Find("Num").gameObject.GetComponent<Bit8UIMoneySpriteText>();
            ETAnim = Instruders[showId].GetComponent<Animator>();
            prizeFxAnim = Instruders[showId].transform.Find("Explosion").gameObject.GetComponent<Animator>();
            // Only the selected variant stays active.
            for (int i =0 ;i < Instruders.Length; i++)
            {
                if(i==showId)
                {
                    Instruders[i].SetActive(true);
                }
                else
                {
                    Instruders[i].SetActive(false);
                }
            }
        }

        public void ETPos(string targetPosAnimName, float moveDuaration = 1f)
        {
            int i = 0;
            // The duration goes to Animator.CrossFade as a normalized transition duration, not
            // seconds. A value of 0 snaps straight to the target, and the target state starts at
            // time 0 on layer 0.
            ETMoveAnim.CrossFade(targetPosAnimName, moveDuaration, i, 0);
        }

        public void ETStatus(ETstat stat)
        {
            int i = 0;

            string ETStatus = string.Empty;
            switch (stat)
            {
                case ETstat.Idle:
                    ETStatus = "Idle";
                    break;
                case ETstat.Bomb:
                    ETStatus = "Bomb";
                    break;
                case ETstat.Hide:
                    ETStatus = "Hide";
                    break;
            }
            // Restarts the state from time 0 on layer 0 of the current variant's Animator.
            ETAnim.Play(ETStatus, i, 0);
        }

        public void ETReset()
        {
            ETStatus(ETstat.Idle);
            if(null != Num)
            {
                Num.closeNum();
            }
        }

        public void ETAttack(Vector3 BGpos)
        {         
            BG.ShieldAttacked(BGpos);
        }

        public void ETSetPrize(long Prize)
        {
            StartCoroutine(ShowPrize(Prize));
        }

        /// <summary>
        /// Waits 0.2 s, plays the explosion, and 0.3 s later shows the prize number. The number
        /// closes again after 1 s.
        /// </summary>
        IEnumerator ShowPrize(long Prize)
        {

            yield return new WaitForSeconds(0.2f);
            prizeFxAnim.Play("Bit8PrizeExplosionClip", 0, 0);
            yield return new WaitForSeconds(0.3f);

            Num.awakeNum();
            Num.Money = Prize;
            Num.StopPlaying(true);
            yield return new WaitForSeconds(1f);

            if ( null != Num)
            {
                Num.closeNum();
            }
        }
    }
}
