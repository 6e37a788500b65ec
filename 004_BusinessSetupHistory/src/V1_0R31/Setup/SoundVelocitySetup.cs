using System;
using BusinessSetupHistory.V1_0R31.Setup.Enums;

namespace BusinessSetupHistory.V1_0R31.Setup
{
    /// <summary>
    /// Velocity for one wave type. Context groups match these entries by WaveType.
    /// </summary>
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
         /// <summary>
         /// Type of wave
         /// </summary>
        public WaveType WaveType;
        /// <summary>
        /// Value of total velocity (in meter/sec) 
        /// </summary>
        public double TotalVelocity;

        /// <summary>
        /// Compare 2 sound velocity setups for VelocityCalibration purpose (computed automatically)
        /// </summary>
        /// <param name="other"> Object to compare with</param>
        /// <returns>True if all of the public properties are equals in the setup object</returns>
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

            // TotalVelocity uses exact double equality, unlike most measured values here, so any
            // difference counts as a change. double.Equals treats NaN as equal to NaN.
            return WaveType == other.WaveType &&
                   TotalVelocity.Equals(other.TotalVelocity);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SoundVelocitySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
