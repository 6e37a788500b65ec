/*
 * Lists an enum's declared values, optionally minus some. GetAllValuesBut returns a set, so
 * aliased values that share a number appear once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Tool
{
    internal static class EnumUtils
    {
        public static ICollection<T> GetAllValues<T>()
            where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().ToArray();
        }

        public static ICollection<T> GetAllValuesBut<T>(params T[] exclusions)
            where T : Enum
        {
            var result = new HashSet<T>(GetAllValues<T>());
            // Exclusions that are not in the set are ignored, and calling with no arguments
            // returns every distinct value.
            result.ExceptWith(exclusions);

            return result;
        }
    }
}
