/*
 * Event arguments carrying a data string, given directly or taken from a GenericResponse's raw
 * text.
 */
using System;
using Genesis.M4.BusinessLogic.Utils;
using Genesis.M4.Web.Client;


namespace Genesis.M4.Events
{
    public class PostEventArgs : EventArgs
    {
        public string Data;

        public PostEventArgs(string sData)
        {
            Data = sData;
        }

        public PostEventArgs(GenericResponse response)
        {
            Data = response.raw;
        }
    }
}
