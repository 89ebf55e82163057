/*
 * Keeps the loading page open until two events have both happened, in either order: the loading
 * bar animation ends and CTCChickenReplaced is called. CanClose records whichever comes first, and
 * the second one closes the page.
 */
using UnityEngine;
using System.Collections;

namespace EVDALIX.Games.I0
{
    //CTC special loading UI display for free spin : because chick cross the road anim. lock until chick stay in scree
    public class CTCSlotLoadingPage : SlotLoadingPage
    {
        private bool CanClose;

        protected override IEnumerator LoadingBarDelay()
        {
            // The clip width starts at 10 and grows by 6 every 0.01 s. It stops after 97 steps at
            // 592, the first value above 590, and then waits 0.2 s.
            float fBarSlideDelay = 10f;
            do
            {
                yield return new WaitForSeconds(0.01f);
                fBarSlideDelay = fBarSlideDelay + 6f;
                if (null != objLoadingBar)
                {
                    objLoadingBar.clipRange = new Vector4(-146f, 0f, fBarSlideDelay, 0f);
                }
            }
            while ((double)fBarSlideDelay <= 590f);
            yield return new WaitForSeconds(0.2f);
            if (CanClose)
                CTCCloseLoading();
            else
                CanClose = true;
        }

        public void CTCChickenReplaced()
        {
            if (CanClose)
                CTCCloseLoading();
            else
                CanClose = true;
        }
        private void CTCCloseLoading()
        {
            // Resetting CanClose lets the next load wait for both events again.
            CanClose = false;
            if (null != objLoadingBar)
            {
                // Sets the full width of 595 in case the page closes before the bar finishes.
                objLoadingBar.clipRange = new Vector4(-146f, 0f, 595f, 0f);
            }
            Close();
            OnCompleteCallbacl();
        }
    }
}
