/*
 * Holds the cursor moving mode and two display flags as a serializable value, compared, hashed and
 * copied field by field.
 */
using System;
using ModelSetupHistory.V1_0R24.Setup.Enums;

namespace ModelSetupHistory.V1_0R24.Setup
{
    [Serializable]
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        #region Fields

        public CursorMovingMode MovingMode;
        public bool ShowCursor;
        public bool ShowCursorValues;

        #endregion Fields

        #region Methods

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

        public override bool Equals(object other)
        {
            // The as cast turns any other type into null, so the typed overload returns false for
            // it.
            return Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Seeds with 17, then for each field multiplies by 23 and adds that field's hash,
                // wrapping on overflow; a mode that hashes to 0 gives 391 after the first step.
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

        #endregion Methods
    }
}
