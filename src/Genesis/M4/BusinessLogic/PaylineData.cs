using System;

namespace Genesis.M4.BusinessLogic
{
    /// <summary>
    /// Describes one payline win: the symbol, how many of a kind, the prize, whether a wild took
    /// part, the line number, two line pattern arrays and the reels involved. Clone makes a deep
    /// copy. It copies the strings, rebuilds both pattern arrays and duplicates each reel through
    /// Reel.Clone, so changing the copy leaves the source untouched.
    /// </summary>
    public class PaylineData
    {
        public String Symbol;
        public int OfKind;
        public long Prize;
        public bool WildWin;
        public int LineNumber;
        public String[] LineConfig;
        public String[] FullLineConfig;
        public Reel[] Configuration;
        /// <summary>
        /// Defaults to false. Clone carries it over, but ToString leaves it out.
        /// </summary>
        public bool IsRightToLeft = false;

        public PaylineData()
        {
        }

        public override String ToString()
        {
            // Covers only five scalar fields, e.g. "Symbol='A', OfKind=3, Prize=50, WildWin=False,
            // LineNumber=2".
            return "Symbol='" + Symbol + '\'' +
                ", OfKind=" + OfKind +
                ", Prize=" + Prize +
                ", WildWin=" + WildWin +
                ", LineNumber=" + LineNumber;
        }

        public PaylineData Clone()
        {
            var toReturn = new PaylineData();

            // String.Copy throws on null, so Clone needs Symbol set, and it needs the same for
            // every element of both pattern arrays.
            toReturn.Symbol = String.Copy(Symbol);

            toReturn.OfKind = OfKind;
            toReturn.Prize = Prize;
            toReturn.WildWin = WildWin;
            toReturn.LineNumber = LineNumber;
            toReturn.IsRightToLeft = IsRightToLeft;

            if (LineConfig != null)
            {
                toReturn.LineConfig = new String[LineConfig.Length];
                for (int i = 0; i < LineConfig.Length; i++ )
                {
                    toReturn.LineConfig[i] = String.Copy(LineConfig[i]);
                }
            }
            else
            {
                toReturn.LineConfig = null;
            }

            if (FullLineConfig != null)
            {
                toReturn.FullLineConfig = new String[FullLineConfig.Length];
                for (int i = 0; i < FullLineConfig.Length; i++)
                {
                    toReturn.FullLineConfig[i] = String.Copy(FullLineConfig[i]);
                }
            }
            else
            {
                toReturn.FullLineConfig = null;
            }

            // Every reel in Configuration must be non-null, because Clone is called on each
            // element.
            if (Configuration != null)
            {
                toReturn.Configuration = new Reel[Configuration.Length];
                for (int i = 0; i < Configuration.Length; i++)
                {
                    toReturn.Configuration[i] = Configuration[i].Clone();
                }
            }
            else
            {
                toReturn.Configuration = null;
            }

            return toReturn;
        }
    }
}
