/*
 * Runs an app-review prompt in two phases. Create(true) marks a prompt as reserved when none is
 * pending and no done-marker is stored for this user. A later Create(false) consumes the
 * reservation and opens the Welcome popup. OK on Welcome opens the Review popup and Cancel on
 * Welcome opens Claim. OK on Review stores the done-marker and opens the configured review URL,
 * and OK on Claim opens contact support.
 */
namespace EVDALIX.Popup
{
    using System;
    using UnityEngine;
    using EVDALIX.Tools;
    using EVDALIX.DataPool;

    public sealed class PopupReview : PopupBase
    {
        [SerializeField]
        private UILabel titleText;
        [SerializeField]
        private UILabel messageText;
        [SerializeField]
        private UILabel buttonOkText;
        [SerializeField]
        private UILabel buttonCancelText;
        [SerializeField]
        private GameObject ok;
        [SerializeField]
        private GameObject cancel;

        /// <summary>
        /// Any call that does not open a popup returns null, which covers reserving, a repeat
        /// reserve and a false call with nothing reserved.
        /// </summary>
        public static PopupReview Create(bool reserve)
        {
            if (!reserve && Reserved)
            {
                Reserved = false;
                return Create(Type.Welcome);
            }
            // Once the marker key is in PlayerPrefs, no new reservation is made for that user.
            if (reserve && !Reserved && !PlayerPrefs.HasKey(Key))
            {
                Reserved = true;
            }
            return null;
        }

        private static PopupReview Create(Type type)
        {
            PopupBaseSystem system = SingletonNetwork<PopupBaseSystem>.Instance;
            var layer = system.MiddleLayer;
            var popup = system.CreatePopup("POPUP.Review") as PopupReview;
            // The popup is opened on the middle layer before its texts are filled.
            popup.Open(layer, true);
            popup.Initialize(type);
            return popup;
        }

        private static string Key
        {
            get
            {
                MyInfo info = Singleton<MyInfo>.Instance;
                // The key includes the player's GSN, so the done-marker is kept per account on the
                // same device.
                return "review-done:" + info.GSN;
            }
        }

        public string TitleText
        {
            get { return this.titleText.text; }
            // The setter stores the localized result of the key, so the getter returns display
            // text rather than the key that was set.
            set { this.titleText.text = SingletonNetwork<LocalizationSystem>.Instance.Localize(value); }
        }

        public string MessageText
        {
            get { return this.messageText.text; }
            set { this.messageText.text = SingletonNetwork<LocalizationSystem>.Instance.Localize(value); }
        }

        [System.ComponentModel.DefaultValue(false)]
        public static bool Reserved { get; set; }

        public string OkText
        {
            get { return ok.GetComponentInChildren<UILabel>().text; }
            set { ok.GetComponentInChildren<UILabel>().text = SingletonNetwork<LocalizationSystem>.Instance.Localize(value); }
        }

        public string CancelText
        {
            get { return cancel.GetComponentInChildren<UILabel>().text; }
            set { cancel.GetComponentInChildren<UILabel>().text = SingletonNetwork<LocalizationSystem>.Instance.Localize(value); }
        }

        private void Initialize(Type type)
        {
            // Title and message keys end in the enum's integer value: Welcome is 0, Review is 1
            // and Claim is 2. Reordering the enum therefore changes which localized texts appear.
            this.SetupUI(
                string.Format("POPUP.REVIEW.Title.{0:D}", (int) type),
                string.Format("POPUP.REVIEW.Message.{0:D}", (int) type),
                "POPUP.REVIEW.ButtonText.0",
                "POPUP.REVIEW.ButtonText.1");
            this.curType = type;
        }

        private void SetupUI(string title, string message, string okButton, string cancelButton)
        {
            TitleText = title;
            MessageText = message;
            OkText = okButton;
            CancelText = cancelButton;
        }

		PopupReview.Type curType;

        private void OnClickOK()
        {
            // Each click closes the current popup first, so a Welcome follow-up replaces it
            // instead of stacking.
            this.Close();
            switch (curType)
            {
                case Type.Welcome:
                    PopupReview c = Create(Type.Review);
                    break;
                case Type.Review:
                    // Storing any value under Key is what blocks future reservations; only HasKey
                    // is checked, not the stored time.
                    PlayerPrefs.SetString(Key, DateTime.Now.ToString());
                    Application.OpenURL(Singleton<ConfigInfo>.Instance.FindInfo("url.review_url"));
                    break;
                case Type.Claim:
                    SingletonNetwork<SessionAuth>.Instance.OpenContactUs();
                    break;
            }
        }

        /// <summary>
        /// Cancel only chains a popup from Welcome; on Review or Claim it just closes.
        /// </summary>
        private void OnClickCancel()
        {
            this.Close();
            switch (curType)
            {
                case Type.Welcome:
                    PopupReview c = Create(Type.Claim);
                    break;
            }
        }

        enum Type
        {
            Welcome,
            Review,
            Claim,
        }
    }
}
