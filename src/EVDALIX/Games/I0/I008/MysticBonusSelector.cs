namespace EVDALIX.Games.I0.I008
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Genesis.Audio;
    using Genesis.Presentation;
    using Genesis.M4.BusinessLogic;
    using Genesis.M4.Events;

    using UnityEngine;

    /// <summary>Mystic bonus selector.</summary>
    public class MysticBonusSelector : MonoBehaviour
    {
        /// <summary>The feature data event handler</summary>
        public EventHandler<MysticFeatureDataEvent> OnReceiveFeatureData;

        /// <summary>The callback event that trigger when ready to play free spin.</summary>
        public EventHandler<EventArgs> OnReadyToPlayFreeSpin;

        /// <summary>Gets a value indicating whether this <see cref="EVDALIX.Games.I0.I008.MysticBonusSelector"/> is running.</summary>
        /// <value><c>true</c> if is running; otherwise, <c>false</c>.</value>
        public bool IsRunning { get; private set; }

        /// <summary>Gets the selected bonus symbol.</summary>
        /// <value>The selected bonus symbol.</value>
        public string SelectedBonusSymbol { get; private set; }

        /// <summary>List of available wait for select bonus.</summary>
        [SerializeField]
        private List<MysticWaitForSelectBonus> WaitForSelectBonuses;

        /// <summary>Reference of the scrolling reel set.</summary>
        [SerializeField]
        private MysticScrollingReelSet ScrollingReelSet;

        /// <summary>Reference of the base game background.</summary>
        [SerializeField]
        private MysticBackgroundObject BaseGameBackground;

        /// <summary>Reference of the free spin background.</summary>
        [SerializeField]
        private ObjectToggle FreeSpinBackground;

        /// <summary>Reference of the reel pre-form clip.</summary>
        [SerializeField]
        private GAF.Core.GAFMovieClip FormationBackgroundClip;

        /// <summary>Reference of the reel disparate clip.</summary>
        [SerializeField]
        private GAF.Core.GAFMovieClip DisparateBackgroundClip;

        /// <summary>The title label.</summary>
        [SerializeField]
        private UILabel TitleLabel;

        /// <summary>The title label localization key.</summary>
        [SerializeField]
        private string TitleLabelLocalizationKey;

        /// <summary>The reel formation audio key.</summary>
        [SerializeField]
        private string ReelFormationAudioKey;

        /// <summary>The reel disparate audio key.</summary>
        [SerializeField]
        private string ReelDisparateAudioKey;

        /// <summary>Occurs when on all reel are in formation.</summary>
        public Action OnReelFormationFinished;

        /// <summary>
        /// Buttons start disabled and are enabled only after the base background fade-out finishes,
        /// so no symbol can be picked before the intro animation completes.
        /// </summary>
        private void Awake()
        {
            // subscribe to wait for select bonus symbol clicked event
            if (null != WaitForSelectBonuses && WaitForSelectBonuses.Count > 0)
            {
                foreach(MysticWaitForSelectBonus eachSymbol in WaitForSelectBonuses)
                {
                    eachSymbol.DisableButton();
                    eachSymbol.OnReceiveFeatureData += OnReceiveFeatureDataComplete;
                    eachSymbol.OnClickButton += OnBonusClickButton;
                }
            }

            // subscribe all reel moving back event
            if (null != ScrollingReelSet)
            {
                ScrollingReelSet.OnAllReelMovingBackFinished += OnAllReelMovingBackFinished;
            }

            // subscribe when board formation background clip play to the last frame
            if (null != FormationBackgroundClip)
            {
                // The trigger sits on the last frame (frame count minus one), so the callback
                // fires once the formation clip has fully played.
                FormationBackgroundClip.addTrigger(this.OnFormationBackgroundFinished, 
                                                   FormationBackgroundClip.getFramesCount() - 1);
            }

            // subscribe when board disparat background clip play to the last frame
            if (null != DisparateBackgroundClip)
            {
                DisparateBackgroundClip.addTrigger(this.OnDisparateBackgroundFinished, 
                                                   DisparateBackgroundClip.getFramesCount() - 1);
            }

            // localized title label text
            TitleLabel.text = LocalizationSystem.Instance.Localize(TitleLabelLocalizationKey);
            // The title stays hidden until the selectable symbols are shown after the fade-out.
            TitleLabel.gameObject.SetActive(false);

            // set as not running default
            this.IsRunning = false;
        }

        /// <summary>Updates the feature runners.</summary>
        /// <param name="featureRunners">Filtered mystic feature runners.</param>
        public void UpdateFeatureRunners(IList<FeatureRunRequest> featureRunners)
        {
            // Null or empty input leaves the selector not running, but the loop below still reads
            // Count, so a null list throws here.
            this.IsRunning = featureRunners != null && featureRunners.Count > 0;
            // Runners map to selectors by index, so the list must not be longer than
            // WaitForSelectBonuses.
            for (int i = 0; i < featureRunners.Count; i++)
            {
                this.WaitForSelectBonuses[i].SetFeatureRunRequest(featureRunners[i]);
            }
        }

        /// <summary>Plays the intro.</summary>
        [ContextMenu("Test play intro")]
        public void PlayIntro()
        {
            if (ScrollingReelSet != null)
            {
                // Subscribed per intro and removed in its handler, so each intro gets exactly one
                // moving-out callback.
                this.ScrollingReelSet.OnAllReelMovingOutFinished += this.OnAllReelMovingOutkFinished;
                this.ScrollingReelSet.ReelsMovingOut();
                // The disparate sound is delayed by half a second so it lines up with the reels
                // already moving out.
                StartCoroutine(this.playReelsDisparation(0.5f));
            }
        }

        private IEnumerator playReelsDisparation(float delay)
        {
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }
            AudioManager.Get().Play(this.ReelDisparateAudioKey);
        }

        /// <summary>Bonuses the finished.</summary>
        [ContextMenu("Test bonus finished")]
        public void BonusFinished()
        {
            if (null != BaseGameBackground)
            {
                // The handler unsubscribes itself, so repeated calls don't stack callbacks.
                BaseGameBackground.OnFadInFinished += OnBackgroundFadeInFinished;
                BaseGameBackground.PlayFadeIn();
            }
        }

        private void OnBonusClickButton(object sender, EventArgs e)
        {
            MysticWaitForSelectBonus symbol = sender as MysticWaitForSelectBonus;

            // The symbol ID is recorded before the buttons are disabled; sender must be a
            // MysticWaitForSelectBonus, since a null cast would throw here.
            this.SelectedBonusSymbol = symbol.GetSymbolID();

            // disable all button
            foreach (MysticWaitForSelectBonus eachSymbol in WaitForSelectBonuses)
            {
                // Every button is disabled after one pick, so only one choice is sent to the
                // server per bonus.
                eachSymbol.DisableButton();
            }
        }

        /// <summary>
        /// Runs after the clicked symbol's animation ends, not when the server replies, so the
        /// enter sequence starts after the pick is shown.
        /// </summary>
        private void OnReceiveFeatureDataComplete(object sender, MysticFeatureDataEvent e)
        {
            // set not running
            this.IsRunning = false;

            // play enter bonus game
            this.PlayEnterBonusGame();

            // disable all wait bonus select symbols
            foreach (MysticWaitForSelectBonus eachSymbol in WaitForSelectBonuses)
            {
                eachSymbol.DisableObject();
            }

            // disable title label
            TitleLabel.gameObject.SetActive(false);

            // callback feature data 
            if (OnReceiveFeatureData != null)
            {
                // Forwards the clicked symbol's event unchanged, carrying the picked symbol and
                // the server response.
                OnReceiveFeatureData.Invoke(this, e);
            }
        }

        /// <summary>Test play enter bonus game.</summary>
        [ContextMenu("Test play enter bonus game")]
        public void PlayEnterBonusGame()
        {
            for (int i = 0; i < WaitForSelectBonuses.Count; i++)
            {
                WaitForSelectBonuses[i].DisableObject();
            }

            // The coroutine handle is not kept, so this sequence can't be stopped early.
            Coroutine coroutine = StartCoroutine(this.playReelsFormation(0.9f));
        }

        private IEnumerator playReelsFormation(float delay)
        {
            // The sound starts at once, while the clip waits for the delay (0.9s), so the audio
            // leads the visuals.
            AudioManager.Get().Play(this.ReelFormationAudioKey);
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);                    
            }
            // Both clips must be assigned; if either is missing, no formation clip plays and
            // OnReelFormationFinished never fires.
            if (this.DisparateBackgroundClip != null && this.FormationBackgroundClip != null)
            {
                this.DisparateBackgroundClip.gameObject.SetActive(false);
                this.FormationBackgroundClip.gameObject.SetActive(true);
                // Stopping before playing restarts from the first frame, so the last-frame trigger
                // fires again on every entry.
                this.FormationBackgroundClip.stop();
                this.FormationBackgroundClip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.None);
                this.FormationBackgroundClip.play();
            }
        }

        private void OnFormationBackgroundFinished(GAFInternal.Core.GAFBaseClip clip)
        {
            var callback = this.OnReelFormationFinished;
            if (callback != null)
            {
                callback();
            }

            // moving reels to left
            if (ScrollingReelSet != null)
            {
                // Awake also subscribes this handler, so any existing copy is removed first to
                // keep exactly one attached.
                ScrollingReelSet.OnAllReelMovingBackFinished -= OnAllReelMovingBackFinished;
                ScrollingReelSet.OnAllReelMovingBackFinished += OnAllReelMovingBackFinished;
                ScrollingReelSet.ReelsMovingBack();
            }
        }

        private void OnDisparateBackgroundFinished(GAFInternal.Core.GAFBaseClip clip)
        {
            // background back to default
            if (null != BaseGameBackground)
            {
                BaseGameBackground.OnFadeOutFinished += OnBackgroundFadeOutFinished;
                BaseGameBackground.PlayFadeOut();
            }
        }

        private void OnBackgroundFadeOutFinished(object sender, EventArgs e)
        {
            // Unsubscribes so a later fade-out, such as one from another caller, doesn't re-enable
            // the symbols.
            BaseGameBackground.OnFadeOutFinished -= OnBackgroundFadeOutFinished;

            // enable all wait select bonus symbols
            for (int i = 0; i < WaitForSelectBonuses.Count; i++)
            {
                WaitForSelectBonuses[i].EnableObject();
            }

            // show label
            TitleLabel.gameObject.SetActive(true);
        }

        private void OnBackgroundFadeInFinished(object sender, EventArgs e)
        {
            BaseGameBackground.OnFadInFinished -= OnBackgroundFadeInFinished;
        }

        private void OnAllReelMovingBackFinished(object sender, EventArgs e)
        {
            // One-shot: it removes itself before raising OnReadyToPlayFreeSpin.
            ScrollingReelSet.OnAllReelMovingBackFinished -= OnAllReelMovingBackFinished;
            if (null != OnReadyToPlayFreeSpin)
            {
                OnReadyToPlayFreeSpin(this, EventArgs.Empty);
            }
        }

        private void OnAllReelMovingOutkFinished(object sender, EventArgs e)
        {
            ScrollingReelSet.OnAllReelMovingOutFinished -= OnAllReelMovingOutkFinished;
            if (FreeSpinBackground != null)
            {
                FreeSpinBackground.ToggleEnabled(true);
            }
            // The free-spin background is shown before the disparate clip, and its last-frame
            // trigger starts the base background fade-out.
            if (DisparateBackgroundClip != null && FormationBackgroundClip != null)
            {
                FormationBackgroundClip.gameObject.SetActive(false);
                DisparateBackgroundClip.gameObject.SetActive(true);
                DisparateBackgroundClip.stop();
                DisparateBackgroundClip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.None);
                DisparateBackgroundClip.play();
            }
        }
    }
}
