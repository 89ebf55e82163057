/*
 * Builds this machine's bonus tables on Reset. There is one group of twelve stages, each with 20
 * items and weights for strikes, jackpots, payouts and multipliers. A separate table serves the
 * end-of-round reveal, and the strikeout limit is three. Stages are appended in order, so the
 * first one added sits at index 0 of stages.
 */
using UnityEngine;
using System.Collections.Generic;


using EVDALIX.ELTATEC.SlotMachineG0;


namespace EVDALIX.Games.G0
{
	[AddComponentMenu("EVDALIX/SLOTS/G0/G002/Logic")]
	public class G002Logic : SlotLogic
	{
		public override void Reset()
		{
			base.Reset();

			// Bonus 1:

			BonusGameTables = new List<BonusGroupInfo>();
			// There is only one group, so every stage below goes into BonusGameTables[0].
			BonusGameTables.Add(new BonusGroupInfo());

			BonusStageInfo stage = new BonusStageInfo();
			BonusGameTables[0].stages.Add(stage);
			stage.itemCount = 20;
			// The first stage has no strike or jackpot weight and only a zero multiplier, so
			// payouts are its only entries with weight.
			stage.oddsStrike = 0;
			stage.oddsJackpot = 0;
			// Each odds array has one entry per value in the array below it. The payout weights
			// 250, 325, 275 and 150 sum to 1000.
			stage.oddsPayout = new int[] {250, 325, 275, 150};
			stage.payout = new int[] {1, 2, 3, 4};
			stage.oddsMultiplier = new int[] {0};
			stage.multiplier = new int[] {0};

			stage = new BonusStageInfo();
			BonusGameTables[0].stages.Add(stage);
			stage.itemCount = 20;
			// The second and third stages add multipliers 1 to 4, weighted like the payouts, and a
			// strike weight of 100.
			stage.oddsStrike = 100;
			stage.oddsJackpot = 0;
			stage.oddsPayout = new int[] {250, 325, 275, 150};
			stage.payout = new int[] {1, 2, 3, 4};
			stage.oddsMultiplier = new int[] {250, 325, 275, 150};
			stage.multiplier = new int[] {1, 2, 3, 4};

			stage = new BonusStageInfo();
			BonusGameTables[0].stages.Add(stage);
			stage.itemCount = 20;
			stage.oddsStrike = 100;
			stage.oddsJackpot = 0;
			stage.oddsPayout = new int[] {250, 325, 275, 150};
			stage.payout = new int[] {1, 2, 3, 4};
			stage.oddsMultiplier = new int[] {250, 325, 275, 150};
			stage.multiplier = new int[] {1, 2, 3, 4};

			stage = new BonusStageInfo();
			BonusGameTables[0].stages.Add(stage);
			stage.itemCount = 20;
			// The fourth to seventh stages raise the strike weight to 200.
			stage.oddsStrike = 200;
			stage.oddsJackpot = 0;
			stage.oddsPayout = new int[] {250, 325, 275, 150};
			stage.payout = new int[] {1, 2, 3, 4};
			stage.oddsMultiplier = new int[] {250, 325, 275, 150};
			stage.multiplier = new int[] {1, 2, 3, 4};

			stage = new BonusStageInfo();
			BonusGameTables[0].stages.Add(stage);
			stage.itemCount = 20;
			stage.oddsStrike = 200;
			stage.oddsJackpot = 0;
			stage.oddsPayout = new int[] {250, 325, 275, 150};
			stage.payout = new int[] {1, 2, 3, 4};
			stage.oddsMultiplier = new int[] {250, 325, 275, 150};
			stage.multiplier = new int[] {1, 2, 3, 4};

			stage = new BonusStageInfo();
			BonusGameTables[0].stages.Add(stage);
			stage.itemCount = 20;
			stage.oddsStrike = 200;
			stage.oddsJackpot = 0;
			stage.oddsPayout = new int[] {250, 325, 275, 150};
			stage.payout = new int[] {1, 2, 3, 4};
			stage.oddsMultiplier = new int[] {250, 325, 275, 150};
			stage.multiplier = new int[] {1, 2, 3, 4};

			stage = new BonusStageInfo();
			BonusGameTables[0].stages.Add(stage);
			stage.itemCount = 20;
			stage.oddsStrike = 200;
			stage.oddsJackpot = 0;
			stage.oddsPayout = new int[] {250, 325, 275, 150};
			stage.payout = new int[] {1, 2, 3, 4};
			stage.oddsMultiplier = new int[] {250, 325, 275, 150};
			stage.multiplier = new int[] {1, 2, 3, 4};

			stage = new BonusStageInfo();
			BonusGameTables[0].stages.Add(stage);
			stage.itemCount = 20;
			// The eighth stage raises it again, to 500.
			stage.oddsStrike = 500;
			stage.oddsJackpot = 0;
			stage.oddsPayout = new int[] {250, 325, 275, 150};
			stage.payout = new int[] {1, 2, 3, 4};
			stage.oddsMultiplier = new int[] {250, 325, 275, 150};
			stage.multiplier = new int[] {1, 2, 3, 4};

			stage = new BonusStageInfo();
			BonusGameTables[0].stages.Add(stage);
			stage.itemCount = 20;
			stage.oddsStrike = 500;
			// The ninth to eleventh stages give strike and jackpot 500 each and carry only a zero
			// payout and a zero multiplier.
			stage.oddsJackpot = 500;
			stage.oddsPayout = new int[] {0};
			stage.payout = new int[] {0};
			stage.oddsMultiplier = new int[] {0};
			stage.multiplier = new int[] {0};

			stage = new BonusStageInfo();
			BonusGameTables[0].stages.Add(stage);
			stage.itemCount = 20;
			stage.oddsStrike = 500;
			stage.oddsJackpot = 500;
			stage.oddsPayout = new int[] {0};
			stage.payout = new int[] {0};
			stage.oddsMultiplier = new int[] {0};
			stage.multiplier = new int[] {0};

			stage = new BonusStageInfo();
			BonusGameTables[0].stages.Add(stage);
			stage.itemCount = 20;
			stage.oddsStrike = 500;
			stage.oddsJackpot = 500;
			stage.oddsPayout = new int[] {0};
			stage.payout = new int[] {0};
			stage.oddsMultiplier = new int[] {0};
			stage.multiplier = new int[] {0};

			stage = new BonusStageInfo();
			BonusGameTables[0].stages.Add(stage);
			stage.itemCount = 20;
			// The last stage has a jackpot weight of 1000, the same as the payout weight total
			// above, and no strike weight.
			stage.oddsStrike = 0;
			stage.oddsJackpot = 1000;
			stage.oddsPayout = new int[] {0};
			stage.payout = new int[] {0};
			stage.oddsMultiplier = new int[] {0};
			stage.multiplier = new int[] {0};

			BonusGameRevealInfo = new BonusStageInfo();
			BonusGameRevealInfo.itemCount = 20;
			BonusGameRevealInfo.oddsStrike = 0;
			BonusGameRevealInfo.oddsJackpot = 0;
			// All reveal weights are equal, so each of the four payouts and four multipliers
			// carries 100.
			BonusGameRevealInfo.oddsPayout = new int[] {100, 100, 100, 100};
			BonusGameRevealInfo.payout = new int[] {1, 2, 3, 4};
			BonusGameRevealInfo.oddsMultiplier = new int[] {100, 100, 100, 100};
			BonusGameRevealInfo.multiplier = new int[] {1, 2, 3, 4};

			BonusStrikeoutCount = 3;
		}
	}
}
