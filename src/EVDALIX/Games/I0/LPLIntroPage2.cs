/*
 * Loops the second intro page through its two parts a configured number of times, then asks the
 * parent intro for the next page. Each entry in Parts carries an IPlayable controller, and the
 * page listens to every controller's OnPlayFinish from activation to deactivation. As each part
 * finishes, the page swaps Parts[0] and Parts[1] along with their matching rootOfGAFClips entries.
 * It also moves the filled index sprite to the current part. The first part is started by the
 * Animator's fade-in state exit, not by activation itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I005/UI")]
    public class LPLIntroPage2 : SlotIntroPage
    {
        [SerializeField]
        protected uint repeatCount;
        [SerializeField]
        protected GameObject[] Parts;
        [SerializeField]
        protected GameObject[] rootOfGAFClips;
        [SerializeField]
        protected List<UISprite> indexSprites;
        [SerializeField]
        protected string emptyIndexSpriteName;
        [SerializeField]
        protected string filledIndexSpriteName;


        protected LPLIntro cParent;
        /// <summary>
        /// Counts cycles of both parts since activation; it is 1 right after OnActivate and is
        /// compared with repeatCount each time the second part finishes.
        /// </summary>
        int m_uCurrentShowCount;
        int m_uCurrentPart;
        /// <summary>
        /// Every assignment repaints the index sprites, so writing m_uCurrentPart directly would
        /// leave the markers stale.
        /// </summary>
        protected int CurrentPart
        {
            get { return m_uCurrentPart; }
            set
            {
                m_uCurrentPart = value;
                ResetPartMarkers();
            }
        }
        protected int TotalParts
        {
            get
            {
                if (null == Parts)
                {
                    return 0;
                }
                return Parts.Length;
            }
        }

        protected Animator animator;
        protected List<IPlayable> partControllers;
        protected LPLIntroStateBehaviour introStateBehaviour;

        protected override void Awake()
        {
            base.Awake();

            animator = GetComponent<Animator>();

            partControllers = new List<IPlayable>();
            for(int i = 0; i < Parts.Length; i++)
            {
                // Parts and partControllers share indexes, so partControllers[0] belongs to
                // Parts[0]; a Part without an IPlayable component adds null here.
                partControllers.Add(Parts[i].GetComponent<IPlayable>());
            }

            m_uCurrentShowCount = 0;
            m_uCurrentPart = 0;
        }

        public void SetParent(LPLIntro parent)
        {
            cParent = parent;
        }

        void OnEnable()
        {
            introStateBehaviour = animator.GetBehaviour<LPLIntroStateBehaviour>();
            if (introStateBehaviour)
            {
                if (null == introStateBehaviour.OnExit)
                {
                    introStateBehaviour.OnExit += OnFadeInStateExit;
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
                    introStateBehaviour.OnExit -= OnFadeInStateExit;
                }
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();

            ActivatePart1();
            DeactivatePart2();
            
            // Each activation adds the handler once and OnDeactivate removes it once, so the two
            // must stay paired or a finish would be handled twice.
            foreach(IPlayable playable in partControllers)
            {
                playable.OnPlayFinish += OnEachPartPlayFinish;
            }

            m_uCurrentShowCount++;
            CurrentPart = 0;
        }

        public override void OnDeactivate()
        {
            base.OnDeactivate();

            DeactivatePart1();
            DeactivatePart2();

            foreach (IPlayable playable in partControllers)
            {
                playable.OnPlayFinish -= OnEachPartPlayFinish;
            }

            m_uCurrentShowCount = 0;
        }

        void ResetPartMarkers()
        {
            for (int i = 0; i < indexSprites.Count; i++)
            {
                if (null == indexSprites[i])
                {
                    continue;
                }

                UISprite s = indexSprites[i];
                string spriteName;
                if (i == CurrentPart)
                {
                    spriteName = filledIndexSpriteName;
                }
                else
                {
                    spriteName = emptyIndexSpriteName;
                }

                s.spriteName = spriteName;
            }
        }

        void OnEachPartPlayFinish(object sender, System.EventArgs e)
        {
            if (sender is LPLIntroPage2Part1)
            {
                DeactivatePart1();
                ActivatePart2();
            }
            else if (sender is LPLIntroPage2Part2)
            {
                animator.Play("Idle");
                ActivatePart1();
                DeactivatePart2();

                // With repeatCount 2, activation sets the count to 1, the first cycle's finish
                // raises it to 2, and the second cycle's finish matches and moves on; with
                // repeatCount 0 the count, starting at 1, never matches and the page keeps
                // looping.
                if (m_uCurrentShowCount == repeatCount)
                {
                    cParent.GoNextPage();
                }
                else
                {
                    m_uCurrentShowCount++;
                }
            }

            // Advances the marker with wraparound: with two parts, finishing part 1 moves
            // CurrentPart from 0 to 1 and finishing part 2 moves it from 1 back to 0.
            if (CurrentPart + 1 < TotalParts)
            {
                CurrentPart++;
            }
            else
            {
                CurrentPart = 0;
            }
        }

        void OnFadeInStateExit(object sender, System.EventArgs e)
        {
            partControllers[0].Play();
        }

        void ActivatePart1()
        {
            Parts[0].SetActive(true);
            rootOfGAFClips[0].SetActive(true);
        }

        void DeactivatePart1()
        {
            Parts[0].SetActive(false);
            rootOfGAFClips[0].SetActive(false);
        }

        void ActivatePart2()
        {
            Parts[1].SetActive(true);
            rootOfGAFClips[1].SetActive(true);
        }

        void DeactivatePart2()
        {
            Parts[1].SetActive(false);
            rootOfGAFClips[1].SetActive(false);
        }
    }
}
