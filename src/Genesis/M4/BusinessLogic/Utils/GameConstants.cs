/*
 * Shared string constants exposed as getter-only properties, so each read returns the same literal
 * and none can be reassigned. They cover line and empty markers, a replace token, key names, win
 * and mode labels, a retrigger amount name and a trigger symbol.
 */
using System;

namespace Genesis.M4.BusinessLogic.Utils
{
    public static class GameConstants
    {
        public static String LINE_ELEM { get { return "1"; } }
        public static String EMPTY_ELEM { get { return "*"; } }
        public static String REPLACE_TOKEN { get { return "Replace"; } }
        public static String STATE_KEY { get { return "STATE_KEY_PLACEHOLDER"; } }
        public static String GAME_KEY { get { return "GAME_KEY_PLACEHOLDER"; } }
        public static String CREDIT_WIN { get { return "CREDIT_WIN"; } }
        public static String STANDARD { get { return "Standard"; } }
        public static String POINTS_COLLECTOR { get { return "PointsCollector"; } }
        public static String RETRIGGER_AMOUNT { get { return "retrigger_amount"; } }
        public static String TRIGGER_SYMBOL { get { return "TRIG"; } }
    }
}
