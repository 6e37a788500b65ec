/*
 * Replaces a list's contents with a source list's items. The same-instance check keeps Clear from
 * emptying the source, and capacity is set to the source count before the copy.
 */
using System.Collections.Generic;

namespace Minoza.BusinessCore.Utils
{
    public static class ListExtensions
    {
        public static void AssignFrom<T>(this List<T> destination, IReadOnlyList<T> source)
        {
            if (ReferenceEquals(destination, source))
            {
                return;
            }

            destination.Clear();
            destination.Capacity = source.Count;
            destination.AddRange(source);
        }
    }
}
