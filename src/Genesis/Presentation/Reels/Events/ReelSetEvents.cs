/*
 * Argument types with no data for the reel set's constructed, spin started and spin complete
 * events.
 */
using System;

namespace Genesis.Presentation.Reels.Events
{
    public class ReelSetSpinStartedEvent : EventArgs
    {
        public ReelSetSpinStartedEvent() { }
    }

    public class ReelSetSpinCompleteEvent : EventArgs
    {
        public ReelSetSpinCompleteEvent() { }
    }

    public class ReelSetConstructedEvent : EventArgs
    {
        public ReelSetConstructedEvent() { }
    }

}
