/*
 * Describes a VSA firing law as an angle start, stop and step plus a beam quantity. It is compared
 * field by field and copied by value.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R47.Setup.TotalFocusingMethod
{
   public class VsaFiringLawSetup : IEquatable<VsaFiringLawSetup>
    {
        public double AngleStart;
        public double AngleStop;
        public double AngleStep;
        public int BeamQuantity;

        #region Equatable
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

            // The angles use Comparison's default tolerance, and BeamQuantity must match exactly;
            // each field is compared on its own.
            return Comparison.AreApproximatelyEqual(AngleStart, other.AngleStart) &&
                   Comparison.AreApproximatelyEqual(AngleStop, other.AngleStop) &&
                   Comparison.AreApproximatelyEqual(AngleStep, other.AngleStep) &&
                   BeamQuantity == other.BeamQuantity;
        }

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

            // The exact-type check makes a derived instance unequal to a base one here.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((VsaFiringLawSetup) obj);
        }

        public override int GetHashCode()
        {
            return 0;
        }
        #endregion

        #region Clone
        public VsaFiringLawSetup Clone()
        {
            // MemberwiseClone is enough because every field is a value type, so the copy shares
            // nothing with the source.
            return (VsaFiringLawSetup) MemberwiseClone();
        }
        #endregion
    }
}
