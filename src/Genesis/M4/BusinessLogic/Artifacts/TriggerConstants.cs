/*
 * Numbers the trigger kinds and names two custom-property keys. SCATTER_TRIGGER has no
 * initializer, so its value is 0, and POINTS_COLLECTOR 5 is declared after ANY_LINE_WIN_TRIGGER 6.
 * Being static readonly rather than const, these values cannot serve as switch case labels.
 */
namespace Genesis.M4.BusinessLogic.Artifacts
{
	public static class TriggerConstants
	{
		public static readonly int SCATTER_TRIGGER;

		public static readonly int PAYLINE_TRIGGER = 1;

		public static readonly int PROBABILITY_TRIGGER = 2;

		public static readonly int CONDITIONAL_WIN_TRIGGER = 3;

		public static readonly int RETRIGGER_TRIGGER = 4;

		public static readonly int ANY_LINE_WIN_TRIGGER = 6;

		public static readonly int POINTS_COLLECTOR = 5;

		public static readonly int REEL_SYMBOL_POSITION_TRIGGER = 7;

		public static readonly int LINE_WIN_CONFIG_TRIGGER = 8;

		public static readonly int FEATURE_RUN_TRIGGER = 9;

		public static readonly int CUSTOM_TRIGGER = 100;

		public static readonly string SYMBOL_TRIGGER_REEL_KEY = "Positions";

		public static readonly string MULTI_SYMBOL_POSITION_TRIGGER_KEY = "MultiSymbolPositions";
	}
}
