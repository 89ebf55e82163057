/*
 * Paytable page component that shows the scatter GAF animation and plays it in a loop while the
 * page is active, then stops and hides it when the page is left. If scatterAnimation is
 * unassigned, both calls do nothing.
 */
using GAF.Core;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I009/Paytable Page 1")]
    public class FGPaytablePage1 : SlotPayTablePage
    {
        [SerializeField]
        private GAFMovieClip scatterAnimation;

        public override void OnActivate()
        {
            if ((null != scatterAnimation))
            {
                scatterAnimation.gameObject.SetActive(true);

                if (null != scatterAnimation.settings)
                {
                    scatterAnimation.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                }

                scatterAnimation.play();
            }
        }

        public override void OnDeactivate()
        {
            if ((null != scatterAnimation))
            {
                scatterAnimation.stop();
                scatterAnimation.gameObject.SetActive(false);
            }
        }

    }
}
