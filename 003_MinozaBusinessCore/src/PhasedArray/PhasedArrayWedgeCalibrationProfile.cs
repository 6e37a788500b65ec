using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.PhasedArray
{
    /// <summary>
    /// Phased array wedge calibration profile.
    /// </summary>
    [Serializable]
    public sealed class PhasedArrayWedgeCalibrationProfile : IPhasedArrayWedgeCalibrationProfile, IEquatable<PhasedArrayWedgeCalibrationProfile>
    {
        /// <inheritdoc/>
        public bool IsProfiled { get; set; }

        /// <inheritdoc/>
        public double NominalWedgeAngle { get; set; }


        /// <inheritdoc/>
        public double NominalTertiaryOffset { get; set; }


        /// <inheritdoc/>
        public double NominalHeight { get; set; }


        /// <inheritdoc/>
        public double NominalLength { get; set; }


        /// <inheritdoc/>
        public double WedgeDiameter { get; set; }

        /// <summary>
        ///     Default parameter less constructor. Used by the serializer.
        /// </summary>
        public PhasedArrayWedgeCalibrationProfile()
        {
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="PhasedArrayWedgeCalibrationProfile"/> class from an existing one
        ///     supporting the <see cref="IPhasedArrayWedgeCalibrationProfile"/> interface.
        /// </summary>
        /// <param name="existingCalibrationProfile">Existing calibration profile based on the <see cref="IPhasedArrayWedgeCalibrationProfile"/> interface.</param>
        /// <exception cref="ArgumentNullException">Throws when the <paramref name="existingCalibrationProfile"/> is null.</exception>
        public PhasedArrayWedgeCalibrationProfile(IPhasedArrayWedgeCalibrationProfile existingCalibrationProfile)
        {
            // The null check runs before any property is read, so a null argument fails with the
            // parameter name instead of a NullReferenceException.
            if (existingCalibrationProfile == null)
            {
                throw new ArgumentNullException("existingCalibrationProfile");
            }

            IsProfiled = existingCalibrationProfile.IsProfiled;
            NominalWedgeAngle = existingCalibrationProfile.NominalWedgeAngle;
            NominalTertiaryOffset = existingCalibrationProfile.NominalTertiaryOffset;
            NominalHeight = existingCalibrationProfile.NominalHeight;
            NominalLength = existingCalibrationProfile.NominalLength;
            WedgeDiameter = existingCalibrationProfile.WedgeDiameter;
        }

        /// <summary>
        /// Flags compare exactly; every length and angle compares through
        /// Comparison.AreApproximatelyEqual, so values that differ only by rounding still match.
        /// </summary>
        public bool Equals(PhasedArrayWedgeCalibrationProfile other)
        {
            if (other == null)
            {
                return false;
            }

            // Reference equality skips the field comparison when both sides are the same instance.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return IsProfiled == other.IsProfiled
                   && Comparison.AreApproximatelyEqual(NominalWedgeAngle, other.NominalWedgeAngle)
                   && Comparison.AreApproximatelyEqual(NominalTertiaryOffset, other.NominalTertiaryOffset)
                   && Comparison.AreApproximatelyEqual(NominalHeight, other.NominalHeight)
                   && Comparison.AreApproximatelyEqual(NominalLength, other.NominalLength)
                   && Comparison.AreApproximatelyEqual(WedgeDiameter, other.WedgeDiameter);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayWedgeCalibrationProfile);
        }

        /// <summary>
        /// Every instance returns the same hash, so approximately equal profiles always share a
        /// bucket; hashing the doubles would split values that Equals treats as equal, at the cost
        /// of linear lookups in hashed collections.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
