using System;

namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// A scatter win: the symbol, the of-a-kind count, the prize and the reels involved. Clone
     /// copies the scalars and duplicates Symbol with String.Copy, which needs it non-null. It also
     /// clones each reel, so the copy shares no reel objects with the source.
     /// </summary>
     public class ScatterWin
    {
        public String Symbol;
        public int OfKind;
        public long Prize;
        public Reel[] Configuration;

        public ScatterWin()
        {
        }

        public override String ToString()
        {
            return "Symbol='" + Symbol + '\'' +
                ", OfKind=" + OfKind +
                ", Prize=" + Prize;
        }

        public ScatterWin Clone()
        {
            var toReturn = new ScatterWin();
            toReturn.Symbol = String.Copy(Symbol);
            toReturn.OfKind = OfKind;
            toReturn.Prize = Prize;
            if (Configuration != null)
            {
                toReturn.Configuration = new Reel[Configuration.Length];
                for (int i = 0; i < Configuration.Length; i++)
                {
                    // Every reel entry must be non-null.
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
