namespace Minoza.Model.Inspection
{
    /// <summary>
    /// The inspection: how the probes are moved over the part (scan and index axes, encoders, patches).
    /// </summary>
    public interface IInspection
    {
    }
}
