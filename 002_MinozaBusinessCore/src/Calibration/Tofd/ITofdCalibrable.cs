/*
 * Applies calibration results: wedge delay and its difference in microseconds, and probe center
 * separation in meters.
 */
namespace Minoza.BusinessCore.Calibration.Tofd
{
	public interface ITofdCalibrable
	{
		void ApplyWedgeDelayCalibration( double delayInMicroseconds, double delayDifferenceInMicroseconds );
		void ApplyProbeCenterSeparationCalibration( double pcsInMeter );
	}
}
