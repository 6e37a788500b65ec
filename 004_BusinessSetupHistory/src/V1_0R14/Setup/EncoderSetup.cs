/*
 * Describes one encoder by identifier, type, resolution, polarity, direction mode and reset flag.
 * Equals compares every field exactly, including Resolution through double.Equals with no
 * tolerance. GetHashCode mixes every field except the reset flag.
 */
using BusinessSetupHistory.V1_0R14.Setup.Enums;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class EncoderSetup : System.IEquatable<EncoderSetup>
    {
        #region Fields

        public uint Identifier;

        public EncoderType EncoderType;

        public double Resolution;

        public Polarity Polarity;

        public DirectionMode DirectionMode;

        public bool ResetOtherEncoderOnCount;
        #endregion

        #region IEquatable Implement

        public bool Equals(EncoderSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Identifier == other.Identifier && EncoderType == other.EncoderType
                   && Resolution.Equals(other.Resolution) && Polarity == other.Polarity && DirectionMode == other.DirectionMode
                   && ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }
        #endregion

        #region Object Overrides

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so an instance of a derived type never equals a
            // plain EncoderSetup through this overload.
            if (obj.GetType() != GetType()) return false;
            return Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                // Multiplication binds tighter than ^, so Polarity enters as (int)Polarity × 397.
                // Polarity 1 contributes 397, not 1.
                hashCode = (hashCode * 397) ^ (int)Polarity * 397;
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }

        #endregion
    }
}
