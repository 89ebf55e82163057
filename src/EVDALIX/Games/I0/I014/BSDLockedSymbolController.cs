/*
 * Component that pairs a LockedSymbol with the BSDSymbol drawn for it.
 */
using Genesis.Presentation.Symbols.Flexible;
using Genesis.Presentation.Symbols;
using UnityEngine;



namespace EVDALIX.Games.I0.I014
{
	public class BSDLockedSymbolController : UnityEngine.MonoBehaviour
	{
		public LockedSymbol lockedSymbol;
		public BSDSymbol symbol;
	}
}
