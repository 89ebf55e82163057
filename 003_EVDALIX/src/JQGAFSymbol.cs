using Genesis.Presentation.Symbols.GAF;
using EVDALIX.MentalMath.Events;
using EVDALIX.EventBus;

/// <summary>
/// Adds nothing to GAFSymbol; it exists as a separate type for this game.
/// </summary>
public class JQGAFSymbol : GAFSymbol
{
}
