/*
 * Describes one feature round (its number, winnings and starting shield count) and its attacks,
 * each recording symbol, lane, prize and shields left.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
  public class Bit8FeatureSummary
  {
  	public long RoundNumber;
  	public long TotalWonThisRound;
    public long StartingShields;
    public Bit8AttackData[] Attacks;
  }

  public class Bit8AttackData{
    public long ShieldsRemaining;
    public string Symbol;
    public long AttackNumber;
    public long LaneAttacked;
    public long Prize;

  }
}
