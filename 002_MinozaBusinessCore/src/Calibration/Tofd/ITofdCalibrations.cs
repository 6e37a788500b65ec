/*
 * Three calibration requests, each pairing the actual position of the entry point with its target;
 * two of them also pair actual and target backwall positions.
 */
namespace Minoza.BusinessCore.Calibration.Tofd
{
	public interface ITofdCalibrations
	{
		void CalibrateWedgeDelay(double actualPositionOfEntryPoint, double targetPositionOfEntryPoint);
		void CalibrateWedgeDelayAndPcs(double actualPositionOfEntryPoint, double actualPositionOfBackwall, double targetPositionOfEntryPoint, double targetPositionOfBackwall);
		void CalibrateWedgeDelayAndCalculateVelocity(double actualPositionOfEntryPoint, double actualPositionOfBackwall, double targetPositionOfEntryPoint, double targetPositionOfBackwall);
	}
}
