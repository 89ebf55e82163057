using System;

namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// Groups what a feature run needs: an order string, the spin request, the chosen feature
     /// message and the current reel layout.
     /// </summary>
     public class FeatureRunRequest
    {
        public String Order;
        public SpinRequest SpinRequest;
        public CanPlayFeatureMessage FeatureToPlay;
        public Reel[] CurrentReels;

        public FeatureRunRequest()
        {
        }
    }
}
