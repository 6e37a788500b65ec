/*
 * Carries the outcome of an encoder calibration: the result type, the measured resolution and
 * polarity, and the allowed resolution range. Instances are built only through the two factory
 * methods.
 */
using Minoza.Model.Inspection.Encoder;

namespace Minoza.BusinessCore.Mechanical
{
    public class EncoderCalibrationResult
    {
        public EncoderCalibrateResultType Type { get; }
        public double Resolution { get; }
        public Polarity Polarity { get; }
        public double MinimumResolution { get; }
        public double MaximumResolution { get; }

        /// <summary>
        /// Error results keep the allowed range for reporting but fix resolution at 0 and polarity
        /// at Normal, so those two carry meaning only when Type is Success.
        /// </summary>
        public static EncoderCalibrationResult CreateError(EncoderCalibrateResultType errorType, double minimumResolution, double maximumResolution)
        {
            return new EncoderCalibrationResult(errorType, 0, Polarity.Normal, minimumResolution, maximumResolution);
        }

        public static EncoderCalibrationResult CreateSuccess(double resolution, Polarity polarity, double minimumResolution, double maximumResolution)
        {
            return new EncoderCalibrationResult(EncoderCalibrateResultType.Success, resolution, polarity, minimumResolution, maximumResolution);
        }

        private EncoderCalibrationResult(EncoderCalibrateResultType type, double resolution, Polarity polarity, double minimumResolution, double maximumResolution)
        {
            Type = type;
            Resolution = resolution;
            Polarity = polarity;
            MinimumResolution = minimumResolution;
            MaximumResolution = maximumResolution;
        }
    }
}
