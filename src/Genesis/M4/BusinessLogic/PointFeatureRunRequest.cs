using System;

namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// Groups the inputs for a points-based feature run: the order, the spin request, the points
     /// to use, the target feature and the current reels.
     /// </summary>
     public class PointFeatureRunRequest
    {
        public String Order;
        public SpinRequest SpinRequest;
        public PointData PointsToUse;
        public EligibleFeature FeatureToRun;
        public Reel[] CurrentReels;

        public PointFeatureRunRequest()
        {
        }
    }
}
