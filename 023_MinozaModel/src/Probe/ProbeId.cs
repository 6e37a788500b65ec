namespace Minoza.Model.Probe
{
    /// <summary>
    /// Identifies a probe of the instrument by its connector.
    /// </summary>
    public sealed class ProbeId
    {
    }
}
