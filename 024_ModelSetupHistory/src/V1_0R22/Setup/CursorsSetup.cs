/*
 * Holds cursor display settings: a moving mode and two show flags. It provides value equality over
 * all three, a hash from the same fields, and a copy that shares nothing with the original.
 */
using System;

using ModelSetupHistory.V1_0R22.Setup.Enums;

namespace ModelSetupHistory.V1_0R22.Setup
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

        /// <summary>
        /// A null or differently typed argument becomes null through the as cast, and the typed
        /// Equals returns false for it.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Inside unchecked, the 17-and-23 scheme folds the three fields in order. With
                // mode hash m and both flags true, it gives ((17·23+m)·23+1)·23+1.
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
