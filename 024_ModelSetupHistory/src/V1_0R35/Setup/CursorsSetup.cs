/*
 * Holds the cursor moving mode and two visibility flags, with value equality, a hash over the same
 * three fields and a field-by-field copy.
 */
using System;
using ModelSetupHistory.V1_0R35.Setup.Enums;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        public CursorMovingMode MovingMode;

        public Boolean ShowCursor;

        public Boolean ShowCursorValues;

        #region IEquatable<CursorsSetup> Members
        public bool Equals(CursorsSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Each field is compared exactly; a shared reference returns true before any field is
            // read.
            return MovingMode == other.MovingMode &&
                   ShowCursor == other.ShowCursor &&
                   ShowCursorValues == other.ShowCursorValues;
        }
        #endregion

        public override bool Equals(object other)
        {
            return Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Seed 17 and multiplier 23 fold the three fields in order, and unchecked lets the
                // products wrap instead of throwing.
                int hash = 17;
                hash = hash * 23 + MovingMode.GetHashCode();
                hash = hash * 23 + ShowCursor.GetHashCode();
                hash = hash * 23 + ShowCursorValues.GetHashCode();
                return hash;
            }
        }

        public CursorsSetup Clone()
        {
            // A new field must be added here, in Equals and in GetHashCode together.
            return new CursorsSetup
            {
                MovingMode = MovingMode,
                ShowCursor = ShowCursor,
                ShowCursorValues = ShowCursorValues
            };
        }
    }
}
