/*
 * Provides null-aware, ordered list comparison and element-by-element list cloning for the setup
 * classes.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R34.Setup
{
    public static class Utils
    {
        public static bool AreListEquals<T>(IReadOnlyList<T> list1, IReadOnlyList<T> list2)
        {
            // Null equals only null; non-null lists are then compared in order using the element
            // type's default equality.
            if (list1 == null)
            {
                return list2 == null;
            }

            if (list2 == null)
            {
                return false;
            }
            return list1.SequenceEqual(list2);
        }

        public static List<T> CloneList<T>(IReadOnlyList<T> list) where T : System.ICloneable
        {
            if (list == null)
            {
                return null;
            }

            var res = new List<T>();
            foreach (var item in list)
            {
                // Clone returns object, so this cast throws InvalidCastException if an item's
                // Clone returns another type. A null list returns null, and an empty one returns a
                // new empty list.
                var itemCopy = (T)item.Clone();
                res.Add(itemCopy);
            }
            return res;
        }
    }
}
