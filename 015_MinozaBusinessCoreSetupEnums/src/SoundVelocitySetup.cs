using Minoza.BusinessCore.Setup.Enums;
using System;

namespace Minoza.BusinessCore.Setup
{
    /// <summary>
    /// Represents the setup for a sound velocity.
    /// </summary>
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        #region Fields

        public WaveType WaveType;
        public double TotalVelocity;
        #endregion

        #region IEquatable

        #region Ovverride
        /// <summary>
        /// Override of the virtual method Equals(Object).
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as SoundVelocitySetup);
        }
        /// <summary>
        /// Override of the virtual method GetHashCode.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region IEquatable members

        /// <summary>
        /// Compare 2 SoundVelocitySetup objects.
        /// </summary>
        /// <param name="other"> SoundVelocitySetup object to compare.</param>
        /// <returns> Return if the 2 SoundVelocitySetup objects are identicals.</returns>
        public bool Equals(SoundVelocitySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // TotalVelocity is compared exactly, not approximately like the other setups.
            // double.Equals also treats NaN as equal to NaN.
            return WaveType == other.WaveType
                && TotalVelocity.Equals(other.TotalVelocity);
        }
        #endregion
        #endregion
    }
}
