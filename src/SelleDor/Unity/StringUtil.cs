/*
 * Thin static wrappers over string methods: formatting, ordinal equality with or without case, and
 * splitting or joining parameter strings on a separator.
 */
namespace SelleDor.Unity
{
    public class StringUtil
    {
        public static string Format(string str, params object[] args)
        {
            return string.Format(str, args);
        }

        public static bool Equals(string a, string b)
        {
            return string.Equals(a, b);
        }

        /// <summary>
        /// OrdinalIgnoreCase compares without culture rules; two nulls count as equal, while null
        /// against any string does not.
        /// </summary>
        public static bool EqualIgnoreCase(string a, string b)
        {
            return string.Equals(a, b, System.StringComparison.OrdinalIgnoreCase);
        }

        public static string[] SplitParam(string paramStr, char separator)
        {
            return paramStr.Split(separator);
        }
        
        public static string JoinParam(string[] paramStr, string separator)
        {
            return string.Join(separator, paramStr);
        }

        public static bool IsNullOrEmpty(string str)
        {
            return string.IsNullOrEmpty(str);
        }
    }
}
