using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Saved VSA firing law: an angle sweep in degrees and a beam count. Angles use the default
    /// Comparison tolerance, and BeamQuantity is compared exactly.
    /// </summary>
    public class VsaFiringLawSetup : IEquatable<VsaFiringLawSetup>
    {
        /// <summary>
        /// Gets or sets the angle start (degree).
        /// </summary>
        public double AngleStart;

        /// <summary>
        /// Gets or sets the angle stop (degree).
        /// </summary>
        public double AngleStop;

        /// <summary>
        /// Gets or sets the angle step (degree).
        /// </summary>
        public double AngleStep;

        /// <summary>
        /// Gets or sets the number of beams.
        /// </summary>
        public int BeamQuantity;

        /// <summary>
        /// Returns a value indicating whether the current instance is equal to another.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// A value indicating whether the object are equal.
        /// </returns>
        public bool Equals(VsaFiringLawSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Comparison.AreApproximatelyEqual(AngleStart, other.AngleStart)
                && Comparison.AreApproximatelyEqual(AngleStop, other.AngleStop)
                && Comparison.AreApproximatelyEqual(AngleStep, other.AngleStep)
                && BeamQuantity == other.BeamQuantity;
        }

        /// <summary>
        /// Returns a value indicating whether the current instance is equal to another.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>
        /// A value indicating whether the object are equal.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The type must match exactly, so a derived instance never equals a base instance.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((VsaFiringLawSetup)obj);
        }

        /// <summary>
        /// Provides the hash code.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // A constant hash stays consistent with the tolerance-based Equals, but all instances
            // fall in one bucket.
            return 0;
        }

        public VsaFiringLawSetup Clone()
        {
            // Every field is a value type, so the shallow copy is fully independent of the source.
            return this.MemberwiseClone() as VsaFiringLawSetup;
        }
    }
}
