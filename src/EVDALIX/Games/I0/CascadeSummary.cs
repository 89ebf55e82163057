/*
 * Records one cascade step: its index, credit prizes, reel states, symbols to replace and payline
 * wins.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
  public class CascadeSummary
  {
    public long[] CreditPrizes;
    public long CascadeIndex;
    public Reel[] CascadedReels;
    public Reel[] SymbolsToReplace;
    public PaylineData[] ReelWins;
  }
}
