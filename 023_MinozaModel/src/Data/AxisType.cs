/*
 * Axes that ICursorPositions takes to pick an accessor: amplitude, ultrasound both corrected and
 * uncorrected, scan, index, angle and Vpa, and volumetric and scan-plan volumetric scan, index and
 * depth.
 */
namespace Minoza.Model.Data
{
    public enum AxisType
    {
        Amplitude,
        Ultrasound,
        UncorrectedUltrasound,
        Scan,
        Index,
        Angle,
        Vpa,
        VolumetricScan,
        VolumetricIndex,
        VolumetricDepth,
        ScanPlanVolumetricScan,
        ScanPlanVolumetricIndex,
        ScanPlanVolumetricDepth,
    }
}
