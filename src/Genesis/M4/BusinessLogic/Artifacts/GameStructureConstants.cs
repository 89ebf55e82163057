/*
 * Names behaviour kinds as string properties. Each is a get-only property that returns a literal,
 * not a const, so none of them can be used as a switch case label or an attribute argument.
 */
namespace Genesis.M4.BusinessLogic.Artifacts
{
	public static class GameStructureConstants
	{
		public static string MULT_BEHAVIOUR => "MultiplierBehaviour";

		public static string RETRIGGER_BEHAVIOUR => "RetriggerBehaviour";

		public static string REPEAT_ACTION_BEHAVIOUR => "RepeatActionBehaviour";

		public static string STICKY_WILD_BEHAVIOUR => "StickyWildBehaviour";

		public static string SUB_SYMBOL_STICKY_WILD_BEHAVIOUR => "SubSymbolStickyWildBehaviour";

		public static string SYMBOL_REEL_FILLER_BEHAVIOUR => "SymbolReelFillerBehaviour";

		public static string RANDOM_WILD_MULTIPLIER_BEHAVIOUR => "RandomWildMultiplierBehaviour";
	}
}
