/*
 * Subclass of GAFSymbol that adds no members, giving the game its own symbol type.
 */
using Genesis.Presentation.Symbols.GAF;

public class JQGAFSymbol : GAFSymbol
{
}
