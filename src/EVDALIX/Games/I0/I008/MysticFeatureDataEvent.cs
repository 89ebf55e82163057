namespace EVDALIX.Games.I0.I008
{
    using System;

    using Genesis.M4.BusinessLogic;
    using Genesis.M4.Events;

    using UnityEngine;

    /// <summary>Info data of mystic feature.</summary>
    public class MysticFeatureDataEvent : EventArgs
    {
        /// <summary>The player pick symbol.</summary>
        public string PlayerPickSymbol;

        /// <summary>The response event data.</summary>
        public SpinResponseEvent EventData;

        /// <summary>Initializes a new instance of the <see cref="EVDALIX.Games.I0.I008.MysticFeatureDataEvent"/> class.</summary>
        /// <param name="playerPickSymbol">Player pick symbol.</param>
        /// <param name="eventData">Event data.</param>
        public MysticFeatureDataEvent(string playerPickSymbol, SpinResponseEvent eventData)
        {
            // The picked symbol is the selector's own SymbolID, not one read from the response.
            this.PlayerPickSymbol = playerPickSymbol;
            this.EventData = eventData;
        }
    }
}
