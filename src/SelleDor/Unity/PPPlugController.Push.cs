using System;

namespace SelleDor.Unity
{
    sealed partial class PPPlugController
    {
        /// <summary>
        /// Sends a push message to the given members through the native facade; the result comes back to
        /// the callback like the other keyed calls.
        /// </summary>
        static void pushPublish(String[] memberIds, String message, PPEventHandler callback)
        {
            ppFacade.Call("pushPublish", registerCallback(callback), memberIds, message);
        }
    }
}
