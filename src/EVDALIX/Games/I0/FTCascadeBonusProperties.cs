/*
 * Holds the cascade summaries of a bonus round as plain data.
 */
namespace EVDALIX.Games.I0
{
    public class FTCascadeBonusProperties
    {
        public FTCascadeSpinSummary[] CascadeSpinSummaries;
    }
}
