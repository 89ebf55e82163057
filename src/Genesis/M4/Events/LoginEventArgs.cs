/*
 * Event arguments for a login that expose no data fields.
 */
using System;
using Genesis.M4.BusinessLogic.Utils;

namespace Genesis.M4.Events
{
    public class LoginEventArgs : EventArgs
    {
        public LoginEventArgs(string sAdminToken)
        {
        }
    }
}
