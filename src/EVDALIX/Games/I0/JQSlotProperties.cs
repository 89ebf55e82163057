/*
 * Data classes that hold this slot's spin, free spin and bonus results, plus two InitProperties
 * methods that derive display data from them. JQLv3NastedBonusProperties.InitProperties decides
 * whether a level three bonus is a symbol pick or a credit pick and blanks reels to match.
 * JQCyclopsLv3FreeSpinProperties.InitProperties fills the base summary array and copies each
 * spin's bonus paylines into its line wins. Both read the populated fields, so they run after the
 * data is filled in and before it is displayed.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;
using System.Linq;
using System;

namespace EVDALIX.Games.I0 {
/************************************************** Area For Class Define *************************************************/
    public class JQBaseSpinProperties {
        public long TotalLineWins;
        public long TotalScatterWins;
        public long TotalWin;

        public bool OverrideSpinEvaluation;
        public PaylineData[] LineWins;
        public ScatterWin[] ScatterWins;
        public Reel[] Reels;

        public BonusData[] NestedBonuses;
    }

    /// <summary>
    /// For Joker Qusen JQFreeSpinProperties
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/I0/I006/FreeSpin Properties")]
    public class JQFreeSpinProperties : FreeSpinProperties {
        public JQLv3SpinSummary[] SpinSummaries;

        public void InitProperties()
        {

        }
    }

    public class JQLv3SpinSummary : StandardSpinSummary {
    }

    public class JQLv3NastedBonusProperties
    {
        public enum E_Lv3BonusSelectType
        {
            eNone,
            eSelectSymbol,
            eSelectCredit,
        }

        public Reel[] SubstitutedReels;
        public string SubstitutedSymbol;
        public Reel[] SubstitutedConfig;
        public long CreditPrizeWin;
        public long NumberOfPrizes;
        public PaylineData[] PaylineData;
        public Reel[] StopReels;
        public E_Lv3BonusSelectType BonusSelectType;

        /// <summary>
        /// With a non-empty SubstitutedSymbol, every position whose SubstitutedConfig symbol is not
        /// "*" is set to BLANK, and the method returns without the credit check. SubstitutedConfig
        /// must have at least the shape of SubstitutedReels. For a reel config of *, A, *, only the
        /// middle symbol becomes BLANK and the type becomes eSelectSymbol. If every entry is *, the
        /// type is left unchanged.
        /// </summary>
        public void InitProperties()
        {
            if(SubstitutedSymbol != null)
            {
                if(SubstitutedSymbol != string.Empty)
                {
                    StopReels = new Reel[SubstitutedReels.Length];
                    // StopReels refers to the same array as SubstitutedReels, so the blanking
                    // below changes both.
                    StopReels = SubstitutedReels;
                    for(int reelIdx = 0; reelIdx < StopReels.Length; ++reelIdx)
                    {
                        for(int symbolIdx = 0; symbolIdx < StopReels[reelIdx].Symbols.Length; ++symbolIdx)
                        {
                            if(!SubstitutedConfig[reelIdx].Symbols[symbolIdx].Symbol.Equals("*"))
                            {
                                StopReels[reelIdx].Symbols[symbolIdx].Symbol = "BLANK";
                                BonusSelectType = E_Lv3BonusSelectType.eSelectSymbol;
                            }
                        }
                    }
                    return;
                }
            }
            // A credit pick needs both values to be positive, for example 3 prizes of 500.
            // Otherwise BonusSelectType keeps its prior value.
            if(NumberOfPrizes > 0 && CreditPrizeWin > 0)
            {
                BonusSelectType = E_Lv3BonusSelectType.eSelectCredit;
            }
        }
    }

    public class JQCyclopsLv3FreeSpinProperties : FreeSpinProperties {
        public JQCyclopsLv3FreeSpinSummary[] SpinSummaries;

        /// <summary>
        /// Builds base.SpinSummaries at the same length, leaving null entries null. Each spin's
        /// first nested bonus must exist, since First throws on an empty sequence. Its paylines are
        /// copied into a new LineWins array, and a null PaylineData leaves LineWins as it was.
        /// </summary>
        public void InitProperties()
        {
            base.SpinSummaries = new StandardSpinSummary[SpinSummaries.Length]; 

            JQCyclopsLv3FreeSpinSummary jQSpinSummary = null;
            JQCyclopsLv3BonusProperties jQBonusProperty = null;
            for(int spinSummaryIdx = 0; spinSummaryIdx < SpinSummaries.Length; ++spinSummaryIdx)
            {
                if(SpinSummaries[spinSummaryIdx] != null)
                {
                    base.SpinSummaries[spinSummaryIdx] = SpinSummaries[spinSummaryIdx];
                    jQSpinSummary = SpinSummaries[spinSummaryIdx];
                    jQBonusProperty = jQSpinSummary.NestedBonuses.First().Properties.PopulateArtifact<JQCyclopsLv3BonusProperties>();

                    if(jQBonusProperty.PaylineData != null)
                    {
                        jQSpinSummary.LineWins = new PaylineData[jQBonusProperty.PaylineData.Length];
                        Array.Copy(jQBonusProperty.PaylineData, jQSpinSummary.LineWins, jQBonusProperty.PaylineData.Length);
                    }
                }
            }
        }
    }

    public class JQCyclopsLv3FreeSpinSummary : StandardSpinSummary {
        public bool SubBonusCausedOverride;
        public bool SubFeatureTriggered;
    }

    public class JQCyclopsLv3BonusProperties
    {
        public Reel[] TotalReplacedSymbols;
        public Reel[] SubstitutedReels;
        public long CarryDownMultiplier;
        public string SubstitutedSymbol;
        public PaylineData[] PaylineData;
        public long QuantityToSub;
        public Reel[] SymbolsToReplace;
    }

    public class JQHydraBonusProperties
    {
        public PickedItems[] PickedItems;
        public bool MultiplierPicked;
        public long Multiplier;
    }

    public class PickedItems
    {
        public long Position;
        public long Prize;
        public bool IsCollect;
        public bool IsContinue;
    }
}
