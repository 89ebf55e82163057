/*
 * Event arguments carrying a UserSessionStartResponse in the public response field.
 */
using System;
using Genesis.M4.BusinessLogic.Utils;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Data;

namespace Genesis.M4.Events
{
    public class InitEvent : EventArgs
    {
        public UserSessionStartResponse response;

        public InitEvent(UserSessionStartResponse resp)
        {
            response = resp;
        }
    }
}
