using System.Collections.Generic;

namespace Minoza.Model.Inspection.Encoder.Calibration
{
    /// <summary>
    /// Calibration of the inspection encoders (resolution from a known travelled distance).
    /// </summary>
    public interface IEncodersCalibration
    {
        /// <summary>
        /// One calibration per encoder of the encoding; null once the session is left.
        /// </summary>
        IReadOnlyList<IEncoderCalibration> EncoderCalibrations { get; }

        void ResetAllEncoders();

        /// <summary>
        /// Puts back the settings each encoder had when the session started.
        /// </summary>
        void Cancel();

        void Leave();

        void LeaveCalibrationState();
    }
}
