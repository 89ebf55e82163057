/*
 * Pairs a symbol name with a reel configuration.
 */
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
    public class SymbolReplacement
    {
        public string Symbol;

        public Reel[] Configuration;
    }
}
