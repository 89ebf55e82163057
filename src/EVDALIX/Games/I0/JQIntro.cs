/*
 * Intro screen that reopens on its first page whenever it is shown and, each time it is enabled,
 * fills its labels with localized text from the key table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.Games.I0 {
    [AddComponentMenu("EVDALIX/SLOTS/I0/I006/Intro")]
    public class JQIntro : SlotIntro {
        [Serializable]
        protected class TranslateTable {
            public string TextKey;
            public UILabel TextLabel;
        }

        [SerializeField]
        protected List<TranslateTable> translateText;

        public override void Show(bool show) {
            // CurrentPage is reset before base.Show runs, so showing the intro again starts on
            // page 0 rather than the page where it was left.
            if (show) {
                CurrentPage = 0;
            }

            base.Show(show);
        }

        private void OnEnable() {
            OnLocalize();
        }

        /// <summary>
        /// Public wrapper, so outside callers can advance a page through the protected NextPage.
        /// </summary>
        public void GoNextPage() {
            NextPage();
        }

        protected void OnLocalize() {
            foreach (TranslateTable table in translateText) {
                // Entries with an empty key are skipped. A key that is null passes this check and
                // is handed to Localize.
                if (table.TextKey != string.Empty) {
                    if (table.TextLabel != null) {
                        table.TextLabel.text = SingletonNetwork<LocalizationSystem>.Instance.Localize(table.TextKey);
                    }
                }
            }
        }

        protected override void NextPage() {
            base.NextPage();
        }
    }
}
