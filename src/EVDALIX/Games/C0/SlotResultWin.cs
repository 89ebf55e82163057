/*
 * Shows a win amount on a money text while a named clip plays on the panel. PlayResult activates
 * the panel, starts the clip, and sets the text's update count and then its money. It waits while
 * the clip plays and then calls Reset, which clears child particle systems and the text and hides
 * the panel. PlayTicker sets Money in the Playing mode, playing the clip only for a positive
 * amount, and sets BaseMoney in any other mode. Space or the close button stops the clip, which
 * ends PlayResult's wait early.
 */
using EVDALIX.Tools;
using EVDALIX.UI;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace EVDALIX.Games.C0
{
    [AddComponentMenu("EVDALIX/SLOTS/C0/C000/Result Win")]
    public partial class SlotResultWin : UIBaseWidget
    {
        // WIN
        [SerializeField] protected UIMoneySpriteText rewardSpriteText;

        [SerializeField] protected Animation showingFx;

        protected SlotMachine Machine
        { get { return UIBaseLayout<GameMain>.Instance as SlotMachine; } }

        protected override void Awake()
        {
            base.Awake();

            if (rewardSpriteText == null)
                Error(MethodInfo.GetCurrentMethod().Name + " > [Reward Sprite Text] must not be empty");
        }

        protected virtual void OnEnable()
        {
            // Each activation starts the money text at 0 before PlayResult or PlayTicker assigns
            // an amount.
            rewardSpriteText.Money = 0;
        }

        public void ResetRewardSpriteText()
        {
            if (rewardSpriteText != null) rewardSpriteText.Reset();
        }

        public void Reset()
        {
            // Particles from every child system are cleared so none are left visible the next time
            // the panel is shown.
            ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < ps.Length; ++i)
                ps[i].Clear();

            rewardSpriteText.Reset();
            CommonTools.SetActive(gameObject, false);
        }

        public IEnumerator PlayResult(string clipName, long rewardMoney, int updateCount)
        {           
            // WIN RESULT
            CommonTools.SetActive(gameObject, true);

            if(showingFx != null)
                showingFx.Play(clipName);

            rewardSpriteText.UpdateCount = updateCount;
            rewardSpriteText.Money = rewardMoney;


            // Without an Animation there is nothing to wait for, so Reset runs in the same frame
            // and the panel hides at once.
            if (showingFx != null)
            {
                while (showingFx.isPlaying) yield return null;
            }

            Reset();
        }

        // 배당금을 갱신하는 부분에서 사용
        public void PlayTicker(string clipName, long rewardMoney, SlotMachine.PlayMode playMode)
        {
            CommonTools.SetActive(gameObject, true);

            // In the Playing mode Money is set; otherwise only BaseMoney is set and no clip plays,
            // even for a positive amount.
            if (playMode == SlotMachine.PlayMode.Playing)
            {
                // 배당금이 0보다 크면 이펙트 재생
                if (rewardMoney > 0)
                {
                    if (showingFx != null)
                        showingFx.Play(clipName);
                }

                rewardSpriteText.Money = rewardMoney;
            }
            else
            {
                rewardSpriteText.BaseMoney = rewardMoney;
            }
        }

        private void BasicAnimation()
        {
            if (showingFx != null)
            {
                string clipName = "RESULT.Win.Ticker";

                // The clip plays only if the Animation actually has a clip with this name.
                if (showingFx.GetClip(clipName) != null)
                    showingFx.Play(clipName);
            }
        }

        /// <summary>
        /// Stops the ticker clip (Space or the close button).
        /// </summary>
        protected void OnClickClose()
        {
            if (showingFx != null)
                showingFx.Stop();
        }

        protected virtual void Update()
        {
            if (Input.GetKeyUp(KeyCode.Space))
                OnClickClose();
        }
    }
}
