/*
 * Animates adding one gem to a row of gem slots. ShowGemByCount shows the earlier gems and plays
 * the glow animation with the win sound. When the glow state exits, a moving gem tweens from
 * MovingTargetFromObject to the target slot and flashes there with the add sound. After
 * GemFlashInterval seconds the slot is revealed and OnGemUpdateFinished is raised. Each stage
 * subscribes its callback and removes it when it fires, and currentGemTarget carries the slot
 * between stages, so a new call before OnGemUpdateFinished retargets the running sequence. Start
 * must run first because it caches the tween and flash components.
 */
using System;
using System.Collections;
using Genesis.Audio;
using UnityEngine;

namespace EVDALIX.Games.I0.I006 {
    public class JQGemBarController : MonoBehaviour {
        public EventHandler<EventArgs> OnGemUpdateFinished;

        [SerializeField]
        public GameObject[] Gems;  // 1 2 3 4 5 6 ...
        [SerializeField]
        public float GemFlashInterval = 0.5f;
        [SerializeField]
        public float GemMoingDuration = 0.5f;
        [SerializeField]
        public string GemWinSoundName = string.Empty;
        [SerializeField]
        public string GemAddSoundName = string.Empty;

        [SerializeField]
        public Animator GemGlowingAnim;
        [SerializeField]
        public GameObject GemGlowingObject;
        [SerializeField]
        public GameObject MovingGemObject;
        [SerializeField]
        public GameObject GemFlashObject;
        [SerializeField]
        public GameObject MovingTargetFromObject;

        private GemGlowingStateBehaviour gemGlowingState;
        private TweenTransform movingGemTween;
        private UISpriteAnimation gemFlashAnimation;
        private GameObject currentGemTarget;

        /// <summary>
        /// The tween duration is copied from GemMoingDuration only here, so later changes to that
        /// field have no effect.
        /// </summary>
        void Start() {
            foreach (var i in Gems) {
                i.SetActive(false);
            }
            if (GemGlowingAnim != null) {
                GemGlowingAnim.Play("Idle");
            }

            if (MovingGemObject != null) {
                movingGemTween = MovingGemObject.GetComponent<TweenTransform>();
                movingGemTween.duration = GemMoingDuration;
                MovingGemObject.SetActive(false);
            }
            if (GemFlashObject != null) {
                gemFlashAnimation = GemFlashObject.GetComponent<UISpriteAnimation>();
                GemFlashObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hides all slots, then shows the first count of them. Counts above Gems.Length are
        /// capped, and zero or a negative count leaves all slots hidden.
        /// </summary>
        public void InitiaiGemCount(int count) {
            foreach (var i in Gems) {
                i.SetActive(false);
            }
            for (int i = 0; i < count && i < Gems.Length; ++i) {
                if (!Gems[i].activeSelf) {
                    Gems[i].SetActive(true);
                }
            }
        }

        /// <summary>
        /// count is the gem number from 1 to Gems.Length; larger values return with nothing
        /// changed. For count 3, slots 0 and 1 are shown at once and slot 2 becomes the target
        /// revealed at the end.
        /// </summary>
        public void ShowGemByCount(int count) {
            if (Gems.Length < count)
                return;
            InitiaiGemCount(count - 1);
            int idx = count - 1;
            currentGemTarget = Gems[idx];

            StartPlayGemGlowing();
        }

        private void StartPlayGemGlowing() {
            GemGlowingObject.SetActive(true);
            // GetBehaviour finds the GemGlowingStateBehaviour on the animator's controller; its
            // OnExit starts the move stage.
            gemGlowingState = GemGlowingAnim.GetBehaviour<GemGlowingStateBehaviour>();
            gemGlowingState.OnExit += OnGemGlowingStateExit;
            GemGlowingAnim.enabled = true;
            GemGlowingAnim.Play("Idle");
            GemGlowingAnim.SetTrigger("Start");

            PlaySound(GemWinSoundName);
        }

        private void OnGemGlowingStateExit(object sender, EventArgs e) {
            gemGlowingState.OnExit -= OnGemGlowingStateExit;
            GemGlowingAnim.Stop();
            GemGlowingObject.SetActive(false);

            movingGemTween.from = MovingTargetFromObject.transform;
            movingGemTween.to = currentGemTarget.transform;
            // Reset rewinds the tween to its start, so each move begins at the source object.
            movingGemTween.Reset();

            movingGemTween.onFinished += OnMovingGemFinish;
            MovingGemObject.SetActive(true);
            movingGemTween.enabled = true;
        }

        private void OnMovingGemFinish(UITweener tweener) {
            movingGemTween.onFinished -= OnMovingGemFinish;
            MovingGemObject.SetActive(false);
            movingGemTween.enabled = false;

            GemFlashObject.transform.position = currentGemTarget.transform.position;
            GemFlashObject.SetActive(true);
            PlaySound(GemAddSoundName);

            // Revealing the slot waits for the coroutine, so the flash covers the slot before the
            // gem appears.
            StartCoroutine(DisableGemFlashAfterFewSeconds());
        }

        private IEnumerator DisableGemFlashAfterFewSeconds() {
            yield return new WaitForSeconds(GemFlashInterval);
            GemFlashObject.SetActive(false);
            currentGemTarget.SetActive(true);
            if (OnGemUpdateFinished != null) {
                OnGemUpdateFinished(this, EventArgs.Empty);
            }
        }

        private void PlaySound(string soundName) {
            AudioManager audioManager = AudioManager.Get();
            if (audioManager != null) {
                audioManager.Play(soundName);
            }
        }

        [ContextMenu("Test All 13")]
        void TestWholeProcedure() {
            ShowGemByCount(13);
        }

        [ContextMenu("Test All 30")]
        void TestWholeProcedure2() {
            ShowGemByCount(30);
        }

        [ContextMenu("Test All 1")]
        void TestWholeProcedure3() {
            ShowGemByCount(1);
        }

        [ContextMenu("Test All 16")]
        void TestWholeProcedure4() {
            ShowGemByCount(16);
        }
    }
}
