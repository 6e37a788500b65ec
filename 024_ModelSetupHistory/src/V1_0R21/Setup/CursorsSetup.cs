/*
 * Stores how the cursor moves and whether the cursor and its values are shown, with field-by-field
 * equality, a matching hash and a copy. Equals(object) casts with as, so any argument that is not
 * a CursorsSetup becomes null and yields false.
 */
using ModelSetupHistory.V1_0R21.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R21.Setup
{
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        public CursorMovingMode MovingMode;
        public bool ShowCursor;
        public bool ShowCursorValues;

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

            return MovingMode == other.MovingMode
                   && ShowCursor == other.ShowCursor
                   && ShowCursorValues == other.ShowCursorValues;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash starts at 17 and multiplies by 23 for each field inside unchecked, so
                // overflow wraps instead of throwing. Example: if MovingMode hashes to 0 and both
                // flags are true, 17 becomes 391, then 8994, then 206863.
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
                ShowCursorValues = ShowCursorValues,
            };
        }
    }
}
