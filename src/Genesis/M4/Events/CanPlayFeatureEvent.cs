/*
 * Event arguments carrying the CanPlayFeatureMessage array passed to the constructor, stored as
 * given.
 */
using System;
using Genesis.M4.BusinessLogic.Utils;
using Genesis.M4.BusinessLogic;

namespace Genesis.M4.Events
{
    public class CanPlayFeatureEvent : EventArgs
    {
        public CanPlayFeatureMessage[] featureMessages;

        public CanPlayFeatureEvent(CanPlayFeatureMessage[] msgs)
        {
            featureMessages = msgs;
        }
    }
}
