/*
 * Empty virtual hooks that SlotIntro calls whenever its current page is set; subclasses override
 * them for per-page behavior.
 */
using UnityEngine;
using EVDALIX.UI;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I000/Intro Page")]
    public class SlotIntroPage : UIBaseWidget
    {
        public virtual void OnActivate()
        {
            
        }
        
        /// <summary>
        /// Runs on every hidden page each time the current page is set, even one already hidden,
        /// and on the shown page when the intro closes.
        /// </summary>
        public virtual void OnDeactivate()
        {
            
        }
    }
}
