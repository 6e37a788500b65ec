/*
 * Yes/no checks of a proposed wedge delay, probe center separation or velocity.
 */
namespace Minoza.BusinessCore.Calibration.Tofd
{
	public interface ITofdCalibrationValidator
	{
		bool IsWedgeDelayValid( double delay );
		bool IsProbeCenterSeparationValid( double probeCenterSeparation );
		bool IsVelocityValid( double velocity );
	}
}
