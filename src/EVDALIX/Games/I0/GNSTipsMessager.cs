/*
 * Tip popup that shows a localized message, fades its background, arrow and text in with NGUI
 * tweeners, waits DisappearTime, then fades out and hides. Show either opens the popup or restarts
 * its close timer. OnEnabled and OnDisabled set the from and to values of all three tweens and
 * start them, and isStartTween blocks overlapping fades. Fade-in completion starts the close
 * coroutine, and fade-out completion deactivates the object. Without both color tweeners, the
 * popup just toggles active with a timed close.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.UI;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I000/Tips Messager")]
    public class GNSTipsMessager : UIBaseLayout<GNSTipsMessager>
    {
        [SerializeField]
        public string LocalizeKey = "SLOT.I0.MaxBetTips";

        [SerializeField]
        public float DisappearTime = 3.0f;

        [SerializeField]
        public Color FadeInColor = Color.white;

        [SerializeField]
        public Color FadeOutColor = Color.white;

        [SerializeField]
        public float TweenDuration = 0.3f;

        [SerializeField]
        public GameObject Target = null;

        [SerializeField]
        public Vector3 AppearPosition = Vector3.zero;

        [SerializeField]
        protected UILabel MessageLabel;

        [SerializeField]
        protected UISprite background;

        [SerializeField]
        protected UISprite arrow;

        private TweenColor bgColorTweener;
        private TweenColor arrowColorTweener;
        private TweenAlpha textAlphaTweener;

        /// <summary>
        /// True while a fade plays. ResetAndPlayTween sets it and the two fade-finished handlers
        /// clear it.
        /// </summary>
        private bool isStartTween = false;

        protected override void Awake()
        {
            // A click on the popup itself goes to OnScreenClicked, which starts the fade-out.
            UIEventListener.Get(gameObject).onClick += OnScreenClicked;

            if (background != null)
            {
                bgColorTweener = background.GetComponent<TweenColor>();
                bgColorTweener.enabled = false;
                background.color = FadeInColor;
            }

            if (arrow != null)
            {
                arrowColorTweener = arrow.GetComponent<TweenColor>();
                arrowColorTweener.enabled = true;
                arrow.color = FadeInColor;
            }

            if (MessageLabel != null)
            {
                textAlphaTweener = MessageLabel.GetComponent<TweenAlpha>();
                textAlphaTweener.enabled = false;
            }

            // Target's click is hooked up only when Target has a Collider.
            if (Target != null)
            {
                if (Target.GetComponent<Collider>() != null)
                {
                    UIEventListener.Get(Target).onClick += OnTargetClick;
                }
            }

            (this as MonoBehaviour).gameObject.SetActive(false);
        }

        private void Start()
        {

            if (MessageLabel != null)
            {
                // The text is localized once, so changing LocalizeKey after Start does not refresh
                // the label.
                MessageLabel.text = SingletonNetwork<LocalizationSystem>.Instance.Localize(LocalizeKey);
            }
        }

        /// <summary>
        /// Unity does not call this by name; it runs from Show.
        /// </summary>
        private void OnEnabled()
        {
            // Fade-in runs colors from FadeOutColor to FadeInColor and text alpha from 0 to 1. The
            // finish handler is subscribed here and removes itself, so it fires once per fade.
            if (bgColorTweener && arrowColorTweener)
            {
                SetupColorTween(bgColorTweener, FadeOutColor, FadeInColor, TweenDuration);
                bgColorTweener.onFinished += OnFadeInFinished;
                SetupColorTween(arrowColorTweener, FadeOutColor, FadeInColor, TweenDuration);
                SetupAlphaTween(textAlphaTweener, 0, 1, TweenDuration);
                ResetAndPlayTween();
            }
            else
            {
                (this as MonoBehaviour).gameObject.SetActive(true);
            }
        }

        private void OnDisabled()
        {
            if (bgColorTweener && arrowColorTweener)
            {
                // No fade-out starts while another fade is running. For example, a click during
                // fade-in is ignored.
                if (isStartTween) 
                    return;

                SetupColorTween(bgColorTweener, FadeInColor, FadeOutColor, TweenDuration);
                // This handler is added on each fade-out and removed in OnFadeOutFinished, so
                // handlers do not pile up.
                bgColorTweener.onFinished += OnFadeOutFinished;
                SetupColorTween(arrowColorTweener, FadeInColor, FadeOutColor, TweenDuration);
                SetupAlphaTween(textAlphaTweener, 1, 0, TweenDuration);
                ResetAndPlayTween();
            }
            else
            {
                (this as MonoBehaviour).gameObject.SetActive(false);
                isStartTween = false;
            }
        }

        private void SetupColorTween(TweenColor target, Color fromColor, Color toColor, float duration)
        {
            target.from = fromColor;
            target.to = toColor;
            target.duration = duration;
        }

        private void SetupAlphaTween(TweenAlpha target, float fromAlpha, float toAlpha, float duration)
        {
            target.from = fromAlpha;
            target.to = toAlpha;
            target.duration = duration;
        }

        private void ResetAndPlayTween()
        {
            // Setting the flag here, before the tweeners restart, keeps a second call from
            // restarting a fade that is already running.
            if (bgColorTweener && arrowColorTweener && !isStartTween)
            {
                isStartTween = true;

                bgColorTweener.Reset();
                bgColorTweener.Play(true);

                arrowColorTweener.Reset();
                arrowColorTweener.Play(true);

                textAlphaTweener.Reset();
                textAlphaTweener.Play(true);
            }
        }

        [ContextMenu("Test Show")]
        public void Show()
        {
            // When the popup is already visible, StopAllCoroutines cancels the pending close. The
            // timer then restarts, so the popup stays DisappearTime seconds from this call.
            if (gameObject.activeSelf)
            {
                StopAllCoroutines();
                StartCoroutine(CloseInFewSeconds(DisappearTime));
            }
            else
            {
                gameObject.SetActive(true);

                // With tweeners and no fade running, the fade-in plays and its finish handler
                // starts the close timer. Otherwise the timer starts right away.
                if (HasTweenAlphaEffect() && isStartTween == false)
                {
                    OnEnabled();
                }
                else
                {
                    StartCoroutine(CloseInFewSeconds(DisappearTime));
                }
            }
        }

        private bool HasTweenAlphaEffect()
        {
            return arrowColorTweener != null && bgColorTweener != null;
        }

        private void OnFadeOutFinished(UITweener tweener)
        {
            tweener.onFinished -= OnFadeOutFinished;
            isStartTween = false;
            (this as MonoBehaviour).gameObject.SetActive(false);
        }

        private void OnFadeInFinished(UITweener tweener)
        {
            tweener.onFinished -= OnFadeInFinished;
            isStartTween = false;
            StartCoroutine(CloseInFewSeconds(DisappearTime));
        }

        private void OnTargetClick(GameObject go)
        {
            // Any nonzero AppearPosition overrides placement, so zero means "place above Target"
            // and can't itself be used as an offset. Above Target means one lossy-scale unit
            // higher: a target at y 2 with scale 0.5 puts the popup at y 2.5.
            if (AppearPosition != Vector3.zero)
            {
                transform.position = transform.TransformVector(AppearPosition);
            }
            else if (Target != null)
            {
                gameObject.transform.position = new Vector3(Target.transform.position.x, Target.transform.position.y + Target.transform.lossyScale.y, Target.transform.position.z);
            }
            Show();
        }

        private void OnScreenClicked(GameObject go)
        {
            // A click is ignored only when a fade is running and the clicked object is inactive.
            // Otherwise it requests a fade-out, which still returns early while a fade is in
            // progress.
            if (isStartTween && !go.activeSelf)
                return;
            OnDisabled();
        }

        private IEnumerator CloseInFewSeconds(float time)
        {
            yield return new WaitForSeconds(time);
            // The direct hide happens only when both tweeners are missing. With just one present,
            // OnDisabled is called, and since it needs both, it deactivates the object directly.
            if (arrowColorTweener == null && bgColorTweener == null)
            {
                gameObject.SetActive(false);
            }
            else
            {
                OnDisabled();
            }
        }
    }
}
