/*
 * Calibration result that adds the computed velocity to the common calibration result contract.
 */
namespace Minoza.BusinessCore.Calibration
{
    public interface IVelocityCalibrationResult : ICalibrationResult
    {
        double Velocity { get; }
    }
}
