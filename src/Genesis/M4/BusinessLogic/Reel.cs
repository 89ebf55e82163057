using System;
using System.Collections.Generic;

namespace Genesis.M4.BusinessLogic
{
    /// <summary>
    /// A reel's position and the symbols on it, with a signature in Key. Under ISignable,
    /// SignableData builds the text to sign, SetSignedData stores the result and GetSignedData
    /// returns it. CreateFromJsonRawArrayList rebuilds reels from JSON already parsed into maps and
    /// lists. Clone makes a deep copy that keeps Key.
    /// </summary>
    public class Reel : ISignable
    {
        public int Position;
        public ReelSymbol[] Symbols;
        public String Key;

        public Reel()
        {
        }

        public override String ToString()
        {
            return "Reel{" +
                    "Position=" + Position +
                    ", Symbols=" + Symbols +
                    ", Key='" + Key + '\'' +
                    '}';
        }

        public String SignableData()
        {
            // Starts from the position and appends each symbol's symbol, index and reel position
            // with no separators; e.g. position 0 with (A,1,0) and (B,2,0) gives "0A10B20". Null
            // or empty Symbols leaves only the position.
            String toReturn = "" + Position;

            if (Symbols != null)
            {
                if (Symbols.Length > 0)
                {
                    foreach (ReelSymbol temp in Symbols)
                    {
                        toReturn = toReturn + temp.Symbol + temp.Index + temp.ReelPosition;
                    }
                }
            }

            return toReturn;
        }

        public void SetSignedData(String signed)
        {
            Key = signed;
        }

        public String GetSignedData()
        {
            return Key;
        }

        /// <summary>
        /// Each element must be a Dictionary&lt;string, Object&gt; holding position, symbols and
        /// key. The symbols entry must be a List&lt;Object&gt; of such maps holding index, symbol
        /// and reel_position.
        /// </summary>
        public static Reel[] CreateFromJsonRawArrayList( List<Object> list )
        {
            // A null or empty list throws instead of returning an empty array.
            if ( list == null || list.Count == 0 )
            throw new Exception( "Invalid list to recreate into Reels!" );

            var toReturn = new Reel[ list.Count ];

            int j = 0;
            foreach( var obj in list )
            {
                var item = new Reel();
                toReturn[ j ] = item;
                var mapIt = ( Dictionary< string, Object > ) obj;

                // All keys are checked before any value is read, so a missing field fails with a
                // named message rather than inside the casts below.
                if( !mapIt.ContainsKey( "position" ) )
                throw new Exception( "position field needed" );
                if( !mapIt.ContainsKey( "symbols" ) )
                throw new Exception( "symbols field needed" );
                if( !mapIt.ContainsKey( "key" ) )
                throw new Exception( "key field needed" );
                   
                Object val;
                mapIt.TryGetValue( "position", out val );
                // Unboxing casts need boxed int and String values; a number boxed as long or
                // double throws InvalidCastException.
                item.Position = ( int ) val;
                mapIt.TryGetValue( "key", out val );
                item.Key = ( String ) val;
                mapIt.TryGetValue( "symbols", out val );
                List<Object> symbols = ( List<Object> ) val;

                var symbolItems = new ReelSymbol[ symbols.Count ];
                item.Symbols = symbolItems;
                int k = 0;
                foreach( var symbol in symbols )
                {
                    var symbolItem = new ReelSymbol();
                    symbolItems[ k ] = symbolItem;
                    var symbMap = ( Dictionary<string, Object> ) symbol;
                    if( !symbMap.ContainsKey( "index" ) )
                    throw new Exception( "index field needed" );
                    if( !symbMap.ContainsKey( "symbol" ) )
                    throw new Exception( "symbol field needed" );
                    if( !symbMap.ContainsKey( "reel_position" ) )
                    throw new Exception( "reel_position field needed" );

                    symbMap.TryGetValue( "index", out val );
                    // Unboxed as int even though Index and ReelPosition are long fields, so the
                    // parsed values must be boxed ints.
                    symbolItem.Index = ( int ) val;
                    symbMap.TryGetValue( "symbol", out val );
                    symbolItem.Symbol = ( String ) val;
                    symbMap.TryGetValue( "reel_position", out val );
                    symbolItem.ReelPosition = ( int ) val;
                    k++;
                }
                j++;
            }
            return toReturn;
        }

        public Reel Clone()
        {
            var toReturn = new Reel();
            toReturn.Position = Position;
            // The clone keeps the source's Key, and its SignableData yields the same text as the
            // source's.
            toReturn.Key = Key;
            if (Symbols != null)
            {
                toReturn.Symbols = new ReelSymbol[Symbols.Length];
                for (int i = 0; i < Symbols.Length; i++)
                {
                    toReturn.Symbols[i] = Symbols[i].Clone();
                }
            }
            else
            {
                toReturn.Symbols = null;
            }

            return toReturn;
        }
    }
}
