/*
 * Event arguments carrying a UserBalanceResponse in the public balance field.
 */
using System;
using Genesis.M4.BusinessLogic.Utils;
using Genesis.M4.Web.Data;

namespace Genesis.M4.Events
{
    public class BalanceEvent : EventArgs
    {
        public UserBalanceResponse balance;
        
        public BalanceEvent(UserBalanceResponse b)
        {
            balance = b;
        }
    }
}
