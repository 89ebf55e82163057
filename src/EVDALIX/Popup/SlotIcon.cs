/*
 * A serializable pair of a string key and a sprite, set in the Unity inspector.
 */
using System;
using UnityEngine;

namespace EVDALIX.Popup
{
    [Serializable]
    public sealed class SlotIcon
    {
        [SerializeField] string key;
        [SerializeField] Sprite icon;
    }
}
