/*
 * Holds cursor options, a moving mode and two show flags, as a value object with field-wise
 * equality, a matching 17/23 hash and a member-wise copy.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R14.Setup.Enums;

namespace ModelSetupHistory.V1_0R14.Setup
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
                // For a MovingMode with value 0, ShowCursor true and ShowCursorValues false: 17 *
                // 23 = 391, then 391 * 23 + 1 = 8994, then 8994 * 23 + 0 = 206862.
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
    }
}
