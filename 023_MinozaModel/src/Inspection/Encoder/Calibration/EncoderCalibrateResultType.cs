namespace Minoza.Model.Inspection.Encoder.Calibration
{
    /// <summary>
    /// Outcome of an encoder calibration.
    /// </summary>
    public enum EncoderCalibrateResultType
    {
        Success = 0,
        ResolutionTooBig = 1,
        ResolutionTooSmall = 2
    }
}
