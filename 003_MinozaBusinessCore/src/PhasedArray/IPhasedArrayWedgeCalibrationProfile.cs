/*
 * Read-only view of a wedge calibration profile: a profiled flag plus a nominal angle, tertiary
 * offset, height, length and wedge diameter, all held as plain doubles.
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
