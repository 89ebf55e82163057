/*
 * Event data that pairs a unit id with a ZalnotroError, both set only in the constructor. ToString
 * prints ShowFailure[id, error], and a null part prints as empty.
 */
using System;

namespace Zalnotro.Model
{
    public class ShowFailure : EventArgs
    {
        public ShowFailure(string unitId, ZalnotroError error)
        {
            this.UnitId = unitId;
            this.Error = error;
        }

        public string UnitId { get; private set; }

        public ZalnotroError Error { get; private set; }

        public override string ToString()
        {
            return "ShowFailure[" + this.UnitId + ", " + this.Error + "]";
        }
    }
}
