/*
 * Static argument guards that throw SystemException at the first offending value in their params
 * list and return silently otherwise, including for an empty list, plus a null-or-whitespace
 * string test.
 */
using System;
using System.Linq;

namespace Genesis.M4.BusinessLogic.Utils
{
    public class Verifier
    {
        public Verifier()
        {
            /* Intentionally Empty */
        }

        public static void StringIsNullOrEmpty(params String[] ss)
        {
            foreach (String s in ss)
            {
                if (String.IsNullOrEmpty(s))
                {
                    throw new SystemException("Empty/Null String");
                }
            }
        }

        public static void CheckNull(params object[] oo)
        {
            foreach (object o in oo)
            {
                if (o == null)
                {
                    throw new SystemException("Object was null");
                }
            }
        }

        /// <summary>
        /// Zero fails as well as negatives, so only values of 1 or more pass; CheckPosLong applies
        /// the same rule to longs.
        /// </summary>
        public static void CheckPos(params int[] ii)
        {
            foreach (int i in ii)
            {
                if (i <= 0)
                {
                    throw new SystemException("Val was less than 0");
                }
            }
        }

        public static void CheckPosLong(params long[] ii)
        {
            foreach (long i in ii)
            {
                if (i <= 0)
                {
                    throw new SystemException("Val was less than 0");
                }
            }
        }

        /// <summary>
        /// True for null, empty, or a string made only of whitespace characters. The empty case is
        /// settled here because isWhitespace returns false for an empty string.
        /// </summary>
        public static bool StringIsNullOrWhitespace(string s)
        {
            return (String.IsNullOrEmpty(s) || isWhitespace(s));
        }

        private static bool isWhitespace(string s)
        {
            Int32 len = s.ToCharArray().Count();
            if (len > 0)
            {
                for (Int32 i = 0; i < s.ToCharArray().Count(); i++)
                {
                    if (!Char.IsWhiteSpace(s.ToCharArray().ElementAt(i)))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
    }
}
