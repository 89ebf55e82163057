/*
 * Plays the skeleton feature as three GAF clips: intro, looping idle and attack. Start hides them
 * all and registers last-frame triggers. StartFeature plays the intro, which hands over to idle.
 * StartAttackFeature swaps idle for the attack, whose last frame returns to idle and raises
 * SkeletonAnimationComplete. EndFeature hides the clips.
 */
using System;
using UnityEngine;
using GAF.Core;
using GAFInternal.Core;
using Genesis.Audio;

namespace EVDALIX.Games.I0
{
    public class SkeletonsFeatureAnimationController : MonoBehaviour 
    {
        enum AnimationStatus
        {
            eHide,
            eIntro,
            eIdel,
            eAttack,
        }

        [SerializeField]
        private GAFMovieClip clipSkeletonIntro;
        [SerializeField]
        private GAFMovieClip clipSkeletonIdel;
        [SerializeField]
        private GAFMovieClip clipSkeletonAttack;

        public EventHandler<System.EventArgs> SkeletonAnimationComplete;
        
        void Start()
        {
            Hiding();
            // Triggers fire on the final frame index, the frame count minus one, so a clip of 40
            // frames calls back on frame 39.
            clipSkeletonIntro.addTrigger(OnIntroFinished, clipSkeletonIntro.getFramesCount() - 1);
            clipSkeletonAttack.addTrigger(OnAttackFinished, clipSkeletonAttack.getFramesCount() - 1);
        }

        public void StartFeature()
        {
            SetAnimationStatus(AnimationStatus.eIntro);
        }


        public void StartAttackFeature()
        {
            SetAnimationStatus(AnimationStatus.eAttack);
        }

        public void EndFeature()
        {
            SetAnimationStatus(AnimationStatus.eHide);
        }
    
        private void SetAnimationStatus(AnimationStatus status)
        {
            // eIdel is reached only from the intro and attack callbacks; the public methods cover
            // the other three states.
            switch(status)
            {
                case AnimationStatus.eHide:
                    Hiding();
                    break;
                case AnimationStatus.eIntro:
                    StartIntro();
                    break;
                case AnimationStatus.eIdel:
                    SetIdel();
                    break;
                case AnimationStatus.eAttack:
                    StopIdel();
                    StartAttack();
                    break;
            }
        }

        /// <summary>
        /// Hides the three clips without stopping them.
        /// </summary>
        private void Hiding()
        {
            clipSkeletonIntro.gameObject.SetActive(false);
            clipSkeletonIdel.gameObject.SetActive(false);
            clipSkeletonAttack.gameObject.SetActive(false);
        }
            
        private void StartIntro()
        {
            clipSkeletonIntro.gameObject.SetActive(true);
            clipSkeletonIntro.play();
        }

        private void OnIntroFinished(GAFBaseClip c)
        {
            clipSkeletonIntro.stop();
            clipSkeletonIntro.gameObject.SetActive(false);
            SetAnimationStatus(AnimationStatus.eIdel);
        }


        private void SetIdel()
        {
            // Idle is played without a finish trigger, so it keeps running until the attack calls
            // StopIdel.
            clipSkeletonIdel.gameObject.gameObject.SetActive(true);
            clipSkeletonIdel.play();
        }

        private void StopIdel()
        {
            clipSkeletonIdel.stop();
            clipSkeletonIdel.gameObject.gameObject.SetActive(false);
        }

        private void StartAttack()
        {
            clipSkeletonAttack.gameObject.gameObject.SetActive(true);
            // Stopping first rewinds the attack, so each attack starts from its first frame.
            clipSkeletonAttack.stop();
            clipSkeletonAttack.play();

            AudioManager audioManager = AudioManager.Get();
            if(null != audioManager)
            {
                audioManager.Play("Bonus.Skeletons.Attack");
            }
        }

        /// <summary>
        /// Idle is restored before the event fires, so a listener that starts another attack finds
        /// idle already playing.
        /// </summary>
        void OnAttackFinished(GAFBaseClip c)
        {
            clipSkeletonAttack.gameObject.gameObject.SetActive(false);
            SetAnimationStatus(AnimationStatus.eIdel);
            OnAnimationCallBack();
        }

        private void OnAnimationCallBack()
        {
            // Copying the delegate first keeps the null check and the call on the same handler
            // list even if it changes between them.
            EventHandler<System.EventArgs> localCompleted = SkeletonAnimationComplete;
            if(localCompleted != null)
            {
                localCompleted(this, System.EventArgs.Empty);
            }
        }
    }
}
