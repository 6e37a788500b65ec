/*
 * Two generic helpers: a null-aware list comparison and an item-by-item list clone.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R32.Setup
{
   public static class Utils
   {
      public static bool AreListEquals<T>(IReadOnlyList<T> list1, IReadOnlyList<T> list2)
      {
         // Two null lists compare equal and a single null list unequal; otherwise SequenceEqual
         // checks count and order with the default equality of T.
         if(list1 == null)
         {
            return list2 == null;
         }

         if(list2 == null)
         {
            return false;
         }

         return list1.SequenceEqual(list2);
      }

      public static List<T> CloneList<T>(IReadOnlyList<T> list) where T : System.ICloneable
      {
         if(list == null)
         {
            return null;
         }

         var clone = new List<T>();

         // Each item is cloned through ICloneable and cast back to T. Items must therefore be
         // non-null, and if Clone returns something that is not a T, the cast throws
         // InvalidCastException.
         foreach (T item in list)
         {
            T newItem = (T)item.Clone();
            clone.Add(newItem);
         }

         return clone;
      }
   }
}
