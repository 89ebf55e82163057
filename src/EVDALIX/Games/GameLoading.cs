/*
 * Unity popup component listed under the Loading menu, adding nothing to PopupBase.
 */
using EVDALIX.Popup;
using UnityEngine;

using EVDALIX.Tools;
using GameNetwork = EVDALIX.Games.GameNetwork;

namespace EVDALIX.Games {
    [AddComponentMenu("EVDALIX/GAMES/Loading")]
    public class GameLoading : PopupBase {
    }
}
