/*
 * Holds the nominal angle, tertiary offset, height, length and diameter that a profiled wedge
 * reports in place of its own geometry. IsProfiled decides whether those values apply. Equality
 * compares the flag exactly and the five doubles approximately, and only against this sealed type.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    using System;
    using BaseUtil.Net.Math;

    [Serializable]
    public sealed class PhasedArrayWedgeCalibrationProfile : IPhasedArrayWedgeCalibrationProfile, IEquatable<PhasedArrayWedgeCalibrationProfile>
    {
        public bool IsProfiled
        {
            get; set;
        }

        public double NominalWedgeAngle
        {
            get; set;
        }

        public double NominalTertiaryOffset
        {
            get; set;
        }

        public double NominalHeight
        {
            get; set;
        }

        public double NominalLength
        {
            get; set;
        }

        public double WedgeDiameter
        {
            get; set;
        }

        public PhasedArrayWedgeCalibrationProfile()
        {            
        }

        /// <summary>
        /// Unlike the builder's Initialize, which ignores null, this throws ArgumentNullException.
        /// </summary>
        public PhasedArrayWedgeCalibrationProfile(IPhasedArrayWedgeCalibrationProfile existingCalibrationProfile)
        {
            if (existingCalibrationProfile == null)
            {
                throw new ArgumentNullException("existingCalibrationProfile");
            }

            this.IsProfiled = existingCalibrationProfile.IsProfiled;
            this.NominalWedgeAngle = existingCalibrationProfile.NominalWedgeAngle;
            this.NominalTertiaryOffset = existingCalibrationProfile.NominalTertiaryOffset;
            this.NominalHeight = existingCalibrationProfile.NominalHeight;
            this.NominalLength = existingCalibrationProfile.NominalLength;
            this.WedgeDiameter = existingCalibrationProfile.WedgeDiameter;
        }

        public bool Equals(PhasedArrayWedgeCalibrationProfile other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return (this.IsProfiled == other.IsProfiled)
                && (Comparison.AreApproximatelyEqual(this.NominalWedgeAngle, other.NominalWedgeAngle))
                && (Comparison.AreApproximatelyEqual(this.NominalTertiaryOffset, other.NominalTertiaryOffset))
                && (Comparison.AreApproximatelyEqual(this.NominalHeight, other.NominalHeight))
                && (Comparison.AreApproximatelyEqual(this.NominalLength, other.NominalLength))
                && (Comparison.AreApproximatelyEqual(this.WedgeDiameter, other.WedgeDiameter));
        }

        /// <summary>
        /// Other implementations of IPhasedArrayWedgeCalibrationProfile give false, because the as
        /// cast yields null for them.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as PhasedArrayWedgeCalibrationProfile);
        }

        /// <summary>
        /// Constant, like the wedge's hash, because the doubles are compared with a tolerance;
        /// every profile shares one bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
