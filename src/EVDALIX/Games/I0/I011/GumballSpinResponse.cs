/*
 * Carries Gumball spin fields, which InitProperties copies into the given SpinResult along with
 * currency and balance.
 */
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;

namespace EVDALIX.Games.I0.I011
{
    public class GumballSpinResponse : SpinResponse
    {
        public Reel[] Reels;

        public PaylineData[] Paylines;

        public long GumballsLeft;

        public ScatterWin[] ScatterWins;

        public string PickedGumball;
        public StateContainer state;

        public void InitProperties(string currency, long currentBalance, SpinResult spinResult)
        {
            // The bonus is kept only when the first bonus's first nested bonus is a
            // GUMBALL_FREE_SPIN_BONUS, and the nested list then replaces the bonus data; otherwise
            // the bonus is dropped. Bonus and its first BonusData entry are read without checks.
            if (spinResult.Bonus.BonusData[0].NestedBonuses != null
                && spinResult.Bonus.BonusData[0].NestedBonuses[0].BonusType == "GUMBALL_FREE_SPIN_BONUS")
            {
                spinResult.Bonus.BonusData = spinResult.Bonus.BonusData[0].NestedBonuses;
            }
            else
                spinResult.Bonus = null;

            this.SpinResult = spinResult;
            this.SpinResult.State = this.state;
            SpinResult.Reels = Reels;
            SpinResult.ScatterWins = ScatterWins;
            Currency = currency;
            SpinResult.ReelWins = Paylines;
            CurrentBalance = currentBalance;
        }
    }
}
