/*
 * Provides null-aware helpers for comparing and cloning the lists held by the setup classes.
 */
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Setup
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

            // SequenceEqual uses the default equality comparer, so elements must override Equals
            // or implement IEquatable to be compared by value.
            return Enumerable.SequenceEqual(list1, list2);
        }

        public static List<T> CloneList<T>(IReadOnlyList<T> list) where T : System.ICloneable
        {
            if (list == null)
            {
                return null;
            }

            List<T> clonedList = new List<T>();
            foreach (T item in list)
            {
                // ICloneable.Clone returns object, hence the cast, which throws
                // InvalidCastException if an item's Clone returns another type.
                T itemCopy = (T)item.Clone();
                clonedList.Add(itemCopy);
            }

            return clonedList;
        }
    }
}
