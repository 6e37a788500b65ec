/*
 * Keeps a cursor moving mode and two cursor display flags, and compares, hashes and copies exactly
 * those three members.
 */
using System;
using ModelSetupHistory.V1_0R31.Setup.Enums;

#pragma warning disable 660, 661
namespace ModelSetupHistory.V1_0R31.Setup
{
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        public CursorMovingMode MovingMode;

        public bool ShowCursor;

        public bool ShowCursorValues;

        #region IEquatable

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

            // Setups match only when the mode and both flags are equal under ==.
            return
                MovingMode == other.MovingMode &&
                ShowCursor == other.ShowCursor &&
                ShowCursorValues == other.ShowCursorValues;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CursorsSetup);
        }

        /// <summary>
        /// Starts at 17, then multiplies by 23 and adds each member's hash in turn. Because the
        /// block is unchecked, overflow wraps instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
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
