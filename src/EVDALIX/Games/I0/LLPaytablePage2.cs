/*
 * While its paytable page is shown, a scatter animation is made visible and played on a loop; it
 * is stopped and hidden when the page goes away.
 */
using EVDALIX;
using UnityEngine;
using GAF;
using GAF.Core;
using GAFInternal.Core;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu( "EVDALIX/SLOTS/I0/I002/PayTable Page 2" )]
    public class LLPaytablePage2 : SlotPayTablePage
    {
        [SerializeField]
        protected GAFMovieClip scatterAnimation;
        #region public function
        public override void OnActivate()
        {
            if(null != scatterAnimation)
            {
                scatterAnimation.gameObject.SetActive(true);
                if(null != scatterAnimation.settings)
                {
                    // The wrap mode is set before play so the clip loops; if the clip has no
                    // settings, it keeps its own mode.
                    scatterAnimation.settings.wrapMode = GAFWrapMode.Loop;
                }
                scatterAnimation.play();
            }
        }

        public override void OnDeactivate()
        {
            if(null != scatterAnimation)
            {
                scatterAnimation.stop();
                scatterAnimation.gameObject.SetActive(false);
            }
        }
        #endregion

    }
}
