/*
 * Pairs a wave type with a total velocity, and Equals requires both to match exactly.
 * TotalVelocity uses double.Equals with no tolerance, so 5900 and 5900.0000001 differ, while NaN
 * equals NaN.
 */
using BusinessSetupHistory.V1_0R14.Setup.Enums;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class SoundVelocitySetup : System.IEquatable<SoundVelocitySetup>
    {
        public WaveType WaveType;

        public double TotalVelocity;
        #region IEquatable Implement

        public bool Equals(SoundVelocitySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return WaveType == other.WaveType && TotalVelocity.Equals(other.TotalVelocity);
        }
        #endregion

        #region Object Overrides

        public override bool Equals(object obj)
        {
            return Equals(obj as SoundVelocitySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
