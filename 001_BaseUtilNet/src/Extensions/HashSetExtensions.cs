/*
 * Adds each item of a sequence to a set through its Add, so duplicates are skipped; a null
 * sequence throws ArgumentNullException.
 */
using System.Collections.Generic;

namespace BaseUtil.Net.Extensions
{
    public static class HashSetExtensions
    {
        public static void AddRange<T>(this ISet<T> hashSet, IEnumerable<T> itemsToAdd)
        {
            itemsToAdd.ThrowIfNull();
            foreach(var itemToAdd in itemsToAdd)
            {
                hashSet.Add(itemToAdd);
            }
        }
    }
}
