/*
 * Exposes the wedge profiler group and configures it for calibration or validation, applies a
 * calibration state backup, restores groups, clears data and sets the specimen radius.
 */
namespace Minoza.BusinessCore.Calibration.WedgeProfiler
{
	public interface IWedgeProfilerGroupConfigurator
	{
		IPhasedArrayConventionalContextGroup WedgeProfilerGroup { get; }
		void ConfigureWedgeProfilerGroupForCalibration();
		void ConfigureWedgeProfilerGroupForValidation();
		void ApplyCalibrationStateBackupToWedgeProfilerGroup();
		void RestoreGroups( bool configureProbe );
		void ClearDataAndWait();
		void UpdateSpecimenRadius( double radius );
	}
}
