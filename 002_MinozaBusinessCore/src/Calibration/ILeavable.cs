namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// Exposes the method <see cref="CalibrationService.Leave" />
    /// that it is related to Lock this TimeCorrectedGainCalibrationSubprocess.
    /// </summary>
    public interface ILeavable
    {
        /// <summary>
        /// Raised after Leave.
        /// </summary>
        event LeavedEventHandler Leaved;

        /// <summary>
        /// Leaves the subprocess and raises Leaved.
        /// </summary>
        void Leave();
    }
}
