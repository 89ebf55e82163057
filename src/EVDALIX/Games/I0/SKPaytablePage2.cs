/*
 * Paytable page that shows a scatter animation only while it is the active page. Activation
 * reveals the clip and plays it on a loop, and deactivation stops and hides it. With no clip
 * assigned, both calls do nothing.
 */
namespace EVDALIX.Games.I0
{
    using GAF.Core;
    using UnityEngine;

    [AddComponentMenu("EVDALIX/SLOTS/I0/I004/PayTable Page 2")]
    public class SKPaytablePage2 : SlotPayTablePage
    {
        [SerializeField]
        private GAFMovieClip scatterAnimation;

        public override void OnActivate()
        {
            if (null != this.scatterAnimation)
            {
                this.scatterAnimation.gameObject.SetActive(true);
                if (this.scatterAnimation.settings != null)
                {
                    // The clip is forced to loop so it keeps repeating for as long as the page
                    // stays open, whatever wrap mode it had before.
                    this.scatterAnimation.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                }
                this.scatterAnimation.play();
            }
        }

        public override void OnDeactivate()
        {
            if (null != this.scatterAnimation)
            {
                this.scatterAnimation.stop();
                this.scatterAnimation.gameObject.SetActive(false);
            }
        }
    }
}
