/*
 * Holds the cursor display options: how the cursors move, and whether the cursor and its values
 * are shown. Equals, GetHashCode and Clone each cover the same three fields, so a field added to
 * one must be added to all three.
 */
using System;
using ModelSetupHistory.V1_0R12.Setup.Enums;

namespace ModelSetupHistory.V1_0R12.Setup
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

            if (this == other)
            {
                return true;
            }

            return MovingMode == other.MovingMode &&
                   ShowCursor == other.ShowCursor &&
                   ShowCursorValues == other.ShowCursorValues;
        }

        public override bool Equals(Object other)
        {
            return Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            // For a moving mode that hashes to 0, ShowCursor true and ShowCursorValues false:
            // (0*397 ^ 1)*397 ^ 0 = 397.
            return unchecked(((MovingMode.GetHashCode() * 397) ^ ShowCursor.GetHashCode()) * 397 ^ ShowCursorValues.GetHashCode());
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
