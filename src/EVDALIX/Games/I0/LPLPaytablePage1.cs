/*
 * Loops the scatter and wild animations while the first paytable page is shown, and stops and
 * hides them when the page is left; an unassigned clip is skipped.
 */
using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I005/Paytable Page 1")]
    public class LPLPaytablePage1 : SlotPayTablePage
    {
        [SerializeField]
        private GAF.Core.GAFMovieClip scatterAnimation;
        [SerializeField]
        private GAF.Core.GAFMovieClip wildAnimation;
        
        public override void OnActivate()
        {
            if(null != scatterAnimation)
            {
                scatterAnimation.gameObject.SetActive(true);
                // Without settings the clip keeps whatever wrap mode it already has.
                if(null != scatterAnimation.settings)
                    scatterAnimation.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                scatterAnimation.play();
            }
            
            // Set to Loop on every activation, so a wrap mode changed elsewhere is overridden each
            // time the page opens.
            if (null != wildAnimation)
            {
                wildAnimation.gameObject.SetActive(true);
                if(null != wildAnimation.settings)
                    wildAnimation.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                wildAnimation.play();
            }
        }

        public override void OnDeactivate()
        {
            if (null != scatterAnimation)
            {
                scatterAnimation.stop();
                scatterAnimation.gameObject.SetActive(false);
            }

            if(null != wildAnimation)
            {
                wildAnimation.stop();
                wildAnimation.gameObject.SetActive(false);
            }
        }
    }
}
