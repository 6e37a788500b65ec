/*
 * Provides null-aware list equality and element-wise cloning of lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public static class Utils
    {
        public static bool AreListEquals<T>(IReadOnlyList<T> list1, IReadOnlyList<T> list2)
        {
            if (list1 == null)
            {
                return list2 == null;
            }

            if (list2 == null)
            {
                return false;
            }

            // SequenceEqual compares element by element with the default comparer, so order
            // matters: [1,2] and [2,1] differ.
            return list1.SequenceEqual(list2);
        }

        public static List<T> CloneList<T>(IReadOnlyList<T> list) where T: System.ICloneable
        {
            if (list == null)
            {
                return null;
            }

            var clone = new List<T>();

            foreach(T item in list)
            {
                // Each element's Clone result is cast back to T, so a null element, or a Clone
                // that returns another type, throws.
                var itemClone = (T)item.Clone();
                clone.Add(itemClone);
            }

            return clone;
        } 
    }
}
