/*
 * Returns at most the first length characters of a string, and null for null: "abcdef" with 3
 * gives "abc", and "ab" with 5 gives "ab".
 */
using System;

namespace Minoza.BusinessCore.Utils
{
    public static class StringExtensions
    {
        public static string Left(this string value, int length)
        {
            if (value == null)
            {
                return null;
            }

            return value.Substring(0, Math.Min(length, value.Length));
        }
    }
}
