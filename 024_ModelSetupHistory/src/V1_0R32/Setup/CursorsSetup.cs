/*
 * Holds cursor display settings, a moving mode and two visibility flags, with value equality, a
 * hash over the same three fields, and a field-by-field Clone.
 */
using System;
using OutgoingSetup = ModelSetupHistory.V1_0R32.Setup;
using Enums = ModelSetupHistory.V1_0R32.Setup.Enums;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        public Enums.CursorMovingMode MovingMode;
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

        /// <summary>
        /// A non-CursorsSetup argument, or null, arrives as null through the as cast, and the
        /// result is false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as CursorsSetup);
        }

        /// <summary>
        /// With field hashes m, a and b, the result is ((17*23 + m)*23 + a)*23 + b, and it wraps
        /// silently inside the unchecked block.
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
