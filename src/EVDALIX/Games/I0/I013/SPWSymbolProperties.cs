/*
 * Holds a symbol's reel index, position index and wild name as public fields on a Unity component,
 * filled in by the constructor.
 */
using UnityEngine;

namespace EVDALIX.Games.I0.I013
{
    public class SPWSymbolProperties : MonoBehaviour
    {

        public int iReelId;
        public int iPosId;
        public string iWildName;
        public SPWSymbolProperties(int reelId, int posId, string wildName)
        {
            iReelId = reelId;
            iPosId = posId;
            iWildName = wildName;
        }
    }
}
