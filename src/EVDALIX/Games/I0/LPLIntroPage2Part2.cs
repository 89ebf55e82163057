/*
 * Plays the second part of the second intro page as a relay of animations and reports its end
 * through OnPlayFinish. Enabling the object starts it: the scatter clip replays, and its last
 * frame sets the arrow Animator's IsStartPlay flag. The arrow state's exit starts the first wild
 * clip and its particle. Each wild clip starts the next one on its own trigger frame, and after
 * the last one OnPlayFinish is raised waitToEndTime seconds later.
 */
using System.Linq;
using UnityEngine;
using GAF.Core;
using GAFInternal.Core;

namespace EVDALIX.Games.I0
{
    public class LPLIntroPage2Part2 : MonoBehaviour, IPlayable
    {
        public event System.EventHandler<System.EventArgs> OnPlayFinish;

        [SerializeField]
        protected GAFMovieClip scatter;
        [SerializeField]
        protected GAFMovieClip[] wildSymbols;
        [SerializeField]
        protected ParticleSystem[] wildSymbolParticles;
        [SerializeField]
        protected GameObject scatterFancy;
        [SerializeField]
        protected GameObject arrowEffect;

        /// <summary>
        /// One trigger frame per wild clip, matched by index; this array and wildSymbolParticles
        /// must be at least as long as wildSymbols.
        /// </summary>
        [SerializeField]
        protected uint[] wildSymbolTriggerFrameIndex;

        [SerializeField]
        [Range(0.0f, 10.0f)]
        protected float waitToEndTime;

        private Animator scatterFancyAnimator;
        private Animator arrowEffectAnimator;
        private LPLIntroStateBehaviour arrowEffectPlayExitState;

        private void Awake()
        {
            if (scatterFancy)
            {
                scatterFancyAnimator = scatterFancy.GetComponent<Animator>();
            }

            if (arrowEffect)
            {
                arrowEffectAnimator = arrowEffect.GetComponent<Animator>();
            }

            if (scatter)
            {
                scatter.addTrigger(OnScatterTriggerFancyObject, 8);
                // The last frame index is the frame count minus one, so this fires as the scatter
                // clip ends.
                scatter.addTrigger(OnScatterPlayFinish, (uint)scatter.getFramesCount() - 1);
            }

            for(int i = 0; i < wildSymbols.Length; i++)
            {
                wildSymbols[i].addTrigger(OnWildSymbolShowNextSymbol, wildSymbolTriggerFrameIndex[i]);
            }
        }

        void OnEnable()
        {
            arrowEffectPlayExitState = arrowEffectAnimator.GetBehaviour<LPLIntroStateBehaviour>();
            if (arrowEffectPlayExitState)
            {
                if (null == arrowEffectPlayExitState.OnExit)
                {
                    arrowEffectPlayExitState.OnExit += OnArrowEffectPlayStateExit;
                }
            }

            // Because enabling plays the part, LPLIntroPage2 starts it just by activating
            // Parts[1].
            Play();
        }

        void OnDisable()
        {
            arrowEffectPlayExitState = arrowEffectAnimator.GetBehaviour<LPLIntroStateBehaviour>();
            if (arrowEffectPlayExitState)
            {
                if (null != arrowEffectPlayExitState.OnExit)
                {
                    arrowEffectPlayExitState.OnExit -= OnArrowEffectPlayStateExit;
                }
            }
        }

        public void Play()
        {
            scatter.stop();
            scatter.play();
        }

        public void Pause()
        {
        }

        public void Stop()
        {
        }

        private void OnArrowEffectPlayStateExit(object sender, System.EventArgs e)
        {
            wildSymbols.First().stop();
            wildSymbols.First().play();
            wildSymbolParticles.First().Play();
        }

        private void OnWildSymbolShowNextSymbol(GAFBaseClip clip)
        {
            // The index of the clip that fired chooses the next: with three wild clips, clip 0
            // starts clip 1, clip 1 starts clip 2, and clip 2 schedules PlayFinish.
            int index = System.Array.IndexOf(wildSymbols, clip);
            if(index + 1 < wildSymbols.Length)
            {
                index++;

                wildSymbols[index].stop();
                wildSymbols[index].play();
                wildSymbolParticles[index].Play();
            }
            else
            {
                // Invoked by name, so PlayFinish must keep this exact name.
                Invoke("PlayFinish", waitToEndTime);
            }
        }
        
        private void OnScatterPlayFinish(GAFBaseClip clip)
        {
            arrowEffectAnimator.SetBool("IsStartPlay", true);
        }

        private void OnScatterTriggerFancyObject(GAFBaseClip clip)
        {
            
        }

        [ContextMenu("Play finish")]
        private void PlayFinish()
        {
            if(null != OnPlayFinish)
            {
                OnPlayFinish.Invoke(this, System.EventArgs.Empty);
            }
        }
    }
}
