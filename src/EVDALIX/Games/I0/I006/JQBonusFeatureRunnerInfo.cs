/*
 * Bundles one offered bonus: its type, its level and the feature request that runs it.
 */
using EVDALIX.Games.I0.I005;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I006
{
    public class JQBonusFeatureRunnerInfo
    {
        public JQSlotMachine.BonusType BonusType;
        public int Level;
        public FeatureRunRequest FeatureRunner;
    }
}
