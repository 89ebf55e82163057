/*
 * Event data holding just a unit id, set only by the constructor and printed by ToString as
 * ShowResult[id].
 */
using System;

namespace Zalnotro.Model
{
    public class ShowResult : EventArgs
    {
        public ShowResult(string unitId)
        {
            this.UnitId = unitId;
        }

        public string UnitId { get; private set; }

        public override string ToString()
        {
            return "ShowResult[" + this.UnitId + "]";
        }
    }
}
