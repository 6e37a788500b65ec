// Stand-in for the maker's WinUtil.Net library (WinUtil.Net.Linq): sequence helpers.
using System.Collections.Generic;
using System.Linq;

namespace WinUtil.Net.Linq
{
    public static class EnumerableExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }
    }
}
