/*
 * Holds the free-spin bonus result. InitProperties must run after the fields are populated. It
 * maps SelectedDay to that day's weather string and copies the counts from the first subfeature's
 * dynamic properties. It then builds the spin summaries from TigerSpins when present, otherwise
 * from SpinSummaries.
 */
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Utils;
using UnityEngine;

namespace EVDALIX.Games.I0.I007
{
	public class TWFreeSpinProperties : FreeSpinProperties
	{
		public string Day0;
		public string Day1;
		public string Day2;
		public string Day3;
		public string Day4;
		public long SelectedDay;

		public TWBonusSubfeature Weather;
		public TWSpinSummary[] subSpinSummary;

		public string SelectedWeather;

		public void InitProperties()
		{
			// A SelectedDay outside 0 to 4 leaves SelectedWeather unchanged.
			switch(SelectedDay)
			{
			case 0: SelectedWeather = Day0; break;
			case 1: SelectedWeather = Day1; break;
			case 2: SelectedWeather = Day2; break;
			case 3: SelectedWeather = Day3; break;
			case 4: SelectedWeather = Day4; break;
			}

			// Only the first subfeature is read, so Weather and its Subfeature array must be
			// non-empty.
			TWSubFreeSpinProperties properties = Weather.Subfeature[0].Properties.PopulateArtifact<TWSubFreeSpinProperties>();
			FreeSpins = properties.FreeSpins;
			Multiplier = properties.Multiplier;
			FreeSpinsPlayed = properties.FreeSpinsPlayed;
			ReTriggerAmount = properties.ReTriggerAmount;

			// If neither array is present, the count falls back to FreeSpins and the loop fills
			// nothing. For example, FreeSpins 8 gives 8 null entries.
			long sumSpinSummaries = FreeSpins;

			if(properties.TigerSpins != null)
				sumSpinSummaries = properties.TigerSpins.Length;
			else if(properties.SpinSummaries != null)
				sumSpinSummaries = properties.SpinSummaries.Length;
			
			SpinSummaries = new StandardSpinSummary[sumSpinSummaries];
			subSpinSummary = new TWSpinSummary [sumSpinSummaries];
			for (int i = 0; i < SpinSummaries.Length; i++)
			{
				if(properties.TigerSpins != null)
				{
					subSpinSummary[i] = properties.TigerSpins[i];
					// The float win is cast to long, which truncates toward zero; 12.9 becomes 12.
					subSpinSummary[i].TotalWonThisRound = (long)subSpinSummary[i].TotalWinThisRound;
					SpinSummaries[i] =subSpinSummary[i];
				}
				else if(properties.SpinSummaries != null)
				{
					subSpinSummary[i] = properties.SpinSummaries[i];
					if(subSpinSummary [i].NestedBonuses != null)
					{
						// Only the first nested bonus is read; its replacement symbols and payline
						// data overwrite this summary's.
						TWSpinSummary summary = subSpinSummary [i].NestedBonuses [0].Properties.PopulateArtifact<TWSpinSummary> ();
						subSpinSummary [i].SymbolsToReplace = summary.SymbolsToReplace;
						subSpinSummary [i].LineWins = summary.PaylineData;
					}

					if (subSpinSummary [i].CausedRetrigger) {
						if (TWWeathers.GetWeather (SelectedWeather) == TWWeathers.E_Weather.eWindy) {
							// A windy retrigger is forced to 5; other weathers keep the received
							// amount.
							subSpinSummary [i].RetriggerAmount = 5;
						}
					}
					SpinSummaries [i] = subSpinSummary [i];
				}
			}
		}
	}

	public class TWBonusSubfeature
	{
		public TWSubBonusData[] Subfeature;
	}

	public class TWSubBonusData : BonusData
	{
		public GenDynamicObject Properties;
	}

	public class TWSubFreeSpinProperties : FreeSpinProperties
	{
		public TWSpinSummary[] TigerSpins;
		public TWSpinSummary[] SpinSummaries;
	}

	public class TWSpinSummary : StandardSpinSummary
	{
		public float TotalWinThisRound;
		public Reel[] SymbolsToReplace;
		public Reel[] TotalReplacedSymbols;
		public Reel[] WildsThisRun;
		public PaylineData[] PaylineData;
		public long CarryDownMultiplier;
	}
}
