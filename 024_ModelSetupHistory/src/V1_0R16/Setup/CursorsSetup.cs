/*
 * Holds cursor options, a moving mode and two show flags, with value equality, a hash and a
 * field-by-field copy; Equals(object) uses as, so derived instances compare by these fields.
 */
using System;
using ModelSetupHistory.V1_0R16.Setup.Enums;

namespace ModelSetupHistory.V1_0R16.Setup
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
                // Reads as ((mode * 397) ^ showCursor) * 397 ^ showValues; e.g. a mode hash of 0
                // with ShowCursor true and ShowCursorValues false gives 397.
                return ((MovingMode.GetHashCode() * 397) ^ ShowCursor.GetHashCode()) * 397 ^ ShowCursorValues.GetHashCode();
            }
        }

        public CursorsSetup Clone()
        {
            return new CursorsSetup()
            {
                MovingMode = MovingMode,
                ShowCursor = ShowCursor,
                ShowCursorValues = ShowCursorValues
            };
        }
    }
}
