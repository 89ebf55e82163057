/*
 * Spin result whose State starts as a CTCStateContainer. StateContainer returns State cast to that
 * type, or null if State holds another type.
 */
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I018
{
    public class CTCSpinResult : SpinResult
    {
        public CTCSpinResult()
        {
            State = new CTCStateContainer();
        }

        public CTCStateContainer StateContainer
        {
            get { return State as CTCStateContainer; }
        }
    }

}
