/*
 * Holds cursor display options with value equality, a hash and a copy. Equals(object) casts with
 * as, so null or another type gives false.
 */
using System;
using ModelSetupHistory.V1_0R25.Setup.Enums;

namespace ModelSetupHistory.V1_0R25.Setup
{
   public class CursorsSetup : IEquatable<CursorsSetup>
   {
      public bool Equals(CursorsSetup other)
      {
         if (other == null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         return MovingMode == other.MovingMode && 
                ShowCursor == other.ShowCursor &&
                ShowCursorValues == other.ShowCursorValues;
      }

      public override bool Equals(object other)
      {
         return Equals(other as CursorsSetup);
      }

      public override int GetHashCode()
      {
          unchecked
          {
              // Example: MovingMode hashing to 0, ShowCursor true and ShowCursorValues false give
              // 391, then 8994, then 206862.
              int hash = 17;
              hash = hash * 23 + MovingMode.GetHashCode();
              hash = hash * 23 + ShowCursor.GetHashCode();
              hash = hash * 23 + ShowCursorValues.GetHashCode();
              return hash;
          }
      }

      public CursorsSetup Clone()
      {
         return new CursorsSetup
         {
            MovingMode = MovingMode,
            ShowCursor = ShowCursor,
            ShowCursorValues = ShowCursorValues
         };
      }

      public CursorMovingMode MovingMode;
      public bool             ShowCursor;
      public bool             ShowCursorValues;
   }
}
