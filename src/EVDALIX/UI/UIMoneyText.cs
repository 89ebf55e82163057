/*
 * Counts a UILabel from a start value to a new money value over a set time, picking an easing
 * curve by the size of the change. Setting Money records the previous value and starts the
 * UpdateMoney coroutine. The coroutine evaluates the chosen curve each frame from elapsed time and
 * stops the update sound at the end. MoneyReset, Reset and OnDisable show the target at once, and
 * an inactive object shows it at once instead of counting.
 */
using System.Collections;
using EVDALIX.Tools;
using UnityEngine;

namespace EVDALIX.UI
{
    [AddComponentMenu("EVDALIX/GUI/Money Text")]
    public class UIMoneyText : UIBaseWidget
    {
        delegate long EaseFnc(long start, long end, float value);

        protected enum MoneySetType
        {
            Reset = 0,
            Add
        }

        [SerializeField]
        protected UILabel labelObject;

        [SerializeField]
        protected AudioClip updateSound;

        [SerializeField]
        protected MoneyCurrency moneyCurrency;
        [SerializeField]
        protected MoneyType moneyType = MoneyType.FullMoney;

        [SerializeField]
        protected MoneySetType moneySetType;

        /// <summary>
        /// Duration in seconds; zero makes a count last one second, except for the small changes
        /// timed per unit below.
        /// </summary>
        [SerializeField]
        protected float time = 0F;

        private const float tick = 0.02F;

        private Coroutine updateCoroutine;

        private AudioSource audioSource;

        private long oldMoney;

        private long money;

        public long Money
        {
            get
            {
                return money;
            }
            set
            {
                oldMoney = money;
                money = value;

                StartUpdate();
            }
        }

        public float AnimationTime { get { return time; } }

        public long MoneyReset
        {
            set
            {
                oldMoney = money = value;

                Reset();
            }
        }

        /// <summary>
        /// True while the count is running; the coroutine field is cleared when the count finishes.
        /// </summary>
        public bool IsPlaying { get { return !(updateCoroutine == null); } }

        private void StartUpdate()
        {
            if (labelObject == null) return;

            if (!gameObject.activeInHierarchy)
            {
                Reset();
                return;
            }

            StopUpdate();

            updateCoroutine = StartCoroutine(UpdateMoney());
        }

        public void StopUpdate()
        {
            if (updateCoroutine != null)
            {
                StopCoroutine(updateCoroutine);
                updateCoroutine = null;
            }

            if (audioSource != null)
            {
                SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(audioSource);
                audioSource = null;
            }
        }

        public void Reset()
        {
            StopUpdate();

            if (labelObject != null)
                labelObject.text = CommonTools.MoneyFormat(money, moneyCurrency, moneyType);
        }

        /// <summary>
        /// Disabling stops the count and shows the target, so deactivation never leaves a partial
        /// number on the label.
        /// </summary>
        protected virtual void OnDisable()
        {
            Reset();
        }

        /// <summary>
        /// Each ease function maps value in 0..1 to a point from start toward end, reaching end at
        /// value 1 within float precision. At value 0, this curve still gives about 0.001 of the
        /// change.
        /// </summary>
        protected long EaseInExpo(long start, long end, float value)
        {
            end -= start;

            return (long)(end * Mathf.Pow(2f, 10f * (value - 1f))) + start;
        }

        protected long EaseInQuart(long start, long end, float value)
        {
            end -= start;

            return (long)(end * value * value * value * value) + start;
        }

        protected long EaseInQuad(long start, long end, float value)
        {
            end -= start;

            return (long)(end * value * value) + start;
        }

        protected long Linear(long start, long end, float value)
        {
            end -= start;

            return (long)(end * value) + start;
        }

        protected IEnumerator UpdateMoney()
        {
            // Reset mode counts from zero every time; Add mode counts from the value before the
            // last set.
            long startMoney = (moneySetType == MoneySetType.Reset) ? 0 : oldMoney;

            long countDiff = money - startMoney;

            if (countDiff == 0)
            {
                labelObject.text = CommonTools.MoneyFormat(startMoney, moneyCurrency, moneyType);

                // With no change, the label is set and the coroutine ends after one frame.
                yield return null;
            }
            else
            {
                long startMoney2 = startMoney;

                float time = this.time;

                EaseFnc fnc = null;

                // Each curve is tested by how far it moves after one tick (0.02), and the first
                // that moves more than one unit is taken. Results are truncated to whole units, so
                // the move must be at least 2. Expo moves about 0.0011 of the change, so it is
                // taken from roughly 1800 upward; linear moves 0.02 of it, so roughly 100 upward.
                if (Mathf.Abs(EaseInExpo(startMoney, money, tick) - startMoney) > 1F)
                {
                    fnc = EaseInExpo;
                }
                else if (Mathf.Abs(EaseInQuart(startMoney, money, tick) - startMoney) > 1F)
                {
                    fnc = EaseInQuart;
                }
                else if (Mathf.Abs(EaseInQuad(startMoney, money, tick) - startMoney) > 1F)
                {
                    fnc = EaseInQuad;
                }
                else if (Mathf.Abs(Linear(startMoney, money, tick) - startMoney) > 1F)
                {
                    fnc = Linear;
                }
                else
                {
                    fnc = Linear;

                    // Tiny changes run linearly for |countDiff| × 0.02 seconds, one tick per unit:
                    // a change of 40 lasts 0.8 seconds.
                    time = Mathf.Abs(countDiff * tick);
                }

                if (audioSource == null)
                {
                    audioSource = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(updateSound);
                }

                float startTime = Time.time;

                float value = 0F;

                while (value < 1)
                {
                    // value is elapsed time over the duration, clamped to 1, so the last frame
                    // shows the target and ends the loop.
                    value = (Time.time - startTime) / ((time == 0F) ? 1F : time);

                    if (value > 1F) value = 1F;

                    startMoney2 = fnc(startMoney, money, value);

                    labelObject.text = CommonTools.MoneyFormat(startMoney2, moneyCurrency, moneyType);

                    yield return null;
                }

                SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(audioSource);
                audioSource = null;
            }

            updateCoroutine = null;
        }
    }
}
