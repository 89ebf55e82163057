using System;

namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// A bet request: a flat bet with a line count, or per-line bets, plus currency, points,
     /// channel, multiplier strings and a signature Key. TotalBet and BiggestBet derive amounts
     /// from whichever bet form is present. SignableData feeds the bet, lines and currency into
     /// signing.
     /// </summary>
     public class SpinRequest
    {
        public long Bet;
        public int Lines;
        public String Currency;
        public String Key;
        public PerLineBets PerLineBets;
        public PointData[] Points;
        public String Channel;
        public String InducedMultiplier;
        public String Multiplier;

        public SpinRequest()
        {
        }

        public long TotalBet()
        {
            // When per-line bets exist, they alone decide the total, e.g. bets 5, 5 and 10 give
            // 20; Bet and Lines are ignored.
            if (PerLineBets != null)
            {
                long toReturn = 0;
                foreach (PerLineBet temp in PerLineBets.Bets)
                {
                    toReturn += temp.Bet;
                }
                return toReturn;
            }
            else
            {
                // Otherwise Bet counts per line, e.g. 20 lines at 5 give 100, computed in long.
                // Zero or negative Lines makes Bet the whole stake.
                if (Lines > 0)
                    return Lines * Bet;
                else
                    return Bet;
            }
        }

        public long BiggestBet()
        {
            if (PerLineBets == null) return Bet;
            long biggestBet = 0;
            foreach (PerLineBet temp in PerLineBets.Bets)
            {
                // Because the comparison uses >= from a start of 0, empty bets or all-zero bets
                // return 0.
                if (temp.Bet >= biggestBet)
                {
                    biggestBet = temp.Bet;
                }
            }
            return biggestBet;
        }

        public String SignableData()
        {
            if (PerLineBets != null)
                return "" + Bet + Lines + Currency;
            return "" + BiggestBet() + Lines + Currency;
        }

        public void SetSignedData(String signed)
        {
            Key = signed;
        }

        public String GetSignedData()
        {
            return Key;
        }
    }
}
