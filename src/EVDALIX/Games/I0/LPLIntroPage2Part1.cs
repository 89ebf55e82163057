/*
 * Plays the first part of the second intro page as a timed chain and reports its end through
 * OnPlayFinish. Play clears the pot clip and rainbow background, starts the big-rainbow particle,
 * and schedules the pot-of-gold reveal at 80 percent of that particle's duration. The reveal
 * starts the pot clip, its particles and the rainbow background Animator, and frame triggers on
 * the pot clip bring in the rainbow gold and the dollar sign. The background's state exit replays
 * the big-rainbow particle and finishes the part one full particle duration later. Stop, also run
 * on disable, cancels any pending step and halts the animators.
 */
using UnityEngine;
using GAF.Core;
using GAFInternal.Core;

namespace EVDALIX.Games.I0
{
    public class LPLIntroPage2Part1 : MonoBehaviour, IPlayable
    {
        public event System.EventHandler<System.EventArgs> OnPlayFinish;

        [SerializeField]
        protected GAFMovieClip potOfGold;
        [SerializeField]
        protected ParticleSystem particleOfPot;
        [SerializeField]
        protected ParticleSystem particleOfBigRainbow;
        [SerializeField]
        protected ParticleSystem particleOfRainbowCircle;

        [SerializeField]
        protected GameObject rainbowGold;
        [SerializeField]
        protected GameObject dollarSign;
        [SerializeField]
        protected GameObject rainbowBG;

        private Animator rainbowGoldAnimator;
        private Animator dollarSignAnimator;
        private Animator rainbowBGAnimator;
        
        protected LPLIntroStateBehaviour rainbowBGStateBehaviour;

        private void Awake()
        {
            if (rainbowGold)
            {
                rainbowGoldAnimator = rainbowGold.GetComponent<Animator>();
            }

            if (dollarSign)
            {
                dollarSignAnimator = dollarSign.GetComponent<Animator>();
            }

            if (rainbowBG)
            {
                rainbowBGAnimator = rainbowBG.GetComponent<Animator>();
            }

            if (potOfGold)
            {
                // Registered once in Awake; Play only stops and replays the clip, so the same
                // triggers serve every run.
                potOfGold.addTrigger(OnPlayToShowRainboGold, 13);
                potOfGold.addTrigger(OnPlayToShowDollarSign, 34);
            }
        }

        private void OnEnable()
        {
            // Hides the background and dollar sign so each enable starts from before the pot
            // reveal; the rainbow gold is not hidden here.
            if(rainbowBG)
            {
                rainbowBG.SetActive(false);
            }

            if (dollarSign)
            {
                dollarSign.SetActive(false);
            }
        }

        private void OnDisable()
        {
            Stop();
        }

        [ContextMenu("Play")]
        public void Play()
        {
            potOfGold.stop();
            StopRainbowBG();

            // Invoke finds the method by name, so renaming OnPlayToShowPotOfGold breaks the chain
            // without a compile error; with a 2-second particle the pot appears 1.6 seconds after
            // Play.
            Invoke("OnPlayToShowPotOfGold", particleOfBigRainbow.duration * 0.8f);
            particleOfBigRainbow.Play();
        }

        public void Pause()
        {
        }

        [ContextMenu("Stop")]
        public void Stop()
        {
            // Cancelling every invoke drops both a pending pot reveal and a pending FinishPart1,
            // so a stopped part never raises OnPlayFinish late.
            CancelInvoke();
            particleOfBigRainbow.Stop();
            StopRainbowGold();
            StopDollarSign();
            StopRainbowBG();
        }

        private void OnPlayToShowPotOfGold()
        {
            potOfGold.play();
            particleOfPot.Play();
            particleOfRainbowCircle.Play();

            PlayRainbowBG();
        }

        private void OnPlayToShowDollarSign(GAFBaseClip clip)
        {
            PlayDollarSign();
        }

        private void OnPlayToShowRainboGold(GAFBaseClip clip)
        {
            PlayRainbowGold();
        }
        
        private void PlayRainbowGold()
        {
            if (rainbowGoldAnimator)
            {
                rainbowGoldAnimator.SetBool("IsStartPlay", true);
                rainbowGoldAnimator.Play("Idle");
            }
        }

        private void StopRainbowGold()
        {
            if (rainbowGoldAnimator)
            {
                rainbowGoldAnimator.Stop();
            }
        }

        private void PlayDollarSign()
        {
            if (dollarSign)
            {
                dollarSign.SetActive(true);
            }

            if (dollarSignAnimator)
            {
                dollarSignAnimator.Play("Idle");
            }
        }

        private void StopDollarSign()
        {
            if (dollarSignAnimator)
            {
                dollarSignAnimator.Stop();
            }
        }

        private void PlayRainbowBG()
        {
            if (rainbowBG)
            {
                rainbowBG.SetActive(true);
            }

            if (rainbowBGAnimator)
            {
                rainbowBGStateBehaviour = rainbowBGAnimator.GetBehaviour<LPLIntroStateBehaviour>();
                if (rainbowBGStateBehaviour)
                {
                    // Subscribes only when nothing is attached, so a replay does not add the
                    // handler twice; StopRainbowBG detaches it again.
                    if (null == rainbowBGStateBehaviour.OnExit)
                    {
                        rainbowBGStateBehaviour.OnExit += OnRainbowBGScaleFinishStateExit;
                    }
                }

                rainbowBGAnimator.Play("Idle");
            }
        }

        private void StopRainbowBG()
        {
            if (rainbowBG)
            {
                rainbowBG.SetActive(false);
            }

            if (rainbowBGAnimator)
            {
                rainbowBGStateBehaviour = rainbowBGAnimator.GetBehaviour<LPLIntroStateBehaviour>();
                if (rainbowBGStateBehaviour)
                {
                    if (null != rainbowBGStateBehaviour.OnExit)
                    {
                        rainbowBGStateBehaviour.OnExit -= OnRainbowBGScaleFinishStateExit;
                    }
                }

                rainbowBGAnimator.Stop();
            }
        }
        
        private void OnRainbowBGScaleFinishStateExit(object sender, System.EventArgs e)
        {
            particleOfBigRainbow.Play();
            // FinishPart1 is also invoked by name; the part ends one full particle duration after
            // the background state exits.
            Invoke("FinishPart1", particleOfBigRainbow.duration);
        }

        private void FinishPart1()
        {
            PlayFinish();
        }

        private void PlayFinish()
        {
            // Raised with this object as sender, because LPLIntroPage2 tells the parts apart by
            // the sender's type.
            if(null != OnPlayFinish)
            {
                OnPlayFinish.Invoke(this, System.EventArgs.Empty);
            }
        }
    }
}
