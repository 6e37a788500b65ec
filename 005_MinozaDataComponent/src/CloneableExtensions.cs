using System.Collections.Generic;
using System.Linq;

namespace Minoza.DataComponent
{
    public static class CloneableExtensions
    {
        /// <summary>
        /// A new list holding a clone of each item, in the same order.
        /// </summary>
        public static IReadOnlyList<T> CloneList<T>(this IEnumerable<T> source) where T : ICloneable<T>
        {
            return source.Select(item => item.Clone()).ToList();
        }
    }
}
