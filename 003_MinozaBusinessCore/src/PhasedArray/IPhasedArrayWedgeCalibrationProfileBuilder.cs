/*
 * Settable mirror of IPhasedArrayWedgeCalibrationProfile. Its property names match the read-only
 * profile, so Initialize can take any profile. BuildResult returns the concrete
 * PhasedArrayWedgeCalibrationProfile type.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayWedgeCalibrationProfileBuilder
    {
        bool IsProfiled { get; set; }

        double NominalWedgeAngle { get; set; }

        double NominalTertiaryOffset { get; set; }

        double NominalHeight { get; set; }

        double NominalLength { get; set; }

        double WedgeDiameter { get; set; }

        void Reset();

        void Initialize(IPhasedArrayWedgeCalibrationProfile calibrationProfile);

        PhasedArrayWedgeCalibrationProfile BuildResult();
    }
}
