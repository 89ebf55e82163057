// Stand-in for the M4 game service: I015 PBD (M4-0058), a 3-row, 25-line game whose WILDs land on the middle
// reels. Every spin carries its reels and line wins in the bonus properties the client reads (PBDBonusProperties:
// TxReels, TxPaylines). A WILD on the middle reel starts the wild's bonus: it shoots every PIC on the reels, each
// paying a drawn multiple of the total bet (ZombieHeadPrizes, column by column), or, with no PIC to shoot, its bomb
// pays a drawn multiple alone; TotalZombiePrize is the bonus win.
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class PBDGame : M4GameDefinition
	{
		/// <summary>What a shot PIC pays, in total bets.</summary>
		public long[] HeadPrizes = new long[] { 1, 2, 3, 5, 10 };
		/// <summary>What the bomb pays when there is no PIC to shoot, in total bets.</summary>
		public long[] BombPrizes = new long[] { 1, 2, 3 };

		public PBDGame()
		{
			this.Id = "M4-0058";
			this.Lines = DefaultLineArtifacts.Three_By_Five_25_Line;
			this.Strips = new string[][]
			{
				"PIC1 A J PIC2 K Q PIC3 A J K PIC1 Q J PIC2 A K Q PIC3 J A Q K".Split(' '),
				"K PIC2 Q WILD J A PIC1 K Q PIC3 J A K WILD Q PIC2 J A PIC1 K Q J".Split(' '),
				"Q A PIC3 K WILD J PIC1 Q A K PIC2 J Q A WILD K PIC3 J Q PIC1 A K".Split(' '),
				"J PIC1 K A WILD Q PIC2 J K A PIC3 Q J WILD K A PIC1 Q J PIC2 K A".Split(' '),
				"A Q PIC2 J K PIC1 A Q PIC3 J K A PIC2 Q J K PIC1 A Q PIC3 J K".Split(' '),
			};
			this.Pays = new Dictionary<string, long[]>
			{
				{ "PIC1", new long[] { 0, 0, 0, 30, 100, 500 } },
				{ "PIC2", new long[] { 0, 0, 0, 20, 80, 300 } },
				{ "PIC3", new long[] { 0, 0, 0, 15, 60, 200 } },
				{ "A",    new long[] { 0, 0, 0, 10, 40, 120 } },
				{ "K",    new long[] { 0, 0, 0, 10, 30, 100 } },
				{ "Q",    new long[] { 0, 0, 0, 5, 20, 80 } },
				{ "J",    new long[] { 0, 0, 0, 5, 20, 80 } },
			};
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50 };
		}

		/// <summary>A paid spin: its line wins, and the wild's bonus when a WILD shows on the middle reel.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			int lines = request.Lines > 0 ? request.Lines : this.Lines.NumberOfLines;
			long betPerLine = request.Lines > 0 ? request.Bet : Math.Max(1, request.Bet / lines);

			SpinResult result = new SpinResult();
			result.Reels = this.DrawReels(random);
			result.ReelWins = this.LineWins(result.Reels, betPerLine, lines).ToArray();
			result.ScatterWins = new ScatterWin[0];
			result.TotalLineWins = result.ReelWins.Sum(w => w.Prize);

			PBDBonusProperties bonus = new PBDBonusProperties { TxReels = result.Reels, TxPaylines = result.ReelWins, ZombieHeadPrizes = new float[0] };
			if (result.Reels[2].Symbols.Any(s => s.Symbol == this.Wild))
			{
				int heads = result.Reels.Sum(r => r.Symbols.Count(s => s.Symbol.StartsWith("PIC")));
				bonus.ZombieHeadPrizes = Enumerable.Range(0, heads).Select(i => (float)(this.HeadPrizes[random.Next(this.HeadPrizes.Length)] * totalBet)).ToArray();
				bonus.TotalZombiePrize = heads > 0 ? bonus.ZombieHeadPrizes.Sum(p => (long)p) : this.BombPrizes[random.Next(this.BombPrizes.Length)] * totalBet;
			}
			bonus.InitProperties();
			result.TotalBonusWins = bonus.TotalZombiePrize;
			result.Bonus = new BonusRound { TotalBonusWinThisRound = bonus.TotalZombiePrize };
			result.Bonus.BonusData = new BonusData[] { new BonusData { BonusType = "WildBomb", TotalBonusWin = bonus.TotalZombiePrize, FeatureId = 1 } };
			result.TotalWin = result.TotalLineWins + result.TotalBonusWins;

			JObject json = JObject.FromObject(result, M4GameService.Serializer());
			json["bonus"]["bonus_data"][0]["properties"] = JObject.FromObject(bonus, M4GameService.Serializer());
			return json;
		}
	}
}
