/*
 * Provides list checks: whether all items of one list are equal, and whether two lists match
 * element by element in order.
 */
using System.Collections.Generic;
using System.Linq;

namespace BaseUtil.Net.Collections {
    public static class ListExtensions {
        public static bool ItemsEquals<TDataType>(this IReadOnlyList<TDataType> list) {
            return ItemsEquals(list, EqualityComparer<TDataType>.Default);
        }

        /// <summary>
        /// Compares each item only with the one before it and stops at the first mismatch. Empty or
        /// single-item lists return true. For [1, 1, 2], the pair 1 and 1 passes, then 1 and 2
        /// fails, so the result is false.
        /// </summary>
        public static bool ItemsEquals<TDataType>(this IReadOnlyList<TDataType> list, IEqualityComparer<TDataType> comparer) {
            bool ret = true;
            if (list.Count > 0) {
                TDataType item = list[0];
                int count = list.Count;
                int i = 1;

                while (ret && i < count) {
                    TDataType temp = list[i++];
                    ret            = comparer.Equals(item, temp);
                    item           = temp;
                }
            }

            return ret;
        }

        public static bool ContentEquals<TDataType>(this IReadOnlyList<TDataType> list, IReadOnlyList<TDataType> other) {
            // SequenceEqual takes order into account and throws ArgumentNullException when either
            // list is null.
            return list.SequenceEqual(other, EqualityComparer<TDataType>.Default);
        }

        public static bool ContentEquals<TDataType>(this IReadOnlyList<TDataType> list, IReadOnlyList<TDataType> other, IEqualityComparer<TDataType> comparer) {
            return list.SequenceEqual(other, comparer);
        }
    }
}
