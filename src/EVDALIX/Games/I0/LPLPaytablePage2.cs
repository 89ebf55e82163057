/*
 * Loops the wild animation while the second paytable page is shown, and stops and hides it when
 * the page is left; an unassigned clip is skipped.
 */
using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I005/PayTable Page 2")]
    public class LPLPaytablePage2 : SlotPayTablePage
    {
        [SerializeField]
        private GAF.Core.GAFMovieClip wildAnimation;

        public override void OnActivate()
        {
            if (null != wildAnimation)
            {
                wildAnimation.gameObject.SetActive(true);
                // Forced to Loop on every activation when settings exist.
                if (null != wildAnimation.settings)
                    wildAnimation.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                wildAnimation.play();
            }
        }

        public override void OnDeactivate()
        {
            if (null != wildAnimation)
            {
                wildAnimation.stop();
                wildAnimation.gameObject.SetActive(false);
            }
        }
    }
}
