namespace Minoza.Model.Inspection.Encoder.Calibration
{
    /// <summary>
    /// Calibration of the inspection encoders (resolution from a known travelled distance).
    /// </summary>
    public interface IEncodersCalibration
    {
    }
}
