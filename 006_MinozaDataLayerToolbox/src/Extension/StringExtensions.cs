/*
 * Adds a case-insensitive, culture-invariant suffix check to strings; a null source throws when
 * the check is called.
 */
using System;

namespace Minoza.DataLayerToolbox.Extension
{
    public static class StringExtensions
    {
        public static bool EndsWithIgnoreCase(this string source, string value)
        {
            return source.EndsWith(value, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
