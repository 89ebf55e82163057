/*
 * Declares a class with no fields and only an empty public constructor.
 */
using UnityEngine;

namespace EVDALIX.Games.I0.GOG
{
    // reel slide properties 
    public class GOGReelSlideProperties
    {
        public GOGReelSlideProperties()
        { }
    }
}
