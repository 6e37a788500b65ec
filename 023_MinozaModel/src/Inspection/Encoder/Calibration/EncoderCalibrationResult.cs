namespace Minoza.Model.Inspection.Encoder.Calibration
{
    /// <summary>
    /// Outcome of an encoder calibration; on an error, the resolution range the encoder accepts,
    /// in the steps-per-distance unit shown to the user.
    /// </summary>
    public sealed class EncoderCalibrationResult
    {
        private EncoderCalibrationResult(EncoderCalibrateResultType type, double minimumResolution, double maximumResolution)
        {
            Type = type;
            MinimumResolution = minimumResolution;
            MaximumResolution = maximumResolution;
        }

        public EncoderCalibrateResultType Type { get; }

        public double MinimumResolution { get; }

        public double MaximumResolution { get; }

        public static EncoderCalibrationResult CreateSuccess()
        {
            return new EncoderCalibrationResult(EncoderCalibrateResultType.Success, double.NaN, double.NaN);
        }

        public static EncoderCalibrationResult CreateError(EncoderCalibrateResultType type, double minimumResolution, double maximumResolution)
        {
            return new EncoderCalibrationResult(type, minimumResolution, maximumResolution);
        }
    }
}
