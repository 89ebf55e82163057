/*
 * Adds string key-value state data to the feature run request.
 */
using System.Collections.Generic;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I011
{
    public class GumballFeatureRunRequest : FeatureRunRequest
    {
        public Dictionary<string, string> StateData;
    }
}
