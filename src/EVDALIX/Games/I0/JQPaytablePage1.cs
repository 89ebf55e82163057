/*
 * Paytable page that shows the scatter GAF animation and loops it while the page is active, then
 * stops and hides it when the page is deactivated.
 */
using UnityEngine;
using GAF.Core;
using GAFInternal.Core;

namespace EVDALIX.Games.I0 {
    /// <summary>
    /// For Joker Queen Dialog PayTable Page 1
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/I0/I006/PayTable Page 1")]
    public class JQPaytablePage1 : SlotPayTablePage {
        [SerializeField] protected GAFMovieClip scatterAnimation;

        public override void OnActivate() {
            if (null != scatterAnimation) {
                scatterAnimation.gameObject.SetActive(true);
                // Loop wrap keeps the scatter clip repeating for as long as the page stays open.
                if (scatterAnimation.settings != null) {
                    scatterAnimation.settings.wrapMode = GAFWrapMode.Loop;
                }
                scatterAnimation.play();
            }
        }

        public override void OnDeactivate() {
            if (null != scatterAnimation) {
                scatterAnimation.stop();
                scatterAnimation.gameObject.SetActive(false);
            }

        }
    }
}
