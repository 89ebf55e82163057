using System;

namespace Zalnotro.Model
{
    /// <summary>
    /// The reward earned by watching a rewarded video to its end.
    /// </summary>
    public class RewardItem : EventArgs
    {
        public RewardItem(string unitId, string type, int amount)
        {
            this.UnitId = unitId;
            this.Type = type;
            this.Amount = amount;
        }

        public string UnitId { get; private set; }

        public string Type { get; private set; }

        public int Amount { get; private set; }

        public override string ToString()
        {
            return "RewardItem[" + this.UnitId + ", " + this.Amount + " " + this.Type + "]";
        }
    }
}
