/*
 * Works like the first paytable page: the optional scatter clip is shown and looped on activation,
 * then stopped and hidden on deactivation.
 */
using UnityEngine;
using GAF.Core;
using GAFInternal.Core;

namespace EVDALIX.Games.I0 {
    /// <summary>
    /// For Joker Queen Dialog PayTable Page 2.
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/I0/I006/PayTable Page 2")]
    public class JQPaytablePage2 : SlotPayTablePage {
        [SerializeField] protected GAFMovieClip scatterAnimation;

        public override void OnActivate() {
            if (null != scatterAnimation) {
                scatterAnimation.gameObject.SetActive(true);
                if (scatterAnimation.settings != null) {

                    scatterAnimation.settings.wrapMode = GAFWrapMode.Loop;
                }
                

                scatterAnimation.play();
            }
        }

        /// <summary>
        /// Stops the clip before hiding it. A missing clip makes both activation and deactivation
        /// do nothing.
        /// </summary>
        public override void OnDeactivate() {
            if (null != scatterAnimation) {
                scatterAnimation.stop();
                scatterAnimation.gameObject.SetActive(false);
            }
        }
    }
}
