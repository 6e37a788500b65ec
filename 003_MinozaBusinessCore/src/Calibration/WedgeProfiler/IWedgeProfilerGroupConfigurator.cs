/*
 * Configures the wedge profiler context group for calibration or for validation. It also applies a
 * backed-up calibration state to that group, restores groups, clears data and updates the specimen
 * radius.
 */
namespace Minoza.BusinessCore.Calibration.WedgeProfiler
{
    public interface IWedgeProfilerGroupConfigurator
    {
        IPhasedArrayConventionalContextGroup WedgeProfilerGroup { get; }

        void ConfigureWedgeProfilerGroupForCalibration();
        void ConfigureWedgeProfilerGroupForValidation();

        void ApplyCalibrationStateBackupToWedgeProfilerGroup();

        void RestoreGroups(bool configureProbe);

        void ClearDataAndWait();

        void UpdateSpecimenRadius(double radius);
    }
}
