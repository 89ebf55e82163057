/*
 * Works like the scatter page but for the wild animation. OnActivate enables the clip, sets it to
 * loop when settings exist and plays it. OnDeactivate stops it and then deactivates its
 * GameObject. A null wildAnimation makes both calls do nothing.
 */
using GAF.Core;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I009/Paytable Page 2")]
    public class FGPaytablePage2 : SlotPayTablePage
    {
        [SerializeField]
        private GAFMovieClip wildAnimation;

        public override void OnActivate()
        {
            if (null != wildAnimation)
            {
                wildAnimation.gameObject.SetActive(true);

                if (null != wildAnimation.settings)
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
