namespace Minoza.BusinessCore.Mechanical
{
    /// <summary>
    /// Represents the result of a calibration procedure.
    /// This class is immutable.
    /// </summary>
    public class EncoderCalibrationResult
    {
        /// <summary>
        /// Private constructor, so every instance comes from CreateError or CreateSuccess and the
        /// type always matches how the result was built.
        /// </summary>
        private EncoderCalibrationResult(EncoderCalibrateResultType type,
                                         double resolution,
                                         EncoderPolarity polarity,
                                         double minimumResolution,
                                         double maximumResolution)
        {
            Type = type;
            Resolution = resolution;
            Polarity = polarity;
            MinimumResolution = minimumResolution;
            MaximumResolution = maximumResolution;
        }

        /// <summary>
        /// Obtains a value that specifies the calibration result.
        /// </summary>
        public EncoderCalibrateResultType Type { get; }

        /// <summary>
        /// Obtains the resolution of the encoder.
        /// </summary>
        public double Resolution { get; }

        /// <summary>
        /// Obtains the polarity of the encoder.
        /// </summary>
        public EncoderPolarity Polarity { get; }

        /// <summary>
        /// Obtains the minimum resolution expected for this encoder
        /// by the calibration procedure.
        /// </summary>
        public double MinimumResolution { get; }

        /// <summary>
        /// Obtains the maximum resolution expected for this encoder
        /// by the calibration procedure.
        /// </summary>
        public double MaximumResolution { get; }

        /// <summary>
        /// Creates an error result for the calibration procedure.
        /// </summary>
        /// <param name="errorType">
        /// A value that specifies the result of the calibration.
        /// It can be any value except <see cref="EncoderCalibrateResultType.Success"/>.
        /// </param>
        /// <param name="minimumResolution">
        /// Minimum resolution expected for the encoder by the calibration procedure.
        /// </param>
        /// <param name="maximumResolution">
        /// Maximum resolution expected for the encoder by the calibration procedure.
        /// </param>
        /// <returns>
        /// A new instance of <see cref="EncoderCalibrationResult"/> with the
        /// resolution and polarity set to the specified values.
        /// </returns>
        public static EncoderCalibrationResult CreateError(EncoderCalibrateResultType errorType, double minimumResolution, double maximumResolution)
        {
            // An error result has resolution 0 and normal polarity. Callers must check Type before
            // trusting those two values. The error type itself is not checked, so even Success is
            // accepted here.
            return new EncoderCalibrationResult(errorType, 0, EncoderPolarity.Normal, minimumResolution, maximumResolution);
        }

        /// <summary>
        /// Creates a successful result for the calibration procedure.
        /// </summary>
        /// <param name="resolution">
        /// Resolution of the encoder.
        /// This value must be strictly positive.
        /// </param>
        /// <param name="polarity">
        /// Polarity of the encoder.
        /// </param>
        /// <param name="minimumResolution">
        /// Minimum resolution expected for the encoder.
        /// </param>
        /// <param name="maximumResolution">
        /// Maximum resolution expected for the encoder.
        /// </param>
        /// <returns>
        /// A new instance of <see cref="EncoderCalibrationResult"/> with the
        /// type set to <see cref="EncoderCalibrateResultType.Success"/> and the
        /// resolution and polarity set to the specified values.
        /// </returns>
        public static EncoderCalibrationResult CreateSuccess(double resolution, EncoderPolarity polarity, double minimumResolution, double maximumResolution)
        {
            // Neither the positive resolution nor its place within the min-max bounds is checked
            // here.
            return new EncoderCalibrationResult(EncoderCalibrateResultType.Success, resolution, polarity, minimumResolution, maximumResolution);
        }
    }
}
