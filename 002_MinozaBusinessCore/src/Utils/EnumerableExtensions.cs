/*
 * Yields items lazily up to and including the first one the predicate accepts. For 1, 2, 3, 4 with
 * item == 2 it yields 1 and 2.
 */
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Utils
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> TakeUntil<T>(this IEnumerable<T> collection, Func<T, bool> shouldBreak)
        {
            foreach (var item in collection)
            {
                yield return item;

                if (shouldBreak(item))
                {
                    break;
                }
            }
        }
    }
}
