/*
 * Shows a win popup by playing a named clip on the showing Animation and pushing the reward amount
 * into a money sprite text. PlayResult is a coroutine that waits for that clip to stop and then
 * hides the popup through Reset, while PlayTicker shows the popup and leaves it up. Closing, by
 * OnClickClose or the space key, only stops the clip, and that stop is what ends PlayResult's
 * wait.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.UI;
using EVDALIX.ELTATEC.SlotMachineB0;
using EVDALIX.Tools;

namespace EVDALIX.Games.B0
{
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/Result Win")]
    public class SlotResultWin : UIBaseWidget
    {
        [SerializeField]
        protected UIMoneySpriteText rewardSpriteText;

        [SerializeField]
        protected Animation showingFx;

        /// <summary>
        /// Null when the GameMain layout instance is not a SlotMachine, because the cast uses as.
        /// </summary>
        protected SlotMachine Machine
        {
            get { return UIBaseLayout<GameMain>.Instance as SlotMachine; }
        }

        protected override void Awake()
        {
            base.Awake();
            if (rewardSpriteText == null) Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Reward Sprite Text] must not be empty");
        }

        protected virtual void OnEnable()
        {
            // Each time the popup is enabled, the shown amount starts back at zero.
            rewardSpriteText.Money = 0;
        }

        /// <summary>
        /// Initialize RewardSpriteText
        /// </summary>
        public void ResetRewardSpriteText()
        {
            if (rewardSpriteText != null) rewardSpriteText.Reset();
        }

        public void Reset()
        {
            // Clears the live particles of every child ParticleSystem before the popup is hidden.
            var trs = GetComponentsInChildren<ParticleSystem>();
            foreach (var t in trs) t.Clear();
            rewardSpriteText.Reset();
            gameObject.SetActive(false);
        }

        public IEnumerator PlayResult(string clipName, long rewardMoney, int updateCount)
        {
            gameObject.SetActive(true);
            if (showingFx != null) showingFx.Play(clipName);

            rewardSpriteText.UpdateCount = updateCount;
            rewardSpriteText.Money = rewardMoney;

            // With no showingFx there is nothing to wait on, so the coroutine hides the popup in
            // the same step that showed it.
            if (showingFx != null)
            {
                // Wait until animation finish
                while (showingFx.isPlaying)
                    yield return null;
            }

            Reset();
        }

        public void PlayTicker(string clipName, long rewardMoney)
        {
            gameObject.SetActive(true);
            if (showingFx != null) showingFx.Play(clipName);
            rewardSpriteText.Money = rewardMoney;
        }

        /// <summary>
        /// Stops the show clip, so a running PlayResult ends its wait and hides the popup.
        /// </summary>
        protected void OnClickClose()
        {
            if (showingFx != null) showingFx.Stop();
        }

        protected virtual void Update()
        {
            if (Input.GetKeyUp(KeyCode.Space)) OnClickClose();
        }
    }
}
