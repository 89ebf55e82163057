/*
 * Runs the first intro page from its Animator's state-machine callbacks. Activating the page shows
 * the static sprite symbols. When the intro state exits, the sprites are hidden and the animated
 * symbol objects play instead. When the logo fade-in state exits, the Animator is stopped, the
 * animated symbols are hidden and the parent intro moves to its next page. Both handlers are
 * attached on enable and detached on disable, and the animated symbols are hidden after Awake and
 * after every disable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I005/UI")]
    public class LPLIntroPage1 : SlotIntroPage
    {
        [SerializeField]
        protected List<GameObject> spriteSymbols;
        [SerializeField]
        protected List<LPLIntroSymbolObject> animationSymbols;

        /// <summary>
        /// Set by SetParent; if it is still null when the logo fade-in state exits, the page is
        /// cleaned up but never advances.
        /// </summary>
        protected LPLIntro cParent;
        protected Animator animator;
        protected LPLIntroLogoStateBehaviour logoStateBehaviour;
        protected LPLIntroStateBehaviour introStateBehaviour;

        protected override void Awake()
        {
            base.Awake();

            animator = GetComponent<Animator>();
            DeactivateAnimationSymbols();
        }

        public void SetParent(LPLIntro parent)
        {
            cParent = parent;
        }

        public override void OnActivate()
        {
            base.OnActivate();
            
            foreach( GameObject symbol in spriteSymbols)
            {
                symbol.SetActive(true);
            }
        }

        public override void OnDeactivate()
        {
            base.OnDeactivate();
        }

        void OnEnable()
        {
            introStateBehaviour = animator.GetBehaviour<LPLIntroStateBehaviour>();
            if (introStateBehaviour)
            {
                // Attaches only while the delegate is empty, so repeated enables do not stack the
                // handler; if another listener is already attached, this page's handler is not
                // added at all.
                if (null == introStateBehaviour.OnExit)
                {
                    introStateBehaviour.OnExit += OnIntroStateExit;
                }
            }

            logoStateBehaviour = animator.GetBehaviour<LPLIntroLogoStateBehaviour>();
            if (logoStateBehaviour)
            {
                if (null == logoStateBehaviour.OnExit)
                {
                    logoStateBehaviour.OnExit += OnLogoFadeInStateExit;
                }
            }
        }

        void OnDisable()
        {
            introStateBehaviour = animator.GetBehaviour<LPLIntroStateBehaviour>();
            if (introStateBehaviour)
            {
                if (null != introStateBehaviour.OnExit)
                {
                    introStateBehaviour.OnExit -= OnIntroStateExit;
                }
            }

            logoStateBehaviour = animator.GetBehaviour<LPLIntroLogoStateBehaviour>();
            if (logoStateBehaviour)
            {
                if (null != logoStateBehaviour.OnExit)
                {
                    logoStateBehaviour.OnExit -= OnLogoFadeInStateExit;
                }
            }

            // Hiding here means the next enable starts with no animated symbols showing until the
            // intro state exits again.
            DeactivateAnimationSymbols();
        }

        void OnIntroStateExit(object sender, System.EventArgs e)
        {
            ChangeSpriteToGAFAnimation();
        }

        void OnLogoFadeInStateExit(object sender, System.EventArgs e)
        {
            animator.Stop();
            DeactivateAnimationSymbols();

            if (cParent)
            {
                cParent.GoNextPage();
            }
        }

        void ChangeSpriteToGAFAnimation()
        {
            foreach (GameObject symbol in spriteSymbols)
            {
                symbol.SetActive(false);
            }

            PlayAnimationSymbols();
        }

        [ContextMenu("Play animation symbols")]
        void PlayAnimationSymbols()
        {
            foreach(LPLIntroSymbolObject symbol in animationSymbols)
            {
                symbol.Play();
            }
        }

        void DeactivateAnimationSymbols()
        {
            foreach( LPLIntroSymbolObject symbol in animationSymbols)
            {
                symbol.gameObject.SetActive(false);
            }
        }
    }
}
