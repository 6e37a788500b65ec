using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Inspection.Encoder.Calibration
{
    /// <summary>
    /// Calibrates one encoder: the encoder is moved over a known distance (TargetPosition), then
    /// Calibrate computes its resolution from the ticks counted.
    /// </summary>
    public interface IEncoderCalibration
    {
        IEncoder Encoder { get; }

        IReadOnlyNumericProperty<double> CurrentPosition { get; }

        INumericProperty<double> TargetPosition { get; }

        IValueProperty<bool> CanCalibrate { get; }

        /// <summary>
        /// Only call while CanCalibrate is true.
        /// </summary>
        EncoderCalibrationResult Calibrate();
    }
}
