/*
 * Mutable profile builder with Reset, Initialize and BuildResult. Unlike the profile it has no
 * NominalHeight property, so height is not set through it.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayWedgeCalibrationProfileBuilder
    {
        bool IsProfiled { get; set; }
        double NominalWedgeAngle { get; set; }
        double NominalTertiaryOffset { get; set; }
        double NominalLength { get; set; }
        double WedgeDiameter { get; set; }

        void Reset();
        void Initialize(IPhasedArrayWedgeCalibrationProfile calibrationProfile);
        PhasedArrayWedgeCalibrationProfile BuildResult();
    }
}
