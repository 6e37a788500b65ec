/*
 * Holds a cursor moving mode and two visibility flags, with field-wise equality, a hash over the
 * same three fields and a copy.
 */
using ModelSetupHistory.V1_0R33.Setup.Enums;

namespace ModelSetupHistory.V1_0R33.Setup
{
    /// No longer used in UI / in models
    public class CursorsSetup : System.IEquatable<CursorsSetup>
    {
        public CursorMovingMode MovingMode;
        public bool ShowCursor;
        public bool ShowCursorValues;

        #region IEquatable Interface
        public bool Equals(CursorsSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }
            else
            {
                // All three fields are compared with == and all of them have to match.
                return MovingMode == other.MovingMode &&
                       ShowCursor == other.ShowCursor &&
                       ShowCursorValues == other.ShowCursorValues;
            }
        }

        public override bool Equals(object other)
        {
            return Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // With every field hashing to 0 the result is 17 * 23 * 23 * 23 = 206839; any
                // nonzero field hash shifts it, and unchecked lets large values wrap.
                int hash = 17;
                hash = hash * 23 + MovingMode.GetHashCode();
                hash = hash * 23 + ShowCursor.GetHashCode();
                hash = hash * 23 + ShowCursorValues.GetHashCode();
                return hash;
            }
        }
        #endregion

        #region ObjectClone  
        public CursorsSetup Clone()
        {
            // Copies every field that Equals reads, so the clone equals its source.
            return new CursorsSetup()
            {
                MovingMode = MovingMode,
                ShowCursor = ShowCursor,
                ShowCursorValues = ShowCursorValues
            };
        }
        #endregion
    }
}
