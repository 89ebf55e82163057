/*
 * A spin result whose state starts as a GumballStateContainer; StateContainer returns that state
 * typed, or null if State holds another type.
 */
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I011
{
    public class GumballSpinResult : SpinResult
    {
        public GumballSpinResult()
        {
            this.State = new GumballStateContainer();
        }

        public GumballStateContainer StateContainer
        {
            get
            {
                return this.State as GumballStateContainer;
            }
        }
    }
}
