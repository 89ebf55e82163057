/*
 * Plain holder exposing one public list of Symbol objects.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EVDALIX.Games.F0
{
	public class SymbolPool
	{
		public List<Symbol> symbols;
	}
}
