/*
 * Records a velocity for one wave type, with equality requiring the same type and exactly the same
 * double.
 */
using System;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R13.Setup.Enums;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Sound velocity setup history.
    /// </summary>
    [Serializable]
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        public WaveType WaveType;
        public double TotalVelocity;

        /// <inheritdoc />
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
            // double.Equals is exact, so 5900.0 and 5900.0000001 differ, while two NaN values
            // compare equal, unlike with the == operator.
            return WaveType == other.WaveType &&
                   TotalVelocity.Equals(other.TotalVelocity);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as SoundVelocitySetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
