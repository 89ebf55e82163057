namespace Genesis.M4.BusinessLogic
{
    /// <summary>
    /// Static catalogue of identifiers exposed as getter-only properties, so each read returns the
    /// same literal and none can be reassigned. It has two groups: integer codes for game kinds,
    /// and string names for games, features and triggers.
    /// </summary>
    public static class GameType
    {
        /// <summary>
        /// Integer codes run from 1 to 4 with no zero, so an int field left at its default holds
        /// none of these codes.
        /// </summary>
        public static int LINED_GAME_DEPENDANT { get {return 1;} }
        public static int LINED_GAME_INDDEPENDANT { get {return 2;} }
        public static int LINED_GAME_MIXED { get {return 3;} }
        public static int ALL_PAYS { get {return 4;} }

        /// <summary>
        /// The returned text can differ from the property name, e.g. MULTIPLIER_FEATURE yields
        /// "MultFeature" and RANDOM_WILD_SUB_FEATURE yields "RandomWildSymbolSubFeature", so use
        /// the property rather than building text from its name.
        /// </summary>
        public static string ALL_PAYS_GAME { get { return "AllPays"; } }
        public static string LINED_GAME { get {return "LinedPays";} }
        public static string PICK_FEATURE { get { return "PickFeature"; } }
        public static string SPIN_FEATURE { get { return "SpinFeature"; } }
        public static string RANDOM_SUB_FEATURE { get { return "RandomSubFeature"; } }
        public static string PRIZE_SUB_FEATURE { get { return "PrizeSubFeature"; } }
        public static string MULTIPLIER_FEATURE { get { return "MultFeature"; } }
        public static string STICKY_WILD_SPIN_FEATURE { get { return "StickyWildSpinFeature"; } }
        public static string SUB_SYMBOL_STICKY_WILD_SPIN_FEATURE { get { return "SubSymbolStickyWildSpinFeature"; } }
        public static string CASCADE_FEATURE { get { return "CascadeFeature"; } }
        public static string RANDOM_WILD_SUB_FEATURE { get { return "RandomWildSymbolSubFeature"; } }
        public static string LINED_GAME_SCATTER_TRIGGER { get { return "Lined_Scatter_Trigger"; } }
        public static string LINED_GAME_LINE_TRIGGER { get { return "Lined_Line_Trigger"; } }
        public static string LINED_GAME_RANDOM_TRIGGER { get { return "Lined_Random_Trigger"; } }
        public static string POINTS_AWARD_FEATURE { get { return "PointsAwardFeatureFeature"; } }
        public static string GAME_TRANSITION_FEATURE { get { return "GameTransitionFeature"; } }
    }
}
