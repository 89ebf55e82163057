/*
 * Forwards tracking events to AppsFlyerSystem, sending each event as its enum name.
 */
using UnityEngine;

namespace EVDALIX
{
    public class UserTracking : BaseSystem<UserTracking>
    {
        public enum Event
        {
            Unknown,                //invalid
            BU,
            Login,
            Lobby,
            Game,
            DownloadFail,
            LocalMode,
            Level5,
            Spin300,
        }

        /// <summary>
        /// Initialization only starts AppsFlyerSystem.
        /// </summary>
        public override void Initialize()
        {
            SingletonNetwork<AppsFlyerSystem>.Instance.Initialize();
        }

        public void LogEvent(Event eventId)
        {
            // Events without a parameter pass an empty string.
            LogEvent(eventId, string.Empty);
        }

        public void LogEvent(Event eventId, string param)
        {
            SingletonNetwork<AppsFlyerSystem>.Instance.LogEvent(eventId.ToString(), param);
        }

        public void LogSaleEvent(string productID, string price, string currency)
        {
            // Sales always go out under the BU event name with product, price and currency.
            SingletonNetwork<AppsFlyerSystem>.Instance.LogSaleEvent(Event.BU.ToString(), productID, price, currency);
        }
    }
}
