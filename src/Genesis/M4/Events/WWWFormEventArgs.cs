/*
 * Event arguments pairing a data string with an error message string, both stored as given.
 */
using System;
using Genesis.M4.BusinessLogic.Utils;

namespace Genesis.M4.Events
{
    public class WWWFormEventArgs : EventArgs
    {
        public string Data;
        public string Error;

        public WWWFormEventArgs(string sData, string sMsg)
        {
            Data = sData;
            Error = sMsg;
        }
    }
}
