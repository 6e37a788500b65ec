/*
 * Describes a VSA firing law as an angle sweep (start, stop and step) with a beam quantity. The
 * group setup compares it through static object.Equals and copies it with Clone.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R49.Setup.TotalFocusingMethod
{
    public class VsaFiringLawSetup : IEquatable<VsaFiringLawSetup>
    {
        public double AngleStart;
        public double AngleStop;
        public double AngleStep;
        public int BeamQuantity;

        #region Equality Members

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

            // The angles match within Comparison's default tolerance, and BeamQuantity must be
            // identical. Nothing here ties BeamQuantity to the angle range.
            return Comparison.AreApproximatelyEqual(AngleStart, other.AngleStart)
                   && Comparison.AreApproximatelyEqual(AngleStop, other.AngleStop)
                   && Comparison.AreApproximatelyEqual(AngleStep, other.AngleStep) && BeamQuantity == other.BeamQuantity;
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((VsaFiringLawSetup) obj);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps equal laws hashing alike under the tolerance-based Equals.
            return 0;
        }

        #endregion

        public VsaFiringLawSetup Clone()
        {
            // All fields are value types, so the memberwise copy shares nothing with the original.
            return MemberwiseClone() as VsaFiringLawSetup;
        }
    }
}
