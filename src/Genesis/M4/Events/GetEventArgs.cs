/*
 * Event arguments carrying a single data string, stored as given.
 */
using System;
using Genesis.M4.BusinessLogic.Utils;

namespace Genesis.M4.Events
{
    public class GetEventArgs : EventArgs
    {
        public string Data;
        

        public GetEventArgs(string sData)
        {
            Data = sData;
        }
    }
}
