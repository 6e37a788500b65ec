/*
 * Holds the cursor moving mode and two display switches, with value equality, a hash built from
 * the same three fields, and a copy method.
 */
using System;
using ModelSetupHistory.V1_0R13.Setup.Enums;

namespace ModelSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Contains the cursors setup.
    /// </summary>
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        /// <summary>Indicates the moving mode of the cursor.</summary>
        public CursorMovingMode MovingMode;

        /// <summary>Indicates if the cursor should be shown.</summary>
        public bool ShowCursor;

        /// <summary>Indicates if the cursors values should be shown.</summary>
        public bool ShowCursorValues;

        #region Equality members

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
            // `as` yields null for an unrelated type, and the typed Equals then returns false.
            // Because there is no exact type check, a derived instance can compare equal to a base
            // one.
            return Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Uses seed 17 and multiplier 23. With the mode hash written m, ShowCursor true
                // and ShowCursorValues false, the result is ((17*23 + m)*23 + 1)*23 + 0, wrapping
                // on overflow.
                int hash = 17;
                hash = hash * 23 + MovingMode.GetHashCode();
                hash = hash * 23 + ShowCursor.GetHashCode();
                hash = hash * 23 + ShowCursorValues.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Field-by-field copy into a new instance.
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

        #endregion
    }
}
