/*
 * Event arguments carrying a SpinRequestKeyResponse in the public key field.
 */
using System;
using Genesis.M4.BusinessLogic.Utils;
using Genesis.M4.Web.Data;

namespace Genesis.M4.Events
{
    public class SpinRequestKeyEvent : EventArgs
    {
        public SpinRequestKeyResponse key;

        public SpinRequestKeyEvent(SpinRequestKeyResponse resp)
        {
            key = resp;
        }
    }
}
