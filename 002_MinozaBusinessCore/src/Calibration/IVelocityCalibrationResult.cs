namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// veclocity calibration results that holds the result and manages the data to apply the result to the system.
    /// </summary>
    public interface IVelocityCalibrationResult : ICalibrationResult
    {
        /// <summary>
        /// Calibrated specimen velocity, shared by all contexts.
        /// </summary>
        double Velocity { get; }
    }
}
