/*
 * Drives one selectable bonus symbol: a click sends the player's choice with the feature request,
 * waits for the spin response, plays the clicked animation, and then reports the symbol ID and the
 * response to listeners. SetFeatureRunRequest must supply a request before any click, because
 * OnClick writes PlayerChoices on it. The response is stored when it arrives and handed on only
 * from the clicked clip's last-frame trigger, so listeners get the data after that animation ends.
 * EnableObject and DisableObject show or hide the clips and switch the box collider that makes the
 * symbol clickable.
 */
namespace EVDALIX.Games.I0.I008
{
    using System;
    
    using Genesis.Audio;
    using Genesis.M4.BusinessLogic;
    using Genesis.M4.Events;
    using Genesis.M4.Web.Client;
    using Genesis.Presentation;
    using Genesis.Presentation.Symbols;
    
    using UnityEngine;
    
    /// <summary>When running bonus, first wait for player to select bonus.</summary>
    public class MysticWaitForSelectBonus : MonoBehaviour
    {
        /// <summary>The player choice prefix.</summary>
        public const string PLAYER_CHOICES_PREFIX = "SubSymbolStickyWildBehaviour";

        /// <summary>The feature data event handler</summary>
        public EventHandler<MysticFeatureDataEvent> OnReceiveFeatureData;

        /// <summary>The callback event that trigger when symbol is clicked.</summary>
        public EventHandler<EventArgs> OnClickButton;

        /// <summary>Symbol id.</summary>
        [SerializeField]
        private string SymbolID;

        /// <summary>Reference of idle clip.</summary>
        [SerializeField]
        private GAF.Core.GAFMovieClip IdleClip;

        /// <summary>Reference of clicked clip.</summary>
        [SerializeField]
        private GAF.Core.GAFMovieClip ClickedClip;

        /// <summary>Target gameobject for click.</summary>
        [SerializeField]
        private GameObject TargetCollider;

        /// <summary>Select bonus sound name [SerializeField]</summary>
        [SerializeField]
        private string SelectBonusSoundName = string.Empty;

        /// <summary>Current run bonus feature.</summary>
        private FeatureRunRequest FeatureRunner;

        /// <summary>Collider used for clickable.</summary>
        private BoxCollider boxCollider;

        /// <summary>The spin response event handler.</summary>
        private SpinResponseEvent spinResponseEvent;

        /// <summary>
        /// Both clips start hidden and disabled; EnableObject later shows only the idle clip, and
        /// the clicked clip stays hidden until a spin response arrives.
        /// </summary>
        private void Awake()
        {
            if (TargetCollider != null)
            {
                // The collider is cached for EnableButton and DisableButton; if TargetCollider has
                // no BoxCollider, those methods do nothing.
                boxCollider = TargetCollider.GetComponent<BoxCollider>();
                UIEventListener.Get(TargetCollider).onClick = OnClick;
            }

            if (IdleClip != null)
            {
                IdleClip.enabled = false;
                IdleClip.gameObject.SetActive(false);
            }
            if (ClickedClip != null)
            {
                ClickedClip.enabled = false;
                ClickedClip.gameObject.SetActive(false);

                // subscribe clicked clip to first player animation
                ClickedClip.addTrigger(OnClickedClipPlayFinished, ClickedClip.getFramesCount() - 1);
            }
        }

        /// <summary>Sets the feature runner.</summary>
        /// <param name="featureRunner">Feature runner.</param>
        public void SetFeatureRunRequest(FeatureRunRequest featureRunner)
        {
            // A null request or an empty SymbolID keeps whatever request was stored before.
            if (featureRunner != null)
            {
                if (!this.SymbolID.Equals(string.Empty))
                {
                    this.FeatureRunner= featureRunner;
                }
            }
        }

        /// <summary>Gets symbol id.</summary>
        /// <returns>Return symbol id.</returns>
        public string GetSymbolID()
        {
            return SymbolID;
        }

        /// <summary>Handle when the bonus symbol is clicked by player.</summary>
        /// <param name="go">GameObject.</param>
        private void OnClick(GameObject go)
        {
            // Listeners hear first; MysticBonusSelector uses this to record the chosen symbol and
            // disable every button before the request goes out.
            if(OnClickButton != null)
            {
                OnClickButton(this, EventArgs.Empty);
            }

            AudioManager audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                // The key comes from the second underscore-separated part of the clicked object's
                // name, so Monkey_2 plays MonkeySelected_2; the name must contain an underscore
                // for the index to exist.
                audioManager.Play("MonkeySelected_" + go.name.Split('_')[1]);
            }

