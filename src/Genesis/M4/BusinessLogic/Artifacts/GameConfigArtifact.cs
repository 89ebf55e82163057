/*
 * Game settings read by field name, with BetMultipliers filled through a custom converter. The
 * multiplier methods map an exact bet amount to a multiplier, taken either from a plain bet or
 * from a spin request's largest per-line bet. Verify only requires at least one bet entry.
 */
using System.Collections.Generic;
using Genesis.M4.BusinessLogic.Utils;
using Newtonsoft.Json;

namespace Genesis.M4.BusinessLogic.Artifacts
{
    public class GameConfigArtifact
    {
        public int WinLine;

        public int AllPaysBetBase;

        public int WildMultiplier;

        [JsonConverter(typeof(BetMultipliersConverter))]
        public Dictionary<double, double> BetMultipliers;

        public List<string> Wilds;

        public List<string> Scatters;

        public double DefaultBet;

        public int MinLinesPerBet;

        public List<int> CoinSizes;

        public int DefaultCoinSize;

        public List<double> AllowedMultipliers;

        public List<double> AllowedCoinSizes;

        /// <summary>
        /// Defaults are empty collections, a single coin size of 1 with DefaultCoinSize 1, and
        /// MinLinesPerBet 1, so a config that omits these keys still has values.
        /// </summary>
        public GameConfigArtifact()
        {
            Wilds = new List<string>();
            BetMultipliers = new Dictionary<double, double>();
            Scatters = new List<string>();
            AllowedMultipliers = new List<double>();
            AllowedCoinSizes = new List<double>();
            MinLinesPerBet = 1;
            CoinSizes = new List<int>();
            CoinSizes.Add(1);
            DefaultCoinSize = 1;
        }

        public double GetMultiplier(double amountBet)
        {
            // Keys are doubles matched exactly, so 0.1 and 0.1000001 count as different bets.
            if (!BetMultipliers.ContainsKey(amountBet))
            {
                throw new GameException("Invalid amount bet");
            }

            double retval;
            bool wasTryGetValueSuccessful = BetMultipliers.TryGetValue(amountBet, out retval);

            return retval;

        }

        public long GetMultiplierMutlLines(SpinRequest spinRequest)
        {
            if (spinRequest.PerLineBets != null)
            { // This method relies on the bet structure that is only part of Multi denom games
                // Multiple noms games have a different structure: PerNomBet
                // Additionally, Allpays games currently (as of March 2014) have no per line or per nom bet at all
                long maxBet = 0;
                // maxBet starts at 0, so an empty Bets list looks up key 0. Bets of 1, 5 and 3
                // look up 5.
                foreach (PerLineBet bet in spinRequest.PerLineBets.Bets)
                {
                    if (bet.Bet > maxBet)
                    {
                        maxBet = bet.Bet;
                    }
                }

                if (!BetMultipliers.ContainsKey((double)maxBet))
                {
                    throw new GameException("Invalid amount bet");
                }

                double retval;
                bool wasTryGetValueSuccessful = BetMultipliers.TryGetValue((double)maxBet, out retval);

                // The cast to long drops any fraction, so a stored multiplier of 2.5 returns 2.
                return (long)retval;
            }
            else
            {
                // Without per-line bets, the whole spin bet is the lookup key.
                long amountBet = spinRequest.Bet;

                if (!BetMultipliers.ContainsKey((double)amountBet))
                {
                    throw new GameException("Invalid amount bet");
                }

                double retval;
                BetMultipliers.TryGetValue((double)amountBet, out retval);

                return (long)retval;
            }

            
        }

        public void Verify()
        {
            if (BetMultipliers.Count == 0)
            {
                throw new GameInitializationException("GameConfigArtifact: No bets data");
            }
        }
    }
}
