/*
 * Snapshots a specimen's density, longitudinal and transverse velocities and attenuation
 * coefficients, and its outer diameter, thickness, length and width as an immutable value.
 */
using DelayCalculatorCLI;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator.ParametersBackup
{
    internal readonly struct SpecimenInfoBackup
    {
        public double Density { get; }
        public double OuterDiameter { get; }
        public double Thickness { get; }
        public double Length { get; }
        public double Width { get; }
        public double LongitudinalVelocity { get; }
        public double LongitudinalWaveAttenuationCoefficient { get; }
        public double TransverseVelocity { get; }
        public double TransverseWaveAttenuationCoefficient { get; }
        public int Orientation { get; }
        public int Type { get; }

        public SpecimenInfoBackup(DelayCalculatorCLI.SpecimenInformation specimenInfo)
        {
            Density = specimenInfo.Density;
            OuterDiameter = specimenInfo.OuterDiameter;
            Thickness = specimenInfo.Thickness;
            Length = specimenInfo.Length;
            Width = specimenInfo.Width;
            LongitudinalVelocity = specimenInfo.LongitudinalVelocity;
            LongitudinalWaveAttenuationCoefficient = specimenInfo.LongitudinalWaveAttenuationCoefficient;
            TransverseVelocity = specimenInfo.TransverseVelocity;
            TransverseWaveAttenuationCoefficient = specimenInfo.TransverseWaveAttenuationCoefficient;
            // Orientation and Type are stored as the numbers of their enum values. With no Equals
            // override, default struct equality compares them along with the doubles.
            Orientation = (int)specimenInfo.Orientation;
            Type = (int)specimenInfo.Type;
        }
    }
}
