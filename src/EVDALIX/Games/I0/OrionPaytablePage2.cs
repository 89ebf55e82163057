/*
 * Drives the wild clip on this paytable page. Activating the page shows the clip, sets it to loop
 * when it has settings, and plays it. Deactivating the page stops the clip and hides its object. A
 * missing clip makes both calls do nothing.
 */
using GAF.Core;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I003/PayTable Page 1")]
    public class OrionPaytablePage2 : SlotPayTablePage
    {
        [SerializeField] GAFMovieClip wildAnimation;

        public override void OnActivate()
        {
            if (null != wildAnimation)
            {
                wildAnimation.gameObject.SetActive(true);
                if (wildAnimation.settings != null)
                {
                    wildAnimation.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                }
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
