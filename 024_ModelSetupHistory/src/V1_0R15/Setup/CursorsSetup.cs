/*
 * Holds the cursor moving mode and two display flags, with value equality over all three fields, a
 * matching hash and a field-by-field copy.
 */
using System;
using ModelSetupHistory.V1_0R15.Setup.Enums;

namespace ModelSetupHistory.V1_0R15.Setup
{
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        public CursorMovingMode MovingMode;
        public bool ShowCursor;
        public bool ShowCursorValues;

        #region IEquatable<CursorsSetup>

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

            return MovingMode == other.MovingMode && ShowCursor == other.ShowCursor && ShowCursorValues == other.ShowCursorValues;
        }

        /// <summary>
        /// The as cast turns null, or any object that is not a CursorsSetup, into null, which the
        /// typed Equals rejects.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash is seeded with 17, then each field is folded in as hash * 23 + field
                // hash, so after the first step it is 391 plus the moving mode's hash.
                int hash = 17;
                hash = hash * 23 + MovingMode.GetHashCode();
                hash = hash * 23 + ShowCursor.GetHashCode();
                hash = hash * 23 + ShowCursorValues.GetHashCode();
                return hash;
            }
        }
        #endregion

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
