/*
 * Event arguments carrying a SpinResponse in the public response field.
 */
using System;
using Genesis.M4.BusinessLogic.Utils;
using Genesis.M4.BusinessLogic;

namespace Genesis.M4.Events
{
    public class SpinResponseEvent : EventArgs
    {
        public SpinResponse response;

        public SpinResponseEvent(SpinResponse resp)
        {
            response = resp;
        }
    }
}
