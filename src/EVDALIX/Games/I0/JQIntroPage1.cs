using UnityEngine;

namespace EVDALIX.Games.I0 {
    /// <summary>
    /// For Joker Qusen first page
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/I0/I006/UI")]
    public class JQIntroPage1 : SlotIntroPage {
    }
}
