/*
 * Declares a slot background controller subtype that adds no members of its own.
 */
using Genesis;
using UnityEngine;
using EVDALIX;

namespace EVDALIX.Games.I0
{
    public class TOLBackgroundController : SlotBackgroundController
    {
    }
}
