/*
 * Builds a columns-by-rows grid of placeholder reels. Each reel gets a 1-based Position and a
 * Symbols array of "*" entries, each with a 1-based Index and ReelPosition 0; for example, (5, 3)
 * yields five reels of three symbols each.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Genesis.M4.BusinessLogic
{
	public class MatrixUtils
	{
		public MatrixUtils()
		{
		}
		
		public static Reel[] CreateEmptyReels(int columns, int rows)
		{
			Reel[] reels = new Reel[columns];
			for (int i = 0; i < columns; i++)
			{
				Reel reel = new Reel();
				reel.Position = i+1;
				
				List<ReelSymbol> symbols = new List<ReelSymbol>();
				
				for (int j = 0; j < rows; j++)
				{
					ReelSymbol symbol = new ReelSymbol();
					symbol.Index = j+1;
					symbol.Symbol = "*";
					symbol.ReelPosition = 0;
					symbols.Add(symbol);
				}
				
				reel.Symbols = symbols.ToArray();
				reels[i] = reel;
			}
			
			return reels;
		}
	}
}
