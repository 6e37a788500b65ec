/*
 * Null-checked helpers on List<T>: one finds the first element that matches a predicate without
 * throwing when nothing matches, and the other grows or shrinks a list to an exact count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.DataComponent.Extension
{
   public static class ListExtensions
   {
      public static bool TryFind<T> ( this List<T> list, Predicate<T> predicate, out T output )
      {
         if( list == null )
            throw new ArgumentNullException( nameof( list ) );

         // FindIndex returns -1 when nothing matches, and it throws if the predicate is null.
         int index = list.FindIndex( predicate );
         if( index != -1 )
         {
            output = list[index];
            return true;
         }

         // On a miss the out value is default(T), so only the return value shows whether a default
         // element was actually found.
         output = default( T );
         return false;
      }

      public static void Resize<T> ( this List<T> list, int size, T element = default )
      {
         if( list == null )
            throw new ArgumentNullException( nameof( list ) );

         int originalSize = list.Count;

         // Shrinking drops the tail: a list of 5 resized to 3 loses the items at index 3 and 4. A
         // negative size also enters this branch, and RemoveRange then throws.
         if( size < originalSize )
            list.RemoveRange( size, originalSize - size );
         else if( size > originalSize )
         {
            // Raising Capacity first lets the list allocate once, rather than letting AddRange
            // grow it step by step.
            if( size > list.Capacity )
               list.Capacity = size;
            // The list is padded with copies of element, so for reference types every new slot
            // holds the same instance.
            list.AddRange( Enumerable.Repeat( element, size - originalSize ) );
         }
      }
   }
}
