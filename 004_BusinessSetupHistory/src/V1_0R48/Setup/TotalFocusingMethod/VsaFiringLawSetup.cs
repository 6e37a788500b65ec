using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Sector of beam angles: start, stop, step and beam count.
    /// </summary>
    public class VsaFiringLawSetup : IEquatable<VsaFiringLawSetup>
    {
        /// <summary>
        /// The starting angle of the sector.
        /// </summary>
        public double AngleStart;

        /// <summary>
        /// The final angle of the sector.
        /// </summary>
        public double AngleStop;

        /// <summary>
        /// The variation angle between beams of the sector.
        /// </summary>
        public double AngleStep;

        /// <summary>
        /// The number of beams in the sector.
        /// </summary>
        public int BeamQuantity;

        public bool Equals(VsaFiringLawSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // The angles are compared within the default tolerance and BeamQuantity exactly. The
            // four values are checked independently of each other.
            return Comparison.AreApproximatelyEqual(AngleStart, other.AngleStart) &&
                   Comparison.AreApproximatelyEqual(AngleStop, other.AngleStop) &&
                   Comparison.AreApproximatelyEqual(AngleStep, other.AngleStep) &&
                   BeamQuantity == other.BeamQuantity;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((VsaFiringLawSetup) obj);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public VsaFiringLawSetup Clone()
        {
            // Only value fields are held, so the copy shares nothing with the source.
            return MemberwiseClone() as VsaFiringLawSetup;
        }
    }
}
