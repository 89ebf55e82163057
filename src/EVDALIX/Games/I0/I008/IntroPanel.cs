namespace EVDALIX.Games.I0.I008
{
    using System;

    using Genesis.M4.BusinessLogic;

    using Thrift.Protocol;

    using UnityEngine;

    /// <summary>Intro panel.</summary>
    public class IntroPanel : MonoBehaviour
    {
        /// <summary>The title label.</summary>
        [SerializeField]
        private UILabel TitleLabel;

        /// <summary>The title label key.</summary>
        [SerializeField]
        private string TitleLabelKey;

        /// <summary>The scatter label.</summary>
        [SerializeField]
        private UILabel ScatterLabel;

        /// <summary>The scatter label key.</summary>
        [SerializeField]
        private string ScatterLabelKey;

        /// <summary>The screenshots label.</summary>
        [SerializeField]
        private UILabel ScreenshotsLabel;

        /// <summary>The screenshots label key.</summary>
        [SerializeField]
        private string ScreenshotsLabelKey;

        /// <summary>The animation clip of screenshots.</summary>
        [SerializeField]
        private Animation ScreenshotsAnimation;

        /// <summary>Occurs when on close.</summary>
        public Action OnClosed;

        /// <summary>
        /// Every label, key and animation must be assigned, otherwise Awake throws.
        /// </summary>
        private void Awake()
        {
            this.TitleLabel.text = LocalizationSystem.Instance.Localize(this.TitleLabelKey);
            this.ScatterLabel.text = LocalizationSystem.Instance.Localize(this.ScatterLabelKey);
            this.ScreenshotsLabel.text = LocalizationSystem.Instance.Localize(this.ScreenshotsLabelKey);
            // The screenshots animation starts as soon as the panel wakes, before it is shown or
            // closed.
            this.ScreenshotsAnimation.Play();
        }

        /// <summary>Close this instance.</summary>
        public void Close()
        {
            // The panel is hidden before OnClosed runs, so a handler that reopens it is not
            // undone.
            this.gameObject.SetActive(false);
            var callback = this.OnClosed;
            if (callback != null)
            {
                callback();
            }
        }
    }
}
