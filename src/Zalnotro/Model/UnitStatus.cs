namespace Zalnotro.Model
{
    /// <summary>
    /// State of one ad unit as the SDK's server sees it.
    /// </summary>
    public class UnitStatus
    {
        public UnitStatus(string unitId, bool isAvailable)
        {
            this.UnitId = unitId;
            this.IsAvailable = isAvailable;
        }

        public string UnitId { get; private set; }

        public bool IsAvailable { get; private set; }

        public override string ToString()
        {
            return "UnitStatus[" + this.UnitId + ", available: " + this.IsAvailable + "]";
        }
    }
}
