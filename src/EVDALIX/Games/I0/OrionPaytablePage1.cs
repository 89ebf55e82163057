/*
 * Drives the scatter clip on this paytable page. Activating the page shows the clip, sets it to
 * loop when it has settings, and plays it. Deactivating the page stops the clip and hides its
 * object. A missing clip makes both calls do nothing.
 */
using GAF.Core;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I003/Paytable Page 1")]
    public class OrionPaytablePage1 : SlotPayTablePage
    {
        [SerializeField] GAFMovieClip scatterAnimation;

        public override void OnActivate()
        {
            if (null != scatterAnimation)
            {
                scatterAnimation.gameObject.SetActive(true);
                if(scatterAnimation.settings != null)
                {
                    // Set before play() so the clip repeats for as long as the page stays open.
                    scatterAnimation.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                }
                scatterAnimation.play();
            }
        }

        public override void OnDeactivate()
        {
            if (null != scatterAnimation)
            {
                scatterAnimation.stop();
                scatterAnimation.gameObject.SetActive(false);
            }
        }
    }
}
