using System;

namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// One reel symbol with its index and reel position. Clone copies all three fields, and
     /// String.Copy needs Symbol to be non-null. ToString shows only the symbol.
     /// </summary>
     public class ReelSymbol
    {
        public long Index;
        public String Symbol;
        public long ReelPosition;

        public ReelSymbol()
        {
        }

        public override String ToString()
        {
            return "Symbol=" + Symbol + " ";
        }

        public ReelSymbol Clone()
        {
            return new ReelSymbol
            {
                Index = Index,
                ReelPosition = ReelPosition,
                Symbol = String.Copy(Symbol)
            };
        }
    }
}
