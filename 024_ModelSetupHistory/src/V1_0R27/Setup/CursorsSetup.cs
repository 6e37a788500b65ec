/*
 * Keeps the cursor moving mode and two visibility flags, with value equality, a 17/23 hash and a
 * copy.
 */
using System;
using ModelSetupHistory.V1_0R27.Setup.Enums;

namespace ModelSetupHistory.V1_0R27.Setup
{
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        public CursorMovingMode MovingMode;

        public bool ShowCursor;
        public bool ShowCursorValues;

        public bool Equals(CursorsSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return MovingMode == other.MovingMode && ShowCursor == other.ShowCursor &&
                   ShowCursorValues == other.ShowCursorValues ;
        }

        public override bool Equals(object other)
        {
            // A null or non-CursorsSetup argument becomes null through the as-cast and so compares
            // unequal.
            return Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                // With MovingMode hashing to 0, ShowCursor true and ShowCursorValues false, 17
                // becomes 391, then 8994, then 206862.
                hash = hash * 23 + MovingMode.GetHashCode();
                hash = hash * 23 + ShowCursor.GetHashCode();
                hash = hash * 23 + ShowCursorValues.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// All three fields are plain values, so the copy is fully independent of the source.
        /// </summary>
        public CursorsSetup Clone()
        {
            return new CursorsSetup
            {
                MovingMode = MovingMode,
                ShowCursor = ShowCursor,
                ShowCursorValues = ShowCursorValues
            };
        }
    }
}
