/*
 * Event data that pairs a unit id with a ZalnotroError. Only the constructor sets them, and
 * ToString prints them as LoadFailure[id, error].
 */
using System;

namespace Zalnotro.Model
{
    public class LoadFailure : EventArgs
    {
        public LoadFailure(string unitId, ZalnotroError error)
        {
            this.UnitId = unitId;
            this.Error = error;
        }

        public string UnitId { get; private set; }

        public ZalnotroError Error { get; private set; }

        public override string ToString()
        {
            return "LoadFailure[" + this.UnitId + ", " + this.Error + "]";
        }
    }
}
