/*
 * Stages calibration-profile values in settable properties, which can be loaded with Initialize or
 * cleared with Reset. Each BuildResult call turns them into a new
 * PhasedArrayWedgeCalibrationProfile.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    internal sealed class PhasedArrayWedgeCalibrationProfileBuilder : IPhasedArrayWedgeCalibrationProfileBuilder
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

        /// <summary>
        /// Clears all staged values, including WedgeDiameter.
        /// </summary>
        public void Reset()
        {
            this.IsProfiled = false;
            this.NominalWedgeAngle = 0.0;
            this.NominalTertiaryOffset = 0.0;
            this.NominalHeight = 0.0;
            this.NominalLength = 0.0;
            this.WedgeDiameter = 0.0;
        }

        /// <summary>
        /// A null profile returns early and leaves the staged values untouched rather than
        /// resetting them, so call Reset first when a clean start is needed.
        /// </summary>
        public void Initialize(IPhasedArrayWedgeCalibrationProfile calibrationProfile)
        {
            if (calibrationProfile == null)
            {
                return;
            }

            this.IsProfiled = calibrationProfile.IsProfiled;
            this.NominalWedgeAngle = calibrationProfile.NominalWedgeAngle;
            this.NominalTertiaryOffset = calibrationProfile.NominalTertiaryOffset;
            this.NominalHeight = calibrationProfile.NominalHeight;
            this.NominalLength = calibrationProfile.NominalLength;
            this.WedgeDiameter = calibrationProfile.WedgeDiameter;
        }

        /// <summary>
        /// Each call returns a fresh object, so later changes to the builder do not alter profiles
        /// already built.
        /// </summary>
        public PhasedArrayWedgeCalibrationProfile BuildResult()
        {
            return new PhasedArrayWedgeCalibrationProfile()
            {
                IsProfiled = this.IsProfiled,
                NominalWedgeAngle = this.NominalWedgeAngle,
                NominalTertiaryOffset = this.NominalTertiaryOffset,
                NominalHeight = this.NominalHeight,
                NominalLength = this.NominalLength,
                WedgeDiameter = this.WedgeDiameter,
            };
        }
    }
}
