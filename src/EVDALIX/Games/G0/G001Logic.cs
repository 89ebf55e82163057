/*
 * Fills the slot logic with fixed bonus tables on reset: one bonus group of seven stages, each
 * with 15 items, a separate table for the end-of-game reveal, and a strikeout count of one. The
 * stages differ only in how much strike, jackpot, payout and multiplier weight they carry.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EVDALIX.Games.G0
{
    [AddComponentMenu("EVDALIX/SLOTS/G0/G001/Logic")]
    public class G001Logic : SlotLogic
    {
        public override void Reset()
        {
            // base.Reset runs first, so anything it sets for these members is replaced by the
            // tables below.
            base.Reset();

            this.BonusGameTables = new List<BonusGroupInfo>();
            BonusGroupInfo bonusInfo = new BonusGroupInfo();
            BonusGameTables.Add(bonusInfo);

            // First stage: strike and jackpot weights are zero and the multiplier arrays hold a
            // single 0, so only the payout values 1 to 4 carry weight; the four payout weights sum
            // to 1000.
            BonusStageInfo stageInfo = new BonusStageInfo();
            bonusInfo.stages.Add(stageInfo);
            stageInfo.itemCount = 15;
            stageInfo.oddsStrike = 0;
            stageInfo.oddsJackpot = 0;
            // In every table here, each odds array has the same length as its value array: either
            // four entries or a single 0.
            stageInfo.oddsPayout = new int[] { 250, 325, 275, 150 };
            stageInfo.payout = new int[] { 1, 2, 3, 4 };
            stageInfo.oddsMultiplier = new int[] { 0 };
            stageInfo.multiplier = new int[] { 0 };

            // Stages two and three add a strike weight of 100, plus multipliers 1 to 4 with the
            // same weights as the payouts.
            stageInfo = new BonusStageInfo();
            bonusInfo.stages.Add(stageInfo);
            stageInfo.itemCount = 15;
            stageInfo.oddsStrike = 100;
            stageInfo.oddsJackpot = 0;
            stageInfo.oddsPayout = new int[] { 250, 325, 275, 150 };
            stageInfo.payout = new int[] { 1, 2, 3, 4 };
            stageInfo.oddsMultiplier = new int[] { 250, 325, 275, 150 };
            stageInfo.multiplier = new int[] { 1, 2, 3, 4 };

            stageInfo = new BonusStageInfo();
            bonusInfo.stages.Add(stageInfo);
            stageInfo.itemCount = 15;
            stageInfo.oddsStrike = 100;
            stageInfo.oddsJackpot = 0;
            stageInfo.oddsPayout = new int[] { 250, 325, 275, 150 };
            stageInfo.payout = new int[] { 1, 2, 3, 4 };
            stageInfo.oddsMultiplier = new int[] { 250, 325, 275, 150 };
            stageInfo.multiplier = new int[] { 1, 2, 3, 4 };

            // Stages four to six double the strike weight to 200 and otherwise repeat stages two
            // and three.
            stageInfo = new BonusStageInfo();
            bonusInfo.stages.Add(stageInfo);
            stageInfo.itemCount = 15;
            stageInfo.oddsStrike = 200;
            stageInfo.oddsJackpot = 0;
            stageInfo.oddsPayout = new int[] { 250, 325, 275, 150 };
            stageInfo.payout = new int[] { 1, 2, 3, 4 };
            stageInfo.oddsMultiplier = new int[] { 250, 325, 275, 150 };
            stageInfo.multiplier = new int[] { 1, 2, 3, 4 };

            stageInfo = new BonusStageInfo();
            bonusInfo.stages.Add(stageInfo);
            stageInfo.itemCount = 15;
            stageInfo.oddsStrike = 200;
            stageInfo.oddsJackpot = 0;
            stageInfo.oddsPayout = new int[] { 250, 325, 275, 150 };
            stageInfo.payout = new int[] { 1, 2, 3, 4 };
            stageInfo.oddsMultiplier = new int[] { 250, 325, 275, 150 };
            stageInfo.multiplier = new int[] { 1, 2, 3, 4 };

            stageInfo = new BonusStageInfo();
            bonusInfo.stages.Add(stageInfo);
            stageInfo.itemCount = 15;
            stageInfo.oddsStrike = 200;
            stageInfo.oddsJackpot = 0;
            stageInfo.oddsPayout = new int[] { 250, 325, 275, 150 };
            stageInfo.payout = new int[] { 1, 2, 3, 4 };
            stageInfo.oddsMultiplier = new int[] { 250, 325, 275, 150 };
            stageInfo.multiplier = new int[] { 1, 2, 3, 4 };

            // The last stage carries only strike and jackpot weight, 500 each, with single-zero
            // payout and multiplier arrays.
            stageInfo = new BonusStageInfo();
            bonusInfo.stages.Add(stageInfo);
            stageInfo.itemCount = 15;
            stageInfo.oddsStrike = 500;
            stageInfo.oddsJackpot = 500;
            stageInfo.oddsPayout = new int[] { 0 };
            stageInfo.payout = new int[] { 0 };
            stageInfo.oddsMultiplier = new int[] { 0 };
            stageInfo.multiplier = new int[] { 0 };

            // The reveal table weights each payout and multiplier value equally at 100 and has no
            // strike or jackpot weight.
            this.BonusGameRevealInfo = new BonusStageInfo();
            this.BonusGameRevealInfo.itemCount = 15;
            this.BonusGameRevealInfo.oddsStrike = 0;
            this.BonusGameRevealInfo.oddsJackpot = 0;
            this.BonusGameRevealInfo.oddsPayout = new int[] { 100, 100, 100, 100 };
            this.BonusGameRevealInfo.payout = new int[] { 1, 2, 3, 4 };
            this.BonusGameRevealInfo.oddsMultiplier = new int[] { 100, 100, 100, 100 };
            this.BonusGameRevealInfo.multiplier = new int[] { 1, 2, 3, 4 };

            this.BonusStrikeoutCount = 1;
        }
    }
}
