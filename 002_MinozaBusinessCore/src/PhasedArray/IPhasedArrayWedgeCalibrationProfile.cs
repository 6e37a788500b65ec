/*
 * Read-only wedge calibration profile: profiled flag, nominal angle, tertiary offset, height,
 * length and wedge diameter.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayWedgeCalibrationProfile
    {
        bool IsProfiled { get; }
        double NominalWedgeAngle { get; }
        double NominalTertiaryOffset { get; }
        double NominalHeight { get; }
        double NominalLength { get; }
        double WedgeDiameter { get; }
    }
}
