/*
 * Animates a money amount on a sprite text by stepping the shown value over several frames.
 * Setting Money starts a coroutine through UpdateMoney. The coroutine splits the change into
 * UpdateCount equal steps plus a remainder and writes each value through the virtual OnUpdateMoney
 * hook, waiting updateDelay seconds between steps. Once the setter returns, the money field holds
 * the target, while the running total lives in a local of the coroutine. StopPlaying,
 * ImmediatelyUpdate and Reset cancel the coroutine, its effect animation and its sound.
 */
using System.Collections;
using EVDALIX.Tools;
using UnityEngine;

namespace EVDALIX.UI
{
    [AddComponentMenu("EVDALIX/GUI/Money Sprite Text")]
    public class UIMoneySpriteText : UISpriteText
    {
        /// <summary>
        /// Reset counts from zero up to the new value; Add counts from the previous value by the
        /// difference.
        /// </summary>
        protected enum UpdateEffectType
        {
            Reset = 0,
            Add
        }

        [SerializeField]
        protected Animation updateFx;

        [SerializeField]
        protected int updateCount = 97;

        [SerializeField]
        protected float updateDelay = 0.04f;

        [SerializeField]
        protected AudioClip updateSound;

        [SerializeField]
        protected MoneyCurrency moneyCurrency;
        [SerializeField]
        protected MoneyType moneyType = MoneyType.FullMoney;

        [SerializeField]
        protected UpdateEffectType updateEffectType;

        [SerializeField]
        protected int minUpdateCountForEffect = 4;

        protected Coroutine updateCoroutine;

        protected AudioSource updateSoundPlayer;

        protected bool playing;

        protected long money = 0L;

        public long Money
        {
            get
            {
                return money;
            }
            set
            {
                // UpdateMoney must run before the field is assigned. The coroutine's first part
                // runs synchronously and reads this.money as the previous value for Add mode, so
                // swapping these lines would make the change zero.
                UpdateMoney(value);

                money = value;
            }
        }

        public long BaseMoney
        {
            set
            {
                // Shows the value at once, with no stepping and no effect; the zero delta leaves
                // money unchanged.
                money = value;

                OnUpdateMoney(ref money, 0, 0, 0);
            }
        }

        public MoneyCurrency MoneyCurrency
        {
            get
            {
                return moneyCurrency;
            }
            set
            {
                moneyCurrency = value;
            }
        }

        public MoneyType MoneyType
        {
            get
            {
                return moneyType;
            }
            set
            {
                moneyType = value;
            }
        }

        public int UpdateCount
        {
            get
            {
                return updateCount;
            }
            set
            {
                updateCount = value;
            }
        }

        public bool IsPlaying { get { return playing; } }

        public override void Reset()
        {
            money = 0L;

            StopPlaying();

            base.Reset();
        }

        public void StopPlaying(bool updateMoney = false)
        {
            playing = false;

            if (updateFx != null) updateFx.Stop();
            if (updateSoundPlayer != null)
            {
                SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(updateSoundPlayer);
                updateSoundPlayer = null;
            }

            if (updateCoroutine != null)
            {
                StopCoroutine(updateCoroutine);
                updateCoroutine = null;
            }

            // Passing true shows the target: a zero running total plus money is written through
            // the hook, with step and stepCount both 1.
            if (updateMoney)
            {
                long addMoney = 0L;
                OnUpdateMoney(ref addMoney, money, 1, 1);
            }
        }

        public void ImmediatelyUpdate()
        {
            StopPlaying();

            if (updateCoroutine != null)
            {
                StopCoroutine(updateCoroutine);
                updateCoroutine = null;
            }

            Text = CommonTools.MoneyFormat(money, moneyCurrency, moneyType);
        }

        protected void UpdateMoney(long money)
        {
            StopPlaying();

            if (updateCoroutine != null)
            {
                StopCoroutine(updateCoroutine);
                updateCoroutine = null;
            }

            // A coroutine cannot start on an inactive object, so then nothing is counted and the
            // text keeps its previous value.
            if (gameObject.activeInHierarchy) updateCoroutine = StartCoroutine(OnUpdateMoney(money));
        }

        protected IEnumerator OnUpdateMoney(long money)
        {
            playing = true;

            //总更新次数
            int count = UpdateCount;

            // A count of zero or less becomes one step, so the division below never divides by
            // zero.
            if (count <= 0) count = 1;

            //变化量
            long addtionMoney = 0;
            // Here money becomes the change and the count starts from the old value. For example,
            // old 100 and new 350 start at 100 with a change of 250.
            if (updateEffectType == UpdateEffectType.Add)
            {
                addtionMoney = this.money;
                money -= this.money;
            }

            //每次更新的额度
            long addMoney = money / count;

            // A change of 250 over 97 steps gives 2 per step and a remainder of 56, added after
            // the loop (194 + 56 = 250).
            long diff = money % count;

            // A change smaller than the count steps one unit at a time: 5 with 97 steps becomes 5
            // steps of +1, and -3 becomes 3 steps of -1. The cast holds because the remainder's
            // magnitude is below count.
            if (addMoney == 0 && money != 0 && diff != 0)
            {
                count = Mathf.Abs((int)diff);
                addMoney = (diff > 0) ? 1 : -1;
                diff = 0;
            }

            if (addMoney != 0)
            {
                if (minUpdateCountForEffect < 1) minUpdateCountForEffect = 1;
                if (count >= minUpdateCountForEffect)
                {
                    if (updateFx != null)
                    {
                        updateFx.Play();
                    }
                    if (updateSound != null)
                    {
                        updateSoundPlayer = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(updateSound);
                    }
                }
                for (int i = 0; i < count; i++)
                {
                    OnUpdateMoney(ref addtionMoney, addMoney, i, count);
                    yield return new WaitForSeconds(updateDelay);
                }
            }

            // Applies the remainder (zero after the small-change case) with step equal to
            // stepCount, so the last write lands on the target.
            OnUpdateMoney(ref addtionMoney, diff, count, count);

            if (updateFx != null) updateFx.Stop();
            if (updateSoundPlayer != null)
            {
                SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(updateSoundPlayer);
                updateSoundPlayer = null;
            }

            playing = false;

            updateCoroutine = null;
        }

        /// <summary>
        /// Adds deltaMoney to the caller's running total by reference and formats it; step and
        /// stepCount are not read here and are passed for overrides.
        /// </summary>
        protected virtual void OnUpdateMoney(ref long updateMoney, long deltaMoney, int step, int stepCount)
        {
            ResetScale();

            updateMoney += deltaMoney;

            Text = CommonTools.MoneyFormat(updateMoney, moneyCurrency, moneyType);
        }
    }
}
