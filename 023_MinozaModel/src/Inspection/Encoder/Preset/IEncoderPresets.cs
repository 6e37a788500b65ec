namespace Minoza.Model.Inspection.Encoder.Preset
{
    /// <summary>
    /// The stored encoder presets the user can pick from.
    /// </summary>
    public interface IEncoderPresets
    {
    }
}