            // event subscribe
            EvsaVoClient.Instance.spinCompleted += OnReceiveFeatureDataComplete;

            // set player's choices
            FeatureRunner.FeatureToPlay.PlayerChoices = new string[] { string.Format("{0}:{1}", PLAYER_CHOICES_PREFIX, SymbolID) };

            // invoke the featute
            if (EnvironmentField.Target.Dev == EVDALIX.Environment.Instance.Target || 
                EnvironmentField.Target.DQ == EVDALIX.Environment.Instance.Target)
            {
                // Dev and DQ targets use InvokeFeatureDev and every other target uses
                // InvokeFeature, both with the same request whose choice is the prefix, a colon
                // and the SymbolID.
                EvsaVoClient.Instance.InvokeFeatureDev(this.FeatureRunner);
            }
            else 
            {
                EvsaVoClient.Instance.InvokeFeature(this.FeatureRunner);                
            }
           
            // PlaySound skips an empty name and does not restart a sound that is already playing.
            this.PlaySound(this.SelectBonusSoundName);

            // disable this clickable symbol
            this.DisableButton();
        }

        /// <summary>
        /// The handler removes itself on the first spinCompleted, so one click handles one
        /// response; a later click subscribes again.
        /// </summary>
        private void OnReceiveFeatureDataComplete(object sender, SpinResponseEvent e)
        {
            // unsubscribe event
            EvsaVoClient.Instance.spinCompleted -= OnReceiveFeatureDataComplete;

            if (null != ClickedClip)
            {
                // The clicked animation plays only when both clips are set; otherwise its
                // last-frame trigger never fires and OnReceiveFeatureData is not raised for this
                // response.
                if (null != IdleClip)
                {
                    // disable idle clip
                    IdleClip.gameObject.SetActive(false);

                    // enable clicked symbol
                    ClickedClip.gameObject.SetActive(true);
                    ClickedClip.enabled = true;

                    // play clicked clip
                    ClickedClip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.None);
                    // Stopping before playing starts the clip over for each response.
                    ClickedClip.stop();
                    ClickedClip.play();
                }
            }

            // The response is stored before the clip reaches its last frame, so
            // OnClickedClipPlayFinished can pass it on.
            spinResponseEvent = e;
        }

        private void OnClickedClipPlayFinished(GAFInternal.Core.GAFBaseClip clip)
        {
            if (null != this.OnReceiveFeatureData)
            {
                // MysticBonusSelector reacts to this by hiding every symbol and starting the reel
                // formation.
                this.OnReceiveFeatureData(this, new MysticFeatureDataEvent(this.SymbolID ,this.spinResponseEvent));
            }
        }


        /// <summary>Enable the object.</summary>
        public void EnableObject()
        {
            if (IdleClip != null)
            {
                IdleClip.gameObject.SetActive(true);
                IdleClip.enabled = true;
            }

            // Showing the symbol also makes it clickable again; the clicked clip is left as it is.
            this.EnableButton();
        }

        /// <summary>Disable the object.</summary>
        public void DisableObject()
        {
            if (IdleClip != null)
            {
                IdleClip.gameObject.SetActive(false);
                IdleClip.enabled = false;
            }

            if (ClickedClip != null)
            {
                ClickedClip.gameObject.SetActive(false);                          
                ClickedClip.enabled = false;
            }

            // MysticBonusSelector calls this on every symbol once feature data arrives and when
            // entering the bonus game.
            this.DisableButton();
        }

        /// <summary>Enable the button.</summary>
        public void EnableButton()
        {
            if (boxCollider != null)
            {
                boxCollider.enabled = true;
            }
        }

        /// <summary>Disable the button.</summary>
        public void DisableButton()
        {
            if (boxCollider != null)
            {
                boxCollider.enabled = false;
            }  
        }

        private void PlaySound(string soundName)
        {
            // An empty name means no sound is set; string.Empty is the serialized default.
            if (soundName.Equals(string.Empty))
            {
                return;
            }
            AudioManager am = AudioManager.Get();

            if (null != am)
            {
                if (false == am.IsPlaying(soundName))
                {
                    am.Play(soundName);
                }
            }
        }
    }
}
