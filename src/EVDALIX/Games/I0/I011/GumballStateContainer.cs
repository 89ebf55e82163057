/*
 * State container that also carries string state data and the spin request.
 */
using System.Collections.Generic;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I011
{
    public class GumballStateContainer : Genesis.M4.BusinessLogic.Artifacts.StateContainer
    {
        public Dictionary<string, string> StateData;

        public SpinRequest SpinRequest;
    }
}
