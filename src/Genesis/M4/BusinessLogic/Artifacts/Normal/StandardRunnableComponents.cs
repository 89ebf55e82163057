/*
 * Names the standard runnable components as string properties that return literals. Because they
 * are properties rather than const fields, they cannot be used as switch case labels.
 */
namespace Genesis.M4.BusinessLogic.Artifacts.Normal
{
	public static class StandardRunnableComponents
	{
		public static string STANDARD_SPIN_FEATURE => "StandardSpinFeature";

		public static string STANDARD_PICK_FEATURE => "StandardPickFeature";

		public static string STANDARD_CASCADE_FEATURE => "StandardCascadeFeature";

		public static string STANDARD_RANDOM_SYMBOL_SUB_FEATURE => "StandardRandomSymbolSubFeature";

		public static string STANDARD_SYMBOL_SUB_FEATURE => "StandardSymbolSubFeature";

		public static string STANDARD_BEHAVIOUR_MODIFIER => "StandardBehaviourModifierRunner";
	}
}
