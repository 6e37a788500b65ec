/*
 * Holds the cursor moving mode and two cursor display flags. They are compared field by field and
 * copied by Clone; all three are value types, so the copy is independent of the original.
 */
using ModelSetupHistory.V1_0R36.Setup.Enums;
using ModelSetupHistory.V1_0R36.Setup.Layout.Scan;
using System;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        public CursorMovingMode MovingMode;
        public bool ShowCursor;
        public bool ShowCursorValues;

        #region Equality

        public bool Equals(CursorsSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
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
                int hash = 17;
                // Seeds with 17 and multiplies by 23 before adding each field. With MovingMode at
                // underlying value 0 and both flags false, the steps give 391, 8993 and 206839.
                hash = hash * 23 + MovingMode.GetHashCode();
                hash = hash * 23 + ShowCursor.GetHashCode();
                hash = hash * 23 + ShowCursorValues.GetHashCode();
                return hash;
            }
        }

        #endregion

        #region Cloning

        public CursorsSetup Clone()
        {
            return new CursorsSetup()
            {
                MovingMode = MovingMode,
                ShowCursor = ShowCursor,
                ShowCursorValues = ShowCursorValues,
            };
        }

        #endregion
    }
}
