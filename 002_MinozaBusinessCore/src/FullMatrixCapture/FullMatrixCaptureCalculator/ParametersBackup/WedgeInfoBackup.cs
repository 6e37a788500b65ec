/*
 * Snapshots a wedge as an immutable value. It keeps the geometry (angle, roof and squint angles,
 * height and primary and secondary offsets, length, width, and whether the probe is reversed) and
 * the material data (density, wave velocities and attenuation coefficients).
 */
using DelayCalculatorCLI;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator.ParametersBackup
{
    internal readonly struct WedgeInfoBackup
    {
        public double Angle { get; }
        public double Density { get; }
        public double HeightOffset { get; }
        public bool IsProbeReversed { get; }
        public double Length { get; }
        public double LongitudinalVelocity { get; }
        public double LongitudinalWaveAttenuationCoefficient { get; }
        public double PrimaryOffset { get; }
        public double RoofAngle { get; }
        public double SecondaryOffset { get; }
        public double SquintAngle { get; }
        public double TransverseVelocity { get; }
        public double TransverseWaveAttenuationCoefficient { get; }
        public int Type { get; }
        public double Width { get; }

        public WedgeInfoBackup(DelayCalculatorCLI.WedgeInformation wedgeInfo)
        {
            Angle = wedgeInfo.Angle;
            Density = wedgeInfo.Density;
            HeightOffset = wedgeInfo.HeightOffset;
            IsProbeReversed = wedgeInfo.IsProbeReversed;
            Length = wedgeInfo.Length;
            LongitudinalVelocity = wedgeInfo.LongitudinalVelocity;
            LongitudinalWaveAttenuationCoefficient = wedgeInfo.LongitudinalWaveAttenuationCoefficient;
            PrimaryOffset = wedgeInfo.PrimaryOffset;
            RoofAngle = wedgeInfo.RoofAngle;
            SecondaryOffset = wedgeInfo.SecondaryOffset;
            SquintAngle = wedgeInfo.SquintAngle;
            TransverseVelocity = wedgeInfo.TransverseVelocity;
            TransverseWaveAttenuationCoefficient = wedgeInfo.TransverseWaveAttenuationCoefficient;
            // Type is kept as the number of its enum value. The struct has no Equals override and
            // relies on default struct equality over all its fields.
            Type = (int)wedgeInfo.Type;
            Width = wedgeInfo.Width;
        }
    }
}
